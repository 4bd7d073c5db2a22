// Stand-in for the DrawTools library: the visuals a DrawingCanvas makes.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DrawTools
{
    public abstract class DrawGeometryBase : DrawingVisual
    {
        protected DrawGeometryBase(DrawToolType drawingToolType)
        {
            DrawingToolType = drawingToolType;
        }

        public DrawToolType DrawingToolType { get; }
    }

    /// <summary>
    /// A note: its text and the point it was placed at, shown as a small mark.
    /// </summary>
    public class AnnotationDrawTool : DrawGeometryBase
    {
        public string annText;

        public Point startPoint;

        public AnnotationDrawTool(string text, Point point) : base(DrawToolType.Annotation)
        {
            annText = text;
            startPoint = point;
            using (var context = RenderOpen())
            {
                context.DrawRectangle(Brushes.Gold, new Pen(Brushes.DarkGoldenrod, 1), new Rect(point, new Size(16, 16)));
            }
        }
    }

    internal class PenDrawTool : DrawGeometryBase
    {
        private readonly List<Point> _points = new List<Point>();
        private readonly Pen _pen;

        public PenDrawTool(Point start, double thickness) : base(DrawToolType.Pen)
        {
            _pen = new Pen(Brushes.Red, thickness) { StartLineCap = PenLineCap.Round, EndLineCap = PenLineCap.Round, LineJoin = PenLineJoin.Round };
            AddPoint(start);
        }

        public void AddPoint(Point point)
        {
            _points.Add(point);
            var geometry = new StreamGeometry();
            using (var context = geometry.Open())
            {
                context.BeginFigure(_points[0], false, false);
                context.PolyLineTo(_points.Skip(1).ToList(), true, true);
            }
            using (var context = RenderOpen())
            {
                context.DrawGeometry(null, _pen, geometry);
            }
        }
    }

    internal class TextDrawTool : DrawGeometryBase
    {
        public TextDrawTool(string text, Point point, double fontSize) : base(DrawToolType.Text)
        {
            var formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, FlowDirection.LeftToRight,
                new Typeface("Segoe UI"), fontSize, Brushes.Black, 1.0);
            using (var context = RenderOpen())
            {
                context.DrawText(formattedText, point);
            }
        }
    }
}
