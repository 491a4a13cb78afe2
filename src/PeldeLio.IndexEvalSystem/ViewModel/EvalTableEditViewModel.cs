/*
 * Backs the table editing screen. It loads a table document into two lists split by quota type,
 * each list with its own type weight, and saves them back as one document. It also keeps the
 * "tables" index document in step on save and delete. Set TableName before LoadEvaluationTable to
 * edit an existing table; a null name starts a new table with one blank row per list.
 * IDataErrorInfo checks the name, each weight up to 1, and their sum.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using PeldeLio.IndexEvalSystem.Common;
using PeldeLio.IndexEvalSystem.Model;
using Newtonsoft.Json;


namespace PeldeLio.IndexEvalSystem.ViewModel
{
    public class EvalTableEditViewModel : BaseViewModel,System.ComponentModel.IDataErrorInfo
    {

        string tableName;
        public string TableName
        {
            get { return tableName; }
            set
            {
                tableName = value;
                RaisePropertyChanged("TableName");
            }
        }

        /// <summary>
        /// Backing field of QualityQuotoPercent; quantityQuotoPercent, declared further down, backs
        /// QuantityQuotoPercent.
        /// </summary>
        double qualityQuotoPercent;
        /// <summary>
        /// 定性指标占比
        /// </summary>
        public double QuantityQuotoPercent
        {
            // The weight that SaveTable writes to every row of QuantityQuotoList, whose rows it
            // types "定性".
            get
            {
                return quantityQuotoPercent;
            }
            set
            {
                quantityQuotoPercent = value;
                this.RaisePropertyChanged("QuantityQuotoPercent");
            }
        }

        double quantityQuotoPercent;
        public double QualityQuotoPercent
        {
            // The weight that SaveTable writes to every row of QualityQuotoList, whose rows it
            // types "量化".
            get
            {
                return qualityQuotoPercent;
            }
            set
            {
                qualityQuotoPercent = value;
                this.RaisePropertyChanged("QualityQuotoPercent");
            }
        }

        ObservableCollection<QuotaDTO> qualityQuotoList;
        /// <summary>
        /// 量化指标集合
        /// </summary>
        public ObservableCollection<QuotaDTO> QualityQuotoList
        {
            get
            {
                return qualityQuotoList;
            }
            set
            {
               qualityQuotoList=value;
               this.RaisePropertyChanged("QualityQuotoList");
            }
        }

        ObservableCollection<QuotaDTO> quantityQuotoList;
        /// <summary>
        /// 定性指标集合
        /// </summary>
        public ObservableCollection<QuotaDTO> QuantityQuotoList
        {
            get
            {
                return quantityQuotoList;
            }
            set
            {
                quantityQuotoList = value;
                this.RaisePropertyChanged("QuantityQuotoList");
            }
        }

        public void LoadEvaluationTable()
        {

            // New collections rather than cleared ones, so the setters raise PropertyChanged and
            // bindings switch over.
            QualityQuotoList = new ObservableCollection<QuotaDTO>();
            QuantityQuotoList = new ObservableCollection<QuotaDTO>();

            if (this.TableName != null)
            {
                // Failures to read surface as HttpRequestException from ReadTable.
                EvaluationQuotaDTO evaluationModel = Consts.CloudantHelper.ReadTable<EvaluationQuotaDTO>(this.TableName);

                foreach (var item in evaluationModel.Quota)
                {
                    // Every row gets the hint text shown in its Custom column.
                    item.Custom = "双击录入";
                    if (item.Type == "量化")
                    {
                        QualityQuotoList.Add(item);
                        // Each row overwrites the percent, so the last row of each type decides
                        // it; after SaveTable all rows of one type carry the same weight.
                        QualityQuotoPercent = item.Typeweight;
                    }
                    else
                    {
                        // Any Type other than "量化", null included, is treated as "定性".
                        QuantityQuotoList.Add(item);
                        QuantityQuotoPercent = item.Typeweight;
                    }
                }
            }
            else
            {
                QualityQuotoList.Add(new QuotaDTO());
                QuantityQuotoList.Add(new QuotaDTO());

                // Default split for a new table is 0.8 and 0.2, which sum to 1 and pass
                // validation.
                QualityQuotoPercent = 0.8;
                QuantityQuotoPercent = 0.2;
            }

        }

        public void SaveTable()
        {
            EvaluationQuotaDTO evaluationModel = new EvaluationQuotaDTO();
            
            // Type and weight are stamped onto the same QuotaDTO instances the grids show, so the
            // displayed rows change too.
            foreach (var item in QualityQuotoList)
            {
                item.Type = "量化";
                item.Typeweight = QualityQuotoPercent;

                evaluationModel.Quota.Add(item);
            }
            foreach (var item in QuantityQuotoList)
            {
                item.Type = "定性";
                item.Typeweight = QuantityQuotoPercent;

                evaluationModel.Quota.Add(item);
            }

            // The table document is written first; if that throws, the index is left as it was.
            Consts.CloudantHelper.CreateOrUpdateTable<EvaluationQuotaDTO>(this.TableName, evaluationModel);

            var tables = Consts.CloudantHelper.ReadTable<Tables>("tables");
            // A new name is added to the "tables" index once; an existing name leaves the index
            // unwritten.
            if (!tables.List.Exists(t => t.Name == this.TableName))
            {
                tables.List.Add(new TableModel() { Name = this.TableName });
                Consts.CloudantHelper.CreateOrUpdateTable<Tables>("tables", tables);
            }
        }

        internal void DeleteTable()
        {
            // Removes the name from the "tables" index, then deletes the table document.
            Consts.CloudantHelper.DeleteTable("tables", this.TableName);
        }

        #region IDataErrorInfo成员

        public string this[string columnName]
        {
            get
            {
                // The checks for each column run first, but the sum check below applies to every
                // column name, so any bound field shows it when the weights total more than 1.
                double doublePara = 0;

                if (columnName == "QuantityQuotoPercent")
                {
                    if (!double.TryParse(this.QuantityQuotoPercent.ToString(), out doublePara))
                    {
                        return "请输入小数";
                    }
                    // Exactly 1 passes; 1.2 returns the message.
                    if (doublePara > 1)
                    {
                        return "定性指标占比不能超过1";
                    }
                }
                if (columnName == "QualityQuotoPercent")
                {
                    if (!double.TryParse(this.QualityQuotoPercent.ToString(), out doublePara))
                    {
                        return "请输入小数";
                    }
                    if (doublePara > 1)
                    {
                        return "量化指标占比不能超过1";
                    }
                }
                if (columnName == "TableName")
                {
                    // A name of only whitespace counts as empty.
                    if (TableName == null || TableName.Trim().Length == 0)
                    {
                        return "考核项目名称不能为空";
                    }
                }
                // For example 0.8 + 0.3 = 1.1 fails, while 0.8 + 0.2 passes.
                if (this.QuantityQuotoPercent + this.QualityQuotoPercent > 1)
                {
                    return "定性指标与量化指标占比只和不能超过1";
                }
                return null;
            }
        }

        public string Error
        {
            // Reports no object-level error; only per-column messages are used.
            get { return string.Empty; }
        }
        #endregion
    }
}
