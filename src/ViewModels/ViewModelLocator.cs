/*
 * Both properties resolve through ServiceLocator, which the constructor points at SimpleIoc, so
 * the locator must be built before either property is read.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;
using PDFEditor.WPF.ViewModels.PageViewModels;

namespace PDFEditor.WPF.ViewModels
{
    /// <summary>
    /// Registers the view models for ServiceLocator and hands them to the views.
    /// </summary>
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            // Without this provider, ServiceLocator.Current in the getters below has nothing to
            // resolve from.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<PdfDocumentsPageViewModel>();
        }

        /// <summary>
        /// SimpleIoc creates the view model on first read and returns that same instance
        /// afterwards.
        /// </summary>
        public MainViewModel Main => ServiceLocator.Current.GetInstance<MainViewModel>();

        public PdfDocumentsPageViewModel PdfDocumentsPage => ServiceLocator.Current.GetInstance<PdfDocumentsPageViewModel>();
    }
}
