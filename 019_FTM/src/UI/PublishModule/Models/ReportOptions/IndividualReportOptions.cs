/*
 * Holds the individual report's settings: five display flags plus an included-items list built
 * from a data service. Each flag is written under lockObject and travels through XML: GetXml
 * inserts one element per flag just before reportOptionsEndTag in the base XML, and Set(string)
 * reads those elements back. Set(BaseReportOptions) copies the base state, and it copies the flags
 * only when the source is also an IndividualReportOptions. Clone copies by serializing and
 * reparsing, so the copy holds only what GetXml writes. Reset and the IDataService constructor
 * both rebuild the item list through InitItemsToInclude.
 */
using System;

using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// Report options for the individual report.
    /// </summary>
    public sealed class IndividualReportOptions : BaseReportOptions
    {
        private bool _showIndThumbnail;
        private bool _useChronologicalOrder;
        private bool _showBlendedFamilies;
        private bool _showLifespan;
        private bool _showSummary;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public IndividualReportOptions()
            : base()
        {
            // Default flag values: thumbnail, chronological order and summary are on, while
            // blended families and lifespan are off. A clone keeps these values for any element
            // that its XML lacks.
            _showIndThumbnail = true;
            _useChronologicalOrder = true;
            _showBlendedFamilies = false;
            _showLifespan = false;
            _showSummary = true;
            chartReportType = ChartReportType.Individual;
            // Blank facts are left out of this report unless a caller or Set turns them back on.
            itemsToIncludeOptions.FactsIncludeBlankFacts = false;

            fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public IndividualReportOptions(IDataService dataService)
            : this()
        {
            // The service must be assigned before InitItemsToInclude runs, because that method
            // passes dataService to AddAllIncludedItems.
            this.dataService = dataService;
            InitItemsToInclude();
        }

        /// <summary>
        /// Gets or Sets the Show Ind ThumbNail
        /// </summary>
        public bool ShowIndThumbnail
        {
            get
            {
                return _showIndThumbnail;
            }
            set
            {
                // Every setter takes lockObject, the same lock that GetXml, both Set overloads and
                // Clone hold, so a write cannot land halfway through a copy or a serialization.
                // Getters read without the lock.
                lock (lockObject)
                {
                    _showIndThumbnail = value;
                }
            }
        }

        /// <summary>
        /// Gets ir Sets the Print out chronologically or not.
        /// </summary>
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

        /// <summary>
        /// Gets or set the ShowBlendedFamilies
        /// </summary>
        public bool ShowBlendedFamilies
        {
            get
            {
                return _showBlendedFamilies;
            }
            set
            {
                lock (lockObject)
                {
                    _showBlendedFamilies = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the ShowLifespan
        /// </summary>
        public bool ShowLifespan
        {
            get
            {
                return _showLifespan;
            }
            set
            {
                lock (lockObject)
                {
                    _showLifespan = value;
                }
            }
        }

        /// <summary>
        /// Get or sets the ShowSummary
        /// </summary>
        public bool ShowSummary
        {
            get
            {
                return _showSummary;
            }
            set
            {
                lock (lockObject)
                {
                    _showSummary = value;
                }
            }
        }

        /// <summary>
        /// Initializes the items to include.
        /// </summary>
        public override void InitItemsToInclude()
        {
            base.InitItemsToInclude();
            itemsToIncludeOptions.AddAllIncludedItems(dataService, true);

            // -1 means no Relationship item has been found yet.
            int relationshipIndex = -1;
            int indexKtr = 0;
            IncludedItemOptions relationship = null;
            // Set the Name format and fact format so that spousal names are displayed with the correct format
            foreach (var item in itemsToIncludeOptions.IncludedItemsList)
            {
                // Name items get the "FML" name format string. Every other item, the Relationship
                // item included, gets the "G" fact format string. All items get mixed-case labels
                // followed by a colon.
                if ((int)FactTypeID.Name == (int)item.FactTypeID)
                {
                    item.NameFormatString = "FML";
                }
                else
                {
                    item.FactFormatString = "G";
                }

                // If the list holds more than one Relationship item, the last one wins. Only that
                // item is moved below.
                if ((int)item.FactTypeID == (int)FactTypeID.Relationship)
                {
                    relationshipIndex = indexKtr;
                    relationship = item;
                }

                item.FactLabelCase = FactLabelCase.MixedCase;
                item.FactLabelFormat = FactLabelFormat.ColonAfterLabel;
                indexKtr++;
            }

            // This moves the Relationship item to position 1. For example, [Name, Birth,
            // Relationship, Death] loses index 2 and becomes [Name, Birth, Death], then becomes
            // [Name, Relationship, Birth, Death]. Insert at 1 needs at least one item left in the
            // list after the removal.
            if (relationshipIndex != -1)
            {
                itemsToIncludeOptions.IncludedItemsList.RemoveAt(relationshipIndex);
                if (relationship == null)
                {
                    relationship = new IncludedItemOptions()
                    {
                        FactTypeID = FactTypeID.Relationship,
                        FactFormatString = "G",
                        FactLabelCase = FactLabelCase.MixedCase,
                        FactLabelFormat = FactLabelFormat.ColonAfterLabel,
                    };
                }
                itemsToIncludeOptions.IncludedItemsList.Insert(1, relationship);
            }
        }

        /// <summary>
        /// Resets the Report Options to its initial options
        /// </summary>
        public override void Reset()
        {
            // The item list is rebuilt after base.Reset so that it again carries the formats and
            // the Relationship position set by InitItemsToInclude.
            base.Reset();
            InitItemsToInclude();
        }

        /// <summary>
        /// Gets the XML.
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            string rtn;
            lock (lockObject)
            {
                rtn = base.GetXml();
                // IndexOf places the flags just before the closing tag of the base XML, so that
                // XML must contain reportOptionsEndTag. bool.ToString writes "True" or "False",
                // and bool.Parse in Set(string) accepts both.
                rtn = rtn.Insert(rtn.IndexOf(reportOptionsEndTag),
                    "<showIndThumbnail>" + _showIndThumbnail.ToString() + "</showIndThumbnail>" +
                    "<useChronologicalOrder>" + _useChronologicalOrder.ToString() + "</useChronologicalOrder>" +
                    "<showBlendedFamilies>" + _showBlendedFamilies.ToString() + "</showBlendedFamilies>" +
                    "<showLifespan>" + _showLifespan.ToString() + "</showLifespan>" +
                    "<showSummary>" + _showSummary.ToString() + "</showSummary>");
            }
            return rtn;
        }

        /// <summary>
        /// Sets xml values to the existing instance
        /// </summary>
        /// <param name="source"></param>
        public override void Set(BaseReportOptions source)
        {
            // A null source changes nothing.
            if (source == null)
            {
                return;
            }
            lock (lockObject)
            {
                base.Set(source);

                // For any other options type, only the base part is copied and the five flags keep
                // their current values.
                IndividualReportOptions individualReportOptions = source as IndividualReportOptions;
                if (individualReportOptions != null)
                {
                    _showIndThumbnail = individualReportOptions.ShowIndThumbnail;
                    _useChronologicalOrder = individualReportOptions.UseChronologicalOrder;
                    _showBlendedFamilies = individualReportOptions.ShowBlendedFamilies;
                    _showLifespan = individualReportOptions.ShowLifespan;
                    _showSummary = individualReportOptions.ShowSummary;
                }
            }
        }

        /// <summary>
        /// Sets xml values toe existing members
        /// </summary>
        /// <param name="xml"></param>
        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (lockObject)
            {
                base.Set(xml);

                XmlDocUtil xDoc = new XmlDocUtil(xml);

                // Each element is optional: a missing element leaves the current value in place.
                // Text that is not a boolean makes bool.Parse throw a FormatException.
                XmlNode ShowIndThumbnailNode = xDoc.GetXMLNode("//showIndThumbnail");
                if (ShowIndThumbnailNode != null)
                {
                    _showIndThumbnail = bool.Parse(ShowIndThumbnailNode.InnerText);
                }

                XmlNode chronologicalNode = xDoc.GetXMLNode("//useChronologicalOrder");
                if (chronologicalNode != null)
                {
                    _useChronologicalOrder = bool.Parse(chronologicalNode.InnerText);
                }

                XmlNode blendedFamiliesNode = xDoc.GetXMLNode("//showBlendedFamilies");
                if (blendedFamiliesNode != null)
                {
                    _showBlendedFamilies = bool.Parse(blendedFamiliesNode.InnerText);
                }

                XmlNode lifeSpanNode = xDoc.GetXMLNode("//showLifespan");
                if (lifeSpanNode != null)
                {
                    _showLifespan = bool.Parse(lifeSpanNode.InnerText);
                }

                XmlNode showSummaryNode = xDoc.GetXMLNode("//showSummary");
                if (showSummaryNode != null)
                {
                    _showSummary = bool.Parse(showSummaryNode.InnerText);
                }
            }
        }

        /// <summary>
        /// Makes a clone of the existing instance
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            IndividualReportOptions descReportOptions;
            lock (lockObject)
            {
                // The copy comes from the parameterless constructor and the XML round trip, so it
                // carries only what GetXml writes, and dataService is not assigned to it.
                descReportOptions = new IndividualReportOptions();
                descReportOptions.Set(GetXml());
            }
            return descReportOptions;
        }
    }
}
