/*
 * Drives the main window: it opens a PDF chosen in a file dialog, or sent as a path on the
 * "DoubleFile" message, by passing it to the shared PdfDocumentsPageViewModel from the service
 * locator. Once loading succeeds, it shows PdfDocumentsPageView.Instance. Before closing,
 * ShowDialog looks through the pages of the current PdfDocumentControlView for markings and offers
 * to save them through a dialog. It then sends "close" on the "Main" token. Load failures are
 * caught and reported by pulsing flags on Common.Instance. The bound properties raise change
 * notifications so the view can swap its page, popup and more-content areas.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using HandyControl.Tools.Extension;
using Microsoft.Win32;
using PDFEditor.WPF.Views.PageViews;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using CommonServiceLocator;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using PDFEditor.WPF.ViewModels.PageViewModels;
using PDFEditor.WPF.ViewModels.ControlViewModels;
using LanguageResource = PDFEditor.WPF.Properties.Resources;
using PDFEditor.WPF.Views.ControlViews;
using System.Windows.Controls;

namespace PDFEditor.WPF.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Each read of this property builds a new command. The bool parameter is ignored, and
        /// every run awaits ShowDialog.
        /// </summary>
        public RelayCommand<bool> ShowDialogCmd =>
        new RelayCommand<bool>(async _ => { await ShowDialog(); });

        #region 属性    

        /// <summary>
        /// The last result of the save dialog, as text. Only "true", in any letter case, leads to
        /// saving.
        /// </summary>
        private string _dialogResult;

        public string DialogResult
        {
            get => _dialogResult;
            set => Set(ref _dialogResult, value);
        }

        /// <summary>
        /// The name of the open PDF. It has no extension when it comes from the file dialog and
        /// keeps it when it comes from a double-click path. It is also shown as the save dialog's
        /// message.
        /// </summary>
        private string _pdfName;

        public string PdfName
        {
            get
            {
                return _pdfName;
            }
            set
            {
                _pdfName = value;
                RaisePropertyChanged("PdfName");
            }
        }
        private UIElement _pageContentControl;

        /// <summary>
        /// 内容页面
        /// </summary>
        public UIElement PageContentControl
        {
            get
            {
                return _pageContentControl;
            }
            set
            {
                _pageContentControl = value;
                RaisePropertyChanged("PageContentControl");
            }
        }
        private UIElement _popupControlContent;

        /// <summary>
        /// 设置内容页面
        /// </summary>
        public UIElement PopupControlContent
        {
            get
            {
                return _popupControlContent;
            }
            set
            {
                _popupControlContent = value;
                RaisePropertyChanged("PopupControlContent");
            }
        }
        /// <summary>
        /// When this is set, ShowDialog clears it after sending "open" on the "Advertising" token.
        /// </summary>
        private UIElement _moreControlContent;

        /// <summary>
        /// 广告内容页面
        /// </summary>
        public UIElement MoreControlContent
        {
            get
            {
                return _moreControlContent;
            }
            set
            {
                _moreControlContent = value;
                RaisePropertyChanged("MoreControlContent");
            }
        }

        #endregion 属性

        /// <summary>
        /// 打开pdf命令
        /// </summary>
        public RelayCommand OpenPdfFileButtonClickedCommand { get; set; }

        public MainViewModel()
        {
            OpenPdfFileButtonClickedCommand = new RelayCommand(OpenPdfFileButtonClicked);
            // Paths sent as strings with the "DoubleFile" token are opened by
            // DoubleClickOpenFileMethod.
            Messenger.Default.Register<string>(this, "DoubleFile", DoubleClickOpenFileMethod);
        }

        #region 方法实现

        /// <summary>
        /// pdf文档open方法
        /// </summary>
        private void OpenPdfFileButtonClicked()
        {
         
            OpenFileDialog openFileDialog = new OpenFileDialog();
           
            openFileDialog.Filter = "PDF(*.pdf)|*.pdf";
            openFileDialog.RestoreDirectory = false;
            if (openFileDialog.ShowDialog() == true)
            {
                try
                {
                    // Drops the last extension, so "report.v2.pdf" becomes "report.v2". A name
                    // with no dot makes Substring throw, which lands in the catch below.
                    PdfName = openFileDialog.SafeFileName.Substring(0, (openFileDialog.SafeFileName).LastIndexOf("."));
                    var pdfDocumentsPageViewModel =
                        ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>();
                    // When SetSource reports false, the current page content stays as it is,
                    // though PdfName has already changed.
                    if (pdfDocumentsPageViewModel.SetSource(openFileDialog.FileName) == false) return;
                    PageContentControl = PdfDocumentsPageView.Instance;

                }
                catch (Exception)
                {
                    // The flag is set and then cleared at once. It ends false, and each failure
                    // produces a fresh change from false to true.
                    Common.Instance.IsPdfOpenError = true;
                    Common.Instance.IsPdfOpenError = false;
                }
            }
        }

        /// <summary>
        /// 文件双击打开处理
        /// </summary>
        /// <param name="path"></param>
        private void DoubleClickOpenFileMethod(string path)
        {
            // Unlike the dialog path, this keeps the extension in PdfName.
            PdfName = Path.GetFileName(path);
            PdfDocumentsPageViewModel page = ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>();
            if (page != null)
            {
                // No page shown yet means this is the first document, so it is loaded and the
                // documents page is shown.
                if (PageContentControl == null)
                {
                    try
                    {
                        if (page.SetSource(path) == false) return;
                        PageContentControl = PdfDocumentsPageView.Instance;
                        return;
                    }
                    catch (Exception)
                    {
                        Common.Instance.IsPdfOpenError = true;
                        Common.Instance.IsPdfOpenError = false;
                    }
                }
                else
                {
                    try
                    {
                        // Parsing the file first means a file PdfSharp cannot read throws here,
                        // before the current document is removed, so the shown document stays when
                        // the open fails.
                        PdfDocument document = PdfReader.Open(path);
                        if (document != null)
                        {
                            // The current content leaves the collection and is disposed before
                            // SetSource loads the new path.
                            page.PdfModelObservableCollection.Remove(page.CurrentPdfDocumentContent);
                            page.CurrentPdfDocumentContent?.Dispose();
                            page.CurrentPdfDocumentContent = null;
                        }

                        page.SetSource(path);
                    }
                    catch (Exception)
                    {
                        // This is a separate flag from the first-open case, pulsed the same way.
                        Common.Instance.IsPdfOpenNewError = true;
                        Common.Instance.IsPdfOpenNewError = false;
                    }
                }
            }
        }

        /// <summary>
        /// 退出之前弹出对话框
        /// </summary>
        /// <returns></returns>
        private async Task ShowDialog()
        {
            // hasDrawings becomes true when any page holds at least one visual, ink or note.
            var hasDrawings = false;
            // This uses the MainViewModel held by the service locator. When its more-content area
            // is set, "open" goes out on the "Advertising" token, which makes
            // PdfDocumentControlView show its top and bottom banners, and the area is then
            // cleared.
            if (ServiceLocator.Current.GetInstance<MainViewModel>().MoreControlContent != null)
            {
                Messenger.Default.Send("open", "Advertising");
                ServiceLocator.Current.GetInstance<MainViewModel>().MoreControlContent = null;
            }
            var pdfDocumentsPageViewModel =
                        ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>();
            // Without a current document or its element, no save prompt appears and the window
            // closes straight away.
            if (pdfDocumentsPageViewModel.CurrentPdfDocumentContent != null
                && pdfDocumentsPageViewModel.CurrentPdfDocumentContent.CurrentPdfDocumentUiElementInstance != null)
            {
                PdfDocumentControlView view = pdfDocumentsPageViewModel.CurrentPdfDocumentContent
                    .CurrentPdfDocumentUiElementInstance as PdfDocumentControlView;
                try
                {
                    // If the content is not a PdfDocumentControlView, view is null and the access
                    // throws. The catch then leaves hasDrawings false, so no save prompt appears.
                    for (int i = 0; i < view.totalPage; i++)
                    {
                        // The items are the view's per-page ItemModel objects, and one non-empty
                        // visual list is enough to ask about saving.
                        if ((view.PageListBox.Items[i] as PdfDocumentControlView.ItemModel)
                        .CurrentVisualList.Count > 0)
                        {
                            hasDrawings = true;
                            break;
                        }
                    }
                }
                catch
                {
                }

                if (hasDrawings)
                {
                    DialogResult = await HandyControl.Controls.Dialog.Show<SaveDialogControlView>()
                                    .Initialize<SaveDialogControlViewModel>(vm =>
                                    {
                                        vm.Message = PdfName;
                                    }).GetResultAsync<string>();

                    // ToLower makes "True" and "TRUE" count as well. Null, empty or any other text
                    // closes without saving.
                    if (!string.IsNullOrEmpty(DialogResult) && DialogResult.ToLower() == "true")
                    {
                        // Instance returns the view itself, so this runs its Save, which writes
                        // the markings and overwrites the original file.
                        view.Instance.Save();
                    }
                }
            }
            // This is sent on every path, whether or not the user saved.
            Messenger.Default.Send("close", "Main");
        }

        #endregion 方法实现

        public override void Cleanup()
        {
            base.Cleanup();
        }
    }
}
