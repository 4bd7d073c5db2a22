// Stand-in for the DrawTools library: the tools a DrawingCanvas draws with.
namespace DrawTools
{
    public enum DrawToolType
    {
        None,
        Pen,
        Text,
        Annotation
    }
}
