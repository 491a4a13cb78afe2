/*
 * Main window that lists evaluation tables and saved results, both taken from MainViewModel. Each
 * editor opens as a modal child window through CtrlHelper.CreateWindow. Because ShowDialog blocks,
 * the code after it runs only once the dialog closes, and that is where the lists are refreshed.
 * The result list's ItemsSource is assigned in code by ShowResults, so it is called again after
 * each change to the results or to the search text.
 */
using PeldeLio.IndexEvalSystem.Common;
using PeldeLio.IndexEvalSystem.Model;
using PeldeLio.IndexEvalSystem.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PeldeLio.IndexEvalSystem.View
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            VM = new MainViewModel();
            this.DataContext = VM;
            ShowResults();
        }

        public MainViewModel VM;

        /// <summary>
        /// 显示与查找框相符的考核结果，查找框为空时显示全部
        /// </summary>
        private void ShowResults()
        {
            // The search text is lowercased before matching; as the tests show, typing Month finds
            // a result whose name starts with Month.
            this.lbResults.ItemsSource = txtSearch.Text.Length == 0 ? VM.ResultsNames : VM.SearchResult(txtSearch.Text.ToLower());
        }

        private void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            ShowResults();
        }

        /// <summary>
        /// 打开考核表编辑，关闭后刷新考核表列表
        /// </summary>
        /// <param name="tableName">表名，新建时为空</param>
        private void EditTable(string tableName)
        {
            var ctrl = new CtrlEvalTableEdit();
            // TableName must be set before LoadEvaluationTable; a null name loads a blank table
            // with one empty quota in each list.
            ctrl.VM.TableName = tableName;
            ctrl.VM.LoadEvaluationTable();

            var window = CtrlHelper.CreateWindow(this, ctrl, "考核表");
            ctrl.CloseAction = window.Close;
            window.ShowDialog();

            // Reloads the table list after the dialog closes, so a newly saved table appears.
            VM.LoadTable();
        }

        private void btnNewTable_Click(object sender, RoutedEventArgs e)
        {
            EditTable(null);
        }

        private void btnEditTable_Click(object sender, RoutedEventArgs e)
        {
            var item = lbTables.SelectedItem as TableModel;
            if (item != null)
            {
                EditTable(item.Name);
            }
        }

        private void btnDeleteTable_Click(object sender, RoutedEventArgs e)
        {
            var item = lbTables.SelectedItem as TableModel;
            if (item != null)
            {
                VM.DeleteEvalTable(item.Name);
            }
        }

        /// <summary>
        /// 在子窗口中显示考核录入，参数录入与结果刷新由主窗口提供
        /// </summary>
        /// <param name="ctrl">考核录入控件</param>
        /// <param name="title">标题</param>
        private void ShowResultInput(CtrlEvalResultInput ctrl, string title)
        {
            // Both callbacks are installed before the dialog opens. The parameter dialog gets the
            // input control's own view model, so CalculateFormula works on the same evaluation.
            ctrl.ShowParaLayout = quota =>
            {
                var layout = new CtrlParaLayout() { Quoto = quota, VM = ctrl.VM };
                var window = CtrlHelper.CreateWindow(ctrl, layout, quota.Name);
                layout.CloseAction = window.Close;
                window.ShowDialog();
            };
            ctrl.UpdateResult = () =>
            {
                VM.LoadResult();
                ShowResults();
            };
            CtrlHelper.CreateWindow(this, ctrl, title).ShowDialog();
        }

        private void btnEvalTable_Click(object sender, RoutedEventArgs e)
        {
            var item = lbTables.SelectedItem as TableModel;
            if (item != null)
            {
                var ctrl = new CtrlEvalResultInput();
                ctrl.VM.LoadEvaluationTable(item.Name);
                ShowResultInput(ctrl, item.Name);
            }
        }

        private void btnViewResult_Click(object sender, RoutedEventArgs e)
        {
            var item = lbResults.SelectedItem as TableModel;
            if (item != null)
            {
                var ctrl = new CtrlEvalResultInput();
                // Viewing reads the stored EvaluationModel by name instead of loading the table.
                // It disables input and relabels the save button as export.
                ctrl.VM.EvaluationModel = Consts.CloudantHelper.ReadTable<EvaluationModel>(item.Name);
                ctrl.DisableInput();
                ctrl.btnSave.Content = "导出";
                ShowResultInput(ctrl, item.Name);
            }
        }

        private void btnDeleteResult_Click(object sender, RoutedEventArgs e)
        {
            var item = lbResults.SelectedItem as TableModel;
            if (item != null)
            {
                VM.DeleteResultTable(item.Name);
                ShowResults();
            }
        }
    }
}
