using System;
using System.Collections.Generic;
using System.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// The bibliography entry of one master source: author, title and publication facts in
    /// bibliography order ("Author. Title. Place: Publisher, Date."), with the source's comment
    /// when the annotated format is chosen.
    /// </summary>
    public sealed partial class SourceBibliographyReportDocument
    {
        private static string GetBibliographyEntry(IMasterSource source)
        {
            var parts = new List<string>();
            if (!String.IsNullOrEmpty(source.Author))
                parts.Add(source.Author.TrimEnd('.'));
            if (!String.IsNullOrEmpty(source.Title))
                parts.Add(source.Title.TrimEnd('.'));
            string publisher = source.PublisherLocation;
            if (!String.IsNullOrEmpty(source.PublisherName))
                publisher = String.IsNullOrEmpty(publisher) ? source.PublisherName : publisher + ": " + source.PublisherName;
            if (!String.IsNullOrEmpty(source.PublishDate))
                publisher = String.IsNullOrEmpty(publisher) ? source.PublishDate : publisher + ", " + source.PublishDate;
            if (!String.IsNullOrEmpty(publisher))
                parts.Add(publisher);
            return parts.Count > 0 ? String.Join(". ", parts) + "." : String.Empty;
        }

        /// <summary>
        /// Orders sources by their entries, as a bibliography lists them.
        /// </summary>
        private static int CompareSourcesAlphabetically(IMasterSource x, IMasterSource y)
        {
            return String.Compare(GetBibliographyEntry(x), GetBibliographyEntry(y), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Writes one tabSourceBibliography row whose colSourceBibliography holds the entry as rich
        /// text in the body font.
        /// </summary>
        private void WriteSourceBibliography(IMasterSource masterSource, TextOptions textOptions)
        {
            string entry = GetBibliographyEntry(masterSource);
            var options = reportOptions as SourceBibliographyReportOptions;
            if (options != null && options.UseAnnotatedFormat && !String.IsNullOrEmpty(masterSource.Comment))
                entry += " " + masterSource.Comment;

            Font font = textOptions != null ? textOptions.TextFont : SystemFonts.DefaultFont;
            Color color = textOptions != null ? Color.FromName(textOptions.TextColor) : Color.Black;

            xmlWriter.WriteStartElement("tabSourceBibliography");
            ReportUtils.WriteElement(xmlWriter, "colSourceBibliography", RTFUtils.GetRtfFromText(entry, font, color));
            xmlWriter.WriteEndElement();
        }
    }
}
