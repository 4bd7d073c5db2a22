// Stand-in for the HandyControl library's Dialog: shows a view as a dialog owned by the main window.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls
{
    public class Dialog : ContentControl
    {
        internal Window Window { get; private set; }

        /// <summary>
        /// The token is ignored here and the view opens in a separate owned window, whereas
        /// HandyControl overlays the dialog inside the window registered for the token.
        /// </summary>
        public static Dialog Show<T>(string token = "") where T : new()
        {
            var dialog = new Dialog { Content = new T() };
            dialog.Window = new Window
            {
                Content = dialog,
                Owner = Application.Current.MainWindow,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            dialog.Window.Show();
            return dialog;
        }

        public void Close()
        {
            Window.Close();
        }
    }
}
