/*
 * Acts as the application-wide hub for the menu and toolbar: it exposes commands for saving,
 * printing, zooming, full screen, pen and font settings, plus a few flags that views bind to. Each
 * document command looks up the current document through
 * PdfDocumentsPageViewModel.CurrentPdfDocumentContent. It returns early when there is none, and
 * otherwise acts on either the document's PdfDocumentControlView or the data model itself. Pen
 * width and font size reach the same handlers in two ways: by command, or by Messenger messages on
 * the "PenNum" and "FontNum" tokens, which the constructor registers.
 */
using DrawTools;

using Newtonsoft.Json;

using PDFEditor.WPF.Enums;
using PDFEditor.WPF.Models;
using PDFEditor.WPF.ViewModels;
using PDFEditor.WPF.ViewModels.ControlViewModels;
using PDFEditor.WPF.ViewModels.PageViewModels;
using PDFEditor.WPF.Views.ControlViews;
using PDFEditor.WPF.Views.WindowViews;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;

using CommonServiceLocator;

using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using HandyControl.Controls;
using HandyControl.Tools.Extension;

using GalaSoft.MvvmLight;
using System.Windows.Ink;
using PDFEditor.WPF.Views.PageViews;

namespace PDFEditor.WPF
{
    /// <summary>
    /// Raises PropertyChanged by hand rather than deriving from an MVVM base class. Only the four
    /// bool flags notify; PrintDialogResult and the command properties do not.
    /// </summary>
    public class Common: INotifyPropertyChanged
    {
        public static Common Instance
        {
            get
            {
                // The instance is not created here; it is whatever object the application
                // resources hold under the key "Common". A Common built with new elsewhere would
                // be a separate object with its own commands and its own Messenger registrations.
                return (Common)System.Windows.Application.Current.Resources["Common"];
            }
        }

        public RelayCommand<bool> ShowPrintCmd
        {
            get
            {
                // Each access builds a new command and nothing is cached. The bool argument is
                // ignored.
                return new RelayCommand<bool>(
                   async _ =>
                   {
                       await ShowPrintDialog();
                   });
            }
        }

        /// <summary>
        /// Written by ShowPrintDialog on every dialog close, so it keeps only the most recent
        /// dialog result.
        /// </summary>
        private PrintModel _printDialogResult;

        public PrintModel PrintDialogResult
        {
            get { return _printDialogResult; }
            set { _printDialogResult = value; }
        }

        /// <summary>
        /// These four commands are assigned once, in the constructor; their public setters allow
        /// them to be replaced later.
        /// </summary>
        public RelayCommand<MenuOperationType> DocumentZoomChangedButtonClickedCommand { get; set; }
        public RelayCommand DocumentSaveButtonClickedCommand { get; set; }
        public RelayCommand DocumentSaveAsButtonClickedCommand { get; set; }
        public RelayCommand<MenuOperationType> FullScreenCheckBoxClickedCommand { get; set; }

        private RelayCommand<DrawToolType> _penTypeChangeCommand;
        public RelayCommand<DrawToolType> PenTypeChangeCommand
        {
            get
            {
                // Built on first access and cached, unlike ShowPrintCmd. Assigning null through
                // the setter makes the next get build a fresh command.
                _penTypeChangeCommand ??= new RelayCommand<DrawToolType>(p =>
                {
                    PenTypeChangeMethod(p);
                });
                return _penTypeChangeCommand;
            }
            set
            {
                _penTypeChangeCommand = value;
            }
        }

        private RelayCommand<double> _penWidthChangeCommand;
        public RelayCommand<double> PenWidthChangeCommand
        {
            get
            {
                _penWidthChangeCommand ??= new RelayCommand<double>(p =>
                {
                    PenWidthChangeMethod(p);
                });
                return _penWidthChangeCommand;
            }
            set
            {
                _penWidthChangeCommand = value;
            }
        }

