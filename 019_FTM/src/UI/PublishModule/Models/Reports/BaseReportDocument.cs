/*
 * Produces a report's data as an XML string for a report view to bind to. GenerateData clears the
 * cancel flag, opens a root element named by reportName and fills includedItemsLookup from the
 * report options. It then lets a subclass write its content through GenerateReportSpecificData,
 * optionally appends a preparer block, and stores the result in reportXml. ReportXml and
 * DataSource both return that string. Subclasses can rely on xmlWriter, privatized and
 * includedItemsLookup being set up before the hook runs.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using FTM.Data;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Threading;

namespace FTM.UI.PublishModule.Models.Reports
{
    public class BaseReportDocument : IReportBindable
    {
        protected bool privatized;
        protected SubmitterInfo submitterInfo;
        protected BaseReportOptions reportOptions;
        protected string reportXml;
        protected IDataService dbManager;
        protected XmlWriter xmlWriter;
        protected XmlWriterSettings settings;
        private StringBuilder output;
        protected string reportName;

        /// <summary>
        /// Maps a fact type ID, or the custom type for custom items, to that item's options. It is
        /// cleared and rebuilt on every GenerateData call.
        /// </summary>
        protected readonly Dictionary<int, IncludedItemOptions> includedItemsLookup;

        /// <summary>
        /// Set through CancelReportGeneration. GenerateData clears it at the start and stops
        /// filling the lookup once it is set.
        /// </summary>
        bool _cancelReportGen;

        public BaseReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
        {
            // dbManager must be a DataManager here, because its settings supply the submitter
            // info.
            this.submitterInfo = (dbManager as DataManager).Settings.SubmitterInfo;
            this.reportOptions = reportOptions;
            this.dbManager = dbManager;

            settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            // With CheckCharacters off, the writer passes characters that are invalid in XML
            // through instead of throwing.
            settings.CheckCharacters = false;

            reportName = "BaseReport";
            includedItemsLookup = new Dictionary<int, IncludedItemOptions>();
        }

        protected BaseReportDocument() { }

        /// <summary>
        /// Each run gets a new buffer and writer, so no output from an earlier run is carried over.
        /// </summary>
        private void InitWriter()
        {
            output = new StringBuilder();
            xmlWriter = XmlWriter.Create(output, settings);
        }

        #region IReportBindable Members

        public BaseReportOptions ReportOptions
        {
            get { return reportOptions; }
            set { reportOptions = value; }
        }

        public SubmitterInfo SubmitterInfo
        {
            get { return submitterInfo; }
            set { submitterInfo = value; }
        }

        public string ReportXml
        {
            get
            {
                return reportXml;
            }
        }

        public DataManager DbManager
        {
            set { dbManager = value; }
        }

        public object DataSource
        {
            get { return reportXml; }
        }

        public bool CancelReportGeneration
        {
            get { return _cancelReportGen; }
            set { _cancelReportGen = value; }
        }

        public void GenerateData(CancellationToken cancellationToken = default(CancellationToken))
        {
            CancelReportGeneration = false;

            // A read-only data service marks the report as privatized for the subclass code that
            // runs next.
            this.privatized = dbManager.IsReadOnly;

            InitWriter();

            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement(reportName);

            includedItemsLookup.Clear();
            // Dictionary.Add throws on a duplicate key, so no fact type ID and custom type may
            // share a number.
            foreach (IncludedItemOptions temp in reportOptions.ItemsToIncludeOptions.IncludedItemsList)
            {
                if (CancelReportGeneration) break;

                if (!temp.IsCustom)
                {
                    includedItemsLookup.Add((int)temp.FactTypeID, temp);
                }
                else
                {
                    includedItemsLookup.Add((int)temp.CustomType, temp);
                }
            }

            GenerateReportSpecificData(cancellationToken);

            if (reportOptions.IncludePreparerInfo)
            {
                WritePreparerInfo(xmlWriter, submitterInfo);
            }

            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            // Flush moves buffered content into output before it is read. Close runs only after
            // reportXml has been taken.
            xmlWriter.Flush();

            reportXml = output.ToString();

            xmlWriter.Close();
        }

        protected virtual void GenerateReportSpecificData(CancellationToken cancellationToken = default(CancellationToken))
        {

        }

        public virtual void SetupSavedElements()
        {
        }

        #endregion

        /// <summary>
        /// Builds the name and address by joining their non-empty parts, then writes them with
        /// phone and email as four column elements under tabPreparer. Example: Address X,
        /// AddressLine2 Y, City C, State S, PostalCode P and no country give X, newline, Y,
        /// newline, then "C, S P". A null submitterInfo writes all four columns empty.
        /// </summary>
        static internal void WritePreparerInfo(XmlWriter xmlWriter, SubmitterInfo submitterInfo)
        {
            string name = "";
            string addr = "";
            string phone = "";
            string email = "";

            if (submitterInfo != null)
            {
                name = submitterInfo.FirstName;
                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(submitterInfo.MiddleName)) name += " ";
                name += submitterInfo.MiddleName;
                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(submitterInfo.LastName)) name += " ";
                name += submitterInfo.LastName;

                addr = submitterInfo.Address;
                if (!string.IsNullOrEmpty(addr) && !string.IsNullOrEmpty(submitterInfo.AddressLine2)) addr += "\n";
                addr += submitterInfo.AddressLine2;

                if (!string.IsNullOrEmpty(addr))
                {
                    if (!string.IsNullOrEmpty(submitterInfo.City) || !string.IsNullOrEmpty(submitterInfo.State) || !string.IsNullOrEmpty(submitterInfo.PostalCode))
                        addr += "\n";
                }

                addr += submitterInfo.City;
                if (!string.IsNullOrEmpty(submitterInfo.City) && !string.IsNullOrEmpty(submitterInfo.State)) addr += ", ";
                addr += submitterInfo.State;
                addr += " " + submitterInfo.PostalCode;

                if (!string.IsNullOrEmpty(addr) && !string.IsNullOrEmpty(submitterInfo.Country)) addr += "\n";
                addr += submitterInfo.Country;

                phone = submitterInfo.Telephone;
                email = submitterInfo.Email;
            }

            xmlWriter.WriteStartElement("tabPreparer");
            ReportUtils.WriteElement(xmlWriter, "colName", name);
            ReportUtils.WriteElement(xmlWriter, "colAddress", addr);
            ReportUtils.WriteElement(xmlWriter, "colPhone", phone);
            ReportUtils.WriteElement(xmlWriter, "colEmail", email);
            xmlWriter.WriteEndElement();
        }
    }
}
