/*
 * Holds the print choices that the dialog binds to. On Print, it packs them into a new PrintModel
 * Result and then calls CloseAction. Cancel only calls CloseAction, so Result keeps its null
 * default. CloseAction must be assigned before either command runs.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using PDFEditor.WPF.Models;
using System;
using System.Collections.Generic;
using LanguageResource = PDFEditor.WPF.Properties.Resources;

namespace PDFEditor.WPF.ViewModels.ControlViewModels
{
    /// <summary>
    /// The print dialog: its result is the chosen PrintModel, or null when cancelled.
    /// </summary>
    public class PrintDialogControlViewModel : ViewModelBase, IDialogResultable<PrintModel>
    {
        public PrintDialogControlViewModel()
        {
            PrintCommand = new RelayCommand(() =>
            {
                // The values are copied as they stand at the moment of printing, so later edits in
                // the dialog leave this Result unchanged.
                Result = new PrintModel { PrintType = PrintType, StartPage = StartPage, EndPage = EndPage, PrintCopies = PrintCopies };
                CloseAction();
            });
            CancelCommand = new RelayCommand(() => CloseAction());
        }

        public string Message { get; set; }

        /// <summary>
        /// The texts that PdfDocumentControlView.Print compares PrintType with.
        /// </summary>
        public List<string> PrintTypes { get; } = new List<string> { LanguageResource.Print_All, LanguageResource.Print_SinglePage, LanguageResource.Print_Copies };

        /// <summary>
        /// Defaults to the first entry of PrintTypes.
        /// </summary>
        public string PrintType { get; set; } = LanguageResource.Print_All;

        public short PrintCopies { get; set; } = 1;

        public int StartPage { get; set; } = 1;

        public int EndPage { get; set; } = 1;

        public RelayCommand PrintCommand { get; }

        public RelayCommand CancelCommand { get; }

        public PrintModel Result { get; set; }

        public Action CloseAction { get; set; }
    }
}
