using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using HandyControl.Tools.Extension;
using System;

namespace PDFEditor.WPF.ViewModels.ControlViewModels
{
    /// <summary>
    /// The save prompt on exit: its result is "true" to save and "false" not to.
    /// </summary>
    public class SaveDialogControlViewModel : ViewModelBase, IDialogResultable<string>
    {
        public SaveDialogControlViewModel()
        {
            SaveCommand = new RelayCommand(() => Close("true"));
            NotSaveCommand = new RelayCommand(() => Close("false"));
        }

        private string _message;

        /// <summary>
        /// The name of the PDF.
        /// </summary>
        public string Message
        {
            get => _message;
            set => Set(ref _message, value);
        }

        public RelayCommand SaveCommand { get; }

        public RelayCommand NotSaveCommand { get; }

        public string Result { get; set; }

        public Action CloseAction { get; set; }

        private void Close(string result)
        {
            Result = result;
            CloseAction();
        }
    }
}
