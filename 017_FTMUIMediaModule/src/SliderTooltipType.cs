namespace FTM.UI.MediaModule
{
    /// <summary>
    /// Which splitter tooltip of the media workspace is showing.
    /// </summary>
    internal enum SliderTooltipType
    {
        None,
        LeftPanelCollapseArrow,
        RightPanelSize,
        BottomPanelSize,
        BottomPanelOpenClose,
        SplitVert
    }
}
