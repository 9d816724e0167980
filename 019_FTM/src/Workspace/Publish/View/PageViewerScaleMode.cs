/*
 * Zoom choices for the page viewer: fixed percentages, plus fitting to width, text, one page or
 * two pages.
 */
namespace FTM.Workspace.Publish.View
{

    public enum PageViewerScaleMode
    {
        ScaleFixed,
        Scale500,
        Scale200,
        Scale150,
        Scale100,
        Scale75,
        Scale50,
        Scale25,
        PageWidth,
        TextWidth,
        WholePage,
        TwoPages
    }

}
