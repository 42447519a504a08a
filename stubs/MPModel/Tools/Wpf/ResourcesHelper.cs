// Stand-in for the host's lookup of its brushes (MPModel.Tools.Wpf.ResourcesHelper).
using System.Windows;
using System.Windows.Media;

namespace MPModel.Tools.Wpf
{
    public static class ResourcesHelper
    {
        /// <summary>
        /// The brush of the application's resources with this key, or null.
        /// </summary>
        public static Brush FindBrushByName(string name)
        {
            return Application.Current != null ? Application.Current.TryFindResource(name) as Brush : null;
        }
    }
}
