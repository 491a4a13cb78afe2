/*
 * Shows one evaluation, lets the user enter per-quota scores, and computes the weighted current
 * score and a running average. It then either saves the result or exports it to Excel. The host
 * wires in the ShowParaLayout, UpdateResult and ShowInfoDialog callbacks. Saving writes the whole
 * model to the Cloudant store under a derived name and lists that name in the "results" table. It
 * also appends the index and score to an XML history keyed by table name, which the average
 * calculation later reads.
 */
using Microsoft.Win32;
using MiniExcelLibs;
using PeldeLio.IndexEvalSystem.Common;
using PeldeLio.IndexEvalSystem.Model;
using PeldeLio.IndexEvalSystem.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WPF.SphinX.Utility.Xml;

namespace PeldeLio.IndexEvalSystem.View
{
    /// <summary>
    /// CtrlEvalResultInput.xaml 的交互逻辑
    /// </summary>
    public partial class CtrlEvalResultInput : UserControl
    {
        public CtrlEvalResultInput()
        {
            InitializeComponent();
            VM = new EvalResultInputViewModel();
            this.Loaded += CtrlEval_Loaded;
        }

        void CtrlEval_Loaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = VM.EvaluationModel;
            this.dgTable.ItemsSource = VM.EvaluationModel.QuotoList;
        }

        #region 开放用户手工录入

        /// <summary>
        /// Quotas with parameters or a reference table are not edited inline. The cell edit is
        /// cancelled and the host's parameter layout opens instead. Quotas with neither are edited
        /// directly in the grid.
        /// </summary>
        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            QuotaDTO item = dgTable.SelectedItem as QuotaDTO;
            if ((item.Parameter == null || item.Parameter.Count == 0) && (item.ScoreReferenceTable == null || item.ScoreReferenceTable.Count == 0))
            {
                return;
            }

            e.Cancel = true;
            this.ShowParaLayout(item);
        }

        #endregion

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The button's caption picks the action: the save caption saves, and any other caption
            // exports.
            if (btnSave.Content.ToString() == "保存")
            {
                // The order is: the full result in Cloudant, then the score history in XML, then
                // the host refresh, which sees both writes.
                SaveResult();
                SaveModel();

                UpdateResult();
            }
            else
            {
                ExportToExcel();
            }
        }

        private void SaveResult()
        {
            // The key is TableName_EvaluationIndex_date. The date is EvaluationTime as a short
            // date string with slashes removed, so its exact form follows the current culture.
            var evalName = string.Format("{0}_{1}_{2}", VM.EvaluationModel.TableName, VM.EvaluationModel.EvaluationIndex, DateTime.Parse(VM.EvaluationModel.EvaluationTime).ToShortDateString().Replace("/", ""));

            Consts.CloudantHelper.CreateOrUpdateTable<EvaluationModel>(evalName, VM.EvaluationModel);

            var tables = Consts.CloudantHelper.ReadTable<Tables>("results");
            // The name is appended without any lookup. Saving the same evaluation twice therefore
            // lists it twice in "results".
            tables.List.Add(new TableModel() { Name = evalName });

            Consts.CloudantHelper.CreateOrUpdateTable<Tables>("results", tables);
        }

        private void SaveModel()
        {
            // Each table name holds a list of past results. A table seen for the first time starts
            // with an empty list.
            var evalResult = XmlFactory.GetInstance(Consts.EvaluationResultModelPath).Get<List<EvalResultModel>>(VM.EvaluationModel.TableName);
            if (evalResult == null)
            {
                evalResult = new List<EvalResultModel>();
            }

            var item = new EvalResultModel();
            item.Name = VM.EvaluationModel.TableName;
            item.Index = VM.EvaluationModel.EvaluationIndex;
            item.Score = VM.EvaluationModel.EvaluationScore;
            evalResult.Add(item);

            XmlFactory.GetInstance(Consts.EvaluationResultModelPath).Set(VM.EvaluationModel.TableName, evalResult);
        }

        /// <summary>
        /// 导出考核结果到用户选择的 Excel 文件
        /// </summary>
        private void ExportToExcel()
        {
            var dialog = new SaveFileDialog() { Filter = "Excel 文件|*.xlsx", FileName = VM.EvaluationModel.TableName };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            var model = VM.EvaluationModel;
            var sheets = new Dictionary<string, object>();
            // This sheet gets one row per quota, with its type, name, weight and score.
            sheets["评价指标"] = model.QuotoList.Select(q => new { 指标类型 = q.TypeAndWeight, 指标名称 = q.Name, 权重 = q.Weight, 得分 = q.Score });
            // This sheet holds a single row of evaluation details and signatures.
            sheets["评价信息"] = new[]
            {
                new
                {
                    评价时间 = model.EvaluationTime, 评价期数 = model.EvaluationIndex, 本期得分 = model.EvaluationScore, 平均得分 = model.EvaluationAverageScore,
                    扣分说明 = model.PointsDeductionDescription, 关键事件说明 = model.KeyEventDescription, 其他说明 = model.OtherDescription,
                    服务方负责人 = model.ServerBossSign, 服务方签字时间 = model.ServerBossSignTime, 客户方负责人 = model.ClientBossSign, 客户方签字时间 = model.ClientBossSignTime
                }
            };
            // An existing file at the chosen path is overwritten.
            MiniExcel.SaveAs(dialog.FileName, sheets, overwriteFile: true);
        }

        public EvalResultInputViewModel VM;

        private void CalcCurrentBtn_Click(object sender, RoutedEventArgs e)
        {
            var sum = 0.0;

            foreach (var item in VM.EvaluationModel.QuotoList)
            {
                // Each quota adds Score × Weight × Typeweight. For example, score 90, weight 0.5
                // and type weight 0.4 add 18. A null Score converts to 0.
                sum = sum + Convert.ToDouble(item.Score) * item.Weight * item.Typeweight;
            }

            VM.EvaluationModel.EvaluationScore = sum;
        }

        private void btnCalcAverage_Click(object sender, RoutedEventArgs e)
        {
            var sum = 0.0;
            // The average covers every stored score plus the current one. For example, stored 80
            // and 90 with current 85 gives (80+90+85)/3 = 85. With no history, the average is just
            // the current score.
            var evalResult = XmlFactory.GetInstance(Consts.EvaluationResultModelPath).Get<List<EvalResultModel>>(VM.EvaluationModel.TableName);
            if (evalResult != null)
            {
                foreach (var item in evalResult)
                {
                    sum += item.Score;
                }
                sum += VM.EvaluationModel.EvaluationScore;
                VM.EvaluationModel.EvaluationAverageScore = sum / (evalResult.Count + 1);
            }
            else
            {
                VM.EvaluationModel.EvaluationAverageScore = VM.EvaluationModel.EvaluationScore;
            }
        }

        public string SelectQuotaValue;

        public Action<QuotaDTO> ShowParaLayout;
        public Action UpdateResult;

        public Action<string> ShowInfoDialog;

        public void DisableInput()
        {
            // Only the three group boxes stop taking input, so the save/export button still works.
            this.gbQuota.IsHitTestVisible = false;
            this.gbDescription.IsHitTestVisible = false;
            this.gbEvaluationInfo.IsHitTestVisible = false;
        }
    }
}
