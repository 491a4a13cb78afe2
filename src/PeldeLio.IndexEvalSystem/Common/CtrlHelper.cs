/*
 * Provides two WPF helpers: one finds which data item of an ItemsControl lies under a point, the
 * other shows a control in a centred child window owned by the caller's window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PeldeLio.IndexEvalSystem.Common
{
    public class CtrlHelper
    {
        static public object GetElementFromPoint(ItemsControl itemsControl, Point point)
        {
            // Climbs the visual tree from the element hit at the point. The first ancestor that is
            // an item container maps to its data item. Reaching the ItemsControl itself, or the
            // tree's root, means the point is over no item.
            for (UIElement element = itemsControl.InputHitTest(point) as UIElement; element != null; element = (UIElement)VisualTreeHelper.GetParent(element))
            {
                if (element == itemsControl)
                    return null;

                object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
                // ItemFromContainer returns DependencyProperty.UnsetValue for elements that are
                // not item containers, so the loop keeps climbing.
                if (!item.Equals(DependencyProperty.UnsetValue))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// 创建显示控件的子窗口，所有者为元素所在的窗口
        /// </summary>
        /// <param name="owner">所有者窗口中的元素</param>
        /// <param name="content">要显示的控件</param>
        /// <param name="title">标题</param>
        /// <returns>子窗口</returns>
        static public Window CreateWindow(DependencyObject owner, UserControl content, string title)
        {
            // Owner is the window that contains the given element, which keeps the child above it
            // and makes CenterOwner work; the size is fixed at 800 by 600.
            return new Window() { Title = title, Content = content, Owner = Window.GetWindow(owner), Width = 800, Height = 600, WindowStartupLocation = WindowStartupLocation.CenterOwner };
        }
    }
}
