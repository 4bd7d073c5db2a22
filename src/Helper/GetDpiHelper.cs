/*
 * Reads the horizontal and vertical pixels per inch that WPF reports for the main window and hands
 * them back as a Dpi pair.
 */
using System.Windows;
using System.Windows.Media;

namespace PDFEditor.WPF.Helper
{
    public class Dpi
    {
        public double HorizontalDpi { get; set; }

        public double VerticalDpi { get; set; }
    }

    public static class GetDpiHelper
    {
        /// <summary>
        /// The display DPI of the main window.
        /// </summary>
        public static Dpi GetCurrentDpi()
        {
            // Application.Current.MainWindow must already be set. At 100% display scaling, both
            // values are 96.
            var dpi = VisualTreeHelper.GetDpi(Application.Current.MainWindow);
            return new Dpi { HorizontalDpi = dpi.PixelsPerInchX, VerticalDpi = dpi.PixelsPerInchY };
        }
    }
}
