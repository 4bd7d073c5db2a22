using GalaSoft.MvvmLight;
using PDFEditor.WPF.Models;
using PDFEditor.WPF.Views.ControlViews;
using System.Collections.ObjectModel;
using System.IO;

namespace PDFEditor.WPF.ViewModels.PageViewModels
{
    /// <summary>
    /// The open documents and the one that is shown.
    /// </summary>
    public class PdfDocumentsPageViewModel : ViewModelBase
    {
        public ObservableCollection<PdfDocumentDataModel> PdfModelObservableCollection { get; } = new ObservableCollection<PdfDocumentDataModel>();

        private PdfDocumentDataModel _currentPdfDocumentContent;

        public PdfDocumentDataModel CurrentPdfDocumentContent
        {
            get => _currentPdfDocumentContent;
            set => Set(ref _currentPdfDocumentContent, value);
        }

        /// <summary>
        /// Opens the file as the current document; false when it does not exist. A file that is
        /// not a PDF throws.
        /// </summary>
        public bool SetSource(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            var model = new PdfDocumentDataModel(path);
            model.CurrentPdfDocumentUiElementInstance = new PdfDocumentControlView(model);
            PdfModelObservableCollection.Add(model);
            CurrentPdfDocumentContent = model;
            return true;
        }
    }
}
