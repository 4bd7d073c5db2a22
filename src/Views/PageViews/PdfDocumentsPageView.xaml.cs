using System.Windows.Controls;

namespace PDFEditor.WPF.Views.PageViews
{
    /// <summary>
    /// The open document under its toolbar.
    /// </summary>
    public partial class PdfDocumentsPageView : UserControl
    {
        public static PdfDocumentsPageView Instance { get; private set; } = new PdfDocumentsPageView();

        public PdfDocumentsPageView()
        {
            InitializeComponent();
        }
    }
}
