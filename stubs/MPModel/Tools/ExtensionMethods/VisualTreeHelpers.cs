// Stand-in for the host's walks of the WPF visual tree (MPModel.Tools.ExtensionMethods.VisualTreeHelpers).
using System.Windows;
using System.Windows.Media;

namespace MPModel.Tools.ExtensionMethods
{
    public static class VisualTreeHelpers
    {
        /// <summary>
        /// The element itself or its nearest visual parent that is a T, or null.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null && !(element is T))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            return (T)element;
        }

        /// <summary>
        /// The first visual descendant that is a T, breadth first, or null.
        /// </summary>
        public static T FindDescendant<T>(DependencyObject element) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                if (child is T)
                    return (T)child;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var found = FindDescendant<T>(VisualTreeHelper.GetChild(element, i));
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
