namespace PDFEditor.WPF.Models
{
    /// <summary>
    /// The choices of the print dialog.
    /// </summary>
    public class PrintModel
    {
        /// <summary>
        /// One of Resources.Print_All, Print_SinglePage and Print_Copies.
        /// </summary>
        public string PrintType { get; set; }

        /// <summary>
        /// One-based.
        /// </summary>
        public int StartPage { get; set; }

        /// <summary>
        /// One-based.
        /// </summary>
        public int EndPage { get; set; }

        public short PrintCopies { get; set; }
    }
}
