/*
 * Options for a place usage report: whether facts are shown and whether indirect place uses are
 * included, plus a selected place kept only in memory. The constructor sets the defaults. The two
 * flags go through GetXml, Set(string) and Set(BaseReportOptions) in the same pattern as the other
 * option types, and the title is a fixed resource string.
 */
namespace FTM.UI.PublishModule.Models.ReportOptions
{
    using System.Xml;

    using FTM.Charting.Shared.Models;
    using FTM.Shared.XmlUtil;
    using TaldaTor.Shared.Interfaces;

    public sealed class PlaceUsageReportOptions : SelectedIndividualReportOptions
    {
        private bool _showFacts;
        private bool _showPlacesIndirect;
        private IPlace _selectedPlace;

        public PlaceUsageReportOptions()
        {
            _showFacts = true;
            _showPlacesIndirect = false;
            indToInclude = IndividualsToInclude.ExtendedFamily;
            // Set through the inherited property, so the divider is on by default for this report.
            ShowDivider = true;
            chartReportType = ChartReportType.PlaceUsage;

            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        #region Properties

        public bool ShowFacts
        {
            get
            {
                return _showFacts;
            }

            set
            {
                lock (lockObject)
                {
                    _showFacts = value;
                }
            }
        }

        public bool ShowPlacesIndirect
        {
            get
            {
                return _showPlacesIndirect;
            }

            set
            {
                lock (lockObject)
                {
                    _showPlacesIndirect = value;
                }
            }
        }

        /// <summary>
        /// The selected place is neither written by GetXml nor copied by Set, so a clone or a
        /// reloaded instance starts with no selected place.
        /// </summary>
        public IPlace SelectedPlace
        {
            get
            {
                return _selectedPlace;
            }

            set
            {
                lock (lockObject)
                {
                    _selectedPlace = value;
                }
            }
        }

        #endregion Properties

        #region Public Methods

        public override string GetXml()
        {
            string xml;

            lock (lockObject)
            {
                xml = base.GetXml();
                // ShowPlacesIndirect is stored under the element name showIndirect, and
                // Set(string) reads the same name, so the two must change together.
                xml = xml.Insert(
                    xml.IndexOf(reportOptionsEndTag),
                    "<showFacts>" + _showFacts + "</showFacts><showIndirect>" + _showPlacesIndirect + "</showIndirect>");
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

                var options = source as PlaceUsageReportOptions;
                // Only another PlaceUsageReportOptions supplies the two flags; any other source
                // updates just the base options.
                if (options != null)
                {
                    _showFacts = options.ShowFacts;
                    _showPlacesIndirect = options.ShowPlacesIndirect;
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

                XmlNode node = xmlDocUtil.GetXMLNode("//showFacts");
                if (node != null)
                {
                    _showFacts = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//showIndirect");
                if (node != null)
                {
                    _showPlacesIndirect = bool.Parse(node.InnerText);
                }
            }
        }

        public override string GenerateReportTitle(IPerson person)
        {
            // The person argument is ignored, so every place usage report gets the same title.
            return SpecialtyChartResource.PlaceReport_A_PlaceUsage;
        }

        public override object Clone()
        {
            PlaceUsageReportOptions placeUsageReportOptions;

            lock (lockObject)
            {
                placeUsageReportOptions = new PlaceUsageReportOptions();
                placeUsageReportOptions.Set(this);
            }

            return placeUsageReportOptions;
        }

        #endregion Public Methods
    }
}
