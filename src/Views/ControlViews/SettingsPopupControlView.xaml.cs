/*
 * Provides the settings popup control, with a static Instance created once when the class is first
 * used that callers can share.
 */
using System.Windows.Controls;

namespace PDFEditor.WPF.Views.ControlViews
{
    /// <summary>
    /// Logique d'interaction pour SettingsPopupControl.xaml
    /// </summary>
    public partial class SettingsPopupControlView : UserControl
    {
        public static SettingsPopupControlView Instance { get; private set; } = new SettingsPopupControlView();
        public SettingsPopupControlView()
        {
            InitializeComponent();
        }
    }
}
