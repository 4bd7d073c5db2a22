// Stand-in for the DrawTools library: a canvas over a page that draws strokes, texts and notes into Visuals.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DrawTools
{
    public class DrawingCanvas : Canvas
    {
        public static readonly DependencyProperty DrawingToolTypeProperty = DependencyProperty.Register(
            nameof(DrawingToolType), typeof(DrawToolType), typeof(DrawingCanvas), new PropertyMetadata(DrawToolType.None));

        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
            nameof(StrokeThickness), typeof(double), typeof(DrawingCanvas), new PropertyMetadata(2d));

        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register(
            nameof(FontSize), typeof(double), typeof(DrawingCanvas), new PropertyMetadata(16d));

        public static readonly DependencyProperty VisualsProperty = DependencyProperty.Register(
            nameof(Visuals), typeof(List<Visual>), typeof(DrawingCanvas), new PropertyMetadata(null, OnVisualsChanged));

        private PenDrawTool _stroke;

        public DrawingCanvas()
        {
            Background = Brushes.Transparent;
        }

        public DrawToolType DrawingToolType
        {
            get => (DrawToolType)GetValue(DrawingToolTypeProperty);
            set => SetValue(DrawingToolTypeProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public List<Visual> Visuals
        {
            get => (List<Visual>)GetValue(VisualsProperty);
            set => SetValue(VisualsProperty, value);
        }

        protected override int VisualChildrenCount => (Visuals?.Count ?? 0) + base.VisualChildrenCount;

        protected override Visual GetVisualChild(int index)
        {
            int count = Visuals?.Count ?? 0;
            return index < count ? Visuals[index] : base.GetVisualChild(index - count);
        }

        private static void OnVisualsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var canvas = (DrawingCanvas)d;
            foreach (var visual in (e.OldValue as List<Visual>) ?? new List<Visual>())
            {
                canvas.RemoveVisualChild(visual);
            }
            foreach (var visual in (e.NewValue as List<Visual>) ?? new List<Visual>())
            {
                canvas.AddVisualChild(visual);
            }
        }

        private void AddVisual(Visual visual)
        {
            Visuals.Add(visual);
            AddVisualChild(visual);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (DrawingToolType == DrawToolType.None)
            {
                return;
            }
            var point = e.GetPosition(this);
            if (DrawingToolType == DrawToolType.Pen)
            {
                _stroke = new PenDrawTool(point, StrokeThickness);
                AddVisual(_stroke);
                CaptureMouse();
            }
            else
            {
                StartTextInput(point, DrawingToolType);
            }
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_stroke != null)
            {
                _stroke.AddPoint(e.GetPosition(this));
                e.Handled = true;
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (_stroke != null)
            {
                _stroke = null;
                ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Puts a TextBox at the point; Enter or leaving it turns non-empty text into a text or a note.
        /// </summary>
        private void StartTextInput(Point point, DrawToolType tool)
        {
            var box = new TextBox { MinWidth = 80, FontSize = FontSize };
            SetLeft(box, point.X);
            SetTop(box, point.Y);
            Children.Add(box);
            void Commit()
            {
                if (!Children.Contains(box))
                {
                    return;
                }
                Children.Remove(box);
                if (!string.IsNullOrEmpty(box.Text))
                {
                    AddVisual(tool == DrawToolType.Annotation
                        ? new AnnotationDrawTool(box.Text, point)
                        : (Visual)new TextDrawTool(box.Text, point, FontSize));
                }
            }
            box.KeyDown += (sender, e) =>
            {
                if (e.Key == Key.Enter)
                {
                    Commit();
                }
            };
            box.LostKeyboardFocus += (sender, e) => Commit();
            box.Loaded += (sender, e) => box.Focus();
        }
    }
}
