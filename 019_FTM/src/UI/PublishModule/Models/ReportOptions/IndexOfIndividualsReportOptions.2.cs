using System;
using FTM.Shared.Fonts;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using System.Xml;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// The options for the IndexOfIndividuals report.
    /// </summary>
    public sealed class IndexOfIndividualsReportOptions : SelectedIndividualReportOptions
    {
        /// <summary>
        /// The list type starts as the first enum value, Index, when nothing sets it.
        /// </summary>
        private IndexOfIndividualsReportOptions.IndexListType _listType;
        private bool _livingOnly = false;
        private bool _sortByDate = false;
        /// <summary>
        /// The sort order and the list type are saved as integers, so reordering either enum
        /// changes how saved settings load.
        /// </summary>
        private ListSortOrder _sortByOrder = ListSortOrder.MonthDay;

        /// <summary>
        /// Defines a list used to select the information on the report.
        /// </summary>
        public enum IndexListType
        {
            /// <summary>
            /// A report about the index.
            /// </summary>
            Index,
            /// <summary>
            /// A report about the index, with IDs.
            /// </summary>
            IndexWithIDs,
            /// <summary>
            /// A report about anniversaries.
            /// </summary>
            Anniversary,
            /// <summary>
            /// A report about birthdays.
            /// </summary>
            Birthday,
            /// <summary>
            /// A report about contacts.
            /// </summary>
            Contacts
        }

        /// <summary>
        /// Date sort orders used when SortByDate is true. The two year orders differ only in how
        /// the month and day are written.
        /// </summary>
        public enum ListSortOrder
        {
            /// <summary>
            /// Month/Day
            /// </summary>
            MonthDay,
            /// <summary>
            /// Year, MonthDay
            /// </summary>
            YearMonthDay1,
            /// <summary>
            /// Year, Month/Day
            /// </summary>
            YearMonthDay2
        }

        /// <summary>
        /// Gets or sets which list the report contains.
        /// </summary>
        public IndexOfIndividualsReportOptions.IndexListType ListType
        {
            get { return _listType; }
            set
            {
                lock (lockObject)
                {
                    _listType = value;
                }
            }
        }

        public bool LivingOnly
        {
            get
            {
                return _livingOnly;
            }
            set
            {
                lock (lockObject)
                {
                    _livingOnly = value;
                }
            }
        }

        public bool SortByDate
        {
            get
            {
                return _sortByDate;
            }
            set
            {
                lock (lockObject)
                {
                    _sortByDate = value;
                }
            }
        }

        public ListSortOrder SortByOrder
        {
            get
            {
                return _sortByOrder;
            }
            set
            {
                lock (lockObject)
                {
                    _sortByOrder = value;
                }
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public IndexOfIndividualsReportOptions()
        {
            chartReportType = FTM.Charting.Shared.Models.ChartReportType.IndexOfIndividualsReport;
            // Body-label text styles are removed only here in the default constructor; the copy
            // constructor removes only source and timeline styles, and its Set copies the source's
            // fonts.
            fontOptions.RemoveBodyLabelOptionsForReports();
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// Initializes a new instance of the IndexOfIndividualsReportOptions class.
        /// </summary>
        public IndexOfIndividualsReportOptions(IndexOfIndividualsReportOptions source)
        {
            // Reads the private fields straight from the source object, and also runs the base
            // copy.
            Set(source);
            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// Populates an object with the properties of another options object.
        /// </summary>
        /// <param name="source">The options to copy from.</param>
        public override void Set(BaseReportOptions source)
        {
            if (source == null)
                return;

            lock (lockObject)
            {
                if (source is IndexOfIndividualsReportOptions)
                {
                    IndexOfIndividualsReportOptions indexOptions = (IndexOfIndividualsReportOptions)source;
                    _listType = indexOptions._listType;
                    _livingOnly = indexOptions._livingOnly;
                    _sortByDate = indexOptions._sortByDate;
                    _sortByOrder = indexOptions._sortByOrder;
                }
                base.Set(source);
            }
        }

        /// <summary>
        /// Populates an object with the object properties specified in an XML string.
        /// </summary>
        /// <param name="xml">The name of the XML string containing the object's properties.</param>
        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;

            lock (lockObject)
            {
                base.Set(xml);
                XmlDocUtil doc = new XmlDocUtil(xml);
                XmlNode nod = doc.GetXMLNode("//indexListType");
                if (nod != null)
                {
                    // The stored value is cast to the enum without a range check, so an
                    // out-of-range number becomes an unnamed enum value.
                    _listType = (IndexOfIndividualsReportOptions.IndexListType)int.Parse(nod.InnerText);
                }

                nod = doc.GetXMLNode("//livingOnly");
                if (nod != null)
                {
                    // A missing element keeps the value already set instead of resetting it to the
                    // default.
                    _livingOnly = bool.Parse(nod.InnerText);
                }

                nod = doc.GetXMLNode("//sortByDate");
                if (nod != null)
                {
                    _sortByDate = bool.Parse(nod.InnerText);
                }

                nod = doc.GetXMLNode("//sortByOrder");
                if (nod != null)
                {
                    _sortByOrder = (ListSortOrder)int.Parse(nod.InnerText);
                }
            }
        }

        /// <summary>
        /// Returns the classes properties as an XML string. 
        /// </summary>
        public override string GetXml()
        {
            string returnString;
            lock (lockObject)
            {
                returnString = base.GetXml();
                // Enums are written as integers and booleans as "True" or "False", matching the
                // int.Parse and bool.Parse calls in Set(string).
                returnString = returnString.Insert(returnString.IndexOf(reportOptionsEndTag), "<indexListType>" + (int)_listType +
                    "</indexListType>" + "<livingOnly>" + _livingOnly + "</livingOnly><sortByDate>" + _sortByDate +
                    "</sortByDate><sortByOrder>" + (int)_sortByOrder + "</sortByOrder>");
            }
            return returnString;
        }

        public override string GenerateReportTitle(IPerson person)
        {
            // This fallback title is used only when _listType holds a value not named in the enum.
            string reportTitle = PersonReportsResource.PersonReport_I_ListOfIndividuals;
            switch (_listType)
            {
                case IndexOfIndividualsReportOptions.IndexListType.Index:
                    reportTitle = PersonReportsResource.PersonReport_I_IndexOfIndividuals;
                    break;
                case IndexOfIndividualsReportOptions.IndexListType.IndexWithIDs:
                    reportTitle = PersonReportsResource.PersonReport_I_IndexOfIndividualsIDs;
                    break;
                case IndexOfIndividualsReportOptions.IndexListType.Anniversary:
                    reportTitle = PersonReportsResource.PersonReport_I_AnniversaryList;
                    break;
                case IndexOfIndividualsReportOptions.IndexListType.Birthday:
                    reportTitle = PersonReportsResource.PersonReport_I_BirthdayList;
                    break;
                case IndexOfIndividualsReportOptions.IndexListType.Contacts:
                    reportTitle = PersonReportsResource.PersonReport_I_ContactsList;
                    break;
            }
            return reportTitle;
        }
        /// <summary>
        /// Gets a clone of the current object.
        /// </summary>
        public override object Clone()
        {
            IndexOfIndividualsReportOptions newIndexOfIndividualsReportOptions;
            lock (lockObject)
            {
                newIndexOfIndividualsReportOptions = new IndexOfIndividualsReportOptions(this);
            }
            return newIndexOfIndividualsReportOptions;
        }
    }
}
