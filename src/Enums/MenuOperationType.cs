namespace PDFEditor.WPF.Enums
{
    /// <summary>
    /// Operations of the document and window menus.
    /// </summary>
    public enum MenuOperationType
    {
        ZoomIn,
        ZoomOut,
        FullScreen,
        ExitFullScreen
    }
}
