namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// How people are numbered in descendant reports and charts.
    /// </summary>
    public enum DescendantNumberingSystem
    {
        Register,
        Ahnentafel,
        AhnentafelNumber,
        Average,
        Descendancy,
        FawcettGenerationNumber,
        GroupSheet,
        HendrickDynastyNumber,
        Henry,
        HenryBased,
        KSRandWC,
        Kekule,
        Modified_Register_System,
        RegisterBased
    }

    /// <summary>
    /// Where a pedigree's bracket meets the parents' boxes, in the chart options' alignment list
    /// order (top, centre, curved, straight).
    /// </summary>
    public enum PedigreeBracketAlignment
    {
        Top,
        Center,
        Bezier,
        Straight
    }

    /// <summary>
    /// How much of a chart's state a change touches or a save writes.
    /// </summary>
    public enum ChartStateLevel
    {
        NoChange,
        Completed,
        FULL_CHART,
        Layout,
        Level7MenuData,
        Reset,
        RestoreAll,
        ScrollPosition,
        Settings
    }

    /// <summary>
    /// Which way a chart's generations run.
    /// </summary>
    public enum ChartsPrimaryOrientation
    {
        HorizontalChart,
        RowsHorizontal,
        RowsVertical,
        VerticalChart
    }

    /// <summary>
    /// What a book page's header or footer shows. The first seven are the book properties dialog's
    /// choices, in its order (the dialog casts the value to the list index).
    /// </summary>
    public enum BookHeaderFooterFormat
    {
        None,
        PubName,
        AuthorAndPubName,
        PubNameAndAuthor,
        AuthorAndPubNameSeparated,
        PubNameAndAuthorSeparated,
        MatchSavedPubManner,
        Blank,
        BookTitle,
        BookTitleAndChapterName,
        BookTitleAndPageNumber,
        BookTitleChapterName,
        BookTitlePageNumber,
        BookTitle_ChapterName,
        BookTitle_PageNumber,
        ChapterName,
        ChapterNameAndPageNumber,
        ChapterNamePageNumber,
        ChapterName_PageNumber,
        Custom,
        NoHeaderFooter,
        NoHeadersOrFooters,
        PageNumber,
        PageNumberOnly
    }

    /// <summary>
    /// The part of a fact a report sorts by.
    /// </summary>
    public enum SortFactProperty
    {
        None,
        Date,
        DatePlace,
        Description,
        NoProperty,
        NoSorting,
        PersonNameFull,
        Place,
        PlacePlaceName,
        PropertyStart
    }

    /// <summary>
    /// How a fact's label is written before its value in a report.
    /// </summary>
    public enum FactLabelFormat
    {
        Full,
        AbbreviatedLabel,
        ColonAfterLabel,
        Date,
        FullLabel,
        NoLabelsWithComma,
        ShortLabel,
        WhenNoLabelSpecified
    }

    /// <summary>
    /// The letter case of a fact's label in a report.
    /// </summary>
    public enum FactLabelCase
    {
        Uppercase,
        CapitalizeEachWord,
        Capitalized,
        ChicagoStyle,
        LowerCase,
        MixedCase,
        UpperCase
    }

    /// <summary>
    /// Where a picture stands beside the text of a report item.
    /// </summary>
    public enum ImagePosition
    {
        Left,
        After,
        Below,
        BelowFact,
        Inline,
        Right,
        Top
    }

    /// <summary>
    /// The order a report sorts a field in.
    /// </summary>
    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
