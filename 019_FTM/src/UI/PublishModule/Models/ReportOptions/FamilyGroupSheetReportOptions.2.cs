/*
 * Stores the layout choices for a family group sheet. It also keeps two object references, the
 * spouse and the family picture, each paired with a numeric id that is what actually goes into the
 * XML. GetXml first runs PrepareForSave to refresh those ids from the references, then appends
 * every option before the base closing tag. Set(string) reads the same elements back by name; it
 * can restore only ids, and it looks the picture up through dataService when one is present.
 * Set(BaseReportOptions) copies both references and ids, while Clone goes through an XML round
 * trip instead.
 */
namespace FTM.UI.PublishModule.Models.ReportOptions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Xml;

    using FTM.Charting.Shared.Models;
    using FTM.Shared.XmlUtil;

    using TaldaTor.Shared.Interfaces;
    using TaldaTor.Shared.Utility;

    public sealed class FamilyGroupSheetReportOptions : BaseReportOptions
    {
        #region Fields

        /// <summary>
        /// The list is fixed at construction; callers fill and clear it through SpouseList, and
        /// none of the XML or copy methods here touch it.
        /// </summary>
        private readonly List<IPerson> _spouseList = new List<IPerson>();
        private bool _useChronologicalOrder;
        private int _extraChildren;
        /// <summary>
        /// Kept in step with _familyPicture by the FamilyPicture setter and by PrepareForSave; this
        /// is the value that reaches the FamilyPictureId element.
        /// </summary>
        private MediaID _familyPictureMediaId = MediaID.None;
        /// <summary>
        /// Numeric form of _spouse used for saving. PrepareForSave overwrites it from _spouse, so a
        /// value assigned directly survives only until the next GetXml.
        /// </summary>
        private int _spouseId;
        private IPerson _spouse;
        private bool _includeThumbnails;
        private bool _useSilhouettes;
        private bool _includeOtherSpouses;
        private bool _includeLDSSection;
        private bool _includeBlankRows;
        private bool _includeSectionDividers;
        private bool _showBlendedFamilies;
        private IMedia _familyPicture;
        #endregion

        #region Constructors

        public FamilyGroupSheetReportOptions()
        {
            chartReportType = ChartReportType.FamilyGroupSheet;
            _includeBlankRows = false;
            _includeThumbnails = true;
            _includeSectionDividers = false;
            _includeLDSSection = false;
            _includeOtherSpouses = false;
            _useSilhouettes = true;
            _showBlendedFamilies = false;
            _useChronologicalOrder = true;
            _extraChildren = 0;
            _familyPicture = null;

            // The base constructor has already run when these defaults are set; timeline font
            // options are then dropped from this report's font choices.
            fontOptions.RemoveTimelineOptionsForReports();
        }

        public override void InitItemsToInclude()
        {
            base.InitItemsToInclude();
            // Runs after the base setup, so the family-group-sheet item setup is applied last.
            itemsToIncludeOptions.SetupFGSOptions();
        }

        #endregion Constructors

        #region Public Properties

        public bool UseChronologicalOrder
        {
            get
            {
                return _useChronologicalOrder;
            }

            set
            {
                lock (lockObject)
                {
                    _useChronologicalOrder = value;
                }
            }
        }

        public int ExtraChildren
        {
            get
            {
                return _extraChildren;
            }

            set
            {
                lock (lockObject)
                {
                    _extraChildren = value;
                }
            }
        }

        public bool IncludeThumbnails
        {
            get
            {
                return _includeThumbnails;
            }

            set
            {
                lock (lockObject)
                {
                    _includeThumbnails = value;
                }
            }
        }

        public bool IncludeOtherSpouses
        {
            get
            {
                return _includeOtherSpouses;
            }

            set
            {
                lock (lockObject)
                {
                    _includeOtherSpouses = value;
                }
            }
        }

        public bool IncludeLDSSection
        {
            get
            {
                return _includeLDSSection;
            }

            set
            {
                lock (lockObject)
                {
                    _includeLDSSection = value;
                    // Turning the section on or off also adds or removes the matching items in
                    // itemsToIncludeOptions. The Set methods write the field directly and skip
                    // this step.
                    if (_includeLDSSection)
                    {
                        itemsToIncludeOptions.AddLdsBepsItems();
                    }
                    else
                    {
                        itemsToIncludeOptions.RemoveLdsBepsItems();
                    }
                }
            }
        }

        public bool IncludeBlankRows
        {
            get
            {
                return _includeBlankRows;
            }

            set
            {
                lock (lockObject)
                {
                    _includeBlankRows = value;
                }
            }
        }

        public bool IncludeSectionDividers
        {
            get
            {
                return _includeSectionDividers;
            }

            set
            {
                lock (lockObject)
                {
                    _includeSectionDividers = value;
                }
            }
        }

        public int SpouseId
        {
            get
            {
                return _spouseId;
            }

            set
            {
                lock (lockObject)
                {
                    _spouseId = value;
                }
            }
        }

        public IPerson Spouse
        {
            get
            {
                return _spouse;
            }

            set
            {
                lock (lockObject)
                {
                    _spouse = value;
                }
            }
        }

        public List<IPerson> SpouseList
        {
            get
            {
                return _spouseList;
            }
        }

        public MediaID FamilyPictureMediaId
        {
            get
            {
                return _familyPictureMediaId;
            }

            set
            {
                lock (lockObject)
                {
                    _familyPictureMediaId = value;
                }
            }
        }

        public IMedia FamilyPicture
        {
            get
            {
                return _familyPicture;
            }

            set
            {
                lock (lockObject)
                {
                    _familyPicture = value;
                    // Assigning a picture copies its ID into _familyPictureMediaId, and assigning
                    // null resets the id to MediaID.None, so the pair stays consistent through
                    // this setter.
                    if (_familyPicture != null && (_familyPictureMediaId != _familyPicture.ID))
                    {
                        _familyPictureMediaId = _familyPicture.ID;
                    }

                    if (_familyPicture == null)
                    {
                        _familyPictureMediaId = MediaID.None;
                    }
                }
            }
        }

        public bool UseSilhouettes
        {
            get
            {
                return _useSilhouettes;
            }

            set
            {
                lock (lockObject)
                {
                    _useSilhouettes = value;
                }
            }
        }

        public override IPerson RootPerson
        {
            get
            {
                return base.RootPerson;
            }

            set
            {
                // Assigning the same person again does nothing, which keeps the chosen spouse and
                // picture in place.
                if (this.RootPerson != value)
                {
                    base.RootPerson = value;
                    // Reads the protected rootPerson field that base.RootPerson has just set, so
                    // Spouse follows the new root person, or becomes null when the root is
                    // cleared.
                    Spouse = rootPerson == null ? null : rootPerson.Spouse;
                    // Only the reference is cleared; _familyPictureMediaId keeps its old value
                    // until PrepareForSave sets it to MediaID.None. For example, if a picture with
                    // ID 7 is chosen and the root person then changes, the next GetXml writes the
                    // None id, not 7.
                    _familyPicture = null;
                }
            }
        }

        public bool ShowBlendedFamilies
        {
            get
            {
                return _showBlendedFamilies;
            }

            set
            {
                _showBlendedFamilies = value;
            }
        }
        #endregion Public Properties

        #region Public Methods

        public override string GetXml()
        {
            string xml;

            lock (lockObject)
            {
                // Must run before the XML is built, because it refreshes SpouseId and
                // FamilyPictureMediaId from the current references. As a side effect, GetXml
                // changes those two fields. The SpouseId setter takes lockObject again, which
                // works because a thread may re-enter a lock it already holds.
                PrepareForSave();

                xml = base.GetXml();

                var sb = new StringBuilder();

                sb.Append("<useChronologicalOrder>" + _useChronologicalOrder + "</useChronologicalOrder>");
                sb.Append("<extraChildren>" + _extraChildren + "</extraChildren>");
                sb.Append("<includeThumbnails>" + _includeThumbnails + "</includeThumbnails>");
                sb.Append("<includeOtherSpouses>" + _includeOtherSpouses + "</includeOtherSpouses>");
                sb.Append("<includeLDSSection>" + _includeLDSSection + "</includeLDSSection>");
                sb.Append("<includeBlankRows>" + _includeBlankRows + "</includeBlankRows>");
                sb.Append("<includeSectionDividers>" + _includeSectionDividers + "</includeSectionDividers>");
                sb.Append("<SpouseId>" + _spouseId + "</SpouseId>");
                sb.Append("<FamilyPictureId>" + _familyPictureMediaId + "</FamilyPictureId>");
                sb.Append("<useSilhouettes>" + _useSilhouettes + "</useSilhouettes>");
                sb.Append("<showBlendedFamilies>" + _showBlendedFamilies + "</showBlendedFamilies>");

                // All eleven elements go in as one block just before reportOptionsEndTag, so they
                // stay inside the root element. Their names must match the XPath lookups in
                // Set(string).
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), sb.ToString());
            }

            return xml;
        }

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(source);

                // The base part is copied from any source, but the family-specific fields only
                // from another FamilyGroupSheetReportOptions. The spouse and picture references
                // are shared with the source, not duplicated.
                var options = source as FamilyGroupSheetReportOptions;
                if (options != null)
                {
                    _useChronologicalOrder = options.UseChronologicalOrder;
                    _extraChildren = options.ExtraChildren;
                    _includeThumbnails = options.IncludeThumbnails;
                    _includeOtherSpouses = options.IncludeOtherSpouses;
                    _includeLDSSection = options.IncludeLDSSection;
                    _includeBlankRows = options.IncludeBlankRows;
                    _includeSectionDividers = options.IncludeSectionDividers;
                    _useSilhouettes = options._useSilhouettes;
                    _showBlendedFamilies = options._showBlendedFamilies;
                    _spouse = options.Spouse;
                    _spouseId = options.SpouseId;
                    _familyPicture = options.FamilyPicture;
                    _familyPictureMediaId = options.FamilyPictureMediaId;
                }
            }
        }

        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(xml);

                var xmlDocUtil = new XmlDocUtil(xml);

                // Each element is optional, and a missing node leaves the current value. A node
                // whose text bool.Parse or int.Parse rejects throws FormatException out of this
                // method.
                XmlNode node = xmlDocUtil.GetXMLNode("//useChronologicalOrder");
                if (node != null)
                {
                    _useChronologicalOrder = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//extraChildren");
                if (node != null)
                {
                    _extraChildren = int.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//includeBlankRows");
                if (node != null)
                {
                    _includeBlankRows = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//includeLDSSection");
                if (node != null)
                {
                    _includeLDSSection = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//includeOtherSpouses");
                if (node != null)
                {
                    _includeOtherSpouses = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//includeThumbnails");
                if (node != null)
                {
                    _includeThumbnails = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//includeSectionDividers");
                if (node != null)
                {
                    _includeSectionDividers = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//SpouseId");
                if (node != null)
                {
                   // Only the id is restored; _spouse is not set here, so Spouse keeps whatever
                   // reference it held before the load.
                   _spouseId = int.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//Version");
                // Options saved with Version 1 get a Name item added to the included items if they
                // lack one. InvariantCulture makes "1" and "1.0" both parse to 1 on any locale.
                if ((node != null) && (float.Parse(node.InnerText, System.Globalization.CultureInfo.InvariantCulture) == 1))
                {
                    IncludeNameOption();
                }

                node = xmlDocUtil.GetXMLNode("//FamilyPictureId");
                if (node != null)
                {
                    // A failure in parsing or in the media lookup falls back to the default id and
                    // no picture, rather than ending the load. Without a dataService only the id
                    // is restored, and _familyPicture keeps its previous value.
                    try
                    {
                        _familyPictureMediaId = (MediaID)int.Parse(node.InnerText);
                        if (dataService != null)
                        {
                            _familyPicture = dataService.Media.Get(_familyPictureMediaId);
                        }
                    }
                    catch
                    {
                        _familyPictureMediaId = default(MediaID);
                        _familyPicture = null;
                    }
                }

                node = xmlDocUtil.GetXMLNode("//useSilhouettes");
                if (node != null)
                {
                    _useSilhouettes = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//showBlendedFamilies");
                if (node != null)
                {
                    _showBlendedFamilies = bool.Parse(node.InnerText);
                }
            }
        }

        private void IncludeNameOption()
        {
            // Looks for an existing Name item first, so the entry is added at most once.
            bool nameOptionExist = false;
            foreach (IncludedItemOptions item in this.itemsToIncludeOptions.IncludedItemsList)
            {
                if (item.FactTypeID == FactTypeID.Name)
                {
                    nameOptionExist = true;
                    break;
                }
            }

            if (!nameOptionExist)
            {
                IncludedItemOptions itemOptionForName = new IncludedItemOptions()
                                                            {
                                                                FactTypeID = FactTypeID.Name,
                                                                FactFormatString = "G",
                                                                NameFormatString = "G"
                                                            };
                this.itemsToIncludeOptions.IncludedItemsList.Add(itemOptionForName);
            }
        }

        /// <summary>
        /// Copies through GetXml and Set(string) rather than Set(this), so the copy gets ids, not
        /// references. The copy's Spouse stays null, so a later GetXml on the copy writes
        /// PersonID.None as SpouseId unless a Spouse is assigned first. Because GetXml runs
        /// PrepareForSave, cloning also refreshes this instance's two ids.
        /// </summary>
        public override object Clone()
        {
            FamilyGroupSheetReportOptions copy;

            lock (lockObject)
            {
                copy = new FamilyGroupSheetReportOptions();
                copy.Set(this.GetXml());
            }

            return copy;
        }

        public void PrepareForSave()
        {
            // A null spouse maps to PersonID.None and a null picture to MediaID.None, so the saved
            // ids match the references at save time.
            SpouseId = (int)(_spouse != null ? _spouse.ID : PersonID.None);
            _familyPictureMediaId = _familyPicture != null ? _familyPicture.ID : MediaID.None;
        }

        #endregion Public Methods

        /// <summary>
        /// Remove nodes that don't serve function of setting user preferences
        /// but rather provide special state functionality for the app.
        /// </summary>
        protected override string RemoveNonuserSettings(string xml)
        {
            var xmlDoc = new XmlDocUtil(xml);

            // These two ids point at particular records, so they are stripped before the base does
            // its own filtering. The XPaths are absolute and match only direct children of
            // ReportOptions.
            xmlDoc.RemoveNode("/ReportOptions/SpouseId");
            xmlDoc.RemoveNode("/ReportOptions/FamilyPictureId");

            return base.RemoveNonuserSettings(xmlDoc.ToString());
        }

        /// <summary>
        /// Reset options to default.
        /// </summary>
        public override void Reset()
        {
            // _spouseId and _familyPictureMediaId are not saved here; the next PrepareForSave
            // rebuilds them from the restored references.
            IPerson tempSpouse = _spouse;
            IMedia tempFamilyPicture = _familyPicture;
            base.Reset(); //only thing overridden is that spouse and family pic don't reset

            _spouse = tempSpouse;
            _familyPicture = tempFamilyPicture;
        }
    }
}
