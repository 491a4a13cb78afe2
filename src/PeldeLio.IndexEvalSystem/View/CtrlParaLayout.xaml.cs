/*
 * Dialog for one quota's score. Quoto and VM must be set before the control loads, because the
 * Loaded handler reads Quoto to show its score, one CtrlParameter per parameter and the reference
 * table. When the quota has no formula, OK takes the typed score. Otherwise it computes the score
 * through VM.CalculateFormula from the parameter values. Cancel leaves Quoto.Score as it was.
 */
using PeldeLio.IndexEvalSystem.Model;
using PeldeLio.IndexEvalSystem.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PeldeLio.IndexEvalSystem.View
{
    /// <summary>
    /// CtrlParaLayout.xaml 的交互逻辑：录入指标的参数，参看参照表，得出得分
    /// </summary>
    public partial class CtrlParaLayout : UserControl
    {
        public CtrlParaLayout()
        {
            InitializeComponent();
            this.Loaded += CtrlParaLayout_Loaded;
        }

        void CtrlParaLayout_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtScore.Text = Quoto.Score;
            if (Quoto.Parameter != null)
            {
                foreach (var item in Quoto.Parameter)
                {
                    var ctrl = new CtrlParameter();
                    ctrl.Init(item);
                    this.spParameter.Children.Add(ctrl);
                }
            }
            this.gcReference.ItemsSource = Quoto.ScoreReferenceTable;
        }

        public QuotaDTO Quoto;
        public EvalResultInputViewModel VM;

        public Action CloseAction;

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseAction();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(Quoto.Formula))
            {
                Quoto.Score = this.txtScore.Text;
                CloseAction();
                return;
            }

            foreach (var item in Quoto.Parameter)
            {
                // The Value validation treats null as valid, so a missing value is checked
                // separately here; a value such as 1.5 gives a message, and the score is not
                // calculated.
                if (item.Value == null || item["Value"] != null)
                {
                    MessageBox.Show(string.Format("{0}:请输入整数", item.Name));
                    return;
                }
            }
            Quoto.Score = VM.CalculateFormula(Quoto);
            CloseAction();
        }
    }
}
