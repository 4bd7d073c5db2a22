// Stand-in for the PdfiumViewer library: loads, renders and prints PDF pages through Docnet.Core (pdfium).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        private readonly byte[] _bytes;

        private PdfDocument(byte[] bytes)
        {
            _bytes = bytes;
            using (var reader = DocLib.Instance.GetDocReader(bytes, new PageDimensions(1)))
            {
                PageCount = reader.GetPageCount();
            }
        }

        public int PageCount { get; }

        public static PdfDocument Load(Stream stream)
        {
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            return new PdfDocument(memory.ToArray());
        }

        /// <summary>
        /// Renders a zero-based page at the given resolution over a white background.
        /// </summary>
        public Image Render(int page, float dpiX, float dpiY, bool forPrinting)
        {
            // forPrinting is ignored in this stub; PdfiumViewer passes it to pdfium as a
            // print-rendering flag.
            using (var reader = DocLib.Instance.GetDocReader(_bytes, new PageDimensions(dpiX / 72.0)))
            using (var pageReader = reader.GetPageReader(page))
            {
                int width = pageReader.GetPageWidth(), height = pageReader.GetPageHeight();
                byte[] bgra = pageReader.GetImage();
                using (var rendered = new Bitmap(width, height, PixelFormat.Format32bppArgb))
                {
                    var data = rendered.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    Marshal.Copy(bgra, 0, data.Scan0, bgra.Length);
                    rendered.UnlockBits(data);
                    var image = new Bitmap(width, height);
                    image.SetResolution(dpiX, dpiY);
                    using (var graphics = Graphics.FromImage(image))
                    {
                        graphics.Clear(Color.White);
                        graphics.DrawImage(rendered, 0, 0, width, height);
                    }
                    return image;
                }
            }
        }

        /// <summary>
        /// Prints every page, or PrinterSettings.FromPage to ToPage (one-based) when PrintRange is
        /// SomePages, each fitted into the margin bounds.
        /// </summary>
        public PrintDocument CreatePrintDocument()
        {
            var document = new PrintDocument();
            int page = 0, lastPage = 0;
            document.BeginPrint += (sender, e) =>
            {
                var settings = document.PrinterSettings;
                bool all = settings.PrintRange != PrintRange.SomePages;
                page = all ? 0 : settings.FromPage - 1;
                lastPage = all ? PageCount - 1 : settings.ToPage - 1;
            };
            document.PrintPage += (sender, e) =>
            {
                using (var image = Render(page, e.Graphics.DpiX, e.Graphics.DpiY, true))
                {
                    var bounds = e.MarginBounds;
                    float scale = Math.Min((float)bounds.Width / image.Width, (float)bounds.Height / image.Height);
                    e.Graphics.DrawImage(image, bounds.X, bounds.Y, image.Width * scale, image.Height * scale);
                }
                e.HasMorePages = ++page <= lastPage;
            };
            return document;
        }

        /// <summary>
        /// Nothing to release: pdfium documents are opened and closed within each call.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
