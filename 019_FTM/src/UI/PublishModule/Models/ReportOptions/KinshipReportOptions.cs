/*
 * Options for the kinship report. They add six boolean display flags to the selected-individual
 * base settings. The flags default to false, and the constructor starts the report on the extended
 * family. GetXml appends the flags to the base XML, and Set(string) reads them back by element
 * name. Set(BaseReportOptions) and Clone copy them only from another KinshipReportOptions.
 */
using System;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// Kinship report options. Six display flags are saved in the base XML.
    /// </summary>
    public sealed class KinshipReportOptions : SelectedIndividualReportOptions
    {
        /// <summary>
        /// No constructor sets these fields, so each flag starts at the C# default of false until
        /// it is assigned or loaded.
        /// </summary>
        private bool            _showUnrelatedInd;
        private bool            _showCivilCanon;
        private bool            _showAka;
        private bool            _showMultiple;
        private bool            _sortByKinship;
        private bool            _showDeathDate;

        public KinshipReportOptions()
        {
            // The individuals-to-include setting and the report type are set before the source and
            // timeline font options are removed.
            indToInclude = IndividualsToInclude.ExtendedFamily;
            chartReportType = ChartReportType.KinshipReport;

            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        public bool ShowUnrelatedIndividuals
        {
            get 
            { 
                return _showUnrelatedInd; 
            }
            set
            {
                lock (lockObject)
                {
                    _showUnrelatedInd = value;
                }
            }
        }

        public bool ShowCivilCanon
        {
            get 
            { 
                return _showCivilCanon; 
            }
            set
            {
                lock (lockObject)
                {
                    _showCivilCanon = value;
                }
            }
        }

        public bool ShowAKA
        {
            get 
            { 
                return _showAka;
            }
            set
            {
                lock (lockObject)
                {
                    _showAka = value;
                }
            }
        }

        public bool ShowMultiple
        {
            get 
            { 
                return _showMultiple;
            }
            set
            {
                lock (lockObject)
                {
                    _showMultiple = value;
                }
            }
        }

        public bool SortByKinship
        {
            get 
            { 
                return _sortByKinship;
            }
            set
            {
                lock (lockObject)
                {
                    _sortByKinship = value;
                }
            }
        }

        public bool ShowDeathDate
        {
            get
            {
                return _showDeathDate;
            }
            set
            {
                lock (lockObject)
                {
                    _showDeathDate = value;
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
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<showUnrelatedInd>" + _showUnrelatedInd.ToString() +
                                                                   "</showUnrelatedInd><showCivilCanon>" +
                                                                   _showCivilCanon.ToString() +
                                                                   "</showCivilCanon><showAKA>" + _showAka.ToString() +
                                                                   "</showAKA><showMultiple>" + _showMultiple.ToString() +
                                                                   "</showMultiple><sortByKinship>" +
                                                                   _sortByKinship.ToString() + "</sortByKinship><showDeathDate>" +
                                                                   _showDeathDate.ToString() + "</showDeathDate>");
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
                // The base settings are copied from any source type. The six flags are copied only
                // when the source is a kinship report; otherwise they keep their values.
                base.Set(source);

                var specialty = source as KinshipReportOptions;
                if (specialty != null)
                {
                    _showUnrelatedInd = specialty.ShowUnrelatedIndividuals;
                    _showCivilCanon = specialty.ShowCivilCanon;
                    _showAka = specialty.ShowAKA;
                    _showMultiple = specialty.ShowMultiple;
                    _sortByKinship = specialty.SortByKinship;
                    _showDeathDate = specialty.ShowDeathDate;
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

                // Each flag is found with a "//" path, and a missing element leaves the flag as it
                // is. Boolean.Parse reads the "True" or "False" text that GetXml writes, and
                // throws FormatException on anything else.
                XmlNode nd = xmlUtil.GetXMLNode("//showUnrelatedInd");
                if (nd != null)
                {
                    _showUnrelatedInd = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//showCivilCanon");
                if (nd != null)
                {
                    _showCivilCanon = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//showAKA");
                if (nd != null)
                {
                    _showAka = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//showMultiple");
                if (nd != null)
                {
                    _showMultiple = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//sortByKinship");
                if (nd != null)
                {
                    _sortByKinship = Boolean.Parse(nd.InnerText);
                }

                nd = xmlUtil.GetXMLNode("//showDeathDate");
                if (nd != null)
                {
                    _showDeathDate = Boolean.Parse(nd.InnerText);
                }
            }
        }

        public override object Clone()
        {
            KinshipReportOptions copyOfOptions;
            lock (lockObject)
            {
                copyOfOptions = new KinshipReportOptions();
                // The new instance starts from constructor defaults, and Set(this) then overwrites
                // its base settings and all six flags with this instance's values.
                copyOfOptions.Set(this);
            }
            return copyOfOptions;
        }
    }
}
