/*
 * Code-behind for a Border-based view whose content comes entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace PDFEditor.WPF.Views.ControlViews
{
  /// <summary>
  /// PrintDialogControlView.xaml 的交互逻辑
  /// </summary>
  public partial class PrintDialogControlView : Border
  {
    public PrintDialogControlView()
    {
      this.InitializeComponent();
    }
  }
}
