/*
 * Shows one parameter as an editable field titled with its name. Init binds the control straight
 * to the given ParameterDTO, so edits land on that same object.
 */
using PeldeLio.IndexEvalSystem.Model;
using PeldeLio.IndexEvalSystem.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PeldeLio.IndexEvalSystem.View
{
    /// <summary>
    /// CtrlParameter.xaml 的交互逻辑
    /// </summary>
    public partial class CtrlParameter : UserControl
    {
        public CtrlParameter()
        {
            InitializeComponent();
            VM = new ParameterViewModel();
        }

        public ParameterViewModel VM;

        internal void Init(ParameterDTO p)
        {
            VM.DTO = p;
            this.DataContext = VM.DTO;
            tbTitle.Content = p.Name + ":";
        }
    }
}
