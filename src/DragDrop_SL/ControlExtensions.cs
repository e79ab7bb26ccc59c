/*
 * Returns the nearest ItemsControl above an element in the visual tree, checking parents only and
 * never the element itself, or null once the root passes without one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DragDrop_SL {
    public static class ControlExtensions {
        public static ItemsControl FindItemsConrolParent(this FrameworkElement target) {
            DependencyObject parent = VisualTreeHelper.GetParent(target);
            while (parent != null && !(parent is ItemsControl)) {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as ItemsControl;
        }
    }
}
