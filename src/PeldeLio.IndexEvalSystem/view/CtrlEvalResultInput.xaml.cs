using PeldeLio.IndexEvalSystem.Common.Consts;
using PeldeLio.IndexEvalSystem.Model;
using PeldeLio.IndexEvalSystem.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using WPF.SphinX.Utility.Utils;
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
            if (btnSave.Content.ToString() == "保存")
            {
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
            var evalName = string.Format("{0}_{1}_{2}", VM.EvaluationModel.TableName, VM.EvaluationModel.EvaluationIndex, DateTime.Parse(VM.EvaluationModel.EvaluationTime).ToShortDateString().Replace("/", ""));

            CloudantHelper.CreateOrUpdateTable<EvaluationModel>(evalName, VM.EvaluationModel);

            var tables = CloudantHelper.ReadTable<Tables>("results");
            tables.List.Add(new TableModel() { Name = evalName });

            CloudantHelper.CreateOrUpdateTable<Tables>("results", tables);
        }

        private void SaveModel()
        {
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

        public EvalResultInputViewModel VM;

        private void CalcCurrentBtn_Click(object sender, RoutedEventArgs e)
        {
            var sum = 0.0;

            foreach (var item in VM.EvaluationModel.QuotoList)
            {
                sum = sum + Convert.ToDouble(item.Score) * Convert.ToDouble(item.Weight) * Convert.ToDouble(item.Typeweight);
            }

            VM.EvaluationModel.EvaluationScore = sum;
        }

        private void btnCalcAverage_Click(object sender, RoutedEventArgs e)
        {
            var sum = 0.0;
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
            this.gb1.IsHitTestVisible = false;
            this.gb2.IsHitTestVisible = false;
            this.gb3.IsHitTestVisible = false;
        }
    }
}