        private RelayCommand<double> _fontSizeChangeCommand;
        public RelayCommand<double> FontSizeChangeCommand
        {
            get
            {
                _fontSizeChangeCommand ??= new RelayCommand<double>(p =>
                {
                    FontSizeChangeMethod(p);
                });
                return _fontSizeChangeCommand;
            }
            set
            {
                _fontSizeChangeCommand = value;
            }
        }
        /// <summary>
        /// Each setter raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        private bool _isPdfOpenError;
        public bool IsPdfOpenError
        {
            get
            {
                return _isPdfOpenError;
            }
            set
            {
                _isPdfOpenError = value;
                RaisePropertyChanged("IsPdfOpenError");
            }
        }

        private bool _isPdfOpenNewError;
        public bool IsPdfOpenNewError
        {
            get
            {
                return _isPdfOpenNewError;
            }
            set
            {
                _isPdfOpenNewError = value;
                RaisePropertyChanged("IsPdfOpenNewError");
            }
        }

        private bool _isPdfDocumentSave;
        public bool IsPdfDocumentSave
        {
            get
            {
                return _isPdfDocumentSave;
            }
            set
            {
                _isPdfDocumentSave = value;
                RaisePropertyChanged("IsPdfDocumentSave");
            }
        }

        /// <summary>
        /// Starts true, unlike the other flags, which default to false.
        /// </summary>
        private bool _isShowPageGridEnabled = true;
        public bool IsShowPageGridEnabled
        {
            get { return _isShowPageGridEnabled; }
            set
            {
                _isShowPageGridEnabled = value;
                this.RaisePropertyChanged("IsShowPageGridEnabled");
            }
        }


        public RelayCommand MoreButtonClickedCommand { get; set; }
        public RelayCommand EvaluationButtonClickedCommand { get; set; }
        public RelayCommand SettingsButtonClickedCommand { get; set; }

        public Common()
        {
            DocumentSaveButtonClickedCommand = new RelayCommand(DocumentSaveButtonClicked);
            DocumentSaveAsButtonClickedCommand = new RelayCommand(DocumentSaveAsButtonClicked);
            DocumentZoomChangedButtonClickedCommand = new RelayCommand<MenuOperationType>(DocumentZoomChangedButtonClicked);
            FullScreenCheckBoxClickedCommand = new RelayCommand<MenuOperationType>(FullScreenCheckBoxClicked);
            MoreButtonClickedCommand = new RelayCommand(MoreButtonClicked);
            EvaluationButtonClickedCommand = new RelayCommand(EvaluationButtonClicked);
            SettingsButtonClickedCommand = new RelayCommand(SettingsButtonClicked);

            // A double sent on the "PenNum" token runs the same handler as PenWidthChangeCommand,
            // so both paths share the null-document check and the rounding.
            Messenger.Default.Register<double>(this, "PenNum", PenWidthChangeMethod);
            Messenger.Default.Register<double>(this, "FontNum", FontSizeChangeMethod);
        }


        private void EvaluationButtonClicked()
        {
            string url = "ms-windows-store://pdp/?productid=9PKS1RP1XFB8";
            System.Diagnostics.Process.Start(url);
        }

        private void MoreButtonClicked()
        {
            // The "close" notice on the "Advertising" token goes out before MoreControlContent is
            // swapped to the shared CompanyInformationControl instance.
            Messenger.Default.Send("close", "Advertising");
            ServiceLocator.Current.GetInstance<MainViewModel>().MoreControlContent = CompanyInformationControl.Instance;
        }

        private void SettingsButtonClicked()
        {
            ServiceLocator.Current.GetInstance<MainViewModel>().PopupControlContent = SettingsPopupControlView.Instance;
        }

        /// <summary>
        /// Does nothing without a current document. Otherwise requires the current document's
        /// element to be a PdfDocumentControlView; otherwise the cast yields null and the call
        /// throws. Saving happens before the flag is raised.
        /// </summary>
        private void DocumentSaveButtonClicked()
        {
            // With no current document there is nothing to save.
            if (ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent == null)
            {
                return;
            }
            (ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent.CurrentPdfDocumentUiElementInstance as PdfDocumentControlView).Instance.Save();
            // Setting the flag to true and then straight back to false raises two notifications,
            // so bound listeners can react to each save. Anyone reading the property afterwards
            // will always see false.
            IsPdfDocumentSave = true;
            IsPdfDocumentSave = false;
        }

