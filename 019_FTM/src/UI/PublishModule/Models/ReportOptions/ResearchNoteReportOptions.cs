/*
 * Holds research note report settings on top of the selected-individual options: five flags that
 * choose which kinds of notes appear. The constructor left-aligns the footer and drops the source
 * and timeline fonts. GetXml, both Set overloads and Clone carry the five flags along with the
 * inherited individuals-to-include choice and selected person IDs, and the title is a fixed
 * resource string.
 */
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using System;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class ResearchNoteReportOptions : SelectedIndividualReportOptions
    {

        /// <summary>
        /// Defaults: private, person and research notes are shown; fact and relationship notes are
        /// hidden.
        /// </summary>
        private bool _showFactNotes = false;
        private bool _showRelationshipNotes = false;
        private bool _showPrivateNotes = true;
        private bool _showPersonNotes = true;
        private bool _showResearchNotes = true;
        public ResearchNoteReportOptions()
            : base()
        {
            this.chartReportType = ChartReportType.ReportsResearchNote;

            TextOptions textOptions;
            // TryGetValue leaves textOptions null when there is no footer entry, so that entry
            // must exist or the next line throws NullReferenceException.
            this.fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Footer, out textOptions);
            textOptions.TextAlignment = TextAlignment.Left;

            //don't need these fonts
            this.fontOptions.RemoveSourceOptionsForReports();
            this.fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// Each setter below takes the lock, while the getters read without it.
        /// </summary>
        public bool ShowPrivateNotes
        {
            get
            {
                return this._showPrivateNotes;
            }

            set
            {
                lock (this.lockObject)
                {
                    this._showPrivateNotes = value;
                }
            }
        }

        public bool ShowPersonNotes
        {
            get
            {
                return this._showPersonNotes;
            }

            set
            {
                lock (this.lockObject)
                {
                    this._showPersonNotes = value;
                }
            }
        }

        public bool ShowFactNotes
        {
            get
            {
                return this._showFactNotes;
            }

            set
            {
                lock (this.lockObject)
                {
                    this._showFactNotes = value;
                }
            }
        }

        public bool ShowRelationshipNotes
        {
            get
            {
                return this._showRelationshipNotes;
            }

            set
            {
                lock (this.lockObject)
                {
                    this._showRelationshipNotes = value;
                }
            }
        }
        public bool ShowResearchNotes
        {
            get
            {
                return this._showResearchNotes;
            }

            set
            {
                lock (this.lockObject)
                {
                    this._showResearchNotes = value;
                }
            }
        }
        /// <summary>
        /// Gets the report options in XML.
        /// </summary>
        /// <returns>XML containing report options.</returns>
        public override string GetXml()
        {
            string xml;

            lock (this.lockObject)
            {
                xml = base.GetXml();

                // All five flags go into one block before the closing report-options tag, in the
                // order private, person, fact, relationship, research; booleans render as True or
                // False, which bool.Parse in Set(string) accepts.
                xml = xml.Insert(xml.IndexOf(BaseReportOptions.reportOptionsEndTag), String.Format("<showPrivateNotes>{0}</showPrivateNotes><showPersonNotes>{1}</showPersonNotes><showFactNotes>{2}</showFactNotes><showRelationshipNotes>{3}</showRelationshipNotes><showResearchNotes>{4}</showResearchNotes>", this._showPrivateNotes, this._showPersonNotes, this._showFactNotes, this._showRelationshipNotes, this._showResearchNotes));
            }

            return xml;
        }

        /// <summary>
        /// Sets the report options object from the given source.
        /// </summary>
        /// <param name="source">Options to copy.</param>
        public override void Set(BaseReportOptions source)
        {
            // A null source is ignored and leaves every setting unchanged.
            if (source == null)
            {
                return;
            }

            lock (this.lockObject)
            {
                // The base Set copies the individuals-to-include choice and rebuilds the
                // selected-person map from the source's IDs and people.
                base.Set(source);

                // A source that is not a research note options object leaves the five note flags
                // unchanged.
                ResearchNoteReportOptions options = source as ResearchNoteReportOptions;
                if (options != null)
                {
                    this._showPrivateNotes = options.ShowPrivateNotes;
                    this._showFactNotes = options.ShowFactNotes;
                    this._showPersonNotes = options.ShowPersonNotes;
                    this._showRelationshipNotes = options.ShowRelationshipNotes;
                    this._showResearchNotes = options.ShowResearchNotes;
                }
            }
        }

        /// <summary>
        /// Sets the report options object from the given source object.
        /// </summary>
        /// <param name="xml">String with xml containing options to copy.</param>
        /// <exception cref="ArgumentException">Thrown if <paramref name="xml"/> isn't valid xml.</exception>
        /// <exception cref="InvalidCastException">Thrown if <paramref name="xml"/> doesn't contain valid report options.</exception>
        public override void Set(string xml)
        {
            // Null or empty XML returns before the base is called, so nothing changes.
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (this.lockObject)
            {                
                // The base call clears the selected-person map and reloads it from
                // SelectedIndividualId elements only when the stored choice is
                // SelectedIndividuals.
                base.Set(xml);

                XmlDocUtil util = new XmlDocUtil(xml);

                XmlNode node = util.GetXMLNode("//showPrivateNotes");
                if (node != null)
                {
                    // A missing element keeps its current value; text other than true or false, in
                    // any letter case, makes bool.Parse throw FormatException.
                    this._showPrivateNotes = bool.Parse(node.InnerText);
                }

                node = util.GetXMLNode("//showPersonNotes");
                if (node != null)
                {
                    this._showPersonNotes = bool.Parse(node.InnerText);
                }

                node = util.GetXMLNode("//showFactNotes");
                if (node != null)
                {
                    this._showFactNotes = bool.Parse(node.InnerText);
                }

                node = util.GetXMLNode("//showRelationshipNotes");
                if (node != null)
                {
                    this._showRelationshipNotes = bool.Parse(node.InnerText);
                }

                node = util.GetXMLNode("//showResearchNotes");
                if (node != null)
                {
                    this._showResearchNotes = bool.Parse(node.InnerText);
                }
            }
        }

        public override string GenerateReportTitle(IPerson person)
        {
            // Returns the same resource string for every person and bypasses the base's switch on
            // report type.
            return PersonReportsResource.PersonReport_C_ResearchNote;
        }

        public override object Clone()
        {
            ResearchNoteReportOptions clone;

            lock (this.lockObject)
            {
                // The constructor's footer alignment and font removal apply before Set copies this
                // object's settings.
                clone = new ResearchNoteReportOptions();
                clone.Set(this);
            }

            return clone;
        }
    }
}
