// Stand-in for the HandyControl library's NumericUpDown: a TextBox that keeps Text and Value in step.
using System.Windows;
using System.Windows.Controls;

namespace HandyControl.Controls
{
    /// <summary>
    /// This stub has no up/down buttons and no Minimum, Maximum or Increment, unlike HandyControl's
    /// NumericUpDown.
    /// </summary>
    public class NumericUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(double), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((NumericUpDown)d).Text = e.NewValue.ToString()));

        public NumericUpDown()
        {
            Text = "0";
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (double.TryParse(Text, out var value))
            {
                Value = value;
            }
        }
    }
}
