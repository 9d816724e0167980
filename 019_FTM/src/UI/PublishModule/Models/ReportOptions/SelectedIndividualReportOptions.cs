/*
 * Holds the report options that decide which individuals a report covers: a preset such as
 * extended family, an explicit set of person IDs, or a dynamic filter group. Selected IDs live in
 * PersonLookup, keyed by ID, with values resolved through dataService or left null until AddPerson
 * fills them. GetXml appends the inclusion mode, the ID list and the filter group to the base XML,
 * and Set(string) reads that XML back, rebuilding each filter item's SQL. Most changes run under
 * lockObject.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Text;
using System.Xml;
using FTM.UI.Common.PeopleCollection;
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB;
using FTM.Reports.Core.Facts;
using FTM.Reports.Core.QueryObjects;
using FTM.Shared;
using FTM.Services.Data;
using FTM.Shared.Data;
using FTM.Shared.Interfaces;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Collections;
using Newtonsoft.Json;
using System.Linq;
using FTM.Charting.Shared.Models;
using FTM.Data.DB;
using FTM.Data.DF;
using Library.ClassExtensions;
using FTM.Charting.Shared.HTMLExportHelpers;
using FTM.UI.Common;
using FTM.UI.PublishModule.ReportOptions;
using FTM.WPF;
using Common;
using FTM.Services.Data.Factory;
using TaldaTor.Shared.Interfaces;
using FTM.Reports.Core.Structures;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
	public class SelectedIndividualReportOptions : DividedSectionsReportOptions
	{
		private FilterItem _filterGroup;

		public FilterItem FilterGroup
		{
			get { return _filterGroup; }
			set 
			{
				lock (lockObject)
				{
					_filterGroup = value;
				}

				// The ID is kept in step with the group, and a null group resets it to -1. This
				// assignment runs outside the lock, but the FilterGroupId setter takes the lock
				// itself.
				FilterGroupId = _filterGroup?.FilterGroupId ?? -1;
			}
		}
		
		/// <summary>
		/// -1 means no filter group, and GetXml then writes an empty ID list for Filter mode.
		/// </summary>
		private long _filterGroupId = -1;

		public long FilterGroupId
		{
			get { return _filterGroupId; }
			set 
			{ 
				lock (lockObject)
				{
					_filterGroupId = value;
				}
			}
		}

		/// <summary>
		/// Each read copies the dictionary values, so entries stored as null placeholders appear as
		/// null items.
		/// </summary>
		public ReadOnlyCollection<IPerson> PersonList
		{
            get {
				return new ReadOnlyCollection<IPerson>(new List<IPerson>(PersonLookup.Values));
            }
		}
		/// <summary>
		/// A fresh copy, so callers can sort it without reordering PersonLookup.
		/// </summary>
		public List<IPerson> SortablePersonList
		{
			get
			{
				return new List<IPerson>(PersonLookup.Values);
			}
		}
			
		/// <summary>
		/// Adds only unseen IDs and never replaces an existing entry. Without a data service a null
		/// placeholder is stored, so the ID is still serialized by GetXml.
		/// </summary>
		private void AddPersonId(int id)
		{
			lock (lockObject)
			{
				if (!PersonLookup.ContainsKey(id))
				{
					IPerson value = null;
					if (dataService != null)
					{
						value = dataService.People.Get(id);
					}
					PersonLookup[id] = value;
				}
			}
		}

		/// <summary>
		/// Inserts a person whose ID is new, or replaces a null placeholder for that ID. An already
		/// resolved person is never overwritten, and a null person is ignored.
		/// </summary>
		private void AddPerson(IPerson person)
		{
			lock (lockObject)
			{
				if (((person != null) && !PersonLookup.ContainsKey((int)person.ID))
					|| ((person != null) && (PersonLookup.ContainsKey((int)person.ID) && (PersonLookup[(int)person.ID] == null))))
				{
					PersonLookup[(int)person.ID] = person;
				}
			}
		}

		protected IndividualsToInclude indToInclude = IndividualsToInclude.ExtendedFamily;
		
		public void AddPeople(IList<IPerson> people)
		{
			// C# locks are reentrant, so the nested lock in AddPerson does not deadlock here.
			lock (lockObject)
			{
				foreach (var person in people)
				{
					AddPerson(person);
				}
			}
		}

		/// <summary>
		/// Keys are the selected person IDs; a value stays null until a person object is supplied
		/// or looked up.
		/// </summary>
		public Dictionary<int, IPerson> PersonLookup { get; private set; } = new Dictionary<int, IPerson>();

		public List<int> PersonIds
		{
			get
			{
				lock(lockObject)
				{
					return new List<int>(PersonLookup.Keys);
				}
			}
			set
			{
				lock (lockObject)
				{
					// The whole dictionary is replaced. Dictionary.Add throws on a duplicate ID in
					// the incoming list, e.g. {4, 4}.
					PersonLookup = new Dictionary<int,IPerson>();
					foreach (var personId in value)
					{
						IPerson person = null;
						if (dataService != null)
						{
							person = dataService.People.Get(personId);
						}
						PersonLookup.Add(personId, person);
					}
				}
			}
		}

		public IndividualsToInclude IndividualsToInclude 
		{
			get { return indToInclude; }
			set
			{
				lock (lockObject)
				{
					indToInclude = value;
				}
			}
		}

		public TextOptions ReportBodyTextOptions
		{
			get
			{
				TextOptions options;
				// When the font options have no Report_Body entry, TryGetValue leaves the default
				// value, which is returned.
				fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
				return options;
			}
		}

		#region XML generation

		public override string GetXml()
		{
			string subPacket;
			lock (lockObject)
			{
				subPacket = base.GetXml();

				IndividualsToInclude individualsToInclude;
				string idXml;
				// Filter mode is saved as SelectedIndividuals with the filter group's current
				// members. For example, group 5 returning IDs 10 and 12 writes SelectedIndividuals
				// followed by two SelectedIndividualId elements, so reloading sees a fixed set.
				if (indToInclude == IndividualsToInclude.Filter)
				{
					individualsToInclude = IndividualsToInclude.SelectedIndividuals;

					var personIds = new List<int>();

					if (FilterGroupId != -1)
					{
						var ids = dataService.DynamicFilter.GetPersonsForGroup(FilterGroupId);

						foreach (var personId in ids)
						{
							personIds.Add((int)personId);
						}
					}

					idXml = GetSelectedIndividualsXml(personIds);
				}
				else
				{
					individualsToInclude = indToInclude;
					idXml = GetSelectedIndividualsXml(PersonLookup.Keys);
				}

				string dynamicFilterXml = GetDynamicFiltersXml();

				// The new elements go just before reportOptionsEndTag so they become children of
				// the base options element. If the tag is absent, IndexOf gives -1 and Insert
				// throws.
				subPacket = subPacket.Insert(subPacket.IndexOf(reportOptionsEndTag), "<indToInclude>" + individualsToInclude.ToString() + "</indToInclude>" + idXml + dynamicFilterXml);
			}
			return subPacket;
		}

        private string GetDynamicFiltersXml()
        {
			string xml = string.Empty;

			// The null-conditional comparison is false when the group or its Items is null, so an
			// empty string is returned.
			if (FilterGroup?.Items?.Count > 0)
			{
				SavedReportFilterItem savedReportFilterItem = new SavedReportFilterItem(FilterGroup);
				if (savedReportFilterItem != null)
				{
					xml = savedReportFilterItem.ToXMLElement().OuterXml;
				}
			}

			return xml;
		}

        /// <summary>
        /// An empty sequence still yields an empty SelectedIndividuals element.
        /// </summary>
        private string GetSelectedIndividualsXml(IEnumerable<int> personIds)
        {
			StringBuilder xml = new StringBuilder(@"<SelectedIndividuals>");

			foreach(int personId in personIds )
            {
				xml.AppendFormat(@"<SelectedIndividualId>{0}</SelectedIndividualId>", personId);
			}
			 
			xml.Append(@"</SelectedIndividuals>");

			return xml.ToString();
        }

		#endregion

		public override void Set(BaseReportOptions source)
		{
			if (source == null)
				return;

			lock (lockObject)
			{
				base.Set(source);

				SelectedIndividualReportOptions sourceOptions = source as SelectedIndividualReportOptions;

				// FilterGroupId is copied after FilterGroup because the group setter overwrites
				// the ID. The source's ID may differ from its group's.
				indToInclude = sourceOptions.IndividualsToInclude;
				FilterGroup = sourceOptions.FilterGroup;
				FilterGroupId = sourceOptions.FilterGroupId;
				// This re-resolves the IDs through this instance's dataService. The loop then
				// fills any null placeholders with the source's person objects.
				PersonIds = sourceOptions.PersonIds;
				foreach (var person in sourceOptions.PersonList)
				{
					AddPerson(person);
				}
			}
		}

        /// <summary>
        /// Runs only with a data service and only when no group is loaded. XPath queries beginning
        /// with // search the whole document, not just the subtree under includeNode.
        /// </summary>
        private void ReadDynamicFilter(XmlDocUtil docUtil, SQLGenerator sqlGenerator)
        {
			if (dataService == null)
            {
				return;
			}

			var filter = docUtil.GetXMLNodes("//IndividualsDynamicFilter");
			if (filter == null || filter.Count == 0)
				return;

			XmlNode includeNode = filter[0];
			XmlNode DynamicFilterId = includeNode.SelectSingleNode("//DynamicFilter");
			XmlNodeList filterItems = includeNode.SelectNodes("//FilterItem");
			if (filterItems.Count > 0 && FilterGroup == null)
			{
				FilterGroup = SavedReportFilterItem.ParseXml(DynamicFilterId);

				for (int i = 0; i < filterItems.Count; i++)
				{
					XmlNode filterNode = filterItems[i];
					var dynamicFilterItem = SavedReportDynamicFilterItemVM.ParseXml(filterNode, dataService, Convert.ToInt32(FilterGroupId));
					
					// Items with a positive IncludeId carry explicit personListEntry IDs. These
					// are stored in a temporary ID list, and the item's SQL selects from it. Other
					// items get SQL regenerated from their JSON.
					if (dynamicFilterItem.IncludeId > 0)
                    {
						var personListEntryNodes = filterNode.SelectNodes(".//personListEntry");
						List<int> personIds = new List<int>();

						for (int j = 0; j < personListEntryNodes.Count; j++)
                        {
							XmlNode personListEntryNode = personListEntryNodes[j];
							personIds.Add(Convert.ToInt32(personListEntryNode.Attributes["ID"].Value));
						}

						string tempFilterItemId = dataService.CreateTempFilterItemListWithIDs(personIds);

						dynamicFilterItem.Sql = "SELECT ID FROM " + tempFilterItemId;
					} else
                    {
						dynamicFilterItem.Sql = sqlGenerator.GenerateSQL(dynamicFilterItem.Json);
					}

					FilterGroup.AddItem(dynamicFilterItem);
				}
			}
        }

        public override void Set(string xml)
        {
			if (string.IsNullOrEmpty(xml))
				return;

			lock (lockObject)
            {
				// The lookup is cleared before parsing, so IDs from the previous state do not
				// survive. Enum.Parse throws on unrecognized mode text.
				PersonLookup = new Dictionary<int, IPerson>();
				base.Set(xml);
				XmlDocUtil docUtil = new XmlDocUtil(xml);

				var includeNode = docUtil.GetXMLNode("//indToInclude");
				if (includeNode != null)
				{
					indToInclude = (IndividualsToInclude)Enum.Parse(typeof(IndividualsToInclude), includeNode.InnerText);

					if (indToInclude == IndividualsToInclude.SelectedIndividuals)
                    {
						SQLGenerator sqlGenerator = new SQLGenerator(dataService);

						// The saved filter is read before the IDs so that stub filters are built
						// only when the XML carried no filter group.
						ReadDynamicFilter(docUtil, sqlGenerator);

						var ids = docUtil.GetXMLNodes("//SelectedIndividualId");

						if (ids != null)
                        {
							foreach (var idnode in ids)
							{
								int id = Convert.ToInt32(((XmlNode)idnode).InnerText);

								AddPersonId(id);
							}

							// For example, XML with IDs 3 and 7 but no IndividualsDynamicFilter
							// gets a group of two single-person include filters.
							if (PersonLookup.Count > 0 && FilterGroup == null)
							{
								FilterGroup = CreateIncludePersonStubFilters(PersonLookup.Keys, sqlGenerator);
							}
						}
						
					}
				}
			}
        }

        private FilterItem CreateIncludePersonStubFilters(IEnumerable<int> personIds, SQLGenerator sqlGenerator )
        {
			// Builds one basic include item per ID. The single ExpandoObject has PersonID
			// overwritten on each pass, but the JSON and SQL are produced inside the loop, so each
			// item captures its own ID.
			var filter = new SavedReportFilterItem("", false, DataObjectProvider.DynamicFilterType.PERSON);
			
			dynamic f = new ExpandoObject();
			f.SchemaVersion = "1.0";
			f.Platform = "Win";
			f.Type = FilterType.BASIC;
			foreach (var personId in personIds)
			{
				f.PersonID = personId;
				var include = new DynamicFilterItemVM(typeof(DynamicFilterItemVM), dataService, -1, JsonConvert.SerializeObject(f), sqlGenerator.GenerateSQL(f), 0, 0, true, (int)filter.FilterGroupId, 0);
				filter.AddItem(new SavedReportDynamicFilterItemVM(include));
			}

			return filter;
        }

		public static BaseReportOptions GenerateParentageReportOptions()
		{
			return new SelectedIndividualReportOptions() { 
				IndividualsToInclude = IndividualsToInclude.ExtendedFamily, 
				chartReportType = Charting.Shared.Models.ChartReportType.ChildParentages };
		}

		/// <summary>
		/// Generate report title for a given report type and person
		/// </summary>
		/// <param name="person"></param>
		/// <returns></returns>
		public override string GenerateReportTitle(IPerson person)
		{
			string title;
			// These three report types use a fixed resource title regardless of the person; every
			// other type uses the base title.
			switch( chartReportType )
			{
				case ChartReportType.DocumentedEventsSummaryReport:
					title = SourceReportsResource.SourceReport_C_Documented_Events;
					break;
				case ChartReportType.UnDocumentedEventsSummaryReport:
					title = SourceReportsResource.SourceReport_D_UnDocumented_Events;
					break;
				case ChartReportType.ChildParentages:
					title = RelationshipReportsResource.RelationshipReport_D_Parentage;
					break;
				default:
					title = base.GenerateReportTitle(person);
					break;
			}
			return title;
		}

	    /// <summary>
	    /// The copy goes through Set, so person IDs are re-resolved and the FilterGroup object is
	    /// shared by reference.
	    /// </summary>
	    public override object Clone()
		{
			SelectedIndividualReportOptions cloneObject;
			lock (lockObject)
			{
				cloneObject = new SelectedIndividualReportOptions();
				cloneObject.Set(this);
			}
			return cloneObject;
		}

		protected override string RemoveNonuserSettings(string xml)
		{
			var docUtil = new XmlDocUtil(xml);

			// The selected ID list is removed before the base processing, so the settings the base
			// class keeps carry no specific person set.
			docUtil.RemoveNode("/ReportOptions/SelectedIndividuals");
			
			return base.RemoveNonuserSettings(docUtil.ToString());
		}
	}
}
