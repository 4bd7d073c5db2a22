using DrawTools;
using GalaSoft.MvvmLight;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System;
using System.IO;
using System.Windows;

namespace PDFEditor.WPF.Models
{
    /// <summary>
    /// An open PDF: the document that is edited and saved, its preview, and the drawing settings of its pages.
    /// </summary>
    public class PdfDocumentDataModel : ObservableObject, IDisposable
    {
        public PdfDocumentDataModel(string path)
        {
            OriginalFilePath = path;
            CurrentPdfDocument = PdfReader.Open(path, PdfDocumentOpenMode.Modify);
            // Loaded from the bytes, so no handle stays open on the file that Save overwrites.
            CurrentPreviewPdfDocument = PdfiumViewer.PdfDocument.Load(new MemoryStream(File.ReadAllBytes(path)));
        }

        public string OriginalFilePath { get; set; }

        public PdfDocument CurrentPdfDocument { get; set; }

        public PdfiumViewer.PdfDocument CurrentPreviewPdfDocument { get; set; }

        public UIElement CurrentPdfDocumentUiElementInstance { get; set; }

        private double _zoom = 1;

        /// <summary>
        /// Stays above zero: a value at or below zero is ignored.
        /// </summary>
        public double Zoom
        {
            get => _zoom;
            set
            {
                if (value > 0)
                {
                    Set(ref _zoom, value);
                }
            }
        }

        private DrawToolType _drawingToolType = DrawToolType.None;

        public DrawToolType DrawingToolType
        {
            get => _drawingToolType;
            set => Set(ref _drawingToolType, value);
        }

        private uint _strokeThickness = 2;

        public uint StrokeThickness
        {
            get => _strokeThickness;
            set => Set(ref _strokeThickness, value);
        }

        private double _fontSize = 16;

        public double FontSize
        {
            get => _fontSize;
            set => Set(ref _fontSize, value);
        }

        /// <summary>
        /// PDFsharp writes a document only once, so the document is saved to memory and opened
        /// again from those bytes, together with its preview.
        /// </summary>
        public void UpgradeCurrentPreviewPdfDocument()
        {
            var stream = new MemoryStream();
            CurrentPdfDocument.Save(stream, false);
            var bytes = stream.ToArray();
            CurrentPdfDocument = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify);
            CurrentPreviewPdfDocument.Dispose();
            CurrentPreviewPdfDocument = PdfiumViewer.PdfDocument.Load(new MemoryStream(bytes));
        }

        public void Dispose()
        {
            CurrentPdfDocument?.Dispose();
            CurrentPreviewPdfDocument?.Dispose();
        }
    }
}
