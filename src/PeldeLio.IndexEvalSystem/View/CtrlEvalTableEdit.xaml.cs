/*
 * Edits one evaluation table in a dialog. The constructor creates the EvalTableEditViewModel and
 * binds it. The caller fills VM, calls its LoadEvaluationTable and sets CloseAction before showing
 * the dialog. Saving validates the view model, then calls VM.SaveTable and CloseAction.
 * Double-clicking a quota row opens a nested modal editor for that row's QuotaDTO.
 */
using PeldeLio.IndexEvalSystem.Common;
using PeldeLio.IndexEvalSystem.Model;
using PeldeLio.IndexEvalSystem.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PeldeLio.IndexEvalSystem.View
{
    /// <summary>
    /// CtrlEvalTableEdit.xaml 的交互逻辑
    /// </summary>
    public partial class CtrlEvalTableEdit : UserControl
    {
        public CtrlEvalTableEdit()
        {
            InitializeComponent();
            VM = new EvalTableEditViewModel();
            this.DataContext = VM;
        }

        public EvalTableEditViewModel VM;

        public Action CloseAction;

        /// <summary>
        /// 双击指标：量化指标录入公式及参数，定性指标录入参照表
        /// </summary>
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var grid = (DataGrid)sender;
            // Finds the row under the mouse; a double-click on a header or an empty area gives no
            // QuotaDTO and is ignored.
            var item = CtrlHelper.GetElementFromPoint(grid, e.GetPosition(grid)) as QuotaDTO;
            if (item == null)
            {
                return;
            }

            Window window;
            // Rows of dgQuality get the formula-and-parameter editor and rows of any other grid
            // get the reference-table editor; both edit the same QuotaDTO object in place.
            if (grid == dgQuality)
            {
                var ctrl = new CtrlEvalQuotaFormulaEdit() { Quoto = item };
                window = CtrlHelper.CreateWindow(this, ctrl, "公式及参数");
                ctrl.CloseAction = window.Close;
            }
            else
            {
                var ctrl = new CtrlEvalQuotaRefTableEdit() { Quoto = item };
                window = CtrlHelper.CreateWindow(this, ctrl, "参照表");
                ctrl.CloseAction = window.Close;
            }
            window.ShowDialog();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // The VM indexer returns an error message for a property, or null when it is valid;
            // the first message found is shown and nothing is saved.
            foreach (var column in new[] { "TableName", "QualityQuotoPercent", "QuantityQuotoPercent" })
            {
                if (VM[column] != null)
                {
                    MessageBox.Show(VM[column]);
                    return;
                }
            }

            // Commits rows still being edited in either grid, so their values reach the view model
            // before SaveTable writes them.
            dgQuality.CommitEdit(DataGridEditingUnit.Row, true);
            dgQuantity.CommitEdit(DataGridEditingUnit.Row, true);
            VM.SaveTable();
            CloseAction();
        }
    }
}
