namespace FTM.UI.PlaceModule
{
    /// <summary>
    /// Which splitter tooltip of the places tab is showing.
    /// </summary>
    internal enum SliderTooltipType
    {
        none,
        leftButton,
        rightButton,
        rightGrip
    }
}
