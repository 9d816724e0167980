using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// Where a report puts the sources it cites.
    /// </summary>
    public enum IncludeSourceAs
    {
        Footnote,
        Endnote
    }

    /// <summary>
    /// A field a report's items are sorted by: a fact type, the part of the fact, and the order.
    /// </summary>
    [Serializable]
    public class FactSortField
    {
        public FactTypeID SortFieldFactTypeId { get; set; } = FactTypeID.Name;

        public SortFactProperty SortFactProperty { get; set; } = SortFactProperty.None;

        public SortDirection SortDirection { get; set; } = SortDirection.Ascending;

        public FactSortField()
        {
        }

        public FactSortField(FactSortField src)
        {
            SortFieldFactTypeId = src.SortFieldFactTypeId;
            SortFactProperty = src.SortFactProperty;
            SortDirection = src.SortDirection;
        }

        public FactSortField Clone()
        {
            return (FactSortField)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            FactSortField other = obj as FactSortField;
            return other != null && other.SortFieldFactTypeId == SortFieldFactTypeId
                && other.SortFactProperty == SortFactProperty && other.SortDirection == SortDirection;
        }

        public override int GetHashCode()
        {
            return ((int)SortFieldFactTypeId * 31 + (int)SortFactProperty) * 2 + (int)SortDirection;
        }

        internal string GetXML(string tag)
        {
            return string.Format(CultureInfo.InvariantCulture, "<{0}><factTypeID>{1}</factTypeID><property>{2}</property><direction>{3}</direction></{0}>",
                tag, (int)SortFieldFactTypeId, SortFactProperty, SortDirection);
        }

        internal static FactSortField FromXml(XmlNode node)
        {
            FactSortField field = new FactSortField();
            foreach (XmlNode child in node.ChildNodes)
            {
                switch (child.Name)
                {
                    case "factTypeID": field.SortFieldFactTypeId = int.Parse(child.InnerText, CultureInfo.InvariantCulture); break;
                    case "property": field.SortFactProperty = (SortFactProperty)Enum.Parse(typeof(SortFactProperty), child.InnerText); break;
                    case "direction": field.SortDirection = (SortDirection)Enum.Parse(typeof(SortDirection), child.InnerText); break;
                }
            }
            return field;
        }
    }

    /// <summary>
    /// What a report includes: the facts (one IncludedItemOptions each, in order), which notes,
    /// the sources, private and blank facts, the person numbering and the sort fields. Persisted
    /// as an ItemsToInclude node by GetXML and read back by Set(XmlDocUtil).
    /// </summary>
    [Serializable]
    public class ItemsToIncludeOptions : ICloneable
    {
        private readonly object lockObj = new object();
        private List<IncludedItemOptions> includedItemsList = new List<IncludedItemOptions>();

        private bool factsIncludePrivateFacts;
        private bool factsIncludeBlankFacts;
        private bool factsUseShortPlaceName;
        private bool factsUseSpecifiedOrder;
        private bool factsIncludeOnlyPreferred;
        private bool citationsInclude;
        private IncludeSourceAs includeSourceAs = IncludeSourceAs.Endnote;
        private bool notesInclude;
        private bool notesPersonInclude;
        private bool notesFactInclude;
        private bool notesRelationshipInclude;
        private bool notesResearchInclude;
        private bool notesPrivateInclude;
        private bool printIndNumber;
        private int indNumberStartNumber = 1;
        private int indNumberStartChartNumber = 1;
        private ChartReportType chartReportType = ChartReportType.Undefined;
        private FactSortField primarySortField;
        private FactSortField secondarySortField;

        /// <summary>
        /// The default list: name, birth, marriage and death, and the custom fact item.
        /// </summary>
        public ItemsToIncludeOptions()
        {
            includedItemsList.Add(new IncludedItemOptions(FactTypeID.Name));
            includedItemsList.Add(new IncludedItemOptions(FactTypeID.Birth));
            includedItemsList.Add(new IncludedItemOptions(FactTypeID.Marriage));
            includedItemsList.Add(new IncludedItemOptions(FactTypeID.Death));
            includedItemsList.Add(new IncludedItemOptions(CustomFactTypeID.Custom));
        }

        public ItemsToIncludeOptions(ItemsToIncludeOptions src)
            : this()
        {
            Set(src);
        }

        #region Properties

        public List<IncludedItemOptions> IncludedItemsList
        {
            get { lock (lockObj) { return includedItemsList; } }
        }

        public bool FactsIncludePrivateFacts
        {
            get { lock (lockObj) { return factsIncludePrivateFacts; } }
            set { lock (lockObj) { factsIncludePrivateFacts = value; } }
        }

        public bool FactsIncludeBlankFacts
        {
            get { lock (lockObj) { return factsIncludeBlankFacts; } }
            set { lock (lockObj) { factsIncludeBlankFacts = value; } }
        }

        public bool FactsUseShortPlaceName
        {
            get { lock (lockObj) { return factsUseShortPlaceName; } }
            set { lock (lockObj) { factsUseShortPlaceName = value; } }
        }

        public bool FactsUseSpecifiedOrder
        {
            get { lock (lockObj) { return factsUseSpecifiedOrder; } }
            set { lock (lockObj) { factsUseSpecifiedOrder = value; } }
        }

        public bool FactsIncludeOnlyPreferred
        {
            get { lock (lockObj) { return factsIncludeOnlyPreferred; } }
            set { lock (lockObj) { factsIncludeOnlyPreferred = value; } }
        }

        public bool CitationsInclude
        {
            get { lock (lockObj) { return citationsInclude; } }
            set { lock (lockObj) { citationsInclude = value; } }
        }

        public IncludeSourceAs IncludeSourceAs
        {
            get { lock (lockObj) { return includeSourceAs; } }
            set { lock (lockObj) { includeSourceAs = value; } }
        }

        public bool NotesInclude
        {
            get { lock (lockObj) { return notesInclude; } }
            set { lock (lockObj) { notesInclude = value; } }
        }

        public bool NotesPersonInclude
        {
            get { lock (lockObj) { return notesPersonInclude; } }
            set { lock (lockObj) { notesPersonInclude = value; } }
        }

        public bool NotesFactInclude
        {
            get { lock (lockObj) { return notesFactInclude; } }
            set { lock (lockObj) { notesFactInclude = value; } }
        }

        public bool NotesRelationshipInclude
        {
            get { lock (lockObj) { return notesRelationshipInclude; } }
            set { lock (lockObj) { notesRelationshipInclude = value; } }
        }

        public bool NotesResearchInclude
        {
            get { lock (lockObj) { return notesResearchInclude; } }
            set { lock (lockObj) { notesResearchInclude = value; } }
        }

        public bool NotesPrivateInclude
        {
            get { lock (lockObj) { return notesPrivateInclude; } }
            set { lock (lockObj) { notesPrivateInclude = value; } }
        }

        public bool PrintIndNumber
        {
            get { lock (lockObj) { return printIndNumber; } }
            set { lock (lockObj) { printIndNumber = value; } }
        }

        public int IndNumberStartNumber
        {
            get { lock (lockObj) { return indNumberStartNumber; } }
            set { lock (lockObj) { indNumberStartNumber = value; } }
        }

        public int IndNumberStartChartNumber
        {
            get { lock (lockObj) { return indNumberStartChartNumber; } }
            set { lock (lockObj) { indNumberStartChartNumber = value; } }
        }

        public ChartReportType ChartReportType
        {
            get { lock (lockObj) { return chartReportType; } }
            set { lock (lockObj) { chartReportType = value; } }
        }

        /// <summary>
        /// Null when the report keeps the items in the order found.
        /// </summary>
        public FactSortField PrimarySortField
        {
            get { lock (lockObj) { return primarySortField; } }
            set { lock (lockObj) { primarySortField = value; } }
        }

        public FactSortField SecondarySortField
        {
            get { lock (lockObj) { return secondarySortField; } }
            set { lock (lockObj) { secondarySortField = value; } }
        }

        #endregion

        #region Item lists

        /// <summary>
        /// Whether a fact item of the same fact type is listed.
        /// </summary>
        public bool Contains(IncludedItemOptions item)
        {
            lock (lockObj)
            {
                return includedItemsList.Exists(i => !i.IsCustom && i.FactTypeID == item.FactTypeID);
            }
        }

        /// <summary>
        /// Whether a custom item of the same custom type is listed.
        /// </summary>
        public bool ContainsCustomReportItem(IncludedItemOptions item)
        {
            lock (lockObj)
            {
                return includedItemsList.Exists(i => i.IsCustom && i.CustomType == item.CustomType);
            }
        }

        /// <summary>
        /// Reports name people surname first ("R"), without titles or other names.
        /// </summary>
        public void SetupReportDefaultNameFormat()
        {
            lock (lockObj)
            {
                foreach (IncludedItemOptions item in includedItemsList)
                {
                    if (!item.IsCustom && item.FactTypeID == FactTypeID.Name)
                    {
                        item.NameFormatString = "R";
                        item.NameIncludeTitle = false;
                        item.NameUseAKA = false;
                        item.NameUseMarriedNames = false;
                    }
                }
            }
        }

        /// <summary>
        /// A family group sheet lists name, birth, christening, death, burial and marriage, and
        /// cites sources.
        /// </summary>
        public void SetupFGSOptions()
        {
            lock (lockObj)
            {
                includedItemsList.RemoveAll(i => !i.IsCustom);
                int[] factTypes = { FactTypeID.Name, FactTypeID.Birth, FactTypeID.Christening, FactTypeID.Death, FactTypeID.Burial, FactTypeID.Marriage };
                for (int i = 0; i < factTypes.Length; i++)
                {
                    includedItemsList.Insert(i, new IncludedItemOptions(factTypes[i]));
                }
                citationsInclude = true;
                notesInclude = true;
                notesPersonInclude = true;
            }
        }

        private static readonly int[] ldsBepsFactTypes =
        {
            FactTypeID.BaptismLds, FactTypeID.ConfirmationLds, FactTypeID.InitiatoryLds,
            FactTypeID.EndowmentLds, FactTypeID.SealToParentsLds, FactTypeID.SealToSpouseLds
        };

        /// <summary>
        /// Adds the LDS ordinance facts (baptism, confirmation, initiatory, endowment and the
        /// sealings) that are not listed yet, at the end.
        /// </summary>
        public void AddLdsBepsItems()
        {
            lock (lockObj)
            {
                foreach (int factType in ldsBepsFactTypes)
                {
                    if (!includedItemsList.Exists(i => !i.IsCustom && i.FactTypeID == factType))
                    {
                        includedItemsList.Add(new IncludedItemOptions(factType));
                    }
                }
            }
        }

        public void RemoveLdsBepsItems()
        {
            lock (lockObj)
            {
                includedItemsList.RemoveAll(i => !i.IsCustom && Array.IndexOf(ldsBepsFactTypes, (int)i.FactTypeID) >= 0);
            }
        }

        /// <summary>
        /// Adds an item for every fact type of the tree that is not listed yet; with
        /// includeCustom, also the tree's custom fact types.
        /// </summary>
        public void AddAllIncludedItems(IDataService dataService, bool includeCustom)
        {
            if (dataService == null)
                return;
            IList<IFactType> factTypes = dataService.FactTypes.FindAll(t => true);
            lock (lockObj)
            {
                foreach (IFactType factType in factTypes)
                {
                    if (includedItemsList.Exists(i => !i.IsCustom && i.FactTypeID == factType.ID))
                        continue;
                    if (!includeCustom && (factType.Info & FactTypeInfo.Custom) != 0)
                        continue;
                    includedItemsList.Add(new IncludedItemOptions(factType.ID));
                }
            }
        }

        #endregion

        #region Copying and persistence

        public object Clone()
        {
            ItemsToIncludeOptions result = new ItemsToIncludeOptions();
            result.includedItemsList.Clear();
            lock (lockObj)
            {
                foreach (IncludedItemOptions item in includedItemsList)
                {
                    result.includedItemsList.Add((IncludedItemOptions)item.Clone());
                }
            }
            result.Set(this);
            return result;
        }

        /// <summary>
        /// Copies the flags, numbering and sort fields of src. The item list is left as it is:
        /// callers copy it item by item first.
        /// </summary>
        public void Set(ItemsToIncludeOptions src)
        {
            if (src == null || src == this)
                return;
            lock (lockObj)
            {
                factsIncludePrivateFacts = src.factsIncludePrivateFacts;
                factsIncludeBlankFacts = src.factsIncludeBlankFacts;
                factsUseShortPlaceName = src.factsUseShortPlaceName;
                factsUseSpecifiedOrder = src.factsUseSpecifiedOrder;
                factsIncludeOnlyPreferred = src.factsIncludeOnlyPreferred;
                citationsInclude = src.citationsInclude;
                includeSourceAs = src.includeSourceAs;
                notesInclude = src.notesInclude;
                notesPersonInclude = src.notesPersonInclude;
                notesFactInclude = src.notesFactInclude;
                notesRelationshipInclude = src.notesRelationshipInclude;
                notesResearchInclude = src.notesResearchInclude;
                notesPrivateInclude = src.notesPrivateInclude;
                printIndNumber = src.printIndNumber;
                indNumberStartNumber = src.indNumberStartNumber;
                indNumberStartChartNumber = src.indNumberStartChartNumber;
                chartReportType = src.chartReportType;
                primarySortField = src.primarySortField?.Clone();
                secondarySortField = src.secondarySortField?.Clone();
            }
        }

        public string GetXML()
        {
            StringBuilder sb = new StringBuilder("<ItemsToInclude>");
            lock (lockObj)
            {
                sb.Append("<IncludedItems>");
                foreach (IncludedItemOptions item in includedItemsList)
                {
                    sb.Append(item.GetXML());
                }
                sb.Append("</IncludedItems>");
                sb.AppendFormat("<factsIncludePrivate>{0}</factsIncludePrivate>", factsIncludePrivateFacts);
                sb.AppendFormat("<factsIncludeBlank>{0}</factsIncludeBlank>", factsIncludeBlankFacts);
                sb.AppendFormat("<factsUseShortPlaceName>{0}</factsUseShortPlaceName>", factsUseShortPlaceName);
                sb.AppendFormat("<factsUseSpecifiedOrder>{0}</factsUseSpecifiedOrder>", factsUseSpecifiedOrder);
                sb.AppendFormat("<factsIncludeOnlyPreferred>{0}</factsIncludeOnlyPreferred>", factsIncludeOnlyPreferred);
                sb.AppendFormat("<citationsInclude>{0}</citationsInclude>", citationsInclude);
                sb.AppendFormat("<includeSourceAs>{0}</includeSourceAs>", includeSourceAs);
                sb.AppendFormat("<notesInclude>{0}</notesInclude>", notesInclude);
                sb.AppendFormat("<notesPersonInclude>{0}</notesPersonInclude>", notesPersonInclude);
                sb.AppendFormat("<notesFactInclude>{0}</notesFactInclude>", notesFactInclude);
                sb.AppendFormat("<notesRelationshipInclude>{0}</notesRelationshipInclude>", notesRelationshipInclude);
                sb.AppendFormat("<notesResearchInclude>{0}</notesResearchInclude>", notesResearchInclude);
                sb.AppendFormat("<notesPrivateInclude>{0}</notesPrivateInclude>", notesPrivateInclude);
                sb.AppendFormat("<printIndNumber>{0}</printIndNumber>", printIndNumber);
                sb.AppendFormat(CultureInfo.InvariantCulture, "<indNumberStart>{0}</indNumberStart>", indNumberStartNumber);
                sb.AppendFormat(CultureInfo.InvariantCulture, "<indNumberStartChart>{0}</indNumberStartChart>", indNumberStartChartNumber);
                if (primarySortField != null)
                    sb.Append(primarySortField.GetXML("primarySort"));
                if (secondarySortField != null)
                    sb.Append(secondarySortField.GetXML("secondarySort"));
            }
            sb.Append("</ItemsToInclude>");
            return sb.ToString();
        }

        /// <summary>
        /// Reads what GetXML wrote. A document without an ItemsToInclude node changes nothing;
        /// a saved item list replaces the current one.
        /// </summary>
        public void Set(XmlDocUtil xmlDocUtil)
        {
            XmlNode root = xmlDocUtil.GetXMLNode("//ItemsToInclude");
            if (root == null)
                return;
            lock (lockObj)
            {
                foreach (XmlNode child in root.ChildNodes)
                {
                    string value = child.InnerText;
                    switch (child.Name)
                    {
                        case "IncludedItems":
                            includedItemsList.Clear();
                            foreach (XmlNode itemNode in child.ChildNodes)
                            {
                                IncludedItemOptions item = new IncludedItemOptions();
                                item.Set(itemNode);
                                includedItemsList.Add(item);
                            }
                            break;
                        case "factsIncludePrivate": factsIncludePrivateFacts = bool.Parse(value); break;
                        case "factsIncludeBlank": factsIncludeBlankFacts = bool.Parse(value); break;
                        case "factsUseShortPlaceName": factsUseShortPlaceName = bool.Parse(value); break;
                        case "factsUseSpecifiedOrder": factsUseSpecifiedOrder = bool.Parse(value); break;
                        case "factsIncludeOnlyPreferred": factsIncludeOnlyPreferred = bool.Parse(value); break;
                        case "citationsInclude": citationsInclude = bool.Parse(value); break;
                        case "includeSourceAs": includeSourceAs = (IncludeSourceAs)Enum.Parse(typeof(IncludeSourceAs), value); break;
                        case "notesInclude": notesInclude = bool.Parse(value); break;
                        case "notesPersonInclude": notesPersonInclude = bool.Parse(value); break;
                        case "notesFactInclude": notesFactInclude = bool.Parse(value); break;
                        case "notesRelationshipInclude": notesRelationshipInclude = bool.Parse(value); break;
                        case "notesResearchInclude": notesResearchInclude = bool.Parse(value); break;
                        case "notesPrivateInclude": notesPrivateInclude = bool.Parse(value); break;
                        case "printIndNumber": printIndNumber = bool.Parse(value); break;
                        case "indNumberStart": indNumberStartNumber = int.Parse(value, CultureInfo.InvariantCulture); break;
                        case "indNumberStartChart": indNumberStartChartNumber = int.Parse(value, CultureInfo.InvariantCulture); break;
                        case "primarySort": primarySortField = FactSortField.FromXml(child); break;
                        case "secondarySort": secondarySortField = FactSortField.FromXml(child); break;
                    }
                }
            }
        }

        #endregion
    }
}
