/*
 * Options for the place usage report, built on the selected-individual base. The report shows
 * facts by default and covers the extended family. Two of the four report-specific values,
 * showFacts and showIndirect, travel through GetXml and Set(string) and are copied by
 * Set(BaseReportOptions). IsReversePlaceOrder and SelectedPlace live only on the instance. The
 * title is fixed and does not depend on the person.
 */
using System;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class PlaceUsageReportOptions : SelectedIndividualReportOptions
    {
        private bool                _showFacts;
        private bool                _isReversePlaceOrder;
        private bool                _showPlacesIndirect;
        private IPlace              _selectedPlace;

        public PlaceUsageReportOptions()
        {
            // The defaults are: facts shown, indirect places hidden, extended family included and
            // the divider on. IsReversePlaceOrder and SelectedPlace keep the C# defaults of false
            // and null.
            _showFacts          = true;
            _showPlacesIndirect = false;
            indToInclude        = IndividualsToInclude.ExtendedFamily;
            ShowDivider         = true;

            chartReportType = ChartReportType.PlaceReportA;

            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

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

        public bool IsReversePlaceOrder
        {
            get
            {
                return _isReversePlaceOrder;
            }
            set
            {
                lock (lockObject)
                {
                    _isReversePlaceOrder = value;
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

        public override string GetXml()
        {
            string xml;
            lock (lockObject)
            {
                xml = base.GetXml();
                // Insert the new options into the XML
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<showFacts>" + _showFacts.ToString() +
                                                                   "</showFacts><showIndirect>" +
                                                                   _showPlacesIndirect.ToString() + "</showIndirect>");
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
                // The base settings come first. The two flags are copied only from another place
                // usage report, so a clone keeps the reverse-order setting and the selected place
                // at their defaults.
                base.Set(source);

                var specialty = source as PlaceUsageReportOptions;

                if (specialty != null)
                {
                    _showFacts = specialty.ShowFacts;
                    _showPlacesIndirect = specialty.ShowPlacesIndirect;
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

                XmlNode nd = xmlUtil.GetXMLNode("//showFacts");
                if (nd != null)
                {
                    _showFacts = Boolean.Parse(nd.InnerText);
                }
                nd = xmlUtil.GetXMLNode("//showIndirect");
                if (nd != null)
                {
                    _showPlacesIndirect = Boolean.Parse(nd.InnerText);
                }
            }
        }

        /// <summary>
        /// Used to set the title on the chart report options for specialty charts
        /// </summary>
        public override string GenerateReportTitle(IPerson person)
        {
            // The person argument is ignored, so every place usage report gets the same fixed
            // title.
            return SpecialtyChartResource.PlaceReport_A_PlaceUsage;
        }

        public override object Clone()
        {
            PlaceUsageReportOptions copyOfOptions;
            lock (lockObject)
            {
                copyOfOptions = new PlaceUsageReportOptions();
                // The copy is built through Set(this), so it carries only what that method copies.
                copyOfOptions.Set(this);
            }
            return copyOfOptions;
        }
    }
}
