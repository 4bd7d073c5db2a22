/*
 * Shows one PDF as a scrolling list of rendered page images beside a thumbnail list. Both lists
 * are bound to the same per-page ItemModel list, built when the control is created. Thumbnail
 * clicks, the previous and next buttons and the mouse wheel keep the two lists in step, with
 * currentPageIndex following the thumbnail selection. Markings drawn on a page live in that page's
 * CurrentVisualList. Saving renders the non-note markings into a transparent image drawn over the
 * page and turns note markings into PDF text annotations, then writes the document and reopens it
 * from disk. The control also zooms through its data model, prints through a print document, and
 * shows or hides banners on "Advertising" messages.
 */
using DrawTools;
using PDFEditor.WPF.Helper;
using PDFEditor.WPF.Interfaces;
using PDFEditor.WPF.Models;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WF = System.Windows.Forms;

namespace PDFEditor.WPF.Views.ControlViews
{
    /// <summary>
    /// PdfDocumentControlView.xaml 的交互逻辑，用于显示pdf文档
    /// </summary>
    public partial class PdfDocumentControlView : UserControl, IDocumentBaseOperation
    {
        /// <summary>
        /// Holds the preview document used for page images and printing, and the editable document
        /// that saves write to.
        /// </summary>
        public PdfDocumentDataModel _dataContext;

        /// <summary>
        /// Returns this control; MainViewModel calls Save through it.
        /// </summary>
        public PdfDocumentControlView Instance => this;
        #region 属性

       

        /// <summary>
        /// 当前的页
        /// </summary>
        public int currentPageIndex = 0;

        /// <summary>
        /// 总页数
        /// </summary>
        public int totalPage = 0;

        /// <summary>
        /// 单页信息集合
        /// </summary>
        public List<ItemModel> pdfList = new List<ItemModel>();

        /// <summary>
        /// 单页缩略图信息集合
        /// </summary>
        public List<ItemModel> pdfThumbList = new List<ItemModel>();

        #endregion 属性

        #region 构造

        /// <summary>
        /// 初始化一个<see cref="PdfDocumentControlView"/>对象
        /// </summary>
        public PdfDocumentControlView(PdfDocumentDataModel pdfDocumentDataModel)
        {
            InitializeComponent();
            _dataContext = pdfDocumentDataModel;
            DataContext = _dataContext;
            // totalPage must be set before ListBoxInitialization, because its loop builds one
            // item per page from it.
            totalPage = _dataContext.CurrentPreviewPdfDocument.PageCount;
            ListBoxInitialization();
            // Any string on the "Advertising" token reaches ShowAdvertisingMethod; MainViewModel
            // sends "open" there before closing.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<string>(this, "Advertising", ShowAdvertisingMethod);
        }
        /// <summary>
        /// 析构函数
        /// </summary>
        ~PdfDocumentControlView()
        {
            pdfList = null;
            pdfThumbList = null;
        }

        #endregion 构造

        #region 主页面加载处理

        /// <summary>
        /// 加载pdf页和缩略图
        /// </summary>
        private void ListBoxInitialization()
        {
            // Every page is rendered up front, so building the list costs one render and one PNG
            // encode per page. Page i gets the tooltip number i + 1, for example 3 for index 2.
            for (int i = 0; i < totalPage; i++)
            {
                pdfList.Add(new ItemModel
                {
                    ToolTip = $"{PDFEditor.WPF.Properties.Resources.PdfDocumentMenuPageToolTip} : {i + 1}",
                    CurrentPageIndex = i,
                    FormatIndex = i + 1,
                    CurrentVisualList = new List<System.Windows.Media.Visual>(),
                    ImageData = RenderPageImage(i)
                });
            }
            // Both list boxes share the same list, so a page and its thumbnail are the same
            // ItemModel, and an index into one list box's Items is valid in the other.
            PageListBox.ItemsSource = pdfList;
            PageThumbListBox.ItemsSource = pdfList;
        }

