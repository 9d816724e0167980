/*
 * Adds five on/off display flags for a kinship report to the selected-individual options and
 * carries them through XML and copying. GetXml appends the five elements in one string before the
 * base closing tag. Set(string) lets the base load first, then reads each flag by element name.
 * Set(BaseReportOptions) copies the flags only from another kinship options object, and Clone
 * relies on Set(this).
 */
namespace FTM.UI.PublishModule.Models.ReportOptions
{
    using System.Xml;

    using FTM.Charting.Shared.Models;
    using FTM.Shared.XmlUtil;
    using TaldaTor.Shared.Interfaces;

    public sealed class KinshipReportOptions : SelectedIndividualReportOptions
    {
        #region Private Members

        /// <summary>
        /// All five flags start false; the constructor sets none of them.
        /// </summary>
        private bool _showUnrelatedInd;
        private bool _showCivilCanon;
        private bool _showAka;
        private bool _showMultiple;
        private bool _sortByKinship;
        #endregion

        #region Constructors

        public KinshipReportOptions()
        {
            // Widens the default set of individuals to ExtendedFamily, then removes source and
            // timeline font options from this report's font choices.
            this.indToInclude = IndividualsToInclude.ExtendedFamily;

            this.chartReportType = ChartReportType.Kinship;

            fontOptions.RemoveSourceOptionsForReports();
            fontOptions.RemoveTimelineOptionsForReports();
        }

        #endregion

        #region Public Properties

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
        #endregion

        #region Public Methods

        public override string GetXml()
        {
            string xml;

            lock (lockObject)
            {
                xml = base.GetXml();
                // The element names here are shortened (showUnrelatedInd, showAKA) and must match
                // the XPath strings in Set(string) exactly, or a saved flag keeps its current
                // value on load. With every flag at its default, the inserted text is five
                // elements each holding False.
                xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), "<showUnrelatedInd>" + _showUnrelatedInd + "</showUnrelatedInd><showCivilCanon>" + _showCivilCanon + "</showCivilCanon><showAKA>" + _showAka + "</showAKA><showMultiple>" + _showMultiple + "</showMultiple><sortByKinship>" + _sortByKinship + "</sortByKinship>");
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

                // Base options are copied from any source type, but the kinship flags only from
                // another KinshipReportOptions.
                var options = source as KinshipReportOptions;
                if (options != null)
                {
                    _showUnrelatedInd = options.ShowUnrelatedIndividuals;
                    _showCivilCanon = options.ShowCivilCanon;
                    _showAka = options.ShowAKA;
                    _showMultiple = options.ShowMultiple;
                    _sortByKinship = options.SortByKinship;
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

                // A missing element leaves the flag as it was; text other than True or False, in
                // any letter case, makes bool.Parse throw.
                XmlNode node = xmlDocUtil.GetXMLNode("//showUnrelatedInd");
                if (node != null)
                {
                    _showUnrelatedInd = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//showCivilCanon");
                if (node != null)
                {
                    _showCivilCanon = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//showAKA");
                if (node != null)
                {
                    _showAka = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//showMultiple");
                if (node != null)
                {
                    _showMultiple = bool.Parse(node.InnerText);
                }

                node = xmlDocUtil.GetXMLNode("//sortByKinship");
                if (node != null)
                {
                    _sortByKinship = bool.Parse(node.InnerText);
                }
            }
        }

        public override object Clone()
        {
            KinshipReportOptions copy;

            lock (lockObject)
            {
                copy = new KinshipReportOptions();
                // The copy starts from constructor defaults and takes every value through Set. A
                // new flag must be added to Set, as well as to GetXml and Set(string), or Clone
                // will not carry it.
                copy.Set(this);
            }

            return copy;
        }

        #endregion
    }
}
