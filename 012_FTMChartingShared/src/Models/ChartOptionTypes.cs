namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The boxes whose look is set apart from the person boxes (which follow the person's sex):
    /// the three markings a user can give a person, and the picture frame.
    /// </summary>
    public enum BoxType
    {
        Marking_1 = 1,
        Marking_2 = 2,
        Marking_3 = 3,
        Pictures
    }

    /// <summary>
    /// Where a person's picture sits in the person box.
    /// </summary>
    public enum NodeImageLocation
    {
        LEFT,
        RIGHT,
        BACKGROUND
    }

    /// <summary>
    /// Which of the silhouette pictures stands in for a person without a photo.
    /// </summary>
    public enum SilhouetteIndex
    {
        First,
        Second,
        Third
    }

    /// <summary>
    /// The kinds of text a chart or report sets a font for (TextOptions keys below 1000).
    /// </summary>
    public enum TextType
    {
        Names,
        Facts,
        Chart_Title,
        Chart_Footer,
        Footnote,
        Notes_and_Sources,
        Generation_Labels,
        Chart_Text,
        Picture_Captions,
        Other_Captions,
        Report_Title,
        Report_Headers,
        Report_BodyLabel,
        Report_Body,
        Report_Timeline_Individual,
        Report_Timeline_Family,
        Report_Timeline_Historical,
        Report_Sources,
        Report_Footer,
        Preparer_Info,
        Life_Span,
        LDS_Ordinance_Status,
        Relationship,
        BarText,
        HistoricalEventTitle,
        HEADERSECTION,
        WaveformLabel,
        WaveformTickLabels,
        ReportTitleItem,
        VeryLargeSpacerItem
    }

    /// <summary>
    /// Horizontal alignment of a piece of text.
    /// </summary>
    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }
}