        /// <summary>
        /// The page rendered from the preview document at 96 dpi, as PNG bytes.
        /// </summary>
        private byte[] RenderPageImage(int pageIndex)
        {
            // The rendered image and the stream are disposed on return; only the byte array copied
            // out of the stream leaves.
            using (var image = _dataContext.CurrentPreviewPdfDocument.Render(pageIndex, 96, 96, false))
            using (var stream = new MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// pdf广告显示处理
        /// </summary>
        /// <param name="obj"></param>
        private void ShowAdvertisingMethod(string obj)
        {
            // Only the exact text "close" hides the banners; any other text, including "open",
            // shows them.
            if (obj == "close")
            {
                this.TopBanner.Visibility = Visibility.Collapsed;
                this.BottomBanner.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.TopBanner.Visibility = Visibility.Visible;
                this.BottomBanner.Visibility = Visibility.Visible;
               
            }
        }
       

        /// <summary>
        /// 缩略图鼠标滚轮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Copies the wheel event's device, timestamp and delta into a new MouseWheelEvent with
            // the list box as its source, and raises it on that list box. The original event is
            // not marked handled.
            MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent,
                Source = sender
            };
            (sender as ListBox).RaiseEvent(eventArg);
        }

        /// <summary>
        /// 单页缩略图点击事件，用于定位指定位置pdf单页
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Maps the clicked border's data item to its thumbnail container. An item whose
            // container has not been generated gives null, and the click is then ignored.
            ListBoxItem container = PageThumbListBox.ItemContainerGenerator.
            ContainerFromItem((sender as Border).DataContext) as ListBoxItem;
            if (container != null)
            {
                ItemModel it = container.Content as ItemModel;
                // CurrentPageIndex works as an index into PageListBox.Items because both lists
                // hold the same items in page order.
                PageListBox.ScrollIntoView(PageListBox.Items[it.CurrentPageIndex]);
            }
        }

