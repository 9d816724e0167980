/*
 * Builds a report's XML into a string. GenerateData opens a fresh writer and writes a root element
 * named by reportName. It then fills the included-items lookup from the options, calls the virtual
 * GenerateReportSpecificData hook that derived reports override, optionally appends a preparer
 * block, and stores the finished text in reportXml. DataSource and ReportXml expose that string,
 * so they are null until GenerateData has run once. The writer, its buffer and the lookup are
 * instance state reused by every run, so two runs at the same time on one instance would share
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using FTM.Shared.Containers;
using FTM.Shared;
using FTM.Shared.Managers;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models.Reports
{
    public class BaseReportDocument : IReportBindable
    {
        /// <summary>
        /// Copied from the data service's IsReadOnly at the start of each GenerateData run; this
        /// class never reads it again, so only derived reports act on it.
        /// </summary>
        protected bool privatized = false;
        protected SubmitterInfo  submitterInfo;
        protected BaseReportOptions reportOptions;
        protected string reportXml; 
        protected TaldaTor.Shared.Interfaces.IDataService dbManager;
        protected XmlWriter xmlWriter;
        protected XmlWriterSettings settings;
        /// <summary>
        /// Backing buffer for xmlWriter; InitWriter replaces it on every run, so one run's text is
        /// not carried into the next.
        /// </summary>
        private StringBuilder output;
        protected string reportName;
        /// <summary>
        /// Maps a fact type ID, or the custom type for custom items, to the options of that
        /// included item; it is rebuilt from scratch on every GenerateData run for the hook to
        /// consult.
        /// </summary>
        protected readonly Dictionary<int, IncludedItemOptions> includedItemsLookup;
        private bool _cancelReportGen = false;
        /// <summary>
        /// Requires dbManager to be an FTM.Data.DataManager: for any other implementation the as
        /// cast yields null and reading Settings throws. Submitter info is captured once here, so
        /// later changes reach the report only through the SubmitterInfo setter.
        /// </summary>
        public BaseReportDocument(BaseReportOptions reportOptions, TaldaTor.Shared.Interfaces.IDataService dbManager)
        {
            this.submitterInfo = (dbManager as FTM.Data.DataManager).Settings.SubmitterInfo; 
            this.reportOptions = reportOptions;
            this.dbManager = dbManager; 
            this.settings = new XmlWriterSettings();
            // With the declaration omitted, WriteStartDocument emits nothing and reportXml begins
            // directly with the root element; CheckCharacters false stops the writer from
            // rejecting characters that are invalid in XML.
            this.settings.OmitXmlDeclaration = true;
            this.settings.CheckCharacters = false;
            this.reportName = "BaseReport";
            this.includedItemsLookup = new Dictionary<int, IncludedItemOptions>();
        }

        private void InitWriter()
        {
            this.output = new StringBuilder();
            xmlWriter = XmlWriter.Create(output, settings);
        }

        /// <summary>
        /// Leaves every field at its default, including settings and includedItemsLookup.
        /// </summary>
        protected BaseReportDocument()
        { }

        public BaseReportOptions ReportOptions { get { return this.reportOptions; } set { this.reportOptions = value; } }

        public SubmitterInfo SubmitterInfo { get { return submitterInfo; } set { submitterInfo = value; } }

        public string ReportXml { get { return this.reportXml; } }

        public FTM.Data.DataManager DbManager { set { dbManager = value; } }

        public object DataSource
        {
            get { return this.reportXml; }
        }

        public bool CancelReportGeneration
        {
            get { return this._cancelReportGen; }
            set { this._cancelReportGen = value; }
        }

        public void GenerateData()
        {
            this.CancelReportGeneration = false;
            // Cancellation is cleared first, so a flag left over from an earlier cancelled run
            // does not abort this one.
            this.privatized = this.dbManager.IsReadOnly;
            InitWriter();

            this.xmlWriter.WriteStartDocument();
            this.xmlWriter.WriteStartElement(reportName);

            this.includedItemsLookup.Clear();
            foreach (IncludedItemOptions includedItem in reportOptions.ItemsToIncludeOptions.IncludedItemsList)
            {
                // Cancelling only stops filling the lookup; the run still goes on into the hook
                // and closes the document.
                if (this.CancelReportGeneration)
                    break;

                // Dictionary.Add throws ArgumentException when two included items share a key, for
                // example two custom items with the same CustomType.
                if (!includedItem.IsCustom)
                    this.includedItemsLookup.Add((int)includedItem.FactTypeID, includedItem);
                else
                    this.includedItemsLookup.Add((int)includedItem.CustomType, includedItem);
            }

            this.GenerateReportSpecificData();

            if (this.reportOptions.IncludePreparerInfo)
            {
                WritePreparerInfo(this.xmlWriter, this.submitterInfo);
            }

            this.xmlWriter.WriteEndElement();
            this.xmlWriter.WriteEndDocument();
            // Flush pushes buffered output into the StringBuilder; a string read before the flush
            // could miss the end of the document.
            this.xmlWriter.Flush();

            this.reportXml = output.ToString();
            this.xmlWriter.Close();
        }
         
        protected virtual void GenerateReportSpecificData()
        {
        }
         
        public virtual void SetupSavedElements()
        {
        }

        /// <summary>
        /// Writes a tabPreparer element with name, address, phone and email columns; a null
        /// submitterInfo still produces the element, with every column empty.
        /// </summary>
        internal static void WritePreparerInfo(XmlWriter xmlWriter, SubmitterInfo submitterInfo)
        {
            string name = "";
            string address = "";
            string phone = "";
            string email = "";

            if (submitterInfo != null)
            {
                name = submitterInfo.FirstName;

                // Parts are joined by a single space only when both the text so far and the next
                // part are non-empty, so FirstName A, no MiddleName and LastName C give "A C" with
                // no double space.
                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(submitterInfo.MiddleName))
                {
                    name += " ";
                }

                name += submitterInfo.MiddleName;

                if (!String.IsNullOrEmpty(name) && !String.IsNullOrEmpty(submitterInfo.LastName))
                {
                    name += " ";
                }

                name += submitterInfo.LastName;

                address = submitterInfo.Address;

                if (!String.IsNullOrEmpty(address) && !String.IsNullOrEmpty(submitterInfo.AddressLine2))
                {
                    address += "\n";
                }

                address += submitterInfo.AddressLine2;

                // A line break separates the street lines from the city line only when at least
                // one of City, State or PostalCode is present.
                if (!String.IsNullOrEmpty(address))
                {
                    if (!String.IsNullOrEmpty(submitterInfo.City) || !String.IsNullOrEmpty(submitterInfo.State) || !String.IsNullOrEmpty(submitterInfo.PostalCode))
                    {
                        address += "\n";
                    }
                }

                address += submitterInfo.City;
                // The comma appears only when both City and State are set, and a space is always
                // appended before PostalCode, so city C, state S and postal P give "C, S P".
                if (!String.IsNullOrEmpty(submitterInfo.City) && !String.IsNullOrEmpty(submitterInfo.State))
                {
                    address += ", ";
                }

                address += submitterInfo.State;
                address += " ";
                address += submitterInfo.PostalCode;

                if (!String.IsNullOrEmpty(address) && !String.IsNullOrEmpty(submitterInfo.Country))
                {
                    address += "\n";
                }

                address += submitterInfo.Country;

                phone = submitterInfo.Telephone;
                email = submitterInfo.Email;
            }

            xmlWriter.WriteStartElement("tabPreparer");
            ReportUtils.WriteElement(xmlWriter, "colName", name);
            ReportUtils.WriteElement(xmlWriter, "colAddress", address);
            ReportUtils.WriteElement(xmlWriter, "colPhone", phone);
            ReportUtils.WriteElement(xmlWriter, "colEmail", email);
            xmlWriter.WriteEndElement();
        }
    }
}
