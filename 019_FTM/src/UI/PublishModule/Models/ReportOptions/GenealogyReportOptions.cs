using System;
using System.Linq;
using System.Text;
using FTM.Shared.XmlUtil;
using FTM.Charting.Shared.Models;
using System.Xml;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// Report options for the register and ahnentafel reports.
    /// </summary>
    public sealed class GenealogyReportOptions : BaseReportOptions
    {
        private int _numberOfGenerations;
        private bool _useShortBios;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public GenealogyReportOptions()
            : base()
        {
            // Four generations is the default; short biographies are off.
            _numberOfGenerations = 4;
            _useShortBios = false;
            
        }

        /// <summary>
        /// Initializes the items to include
        /// </summary>
        public override void InitItemsToInclude()
        {
            base.InitItemsToInclude();

            // Register and ahnentafel reports turn on person notes and citations after the base
            // defaults.
            itemsToIncludeOptions.NotesPersonInclude = true;
            itemsToIncludeOptions.CitationsInclude = true;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="source"></param>
        public GenealogyReportOptions(GenealogyReportOptions source)
        {
            // This constructor does not chain to the default one, so the fields start at
            // zero/false before Set copies them; a null source leaves them so.
            Set(source);
        }

        /// <summary>
        /// Number of generations to output
        /// </summary>
        public int NumberOfGenerations
        {
            get
            {
                return _numberOfGenerations;
            }
            set
            {
                lock (lockObject)
                {
                    _numberOfGenerations = value;
                }
            }
        }

        /// <summary>
        /// Use short biography?
        /// </summary>
        public bool UseShortBios
        {
            get
            {
                return _useShortBios;
            }
            set
            {
                lock (lockObject)
                {
                    _useShortBios = value;
                }
            }
        }

        /// <summary>
        /// Assign report options from another instance
        /// </summary>
        /// <param name="source"></param>
        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }
            lock (lockObject)
            {
                base.Set(source);

                GenealogyReportOptions genealogy = source as GenealogyReportOptions;
                if (genealogy != null)
                {
                    _useShortBios = genealogy.UseShortBios;
                    _numberOfGenerations = genealogy._numberOfGenerations;
                }
            }
        }

        /// <summary>
        /// Sets report options based on xml to existing genealogyreportoptions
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
                // Reads the same "numGenerations" tag name that the outline report uses.
                XmlNode numGenNode = xDoc.GetXMLNode("//numGenerations");
                if (numGenNode != null)
                {
                    _numberOfGenerations = int.Parse(numGenNode.InnerText);
                }

                //read the special node for ReportOptions
                XmlNode useShortBioNode = xDoc.GetXMLNode("//useShortBios");
                if (useShortBioNode != null)
                {
                    _useShortBios = bool.Parse(useShortBioNode.InnerText);
                }
            }
        }

        /// <summary>
        /// Generates the standard Ahnentafel report options
        /// </summary>
        /// <returns></returns>
        public static GenealogyReportOptions GenerateStandardAhnentafelReportOptions()
        {
            GenealogyReportOptions ahnentafelOptions = new GenealogyReportOptions();
            // Only the report type and portrait orientation are set, so fonts and other user
            // settings are left untouched.
            ahnentafelOptions.SetToStandardAhnentafelReportOptions();
            return ahnentafelOptions;
        }

        /// <summary>
        /// Generates the standard register report options
        /// </summary>
        /// <returns></returns>
        public static GenealogyReportOptions GenerateStandardRegisterReportOptions()
        {
            GenealogyReportOptions registerOptions = new GenealogyReportOptions();
            registerOptions.SetToStandardRegisterReportOptions();
            return registerOptions;
        }

        /// <summary>
        /// Gets the xml
        /// </summary>
        /// <returns></returns>
        public override string GetXml()
        {
            StringBuilder sb = new StringBuilder();
            string rtn;
            lock (lockObject)
            {
                rtn = base.GetXml();
                // Values go before the base end tag so they stay inside the report options
                // element.
                sb.Append("<numGenerations>" + _numberOfGenerations + "</numGenerations>");
                sb.Append("<useShortBios>" + _useShortBios.ToString() + "</useShortBios>");

                //add in the last bits prior to END
                rtn = rtn.Insert(rtn.IndexOf(reportOptionsEndTag), sb.ToString());
            }
            return rtn;
        }

        /// <summary>
        /// Sets properties to the standard register
        /// These properties are set when the register is generated
        /// So that the fonts set in the properties won't be overriden
        /// </summary>
        private void SetToStandardRegisterReportOptions()
        {
            this.chartReportType = ChartReportType.Register;
            this.PrintOptions.Landscape = false;
        }

        /// <summary>
        /// Sets the report properties to the standard ahnentafel report options
        /// </summary>
        private void SetToStandardAhnentafelReportOptions()
        {
            this.chartReportType = ChartReportType.Ahnentafel;
            this.PrintOptions.Landscape = false;
            
        }

        /// <summary>
        /// Make a copy of a GenealogyReportOptions
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            GenealogyReportOptions copy;
            lock (lockObject)
            {
                // The copy constructor uses Set(BaseReportOptions), so the clone keeps this report
                // type, register or ahnentafel.
                copy = new GenealogyReportOptions(this);
            }
            return copy;
        }

        /// <summary>
        /// Generates the report title for Ahnentafel/Register and gets
        /// set to the headerText of the printed report
        /// </summary>
        /// <param name="person"></param>
        /// <returns></returns>
        public override string GenerateReportTitle(IPerson person)
        {
            string retVal = string.Empty;
            IncludedItemOptions nameItem = ReportUtils.GetNameOptions(itemsToIncludeOptions.IncludedItemsList);
            string personName = ReportUtils.FormatPersonName(person,nameItem);
            // Any report type other than register or ahnentafel yields an empty title.
            switch (chartReportType)
            {
                case ChartReportType.Register:
                    retVal = string.Format(FTM.Shared.GlobalStrings.LegacyRegisterReportFor, personName);
                    break;
                case ChartReportType.Ahnentafel:
                    retVal = string.Format(GlobalStrings.LegacyAhnentafelReportFor, personName);
                    break;
            }
            return retVal;
        }
    }
}
