/*
 * Holds relationship report settings: display flags, whether civil canon is included, and the from
 * and to people whose relationship is shown. Setting ToPerson also sets the base root person, and
 * setting FromPerson records that person's ID and rebuilds the report title from both names. Only
 * the five flags and the from-person ID are written to XML and copied by Set, and so carried by
 * Clone; the IPerson and IKinship references are not. RemoveNonuserSettings takes the stored ID
 * out again.
 */
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Text;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class RelationshipReportOptions : BaseReportOptions
    {
        private bool _showLabel;
        private bool _showThumbnail;
        private bool _useShortPlaceNames;
        private bool _autoAdjustFonts;
        private bool _includeCivilCanon;
        /// <summary>
        /// Persisted in XML and copied by Set, unlike the person references below; FromPerson
        /// updates it whenever it is assigned a non-null person.
        /// </summary>
        private int _relationshipFromPersonId;
        /// <summary>
        /// The from and to person fields feed GenerateReportTitle and exist only in memory.
        /// </summary>
        private IPerson _fromPerson;
        private IPerson _toPerson;
        private IKinship _kinship;

        #region Properties

        /// <summary>
        /// Gets or sets whether or not to show labels.
        /// </summary>
        public bool ShowLabel
        {
            get
            {
                return _showLabel;
            }

            set
            {
                lock (lockObject)
                {
                    _showLabel = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not to show thumbnails.
        /// </summary>
        public bool ShowThumbnail
        {
            get
            {
                return _showThumbnail;
            }

            set
            {
                lock (lockObject)
                {
                    _showThumbnail = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not to show short place names.
        /// </summary>
        public bool UseShortPlaceNames
        {
            get
            {
                return _useShortPlaceNames;
            }

            set
            {
                lock (lockObject)
                {
                    _useShortPlaceNames = value;
                }
            }
        }

        /// <summary>
        ///  Gets or sets whether or not to automatically adjust fonts.
        /// </summary>
        public bool AutoAdjustFonts
        {
            get
            {
                return _autoAdjustFonts;
            }

            set
            {
                lock (lockObject)
                {
                    _autoAdjustFonts = value;
                }
            }
        }

        /// <summary>
        ///  Gets or sets whether or not to include civil canons.
        /// </summary>
        public bool IncludeCivilCanon
        {
            get
            {
                return _includeCivilCanon;
            }

            set
            {
                lock (lockObject)
                {
                    _includeCivilCanon = value;
                }
            }
        }

        /// <summary>
        ///  Gets or sets the ID of the person the relationship is viewed from.
        /// </summary>
        public int RelationshipFromPersonId
        {
            get
            {
                return _relationshipFromPersonId;
            }

            set
            {
                lock (lockObject)
                {
                    _relationshipFromPersonId = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Person to view the relationship From.
        /// </summary>
        public IPerson FromPerson
        {
            get
            {
                return _fromPerson;
            }

            set
            {
                lock (lockObject)
                {
                    _fromPerson = value;
                    // Assigning null clears the person but keeps the previous ID and title.
                    if (_fromPerson != null)
                    {
                        // Runs after the field is assigned so the new name is used, and it runs
                        // under the lock; this class's GenerateReportTitle ignores the rootPerson
                        // argument and reads both person fields.
                        this.reportTitle = GenerateReportTitle(rootPerson);

                        this._relationshipFromPersonId = (int)_fromPerson.ID;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Person to view the relationship To.
        /// </summary>
        public IPerson ToPerson
        {
            get
            {
                return _toPerson;
            }

            set
            {
                lock (lockObject)
                {
                    _toPerson = value;
                    // Also assigns the base RootPerson property, so the root person follows the
                    // target person.
                    this.RootPerson = value;
                }
            }
        }

        public IKinship Kinship
        {
            get
            {
                return _kinship;
            }

            set
            {
                lock (lockObject)
                {
                    _kinship = value;
                }
            }
        }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the RelationshipReportOptions class.
        /// </summary>
        public RelationshipReportOptions() : base()
        {
            // Labels and thumbnails start on and the other flags off; the from-person ID starts at
            // 0 until FromPerson or Set assigns one.
            this.chartReportType = ChartReportType.ReportsRelationship;
            this._showLabel = true;
            this._showThumbnail = true;
            this._useShortPlaceNames = false;
            this._autoAdjustFonts = false;
            this._includeCivilCanon = false;
            this._relationshipFromPersonId = 0;

            // don't need these fonts
            this.fontOptions.RemoveTimelineOptionsForReports();
        }
        /// <summary>
        /// Gets the report options in XML.
        /// </summary>
        /// <returns>XML containing report options.</returns>
        public override string GetXml()
        {
            string xml;
            lock (lockObject)
            {
                // The extra elements go in as one block just before the base's closing
                // report-options tag, so they stay inside the root; the base XML must contain that
                // tag, or IndexOf returns -1 and Insert throws ArgumentOutOfRangeException.
                xml = base.GetXml();

                StringBuilder relationshipOptions = new StringBuilder();
                // Booleans format as True or False and the ID as a decimal number, both of which
                // the TryParse calls in Set(string) accept.
                relationshipOptions.AppendFormat("<includeCivilCanon>{0}</includeCivilCanon>", this._includeCivilCanon);
                relationshipOptions.AppendFormat("<showThumbnail>{0}</showThumbnail>", this._showThumbnail);
                relationshipOptions.AppendFormat("<useShortPlaceNames>{0}</useShortPlaceNames>", this._useShortPlaceNames);
                relationshipOptions.AppendFormat("<autoAdjustFonts>{0}</autoAdjustFonts>", this._autoAdjustFonts);
                relationshipOptions.AppendFormat("<showLabel>{0}</showLabel>", this._showLabel);
                relationshipOptions.AppendFormat("<RelationshipFromPersonId>{0}</RelationshipFromPersonId>", this._relationshipFromPersonId);

                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), relationshipOptions.ToString());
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
            lock (lockObject)
            {
                base.Set(source);

                // A source of another options type copies only the base settings.
                RelationshipReportOptions options = source as RelationshipReportOptions;
                if (options != null)
                {
                    this._includeCivilCanon = options.IncludeCivilCanon;
                    this._showThumbnail = options.ShowThumbnail;
                    this._useShortPlaceNames = options.UseShortPlaceNames;
                    this._autoAdjustFonts = options.AutoAdjustFonts;
                    this._showLabel = options.ShowLabel;
                    // The person and kinship references are not copied; only the stored
                    // from-person ID carries over.
                    this._relationshipFromPersonId = options.RelationshipFromPersonId;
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

            lock (lockObject)
            {
                base.Set(xml);

                XmlDocUtil util = new XmlDocUtil(xml);

                // Each element is optional, but when one is present TryParse writes straight into
                // the field: text such as "yes" fails and stores false, so a malformed value
                // resets the setting instead of keeping it.
                XmlNode node = util.GetXMLNode("//showThumbnail");
                if (node != null)
                {
                    bool.TryParse(node.InnerText, out this._showThumbnail);
                }

                node = util.GetXMLNode("//useShortPlaceNames");
                if (node != null)
                {
                    bool.TryParse(node.InnerText, out this._useShortPlaceNames);
                }

                node = util.GetXMLNode("//autoAdjustFonts");
                if (node != null)
                {
                    bool.TryParse(node.InnerText, out this._autoAdjustFonts);
                }

                node = util.GetXMLNode("//includeCivilCanon");
                if (node != null)
                {
                    bool.TryParse(node.InnerText, out this._includeCivilCanon);
                }

                node = util.GetXMLNode("//showLabel");
                if (node != null)
                {
                    bool.TryParse(node.InnerText, out this._showLabel);
                }

                // Likewise a non-numeric ID stores 0.
                node = util.GetXMLNode("//RelationshipFromPersonId");
                if (node != null)
                {
                    int.TryParse(node.InnerText, out this._relationshipFromPersonId);
                }
            }
        }

        /// <summary>
        /// The person argument is ignored; the from-person and the to-person are passed as format
        /// arguments 0 and 1, each formatted with the current name options.
        /// </summary>
        public override string GenerateReportTitle(IPerson person)
        {
            return string.Format(GlobalStrings.RelationshipReportTitle,
                                    ReportUtils.FormatPersonName(_fromPerson, ReportUtils.GetNameOptions(itemsToIncludeOptions.IncludedItemsList)),
                                    ReportUtils.FormatPersonName(_toPerson, ReportUtils.GetNameOptions(itemsToIncludeOptions.IncludedItemsList)));
        }

        public override object Clone()
        {
            RelationshipReportOptions clone;

            lock (lockObject)
            {
                clone = new RelationshipReportOptions();
                // Set copies the flags and from-person ID onto the fresh instance; FromPerson,
                // ToPerson and Kinship stay unset on the clone.
                clone.Set(this);
            }

            return clone;
        }

        /// <summary>
        /// Parses the XML, removes the stored from-person ID element, and passes the result to the
        /// base so it can strip its own entries as well.
        /// </summary>
        protected override string RemoveNonuserSettings(string xml)
        {
            XmlDocUtil util = new XmlDocUtil(xml);
            util.RemoveNode("/ReportOptions/RelationshipFromPersonId");

            return base.RemoveNonuserSettings(util.ToString());
        }
    }
}
