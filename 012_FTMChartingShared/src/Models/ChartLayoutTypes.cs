namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// How a chart is laid out on paper or arranged. Book (paged) and Poster come first: the
    /// publish view's layout combo shows them in that order and casts its index to this type.
    /// </summary>
    public enum ChartLayoutTypes
    {
        Book,
        Poster,
        NONE,
        Standard,
        Pedigree,
        StandardPedigree,
        One_Page,
        Table
    }

    /// <summary>
    /// Space between boxes. The first three and Custom follow the spacing list of the chart options
    /// (its index is the value).
    /// </summary>
    public enum Spacing
    {
        Perfect,
        Collapsed,
        Squished,
        Custom,
        None,
        Normal,
        OneAndHalf,
        Generous
    }

    /// <summary>
    /// Whether boxes may overlap (horizontally) or run across page breaks.
    /// </summary>
    public enum Overlap
    {
        NoOverlap,
        HorizontalOverlap,
        Page
    }
}
