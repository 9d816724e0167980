namespace TaldaTor.Shared.Interfaces
{
    public enum PublicationCategory
    {
        /// <summary>
        /// Chart is 0 and is the default category for an unset publication.
        /// </summary>
        Chart,
        Report,
        Book,

        /// <summary>
        /// A chart, report or book made for a person in the Publish workspace.
        /// </summary>
        IndividualPublication,

        /// <summary>
        /// The kinds of chart and report the font dialog tells apart (which text items it offers).
        /// </summary>
        AncestorChart,
        Check,
        Event,
        Macro,
        Micro,
        Tasks,

        /// <summary>
        /// A chart being customized in the Publish workspace (the chart preview reports a chart it
        /// could not make under it).
        /// </summary>
        Customize,

        /// <summary>
        /// A text item the Publish workspace made from a story.
        /// </summary>
        PublishModule,

        /// <summary>
        /// A folder of combined publications (the saved books the save-book dialog lists).
        /// </summary>
        CombinedPublicationsFolder
    }
}
