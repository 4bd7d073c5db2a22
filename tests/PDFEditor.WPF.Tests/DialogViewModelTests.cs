/*
 * Drives the two dialog view models directly, with CloseAction replaced by a counter or a
 * recorder, so no window is needed. The tests check that Print copies every choice into Result and
 * closes once, that Cancel closes with a null Result, and that the save prompt's commands set
 * their Result before closing.
 */
using PDFEditor.WPF.Models;
using PDFEditor.WPF.ViewModels.ControlViewModels;
using Xunit;
using LanguageResource = PDFEditor.WPF.Properties.Resources;

namespace PDFEditor.WPF.Tests
{
    /// <summary>
    /// The print dialog and the save prompt give Common and MainViewModel the results they act on.
    /// </summary>
    public class DialogViewModelTests
    {
        [Fact]
        public void PrintDialogOffersTheTypesPrintComparesAndGivesTheChosenRange()
        {
            var viewModel = new PrintDialogControlViewModel();
            int closed = 0;
            // Counting the calls shows that each command closes exactly once.
            viewModel.CloseAction = () => closed++;

            // Assert.Equal compares the sequences in order, so the dialog must offer the types as
            // All, SinglePage, then Copies.
            Assert.Equal(new[] { LanguageResource.Print_All, LanguageResource.Print_SinglePage, LanguageResource.Print_Copies }, viewModel.PrintTypes);
            viewModel.PrintType = LanguageResource.Print_Copies;
            viewModel.StartPage = 2;
            viewModel.EndPage = 5;
            viewModel.PrintCopies = 3;
            viewModel.PrintCommand.Execute(null);

            Assert.Equal(1, closed);
            Assert.Equal(LanguageResource.Print_Copies, viewModel.Result.PrintType);
            Assert.Equal(2, viewModel.Result.StartPage);
            Assert.Equal(5, viewModel.Result.EndPage);
            Assert.Equal(3, viewModel.Result.PrintCopies);
        }

        [Fact]
        public void CancellingThePrintDialogGivesNoPrintModel()
        {
            var viewModel = new PrintDialogControlViewModel();
            int closed = 0;
            viewModel.CloseAction = () => closed++;

            viewModel.CancelCommand.Execute(null);

            Assert.Equal(1, closed);
            Assert.Null(viewModel.Result);
        }

        [Fact]
        public void SavePromptGivesTrueToSaveAndFalseNotTo()
        {
            var viewModel = new SaveDialogControlViewModel();
            var results = new System.Collections.Generic.List<string>();
            // Reading Result inside CloseAction proves that Close sets Result before it calls
            // CloseAction.
            viewModel.CloseAction = () => results.Add(viewModel.Result);

            viewModel.SaveCommand.Execute(null);
            viewModel.NotSaveCommand.Execute(null);

            Assert.Equal(new[] { "true", "false" }, results);
        }
    }
}
