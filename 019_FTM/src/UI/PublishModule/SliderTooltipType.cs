namespace FTM.UI.PublishModule
{
    /// <summary>
    /// Which splitter tooltip of the publish workspace is showing: none, the hide-left or
    /// hide-right button's, or the right panel sizer's.
    /// </summary>
    internal enum SliderTooltipType
    {
        None,
        HideLeft,
        HideRight,
        RightPanelSizer
    }
}
