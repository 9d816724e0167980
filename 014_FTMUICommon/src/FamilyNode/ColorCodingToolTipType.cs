namespace FTM.UI.Common.FamilyNode
{
    /// <summary>
    /// Which colour-coding tooltip of a family node a binding asks about: the regular or the
    /// extended one (ColorCodingToolTipVisibilityConverter's parameter).
    /// </summary>
    public enum ColorCodingToolTipType
    {
        Regular,
        Extended
    }
}
