// Stand-in for the DrawTools library: visual tree search.
using System.Windows;
using System.Windows.Media;

namespace DrawTools.Utils
{
    public static class TreeHelper
    {
        /// <summary>
        /// The first descendant of type T, depth first, or null.
        /// </summary>
        public static T SearchVisualTree<T>(DependencyObject root) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++)
            {
                var child = VisualTreeHelper.GetChild(root, i);
                var found = child as T ?? SearchVisualTree<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
