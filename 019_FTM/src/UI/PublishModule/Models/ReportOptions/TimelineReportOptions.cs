/*
 * Holds the Timeline report's settings (a group of flags plus a thumbnail size) and moves them in
 * and out of the shared report-options XML and between instances. Each setter writes its field
 * while holding the inherited lockObject, while getters read the field without it. GetXml starts
 * from the base class's XML and appends one element per setting under /ReportOptions, and
 * Set(string) looks the same element names up again, so the two must stay in step.
 * Set(BaseReportOptions) copies base settings and then Timeline settings from another instance,
 * and Clone builds a default instance and copies this one over it.
 */
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.XmlUtil;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// Encapsulates the data used to configure report options for the 'Timeline' option.
    /// </summary>
    public sealed class TimelineReportOptions : BaseReportOptions, Reports.ITimelineReportOptions
    {
        #region Declarations

        /// <summary>
        /// Backing fields for the properties below; outside the constructor they are written only
        /// by the setters and the two Set overloads, all under lockObject, while getters read them
        /// unlocked. Flags the constructor never touches start false by default.
        /// </summary>
        private bool _includeEventIcons;
        private bool _includeImmediateFamilyEvents;
        private bool _includeHistoricalEvents;
        private bool _includePrivateFacts;

        private bool _includeSpouseBirth;
        private bool _includeSiblingFacts;
        private bool _useCustomFactSentences;
        private bool _includeParentage;

        private bool _showHistoricalEventDetails;
        private bool _useThumbnails;
        /// <summary>
        /// Stored as given with no range check, so zero or negative values pass through both the
        /// setter and Set(string).
        /// </summary>
        private int _thumbnailImageSize;
        private bool _preferredFactsOnly;
        private bool _dateFactsOnly;

        #endregion

        #region Constructor

        public TimelineReportOptions()
        {
            chartReportType = ChartReportType.Timeline;

            // Defaults go through the setters, so each takes the lock: four flags start true,
            // while UseThumbnails, PreferredFactsOnly, DateFactsOnly and a size of 0 start off,
            // and the remaining flags keep their default false.
            IncludeEventIcons = true;
            IncludeImmediateFamilyEvents = true;
            IncludeSpouseBirth = true;
            IncludeSiblingFacts = true;
            UseThumbnails = false;
            ThumbnailImageSize = 0;
            PreferredFactsOnly = false;
            DateFactsOnly = false;

            // Adjusts the inherited fontOptions on every construction, including the fresh
            // instance Clone makes before copying into it.
            fontOptions.RemoveBodyOptionsForReports();
            fontOptions.RemoveSourceOptionsForReports();
        }

        #endregion

        #region Properties

        public bool IncludeEventIcons
        {
            get { return _includeEventIcons; }
            set
            {
                lock (lockObject)
                {
                    _includeEventIcons = value;
                }
            }
        }

        public bool IncludeImmediateFamilyEvents
        {
            get { return _includeImmediateFamilyEvents; }
            set
            {
                lock (lockObject)
                {
                    _includeImmediateFamilyEvents = value;
                }
            }
        }

        public bool IncludeHistoricalEvents
        {
            get { return _includeHistoricalEvents; }
            set
            {
                lock (lockObject)
                {
                    _includeHistoricalEvents = value;
                }
            }
        }

        public bool IncludePrivateFacts
        {
            get { return _includePrivateFacts; }
            set
            {
                lock (lockObject)
                {
                    _includePrivateFacts = value;
                }
            }
        }

        /// <summary>
        /// Controls whether Birth events for any spouses are also printed.
        /// </summary>
        public bool IncludeSpouseBirth
        {
            get { return _includeSpouseBirth; }
            set
            {
                lock (lockObject)
                {
                    _includeSpouseBirth = value;
                }
            }
        }

        /// <summary>
        /// Controls whether facts for siblings are also printed.
        /// </summary>
        public bool IncludeSiblingFacts
        {
            get { return _includeSiblingFacts; }
            set
            {
                lock (lockObject)
                {
                    _includeSiblingFacts = value;
                }
            }
        }

        /// <summary>
        /// Controls whether to prefer 'custom' sentence templates or 'standard' sentence templates, when
        /// generating fact sentences.
        /// </summary>
        public bool UseCustomFactSentences
        {
            get { return _useCustomFactSentences; }
            set
            {
                lock (lockObject)
                {
                    _useCustomFactSentences = value;
                }
            }
        }

        public bool IncludeParentage
        {
            get { return _includeParentage; }
            set
            {
                lock (lockObject)
                {
                    _includeParentage = value;
                }
            }
        }

        public bool ShowHistoricalEventDetails
        {
            get { return _showHistoricalEventDetails; }
            set
            {
                lock (lockObject)
                {
                    _showHistoricalEventDetails = value;
                }
            }
        }

        public bool UseThumbnails
        {
            get { return _useThumbnails; }
            set
            {
                lock (lockObject)
                {
                    _useThumbnails = value;
                }
            }
        }

        /// <summary>
        /// A size of 0 is the constructor default and goes with UseThumbnails being false.
        /// </summary>
        public int ThumbnailImageSize
        {
            get { return _thumbnailImageSize; }
            set
            {
                lock (lockObject)
                {
                    _thumbnailImageSize = value;
                }
            }
        }

        public bool PreferredFactsOnly
        {
            get { return _preferredFactsOnly; }
            set
            {
                lock (lockObject)
                {
                    _preferredFactsOnly = value;
                }
            }
        }

        public bool DateFactsOnly
        {
            get { return _dateFactsOnly; }
            set
            {
                lock (lockObject)
                {
                    _dateFactsOnly = value;
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Serializes unlocked, so a setter running at the same time on another thread may be
        /// reflected in some elements and not in others.
        /// </summary>
        public override string GetXml()
        {
            // Base settings are parsed first so the Timeline elements are added into the same
            // document rather than a separate one.
            XmlDocUtil tmp = new XmlDocUtil(base.GetXml());

            bool ignored;
            // Element names here, some shortened such as IncImmediateFamEvents, must match the
            // XPath names in Set(string) exactly, or the value is written but never read back.
            // Booleans become "True" or "False" through ToString, which bool.Parse accepts on
            // load.
            tmp.AddElement("/ReportOptions", "IncImmediateFamEvents", _includeImmediateFamilyEvents.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "IncHistoricalEvents", _includeHistoricalEvents.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "IncEventIcons", _includeEventIcons.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "IncPrivateFacts", _includePrivateFacts.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "IncludeSpouseBirth", _includeSpouseBirth.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "IncludeSiblingFacts", _includeSiblingFacts.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "UseCustomFactSentences", _useCustomFactSentences.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "IncludeParentage", _includeParentage.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "ShowHistoricalEventDetails", _showHistoricalEventDetails.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "UseThumbnails", _useThumbnails.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "ThumbnailImageSize", _thumbnailImageSize.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "PreferredFactsOnly", _preferredFactsOnly.ToString(), out ignored);
            tmp.AddElement("/ReportOptions", "DateFactsOnly", _dateFactsOnly.ToString(), out ignored);

            // Returns the whole combined document, base settings and Timeline settings together.
            return tmp.XDoc.OuterXml;
        }

        /// <summary>
        /// Copies settings from another options object. A null source is ignored and leaves
        /// everything unchanged.
        /// </summary>
        public override void Set(BaseReportOptions source)
        {
            //I'm not sure what would cause this to happen, but I saw it happen.
            if (source == null)
                return;

            lock (lockObject)
            {
                // Base settings are copied first, inside the same lock, so no setter on this
                // object can run between the base copy and the Timeline copy.
                base.Set(source);

                // A source of another options type updates only the base settings, and the
                // thirteen Timeline fields below keep their current values.
                TimelineReportOptions trOptions = source as TimelineReportOptions;
                if (trOptions != null)
                {
                    // Reads the source through its getters, which do not take the source's lock.
                    _includeEventIcons = trOptions.IncludeEventIcons;
                    _includeHistoricalEvents = trOptions.IncludeHistoricalEvents;
                    _includeImmediateFamilyEvents = trOptions.IncludeImmediateFamilyEvents;
                    _includePrivateFacts = trOptions.IncludePrivateFacts;
                    _includeSpouseBirth = trOptions.IncludeSpouseBirth;
                    _includeSiblingFacts = trOptions.IncludeSiblingFacts;
                    _useCustomFactSentences = trOptions.UseCustomFactSentences;
                    _includeParentage = trOptions.IncludeParentage;
                    _showHistoricalEventDetails = trOptions.ShowHistoricalEventDetails;
                    _useThumbnails = trOptions.UseThumbnails;
                    _thumbnailImageSize = trOptions.ThumbnailImageSize;
                    _preferredFactsOnly = trOptions.PreferredFactsOnly;
                    _dateFactsOnly = trOptions.DateFactsOnly;
                }
            }
        }

        /// <summary>
        /// Loads settings from XML produced by GetXml. Null or empty input is ignored and leaves
        /// all settings as they were.
        /// </summary>
        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;

            lock (lockObject)
            {
                // The base class reads its own part of the same string before the Timeline
                // elements are parsed here.
                base.Set(xml);

                // Each lookup uses a "//" path, so the element is found wherever it sits in the
                // document, not only directly under ReportOptions.
                XmlDocUtil xmlUtils = new XmlDocUtil(xml);
                // A missing element leaves its field unchanged, so XML that lacks some settings
                // keeps current values. For example, loading only
                // <IncEventIcons>False</IncEventIcons> into a new instance turns event icons off
                // and keeps every other constructor default.
                XmlNode node = xmlUtils.GetXMLNode("//IncImmediateFamEvents");
                // bool.Parse accepts "true" or "false" in any case and throws FormatException on
                // other text. An exception stops the load partway, leaving fields parsed earlier
                // already updated; the lock statement still releases the lock.
                if (node != null)
                    _includeImmediateFamilyEvents = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//IncHistoricalEvents");
                if (node != null)
                    _includeHistoricalEvents = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//IncEventIcons");
                if (node != null)
                    _includeEventIcons = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//IncPrivateFacts");
                if (node != null)
                    _includePrivateFacts = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//IncludeSpouseBirth");
                if (node != null)
                    _includeSpouseBirth = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//IncludeSiblingFacts");
                if (node != null)
                    _includeSiblingFacts = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//UseCustomFactSentences");
                if (node != null)
                    _useCustomFactSentences = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//IncludeParentage");
                if (node != null)
                    _includeParentage = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//ShowHistoricalEventDetails");
                if (node != null)
                    _showHistoricalEventDetails = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//UseThumbnails");
                if (node != null)
                    _useThumbnails = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//ThumbnailImageSize");
                // int.Parse throws on text that is not an integer, with the same partial-update
                // effect as a failed bool.Parse.
                if (node != null)
                    _thumbnailImageSize = int.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//PreferredFactsOnly");
                if (node != null)
                    _preferredFactsOnly = bool.Parse(node.InnerText);

                node = xmlUtils.GetXMLNode("//DateFactsOnly");
                if (node != null)
                    _dateFactsOnly = bool.Parse(node.InnerText);
            }
        }

        /// <summary>
        /// Holding this instance's lock during the copy makes setters on this instance wait, so the
        /// clone gets one consistent set of values.
        /// </summary>
        public override object Clone()
        {
            TimelineReportOptions result;

            lock (lockObject)
            {
                result = new TimelineReportOptions();
                // Overwrites the new instance's constructor defaults with this instance's base and
                // Timeline settings, in the same order as Set(BaseReportOptions).
                result.Set(this);
            }

            return result;
        }
        #endregion
    }
}
