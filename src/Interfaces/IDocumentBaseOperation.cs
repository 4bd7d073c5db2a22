/*
 * Declares the zoom, print, save and page-step operations of an open document. Only the next-page
 * lookup also takes the page count.
 */
using PDFEditor.WPF.Models;

namespace PDFEditor.WPF.Interfaces
{
    /// <summary>
    /// Operations on an open document.
    /// </summary>
    public interface IDocumentBaseOperation
    {
        void ZoomIn();

        void ZoomOut();

        void Print(PrintModel printModel);

        void SaveAs();

        void Save();

        int GetPreviousPageIndex(int currentPageIndex);

        int GetNextPageIndex(int currentPageIndex, int totalPages);
    }
}
