/*
 * Code-behind for a Border-based view whose constructor only loads the XAML-declared layout.
 */
using System.Windows.Controls;

namespace PDFEditor.WPF.Views.ControlViews
{
  /// <summary>
  /// SaveDialogControlView.xaml 的交互逻辑
  /// </summary>
  public partial class SaveDialogControlView : Border
  {
    public SaveDialogControlView()
    {
      this.InitializeComponent();
    }
  }
}
