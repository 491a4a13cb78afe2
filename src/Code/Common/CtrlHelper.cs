using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace PeldeLio.IndexEvalSystem.Common
{
    public class CtrlHelper
    {
        static public object GetElementFromPoint(ItemsControl itemsControl, Point point)
        {
            for (UIElement element = itemsControl.InputHitTest(point) as UIElement; element != null; element = (UIElement)VisualTreeHelper.GetParent(element))
            {
                if (element == itemsControl)
                    return null;

                object item = itemsControl.ItemContainerGenerator.ItemFromContainer(element);
                if (!item.Equals(DependencyProperty.UnsetValue))
                    return item;
            }
            return null;
        }
    }
}
