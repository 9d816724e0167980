/*
 * Options for the family group sheet report. It stores eleven scalar flags and counts, plus
 * references to the chosen spouse and family picture. A person and a media item cannot go into XML
 * directly, so each reference is paired with an ID. PrepareForSave refreshes those IDs from the
 * references, GetXml writes them, and Set(string) reads them back. Set(string) resolves the
 * picture through dataService but leaves the spouse as an ID. Clone is built on that XML round
 * trip rather than on Set(this). RemoveNonuserSettings and Reset treat the two references as
 * record-specific state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class FamilyGroupSheetReportOptions : BaseReportOptions
    {
        private bool            _useChronologicalOrder;
        private int             _extraChildren;
        private int             _spouseId;
        private IPerson         _spouse;
        private bool            _includeThumbnails;
        private bool            _useSilhouettes;
        private bool            _includeOtherSpouses;
        private bool            _includeLDSSection;
        private bool            _includeBlankRows;
        private bool            _includeSectionDividers;
        private bool            _showBlendedFamilies;
        private IMedia          _familyPicture;
        private MediaID         _familyPictureMediaId = MediaID.None;
        /// <summary>
        /// This list is created once and only exposed by reference. Nothing in this class fills it,
        /// writes it to XML or copies it in Set or Clone.
        /// </summary>
        private readonly List<IPerson> _spouseList = new List<IPerson>();

        /// <summary>
        /// The defaults give a chronological sheet with thumbnails and silhouettes, zero extra
        /// children and every optional section off. Timeline font options are removed because this
        /// report does not use them.
        /// </summary>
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

            fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// The base list is built first, and SetupFGSOptions then adjusts it for this report.
        /// Reversing the order would let the base setup run over the FGS changes.
        /// </summary>
        public override void InitItemsToInclude()
        {
            base.InitItemsToInclude();
            itemsToIncludeOptions.SetupFGSOptions();
        }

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
                    // Each assignment re-runs the add or remove on itemsToIncludeOptions, even
                    // when the value has not changed. XML loading and Set(source) assign the field
                    // directly, so they skip this step.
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
                    // SpouseId is the saved form of Spouse. GetXml overwrites it through
                    // PrepareForSave, so a value set here survives only until the next save unless
                    // Spouse matches it.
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
            get { return _spouseList; }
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
                    // The ID is kept in step with the object. For example, assigning media whose
                    // ID is 42 makes FamilyPictureMediaId 42, and assigning null resets it to
                    // MediaID.None.
                    if (_familyPicture != null)
                    {
                        if (_familyPictureMediaId != _familyPicture.ID)
                        {
                            _familyPictureMediaId = _familyPicture.ID;
                        }
                    }
                    else
                    {
                        _familyPictureMediaId = MediaID.None;   
                    }
                }
            }
        }

        /// <summary>
        /// Determines if silhouettes will be used for generic people within the report
        /// </summary>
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
                // This only acts on a real change. The spouse then follows the new root person,
                // read from the base's rootPerson field after base.RootPerson has been set. The
                // picture field is cleared directly, so _familyPictureMediaId keeps its old value
                // until PrepareForSave turns it into None.
                if (base.RootPerson != value)
                {
                    base.RootPerson = value;
                    Spouse = rootPerson == null ? null : rootPerson.Spouse;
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
                // Unlike the other setters, this one assigns without taking lockObject.
                _showBlendedFamilies = value;
            }
        }

        public override string GetXml()
        {
            string xml;
            lock (lockObject)
            {
                // The IDs are refreshed from Spouse and FamilyPicture before writing, so the XML
                // reflects the current objects. PrepareForSave takes lockObject again through the
                // SpouseId setter; C# locks are re-entrant, so that nested lock does not block.
                PrepareForSave();
                xml = base.GetXml();
                // Insert the new options into the XML
                StringBuilder sb = new StringBuilder();
				sb.Append("<useChronologicalOrder>" + _useChronologicalOrder.ToString() + "</useChronologicalOrder>");
				sb.Append("<extraChildren>" + _extraChildren.ToString() + "</extraChildren>");
                sb.Append("<includeThumbnails>" + _includeThumbnails.ToString() + "</includeThumbnails>");
                sb.Append("<includeOtherSpouses>" + _includeOtherSpouses.ToString() + "</includeOtherSpouses>");
                sb.Append("<includeLDSSection>" + _includeLDSSection.ToString() + "</includeLDSSection>");
                sb.Append("<includeBlankRows>" + _includeBlankRows.ToString() + "</includeBlankRows>");
                sb.Append("<includeSectionDividers>" + _includeSectionDividers.ToString() + "</includeSectionDividers>");
                sb.Append("<SpouseId>" + _spouseId.ToString() + "</SpouseId>");
                sb.Append("<FamilyPictureId>" + _familyPictureMediaId.ToString() + "</FamilyPictureId>");
                sb.Append("<useSilhouettes>" + _useSilhouettes.ToString() + "</useSilhouettes>");
                sb.Append("<showBlendedFamilies>" + _showBlendedFamilies.ToString() + "</showBlendedFamilies>");
                // All eleven elements are inserted together just before reportOptionsEndTag, in
                // the order built above. The base XML must contain that tag, or Insert throws.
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
                // The base settings are copied first, then this class's fields, but only when the
                // source is also a family group sheet. Spouse and FamilyPicture are copied as
                // references, so both instances point at the same objects. SpouseList is not
                // copied.
                base.Set(source);

                var specialty = source as FamilyGroupSheetReportOptions;
                if (specialty != null)
                {
                    _useChronologicalOrder = specialty.UseChronologicalOrder;
                    _extraChildren = specialty.ExtraChildren;

                    _includeThumbnails = specialty.IncludeThumbnails;
                    _includeOtherSpouses = specialty.IncludeOtherSpouses;
                    _includeLDSSection = specialty.IncludeLDSSection;
                    _includeBlankRows = specialty.IncludeBlankRows;
                    _includeSectionDividers = specialty.IncludeSectionDividers;
                    _useSilhouettes = specialty._useSilhouettes;
                    _showBlendedFamilies = specialty._showBlendedFamilies;
                    _spouse = specialty.Spouse;
                    _spouseId = specialty.SpouseId;
                    _familyPicture = specialty.FamilyPicture;
                    _familyPictureMediaId = specialty.FamilyPictureMediaId;
                }
            }
        }

        public override void Set(string xml)
        {
            if (String.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(xml);
                XmlDocUtil xmlUtil = new XmlDocUtil(xml);

                // Each element is looked up with a "//" path, and a missing one leaves the current
                // value. Boolean.Parse and Int32.Parse throw on unreadable text; no exception
                // handler covers them except the one in the FamilyPictureId block.
                XmlNode nd = xmlUtil.GetXMLNode("//useChronologicalOrder");
                if (nd != null)
                {
                    _useChronologicalOrder = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//extraChildren");
                if (nd != null)
                {
                    _extraChildren = Int32.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//includeBlankRows");
                if (nd != null)
                {
                    _includeBlankRows = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//includeLDSSection");
                if (nd != null)
                {
                    // Because the field is assigned directly, the LDS items are neither added nor
                    // removed here, unlike the IncludeLDSSection setter.
                    _includeLDSSection = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//includeOtherSpouses");
                if (nd != null)
                {
                    _includeOtherSpouses = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//includeThumbnails");
                if (nd != null)
                {
                    _includeThumbnails = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//includeSectionDividers");
                if (nd != null)
                {
                    _includeSectionDividers = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//SpouseId");
                if (nd != null)
                {
                    _spouseId = Int32.Parse(nd.InnerText);
                }

                // The Version text is parsed with the invariant culture, so "1" and "1.0" both
                // equal 1 on any locale. Only that value triggers IncludeNameOption.
                nd = xmlUtil.GetXMLNode("//Version");
                if (nd != null)
                {
                    if (Single.Parse(nd.InnerText, CultureInfo.InvariantCulture) == 1)
                    {
                        IncludeNameOption();
                    }
                }

                nd = xmlUtil.GetXMLNode("//FamilyPictureId");
                if (nd != null)
                {
                    try
                    {
                        // Any failure here resets both the ID and the picture to empty, whether it
                        // comes from an unreadable number or from the media lookup. When
                        // dataService is null, only the ID is taken and _familyPicture keeps its
                        // current value.
                        _familyPictureMediaId = (MediaID)Int32.Parse(nd.InnerText);
                        if (dataService != null)
                        {
                            _familyPicture = dataService.Media.Get(_familyPictureMediaId);
                        }
                    }
                    catch
                    {
                        _familyPictureMediaId = MediaID.None;
                        _familyPicture = null;
                    }
                }

                nd = xmlUtil.GetXMLNode("//useSilhouettes");
                if (nd != null)
                {
                    _useSilhouettes = Boolean.Parse(nd.InnerText);
                }
                nd = xmlUtil.GetXMLNode("//showBlendedFamilies");
                if (nd != null)
                {
                    _showBlendedFamilies = Boolean.Parse(nd.InnerText);
                }
            }
        }

        /// <summary>
        /// Due to the way the FGS report had a problem in 2.0 beta 3 we need to try and correct
        /// the versions that didn't prevent this specific NAME fact from being included.
        /// For this report it will "force" the name fact be included.
        /// </summary>
        private void IncludeNameOption()
        {
            // The loop stops at the first Name entry. If no Name entry is found, one entry with
            // "G" for both the fact and name formats is appended, so each call adds at most one.
            bool found = false;

            foreach (IncludedItemOptions itemOptions in itemsToIncludeOptions.IncludedItemsList)
            {
                if (itemOptions.FactTypeID == FactTypeID.Name)
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                IncludedItemOptions iio = new IncludedItemOptions
                                              {
                                                  FactTypeID = FactTypeID.Name,
                                                  FactFormatString = "G",
                                                  NameFormatString = "G"
                                              };
                itemsToIncludeOptions.IncludedItemsList.Add(iio);
            }            
        }

        public override object Clone()
        {
            FamilyGroupSheetReportOptions copyOfOptions;
            lock (lockObject)
            {
                copyOfOptions = new FamilyGroupSheetReportOptions();
                // The clone is rebuilt from this instance's XML, and GetXml also runs
                // PrepareForSave on this instance. Spouse is never read back from XML, so the
                // clone receives only SpouseId. The picture is re-fetched only if the new instance
                // has a dataService.
                copyOfOptions.Set(GetXml());
            }

            return copyOfOptions;
        }

        public void PrepareForSave()
        {
            // Both IDs are derived from the current objects. A null spouse gives PersonID.None and
            // a null picture gives MediaID.None. The spouse ID goes through the locked SpouseId
            // setter, while the picture ID is assigned directly.
            SpouseId = (int)(_spouse != null ? _spouse.ID : PersonID.None);
            _familyPictureMediaId = _familyPicture != null ? _familyPicture.ID : MediaID.None;
        }

        protected override string RemoveNonuserSettings(string xml)
        {
            var doc = new XmlDocUtil(xml);
            // The two record-specific IDs are removed by absolute path before the base removes its
            // own non-user settings from the result.
            doc.RemoveNode("/ReportOptions/SpouseId");
            doc.RemoveNode("/ReportOptions/FamilyPictureId");
            return base.RemoveNonuserSettings(doc.ToString());
        }

        public override void Reset()
        {
            // The spouse and picture references are saved before base.Reset and restored after it,
            // so they survive whatever the base resets. Their ID fields are not restored.
            var tempSpouse = _spouse;
            var tempPicture = _familyPicture;
            base.Reset();
            _spouse = tempSpouse;
            _familyPicture = tempPicture;
        }

    }
}
