/*
 * Style choices for custom message boxes: the header layout of the content and the image variant.
 */
namespace FTM.UI.CustomMessageBoxes
{
    public enum ContentWithHeaderStyle
    {
        NoHeader,
        NoHeaderCentered,
        Simple,
        BoldHeader,
        FenberaSync
    }

    public enum ImageStyle
    {
        Common,
        Alert,
        Big
    }
}
