/*
 * User control that displays a single tip as text.
 */
using System.Windows.Controls;

namespace PDFEditor.WPF.Views.ControlViews
{
  /// <summary>
  /// TipsControlView.xaml 的交互逻辑
  /// </summary>
  public partial class TipsControlView : UserControl
  {
    public TipsControlView(string tip)
    {
      InitializeComponent();
      // Must follow InitializeComponent, which creates TipsPanel.
      TipsPanel.Children.Add(new TextBlock { Text = tip });
    }
  }
}