        /// <summary>
        /// ScrollViewer的滚动事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        /// <summary>
        /// The current page follows the selected thumbnail.
        /// </summary>
        private void PageThumbListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // With nothing selected, SelectedIndex is -1, and then both the previous and next
            // buttons go to page 0.
            currentPageIndex = PageThumbListBox.SelectedIndex;
        }

        private void PreviousPageButton_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(GetPreviousPageIndex(currentPageIndex));
        }

        private void NextPageButton_Click(object sender, RoutedEventArgs e)
        {
            ShowPage(GetNextPageIndex(currentPageIndex, totalPage));
        }

        /// <summary>
        /// Scrolls the pages to the page and selects its thumbnail; -1 shows nothing.
        /// </summary>
        private void ShowPage(int pageIndex)
        {
            // -1 comes from GetPreviousPageIndex at the first page or from GetNextPageIndex at the
            // last page.
            if (pageIndex == -1)
            {
                return;
            }
            PageListBox.ScrollIntoView(PageListBox.Items[pageIndex]);
            // The thumbnail is selected as well as scrolled to, so it marks the page now shown.
            PageThumbListBox.SelectedIndex = pageIndex;
            PageThumbListBox.ScrollIntoView(PageThumbListBox.Items[pageIndex]);
        }

        /// <summary>
        /// 页面列表的鼠标滚轮事件，同步缩略图的选中项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (PageListBox.Items.Count > 0)
            {
                // Finds the ScrollViewer inside the list box so its vertical offset can be read.
                ScrollViewer sc = DrawTools.Utils.TreeHelper.SearchVisualTree<ScrollViewer>(sender as ListBox
                    );
                for (int i = 0; i < PageListBox.Items.Count; i++)
                {
                    // Containers exist only for generated items, so pages without one are skipped.
                    ListBoxItem item = PageListBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem;
                    if (item != null)
                    {
                        ItemModel model = PageListBox.Items[i] as ItemModel;
                        // Transforming (0, offset) makes p.Y the item's top relative to the
                        // viewport plus the offset. The test below therefore asks whether the
                        // item's bottom, scaled by zoom, is still at or below the viewport's top.
                        System.Windows.Point p = item.TransformToVisual(sc)
                            .Transform(new System.Windows.Point(0, sc.VerticalOffset));
                        // Example: for a 1000-high item at zoom 1, a top at -1200 gives -200 and
                        // the item is skipped, while a top at -200 gives 800 and that page is
                        // selected. As a preview handler, this reads the position before this
                        // wheel step scrolls.
                        if (item.ActualHeight * _dataContext.Zoom + p.Y >= sc.VerticalOffset)
                        {
                            PageThumbListBox.SelectedIndex = model.CurrentPageIndex;
                            PageThumbListBox.ScrollIntoView(PageThumbListBox.Items[model.CurrentPageIndex]);
                            break;
                        }
                    }
                }
            }
        }

        #endregion 主页面加载处理

        #region 实现接口方法

        /// <summary>
        /// 实现文档放大方法
        /// </summary>
        public void ZoomIn()
        {
            // Adds 0.3 per call with no bound of its own, for example 1.0 → 1.3 → 1.6.
            _dataContext.Zoom += 0.3;
        }

        /// <summary>
        /// 实现文档缩小方法
        /// </summary>
        public void ZoomOut()
        {
            // Each call subtracts 0.3, e.g. 1.0 → 0.7 → 0.4. The model's Zoom setter keeps it above
            // zero: a step that would reach zero or below leaves the zoom as it is.
            _dataContext.Zoom -= 0.3;
        }

        /// <summary>
        /// 实现文档打印方法
        /// </summary>
        public void Print(PrintModel printModel)
        {
            // The print document comes from the preview document and is disposed after printing or
            // after the printer message.
            using (PrintDocument doc = _dataContext.CurrentPreviewPdfDocument.CreatePrintDocument())//doc即是你完成设置后的document
            {
                // Printing goes ahead only when a printer name is set and the printer settings are
                // valid.
                if (!string.IsNullOrEmpty(doc.PrinterSettings.PrinterName) && doc.PrinterSettings.IsValid)
                {
                    doc.DocumentName = "PDFPrint";
                    //range 此属性设为SomePages时，Print###方法将以PrinterSettings.FromPage至ToPage打印；
                    doc.PrinterSettings.PrintRange = PrintRange.SomePages;
                    // PrintType is compared with localized resource text, so it must equal the
                    // current culture's string exactly. When none matches, the page range stays as
                    // the print document created it.
                    if (printModel.PrintType == PDFEditor.WPF.Properties.Resources.Print_All)
                    {
                        // From and To are page numbers starting at 1, as this range of 1 to
                        // PageCount shows.
                        doc.PrinterSettings.FromPage = 1;
                        doc.PrinterSettings.ToPage = _dataContext.CurrentPreviewPdfDocument.PageCount;
                    }
                    else if (printModel.PrintType == PDFEditor.WPF.Properties.Resources.Print_SinglePage)
                    {
                        // A single page prints from StartPage to StartPage.
                        doc.PrinterSettings.FromPage = printModel.StartPage;
                        doc.PrinterSettings.ToPage = printModel.StartPage;
                    }
                    else if (printModel.PrintType == PDFEditor.WPF.Properties.Resources.Print_Copies)
                    {
                        doc.PrinterSettings.FromPage = printModel.StartPage;
                        doc.PrinterSettings.ToPage = printModel.EndPage;
                    }
                    // Copies applies to every range choice.
                    doc.PrinterSettings.Copies = printModel.PrintCopies;

                    doc.Print();
                }
                else
                {
                    System.Windows.MessageBox.Show("Not connected to printer！Please try again");
                }
            }
        }

        #region 别另存

        /// <summary>
        /// 实现文档另存pdf方法
        /// </summary>
        public void SaveAs()
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            // The default name is a yyyyMMddHHmmss local timestamp, a dash and a dashed GUID, so
            // two default names differ.
            saveFileDialog.FileName = $"{DateTime.Now:yyyyMMddHHmmss}-{Guid.NewGuid():d}.pdf";
            saveFileDialog.DefaultExt = ".pdf";
            saveFileDialog.Filter = "PDF(*.pdf)|*.pdf";
            // GetDirectoryName of the desktop path gives the folder that contains the desktop
            // folder, and the dialog starts there.
            var documentsPath = Path.GetDirectoryName(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory));
            saveFileDialog.InitialDirectory = documentsPath;

            if (saveFileDialog.ShowDialog() == true)
            {
                // Markings are written into CurrentPdfDocument before it is saved.
                PdfLabelSave();
                _dataContext.CurrentPdfDocument.Save(saveFileDialog.FileName);
                // The document is reopened from the new file in Modify mode, so CurrentPdfDocument
                // now refers to the saved copy and later saves start from it.
                _dataContext.CurrentPdfDocument = PdfReader.Open(saveFileDialog.FileName, PdfDocumentOpenMode.Modify);
            }
        }

        #endregion 别另存

        #region 保存当前pdf文档

        /// <summary>
        /// 实现当前文档覆盖源文件方法
        /// </summary>
        public void Save()
        {
            PdfLabelSave();

            // Overwrites the file the document was opened from, then reopens it in Modify mode as
            // SaveAs does.
            _dataContext.CurrentPdfDocument.Save(_dataContext.OriginalFilePath);
            _dataContext.CurrentPdfDocument = PdfReader.Open(_dataContext.OriginalFilePath, PdfDocumentOpenMode.Modify);
        }

        /// <summary>
        /// pdf内容保存到本地
        /// </summary>
        private void PdfLabelSave()
        {
            // Goes through every page by index; PageListBox.Items[i] is page i because the items
            // were built in page order.
            for (int i = 0; i < totalPage; i++)
            {
                var page = _dataContext.CurrentPdfDocument.Pages[i];
                var vList = (PageListBox.Items[i] as ItemModel).CurrentVisualList;
                // XGraphics appends to the existing page content, so the image of markings lands
                // above what the page already shows.
                using var graphics = XGraphics.FromPdfPage(page);
                // Presentation units are 1/96 inch, so a 612-point-wide page gives 816 units (612
                // × 96 / 72); the pixel size is scaled by DPI / 96, e.g. 1224 at 144 dpi, so the
                // bitmap covers the whole page, rounded to an int.
                var dpi = GetDpiHelper.GetCurrentDpi();
                var bitmapFrame = ToBitmap(Convert.ToInt32(page.Width.Presentation * dpi.HorizontalDpi / 96), Convert.ToInt32(page.Height.Presentation * dpi.VerticalDpi / 96),
                    dpi, vList);
                #region 关于bitmapframe保存为bitmap

                // bitmapFrame is null when the page has no visuals, and then no image is drawn on it.
                if (bitmapFrame != null)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The frame is PNG encoded, which keeps its transparency, and XImage reads
                        // it back from the stream.
                        PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                        pngEncoder.Frames.Add(bitmapFrame);
                        pngEncoder.Save(ms);
                        PdfPageDrawImage(graphics, ms);
                        graphics.Dispose();
                    }
                }

                #endregion 关于bitmapframe保存为bitmap

                #region 关于pdf添加标签
                // Note markings are taken out separately, because GetDrawingVisual leaves them out
                // of the image.
                var annoList = vList.OfType<DrawGeometryBase>().Where(p => p.DrawingToolType == DrawToolType.Annotation).ToList();
                if (annoList.Count > 0)
                {
                    // Existing annotations on the page are cleared only when it has note markings,
                    // so each save writes the current notes once. A page without note markings
                    // keeps the annotations it had.
                    _dataContext.CurrentPdfDocument.Pages[i].Annotations.Clear();
                    for (int j = 0; j < annoList.Count; j++)
                    {
                        AnnotationDrawTool annDraw = annoList[j] as AnnotationDrawTool;
                        PdfSharp.Pdf.Annotations.PdfTextAnnotation pta = new PdfSharp.Pdf.Annotations.PdfTextAnnotation();
                        // j is zero-based, so the first note is numbered 1.
                        pta.Title = $"This is this {(j + 1)} Annotation";
                        pta.Contents = annDraw.annText;
                        pta.Icon = PdfSharp.Pdf.Annotations.PdfTextAnnotationIcon.Note;
                        // The note gets a 30 × 30 box whose top left corner is the marking's start
                        // point, converted from WPF units (1/96 inch from the top) to points from
                        // the bottom of the page.
                        pta.Rectangle = new PdfSharp.Pdf.PdfRectangle(new PdfSharp.Drawing.XRect(
                            new PdfSharp.Drawing.XPoint(annDraw.startPoint.X * 72 / 96, page.Height.Point - annDraw.startPoint.Y * 72 / 96 - 30),
                            new PdfSharp.Drawing.XSize(30, 30)));
                        // Example: a start point of (96, 192) on a 792-point-high page gives x 72
                        // and y 792 − 144 − 30 = 618.
                        _dataContext.CurrentPdfDocument.Pages[i].Annotations.Add(pta);
                    }
                }
                #endregion 关于pdf添加标签
            }
        }
        #endregion 保存当前pdf文档

        #region 关于pdf画笔保存为image以及存入pdf

        /// <summary>
        /// 将笔触数据转换为BitmapFrame对象
        /// </summary>
        /// <param name="pixelWidth">宽度</param>
        /// <param name="pixelHeight">高度</param>
        /// <param name="dpi">Dpi</param>
        /// <returns></returns>
        private BitmapFrame ToBitmap(int pixelWidth, int pixelHeight, Dpi dpi, List<Visual> visList = null)
        {
            // Null means the page has no visuals, and the caller then draws no image.
            var drawingVisual = GetDrawingVisual(visList);
            if (drawingVisual == null)
            {
                return null;
            }
            // Passing the screen DPI makes the bitmap's size in device-independent units match the
            // page size the caller computed. Pbgra32 starts fully transparent, so only the
            // markings cover the page once the image is drawn.
            var bitmap = new RenderTargetBitmap(
                pixelWidth: pixelWidth,
                pixelHeight: pixelHeight,
                dpiX: dpi.HorizontalDpi,
                dpiY: dpi.VerticalDpi,
                 PixelFormats.Pbgra32);
            bitmap.Render(drawingVisual);

            return BitmapFrame.Create(bitmap);
        }

        /// <summary>
        /// 将笔触数据转换为DrawingVisual对象
        /// </summary>
        private DrawingVisual GetDrawingVisual(List<Visual> visList = null)
        {
            // visList must not be null. An empty list gives null, while a list holding only note
            // markings still gives an empty visual, and so a transparent image.
            if (visList.Count == 0)
                return null;
            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
             
                // Each non-note marking's Drawing is replayed in list order, so later markings
                // paint over earlier ones.
                foreach (var child in visList.OfType<DrawGeometryBase>().Where(q => q.DrawingToolType != DrawToolType.Annotation))
                {
                    drawingContext.DrawDrawing(child.Drawing);
                }
            }

            return drawingVisual;
        }

        /// <summary>
        /// 将image存入pdf中
        /// </summary>
        private void PdfPageDrawImage(XGraphics graphics, Stream imgStream)
        {
            using (XImage img = XImage.FromStream(imgStream))
            {
                // The image is drawn at the page's top left corner.
                graphics.DrawImage(img, 0, 0);
                // The data model's UpgradeCurrentPreviewPdfDocument is called once for each page
                // that received an image.
                _dataContext.UpgradeCurrentPreviewPdfDocument();
                graphics.Dispose();
            }
        }
        #endregion 关于pdf画笔保存为image以及存入pdf

        #region 获取当前pdf上一页和下一页的索引号

        /// <summary>
        /// 获取上一页索引
        /// </summary>
        /// <param name="currentPageIndex"></param>
        /// <returns></returns>
        public int GetPreviousPageIndex(int currentPageIndex)
        {
            // The test holds only when currentPageIndex is 0. Page 0 gives -1, 3 gives 2, and -1
            // (no thumbnail selected) gives 0.
            if (Math.Max(0, currentPageIndex - 1) == 0 && currentPageIndex == 0)
            {
                return -1;
            }
            else
            {
                return Math.Max(0, currentPageIndex - 1);
            }
        }

        /// <summary>
        /// 获取下一页索引
        /// </summary>
        public int GetNextPageIndex(int currentPageIndex, int totalPages)
        {
            // With 5 pages, index 4 gives -1, index 2 gives 3 and index -1 gives 0.
            if (currentPageIndex + 1 >= totalPages)
            {
                return -1;
            }
            else
            {
                return currentPageIndex + 1;
            }
        }
        #endregion 获取当前pdf上一页和下一页的索引号

        #endregion 实现接口方法

        /// <summary>
        /// 页面列表itemmodel
        /// </summary>
        public class ItemModel
        {
            /// <summary>
            /// 提示文字
            /// </summary>
            public string ToolTip { get; set; }

            /// <summary>
            /// Pdf当前页码
            /// </summary>
            public int CurrentPageIndex { get; set; }
            /// <summary>
            /// The page number starting at 1, set to CurrentPageIndex + 1.
            /// </summary>
            public int FormatIndex { get; set; }

            /// <summary>
            /// 单页图形集合，可重新载入
            /// </summary>
            public List<System.Windows.Media.Visual> CurrentVisualList { get; set; }
            /// <summary>
            /// 单页缩略图
            /// </summary>
            public byte[] ImageData { get; set; }
        }
    }
}
