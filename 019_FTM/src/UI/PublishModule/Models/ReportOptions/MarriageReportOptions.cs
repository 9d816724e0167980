/*
 * Holds the marriage report options: the selected-individual settings plus a secondary-sort flag
 * and a list of relationships. GetXml adds the flag to the base XML as a SortBySecondary element
 * under the /ReportOptions root. Set(string) reads it back, and Set(BaseReportOptions) copies it
 * from another instance, which Clone uses on a new object.
 */
using System;
using System.Collections.Generic;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using System.Xml;
using FTM.Shared.XmlUtil;
using FTM.Shared;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
	public sealed class MarriageReportOptions : SelectedIndividualReportOptions
	{
		bool _sortBySecondary;
		/// <summary>
		/// Not written by GetXml nor copied by either Set, so a Clone starts with a new empty list.
		/// </summary>
		List<IRelationship> _relationships = new List<IRelationship>();

		public MarriageReportOptions() : base()
		{
			indToInclude = IndividualsToInclude.ExtendedFamily;
			chartReportType = ChartReportType.MarriageReportChartType;

			// remove the fact source options and modifier options
			// because they are not supported in the Marriage Report
			fontOptions.RemoveSourceOptionsForReports();

			// remove the timeline options because the Marriage Report
			// doesn't include timelines by default
			fontOptions.RemoveTimelineOptionsForReports();
		}

		public List<IRelationship> RelationshipList
		{
			get
			{
				return _relationships;
			}
			set
			{
				lock (lockObject)
				{
					_relationships = value;
				}
			}
		}

		public bool SortBySecondary
		{
			get
			{
				return _sortBySecondary;
			}
			set
			{
				lock (lockObject)
				{
					_sortBySecondary = value;
				}
			}
		}

		public override string GenerateReportTitle(IPerson person)
		{
            return RelationshipReportsResource.RelationshipReport_C_Marriage;
		}

		#region ICloneable Members

		public override string GetXml()
		{
			XmlDocUtil xmlDocUtil = new XmlDocUtil(base.GetXml());
			bool addedNode = false;
			// Parses the base XML and adds the element through XmlDocUtil instead of inserting
			// text, so its name must stay equal to the //SortBySecondary lookup in Set(string).
			xmlDocUtil.AddElement("/ReportOptions", "SortBySecondary", _sortBySecondary.ToString(), out addedNode);
			
			return xmlDocUtil.XDoc.OuterXml;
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
				// The cast needs source to be a MarriageReportOptions; any other type throws
				// InvalidCastException after base.Set has run.
				_sortBySecondary = ((MarriageReportOptions)source)._sortBySecondary;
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
				XmlDocUtil xmlDocUtil = new XmlDocUtil(xml);
				XmlNode sortNode = xmlDocUtil.GetXMLNode("//SortBySecondary");
				if (null != sortNode)
				{
					_sortBySecondary = bool.Parse(sortNode.InnerText);
				}
			}
		}
		
		public override object Clone()
		{
			MarriageReportOptions newCloneObject = null;
			lock (lockObject)
			{
				newCloneObject = new MarriageReportOptions();
				newCloneObject.Set(this);
			}
			return newCloneObject;
		}

		#endregion
	}
}
