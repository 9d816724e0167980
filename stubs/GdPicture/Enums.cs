// Stand-in for the GdPicture imaging library's enumerations the media viewer names (document
// formats, status codes, TIFF compressions and the viewer's display modes).
namespace GdPicture9
{
    public enum DocumentFormat
    {
        DocumentFormatUNKNOWN = -1,
        DocumentFormatBMP = 0,
        DocumentFormatICO = 1,
        DocumentFormatJPEG = 2,
        DocumentFormatPNG = 13,
        DocumentFormatTIFF = 18,
        DocumentFormatGIF = 25,
        DocumentFormatJ2K = 31,
        DocumentFormatPDF = 100
    }

    public enum GdPictureStatus
    {
        OK = 0,
        GenericError = 1,
        InvalidParameter = 2,
        UnknownImageFormat = 13
    }

    public enum TiffCompression
    {
        TiffCompressionLZW = 5,
        TiffCompressionPACKBITS = 32773
    }

    public enum ViewerMouseMode
    {
        MouseModeDefault,
        MouseModePan,
        MouseModeMagnifier
    }

    public enum ViewerZoomMode
    {
        ZoomMode100,
        ZoomModeFitToViewer,
        ZoomModeWidthViewer,
        ZoomModeHeightViewer,
        ZoomModeCustom
    }

    public enum ViewerMouseWheelMode
    {
        MouseWheelModeZoom
    }

    public enum ViewerDocumentAlignment
    {
        DocumentAlignmentMiddleCenter
    }

    public enum ViewerDocumentPosition
    {
        DocumentPositionMiddleCenter
    }

    public enum DisplayQuality
    {
        DisplayQualityLow,
        DisplayQualityBicubic
    }

    public enum MouseButton
    {
        MouseButtonLeft
    }
}
