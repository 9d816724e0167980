using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Xml;

using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{

    /// <summary>
    /// Class for common report options for which individual reports as divided sections.
    /// </summary>
    public class SelectedIndividualReportOptions : DividedSectionsReportOptions
    {
        protected IndividualsToInclude indToInclude = IndividualsToInclude.ExtendedFamily;
        /// <summary>
        /// Maps a person ID to its IPerson. The value is null when no data service was available or
        /// the lookup found nobody. Keys are the selected IDs.
        /// </summary>
        private Dictionary<int, IPerson> _master = new Dictionary<int, IPerson>();
        #region Public Methods and Properties

        /// <summary>
        /// Initializes a new instance of the SelectedIndividualReportOptions class.
        /// </summary>
        public SelectedIndividualReportOptions()
            : base()
        {
        }

        /// <summary>
        /// This returns a snapshot, so later additions are not seen. Entries whose person could not
        /// be loaded appear as nulls.
        /// </summary>
        public ReadOnlyCollection<IPerson> PersonList
        {
            get
            {
                return new ReadOnlyCollection<IPerson>(new List<IPerson>(_master.Values));
            }
        }

        /// <summary>
        /// This is a new list each time, so sorting it does not reorder the stored people.
        /// </summary>
        public List<IPerson> SortablePersonList
        {
            get
            {
                return new List<IPerson>(_master.Values);
            }
        }

        /// <summary>
        /// Adds an individual to the report by their ID.
        /// </summary>
        /// <param name="id">ID of the person to add to the report.</param>
        /// <remarks>Calling this method causes the definition object to immediately call the manager to retrieve the person.</remarks> 
        private void AddPersonId(int id)
        {
            // A duplicate ID is ignored, even when the earlier entry holds null. A null data
            // service stores null for the ID.
            lock (this.lockObject)
            {
                // Add only if it doesn't already exist
                if (!this._master.ContainsKey(id))
                {
                    IPerson person = null;
                    if (this.dataService != null)
                    {
                        person = this.dataService.People.Get(id);
                    }

                    this._master[id] = person;
                }
            }
        }

        private void AddPerson(IPerson person)
        {
            lock (this.lockObject)
            {
                // Add if not exist or if exist and person is null
                if ((person != null && !this._master.ContainsKey((int)person.ID)) || (person != null && this._master.ContainsKey((int)person.ID) && this._master[(int)person.ID] == null))
                {
                    this._master[(int)person.ID] = person;
                }
            }
        }
        /// <summary>
        /// Duplicate people and null people are skipped by AddPerson. A null list throws.
        /// </summary>
        public void AddPeople(IList<IPerson> people)
        {
            lock (this.lockObject)
            {
                foreach (IPerson person in people)
                {
                    this.AddPerson(person);
                }
            }
        }

        /// <summary>
        /// Gets or sets the IDs of additional people to include if <see cref="ReportOptions.IndividualsToInclude.SelectedIndividuals"/> were selected.
        /// </summary>
        /// <remarks>Setting the property causes the definition object to immediately call the manager to retrieve the people.</remarks> 
        public List<int> PersonIds
        {
            get
            {
                lock (this.lockObject)
                {
                    return new List<int>(_master.Keys);
                }
            }

            set
            {
                lock (this.lockObject)
                {
                    // All earlier selections are replaced. Each ID is looked up again, and a
                    // duplicate ID in value throws from Add.
                    this._master = new Dictionary<int, IPerson>();
                    foreach (int id in value)
                    {
                        IPerson person = null;
                        if (this.dataService != null)
                        {
                            person = this.dataService.People.Get((int)id);
                        }

                        this._master.Add(id, person);
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the individuals to include in the report.
        /// </summary>
        public IndividualsToInclude IndividualsToInclude
        {
            get
            {
                return indToInclude;
            }
            
            set
            {
                lock (this.lockObject)
                {
                    indToInclude = value;
                }
            }
        }

        /// <summary>
        /// Gets the report body text options.
        /// </summary>
        public TextOptions ReportBodyTextOptions
        {
            get
            {
                TextOptions options;
                this.fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
                
                return options;
            }
        }

        /// <summary>
        /// This exposes the live dictionary, not a copy. Callers can change it without taking the
        /// lock.
        /// </summary>
        public Dictionary<int, IPerson> PersonLookup
        {
            get { return _master; }
        }
        #endregion Public Methods and Properties

        #region Subroutines

        /// <summary>
        /// Gets the report options in XML.
        /// </summary>
        /// <returns>XML containing report options.</returns>
        public override string GetXml()
        {
            string xml;
            lock (this.lockObject)
            {
                xml = base.GetXml();
                // indToInclude is written by enum name. Every key is written as well, even when
                // selected individuals is not the chosen mode.
                xml = xml.Insert(xml.IndexOf(BaseReportOptions.reportOptionsEndTag), "<indToInclude>" + this.indToInclude + "</indToInclude>" + this.GetSelectedIndividualsXml());
            }

            return xml;
        }

        private string GetSelectedIndividualsXml()
        {
            StringBuilder xmlTags = new StringBuilder("<SelectedIndividuals>");
            foreach (int individualId in this._master.Keys)
            {
                xmlTags.AppendFormat("<SelectedIndividualId>{0}</SelectedIndividualId>", individualId);
            }

            xmlTags.Append("</SelectedIndividuals>");

            return xmlTags.ToString();
        }
        /// <summary>
        /// Sets the report options object from the given source.
        /// </summary>
        /// <param name="source">Options to copy.</param>
        public override void Set(BaseReportOptions source)
        {
            if (source == null)
            {
                return;
            }

            lock (this.lockObject)
            {
                base.Set(source);

                // A source that is not SelectedIndividualReportOptions throws on the next line.
                SelectedIndividualReportOptions o = source as SelectedIndividualReportOptions;

                this.indToInclude = o.IndividualsToInclude;

                // IDs are loaded through this object's data service first. The source's already
                // loaded people then fill any null entries.
                this.PersonIds = o.PersonIds;

                foreach (IPerson person in o.PersonList)
                {
                    this.AddPerson(person);
                }
            }
        }

        /// <summary>
        /// Sets the report options object from the given source object.
        /// </summary>
        /// <param name="xml">String with xml containing options to copy.</param>
        /// <exception cref="ArgumentException">Thrown if <paramref name="xml"/> isn't valid xml.</exception>
        /// <exception cref="InvalidCastException">Thrown if <paramref name="xml"/> doesn't contain valid report options.</exception>
        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }

            lock (this.lockObject)
            {
                // Cleared before the base load, so that no earlier selection survives a reload.
                this._master = new Dictionary<int, IPerson>();

                base.Set(xml);

                XmlDocUtil util = new XmlDocUtil(xml);
                XmlNode node = util.GetXMLNode("//indToInclude");
                
                if (node != null)
                {
                    this.indToInclude = (IndividualsToInclude)Enum.Parse(typeof(IndividualsToInclude), node.InnerText);

                    // The stored IDs are read back only in selected individuals mode. In any other
                    // mode the list stays empty.
                    if (this.indToInclude == IndividualsToInclude.SelectedIndividuals)
                    {
                        XmlNodeList nodeList = util.GetXMLNodes("//SelectedIndividualId");
                        if (nodeList != null)
                        {
                            foreach (XmlNode individualIdNode in nodeList)
                            {
                                // A non-numeric ID throws. Duplicate IDs are ignored by
                                // AddPersonId.
                                int indivId = Convert.ToInt32(individualIdNode.InnerText);
                                this.AddPersonId(indivId);
                            }
                        }
                    }
                }
            }
        }

        public static BaseReportOptions GenerateParentageReportOptions()
        {
            //alter options for parentage report
            BaseReportOptions parentageOptions = new SelectedIndividualReportOptions();
            
            SelectedIndividualReportOptions sOptions = parentageOptions as SelectedIndividualReportOptions;
            sOptions.IndividualsToInclude = IndividualsToInclude.ExtendedFamily;
            sOptions.chartReportType = ChartReportType.ReportsParentage;

            return parentageOptions;
        }
        
        public override string GenerateReportTitle(IPerson person)
        {
            string title;

            // Source event and parentage reports have fixed titles. Every other report type uses
            // the base title for the person.
            switch (this.chartReportType)
            {
                case ChartReportType.SourceDocumentedEvents:
                    title = SourceReportsResource.SourceReport_C_Documented_Events;
                    break;
                case ChartReportType.SourceUndocumentedEvents:
                    title = SourceReportsResource.SourceReport_D_UnDocumented_Events;
                    break;
                case ChartReportType.ReportsParentage:
                    title = RelationshipReportsResource.RelationshipReport_D_Parentage;
                    break;
                default:
                    title = base.GenerateReportTitle(person);
                    break;
            }

            return title;
        }

        public override object Clone()
        {
            SelectedIndividualReportOptions clone;

            lock (this.lockObject)
            {
                clone = new SelectedIndividualReportOptions();
                clone.Set(this);
            }

            return clone;
        }

        protected override string RemoveNonuserSettings(string xml)
        {
            XmlDocUtil util = new XmlDocUtil(xml);
            // The chosen people are specific to one file. They are dropped from settings that are
            // kept as user defaults.
            util.RemoveNode("/ReportOptions/SelectedIndividuals");

            return base.RemoveNonuserSettings(util.ToString());
        }
        #endregion Subroutines
    }
}
