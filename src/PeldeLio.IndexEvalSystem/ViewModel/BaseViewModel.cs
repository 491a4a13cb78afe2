/*
 * Base for view models, with the same INotifyPropertyChanged plumbing as BaseModel:
 * RaisePropertyChanged builds event args from a name, OnPropertyChanged raises with given args,
 * and both do nothing when no handler is attached.
 */
using System.ComponentModel;

namespace PeldeLio.IndexEvalSystem.ViewModel
{
    /// <summary>
    /// 视图模型基类
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 属性变更事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        #endregion

        /// <summary>
        /// 属性变更
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            // The name must match the property exactly, or WPF bindings will not refresh it.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
