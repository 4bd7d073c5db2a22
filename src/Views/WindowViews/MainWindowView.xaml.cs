using GalaSoft.MvvmLight.Messaging;
using PDFEditor.WPF.ViewModels;
using PDFEditor.WPF.Views.ControlViews;
using System;
using System.ComponentModel;
using System.Windows;
using LanguageResource = PDFEditor.WPF.Properties.Resources;

namespace PDFEditor.WPF.Views.WindowViews
{
    /// <summary>
    /// The main window: toolbar, document, settings popup, side panel and tips.
    /// </summary>
    public partial class MainWindowView : Window
    {
        private bool _canClose;

        public MainWindowView()
        {
            InitializeComponent();
            // ShowDialog sends "close" once any save prompt is answered; the close waits until
            // the Closing handler has returned.
            Messenger.Default.Register<string>(this, "Main", message =>
            {
                if (message == "close")
                {
                    _canClose = true;
                    Dispatcher.BeginInvoke(new Action(Close));
                }
            });
            Common.Instance.PropertyChanged += Common_PropertyChanged;
        }

        /// <summary>
        /// Closing runs the exit flow, with its save prompt, instead of closing at once.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_canClose)
            {
                e.Cancel = true;
                ((MainViewModel)DataContext).ShowDialogCmd.Execute(true);
            }
        }

        /// <summary>
        /// The flags are set true and at once false again, so the true notification shows the tip.
        /// </summary>
        private void Common_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var common = Common.Instance;
            string tip = null;
            if (e.PropertyName == nameof(Common.IsPdfOpenError) && common.IsPdfOpenError)
            {
                tip = LanguageResource.Tips_OpenError;
            }
            else if (e.PropertyName == nameof(Common.IsPdfOpenNewError) && common.IsPdfOpenNewError)
            {
                tip = LanguageResource.Tips_OpenNewError;
            }
            else if (e.PropertyName == nameof(Common.IsPdfDocumentSave) && common.IsPdfDocumentSave)
            {
                tip = LanguageResource.Tips_Saved;
            }
            if (tip != null)
            {
                TipsBorder.Child = new TipsControlView(tip);
                TipsPopup.IsOpen = true;
            }
        }

        private void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            SettingsPopup.IsOpen = true;
        }

        private void Window_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetData(DataFormats.FileDrop) is string[] files && files.Length > 0)
            {
                Messenger.Default.Send(files[0], "DoubleFile");
            }
        }
    }
}
