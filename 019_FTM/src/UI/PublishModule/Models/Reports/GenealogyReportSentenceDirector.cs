using FTM.Charting.Shared.Formatters;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Makes the sentence formatter of a genealogy report's facts: one kind of formatter for each
    /// kind of sentence (a person's own facts, the facts shared with a spouse).
    /// </summary>
    public abstract class GenealogyReportSentenceFormatterBuilder
    {
        public abstract GenealogyFactSentenceFormatInfo BuildSentenceFormatter();
    }

    /// <summary>
    /// Builds the formatter its builder makes; the builder can be swapped to build another from the
    /// same director. Formatter is the last one built.
    /// </summary>
    public class GenealogyReportSentenceDirector
    {
        public GenealogyReportSentenceDirector(GenealogyReportSentenceFormatterBuilder formatterBuilder)
        {
            FormatterBuilder = formatterBuilder;
        }

        public GenealogyReportSentenceFormatterBuilder FormatterBuilder { get; set; }

        public GenealogyFactSentenceFormatInfo Formatter { get; private set; }

        public void ConstructSentenceFormatter()
        {
            Formatter = FormatterBuilder.BuildSentenceFormatter();
        }
    }
}