        private void DocumentSaveAsButtonClicked()
        {
            // With no current document there is nothing to save.
            if (ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent == null)
            {
                return;
            }
            (ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent.CurrentPdfDocumentUiElementInstance as PdfDocumentControlView).Instance.SaveAs();
            // Follows the same pattern as DocumentSaveButtonClicked, but calls SaveAs and then
            // pulses the same flag.
            IsPdfDocumentSave = true;
            IsPdfDocumentSave = false;
        }

        private async Task ShowPrintDialog()
        {
            // With no current document there is nothing to print.
            if (ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent == null)
            {
                return;
            }
            // A null result skips printing, but it still overwrites the previously stored
            // PrintDialogResult.
            PrintDialogResult = await Dialog.Show<PrintDialogControlView>("").Initialize<PrintDialogControlViewModel>(vm =>
            {
                // Clears any message on the dialog's view model before it is shown.
                vm.Message = null;
            })
            .GetResultAsync<PrintModel>();

            // Printing uses the same cast to PdfDocumentControlView as the save handlers, and
            // passes the dialog's PrintModel unchanged.
            if (PrintDialogResult != null)
            {
                (ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent.CurrentPdfDocumentUiElementInstance as PdfDocumentControlView).Instance.Print(PrintDialogResult);
            }
        }

        private void DocumentZoomChangedButtonClicked(MenuOperationType val)
        {
            PdfDocumentDataModel pdfDocumentDataModel = ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent;
            // With no current document there is nothing to zoom.
            if (pdfDocumentDataModel == null)
            {
                return;
            }
            // Only ZoomIn zooms in; every other MenuOperationType value zooms out. For example,
            // passing FullScreen here would zoom out.
            if (val.Equals(MenuOperationType.ZoomIn))
            {
                (pdfDocumentDataModel.CurrentPdfDocumentUiElementInstance as PdfDocumentControlView).ZoomIn();
            }
            else
            {
                (pdfDocumentDataModel.CurrentPdfDocumentUiElementInstance as PdfDocumentControlView).ZoomOut();
            }
        }
        private void FullScreenCheckBoxClicked(MenuOperationType val)
        {
            // Only FullScreen gives a borderless, maximized window; any other value restores a
            // normal, bordered window. The restore path reverses the order: it sets the state
            // first and the style second.
            if (val.Equals(MenuOperationType.FullScreen))
            {
                System.Windows.Application.Current.MainWindow.WindowStyle = System.Windows.WindowStyle.None;
                System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Maximized;
            }
            else
            {
                System.Windows.Application.Current.MainWindow.WindowState = System.Windows.WindowState.Normal;
                System.Windows.Application.Current.MainWindow.WindowStyle = System.Windows.WindowStyle.SingleBorderWindow;
            }
        }

        private void PenTypeChangeMethod(DrawToolType drawToolType)
        {
            var model = ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent;
            if (model != null)
            {
                // Does nothing when no document is open, so a tool chosen at that point is not
                // remembered for documents opened later.
                model.DrawingToolType = drawToolType;
            }
        }

        private void PenWidthChangeMethod(double size)
        {
            var model = ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent;
            if (model != null)
            {
                // Convert.ToUInt32 rounds to the nearest integer, sending halves to the even
                // neighbour: 2.5 becomes 2 and 3.5 becomes 4. Negative sizes, or sizes above
                // uint.MaxValue, throw OverflowException.
                model.StrokeThickness = Convert.ToUInt32(size);
            }
        }

        private void FontSizeChangeMethod(double size)
        {
            var model = ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>().CurrentPdfDocumentContent;
            if (model != null)
            {
                // Unlike pen width, the font size is stored as a double with no rounding and no
                // range check.
                model.FontSize = size;
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name when no argument is given; the setters in
        /// this class pass literal names anyway. Copying the event to a local means a handler
        /// removed between the null check and the call cannot cause a null invocation.
        /// </summary>
        public void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }


}
