using GalaSoft.MvvmLight.Messaging;
using PDFEditor.WPF.Views.WindowViews;
using System.Windows;

namespace PDFEditor.WPF
{
    public partial class App : Application
    {
        /// <summary>
        /// Shows the main window, then opens the PDF given as the first argument (a file opened
        /// from the file manager) once MainViewModel exists.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new MainWindowView().Show();
            if (e.Args.Length > 0)
            {
                Messenger.Default.Send(e.Args[0], "DoubleFile");
            }
        }
    }
}
