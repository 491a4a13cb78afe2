/*
 * Edits a quota's formula and its named parameters. Quoto must be set before the control loads,
 * and CloseAction before either button is clicked. On load, the formula goes into the text box and
 * each parameter name into a fresh grid row. Save writes the text back, then rebuilds
 * Quoto.Parameter from the grid rows.
 */
using PeldeLio.IndexEvalSystem.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace PeldeLio.IndexEvalSystem.View
{
    /// <summary>
    /// CtrlEvalQuotaFormulaEdit.xaml 的交互逻辑
    /// </summary>
    public partial class CtrlEvalQuotaFormulaEdit : UserControl
    {
        public CtrlEvalQuotaFormulaEdit()
        {
            InitializeComponent();
            this.Loaded += CtrlEvalQuotaFormulaEdit_Loaded;
        }

        void CtrlEvalQuotaFormulaEdit_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtFormula.Text = Quoto.Formula;
            // The grid edits its own row objects, so Quoto.Parameter stays unchanged until Save
            // rebuilds it.
            ParameterList = new ObservableCollection<ParameterDTO>();


            // A quota without parameters gets an empty list here, so Save can call Clear on it
            // later. The user also gets one blank row to type into.
            if (Quoto.Parameter == null)
            {
                this.Quoto.Parameter = new List<ParameterDTO>();
                ParameterList.Add(new ParameterDTO());
            }

            foreach (var item in this.Quoto.Parameter)
            {
                var p = new ParameterDTO();
                // Only Name is carried into the editable row; other ParameterDTO fields start at
                // their defaults.
                p.Name = item.Name;
                ParameterList.Add(p);
            }

            this.gcParamter.ItemsSource = ParameterList;
        }

        public QuotaDTO Quoto;
        ObservableCollection<ParameterDTO> ParameterList;

        public Action CloseAction;

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            CloseAction();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Save();
            CloseAction();
        }

        public void Save()
        {
            this.Quoto.Formula = this.txtFormula.Text;
            // The list is cleared and refilled, so rows removed from the grid disappear from the
            // quota.
            this.Quoto.Parameter.Clear();
            foreach (var item in this.gcParamter.ItemsSource)
            {
                var dto = item as ParameterDTO;

                // Rows with a null or empty name are dropped. The untouched blank row added on
                // load is therefore never saved.
                if (dto.Name == null || dto.Name.Length == 0)
                {
                    continue;
                }

                this.Quoto.Parameter.Add(dto);
            }
        }
    }
}
