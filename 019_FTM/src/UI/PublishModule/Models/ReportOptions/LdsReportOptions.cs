/*
 * Holds the options of the LDS report: thumbnails, a missing-only filter and two fact format
 * strings, on top of the selected-individual settings. The constructor removes the source,
 * modifier and timeline font options and left-aligns the report body text. InitItemsToInclude
 * builds the included items, adds the LDS items, formats every item, and sets the sort fields and
 * the note switches. GetXml appends the four settings as elements before the options end tag,
 * Set(string) reads them back, Set(BaseReportOptions) copies them, and Clone fills a fresh
 * instance through Set(this); all these writes run under lockObject.
 */
using System;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.XmlUtil;
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
	public sealed class LdsReportOptions : SelectedIndividualReportOptions
	{
		private bool _showThumbnails;
		private bool _includeMissingOnly;
		/// <summary>
		/// Both format strings default to "DPT" in the constructor and are stored in the XML as
		/// element text.
		/// </summary>
		private string _factFormatBMD;
		private string _factFormatLDS;

		public bool ShowThumbnails
		{
			get
			{
				return _showThumbnails;
			}
			set
			{
				lock (lockObject)
				{
					_showThumbnails = value;
				}
			}
		}

		public bool IncludeMissingOnly
		{
			get
			{
				return _includeMissingOnly;
			}
			set
			{
				lock (lockObject)
				{
					_includeMissingOnly = value;
				}
			}
		}

		public string FactFormatBMD
		{
			get
			{
				return _factFormatBMD;
			}
			set
			{
				lock (lockObject)
				{
					_factFormatBMD = value;
				}
			}
		}

		public string FactFormatLDS
		{
			get
			{
				return _factFormatLDS;
			}
			set
			{
				lock (lockObject)
				{
					_factFormatLDS = value;
				}
			}
		}

		public LdsReportOptions()
			: base()
		{
			// default the settings appropriately
			indToInclude = IndividualsToInclude.ExtendedFamily;
			chartReportType = ChartReportType.LdsReportChartType;

			// remove the fact source options and modifier options
			// because they are not supported in the LDS Report
			fontOptions.RemoveSourceOptionsForReports();

			// remove the timeline options because the LDS Report
			// doesn't include timelines by default
			fontOptions.RemoveTimelineOptionsForReports();

			// align the text at the top
			TextOptions to;
			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out to);
			to.TextAlignment = TextAlignment.Left;

			// initialize the new option settings
			_showThumbnails = true;
			_includeMissingOnly = false;
			_factFormatBMD = "DPT";
			_factFormatLDS = "DPT";
		}

		public override void InitItemsToInclude()
		{
			base.InitItemsToInclude();

			// Runs after base.InitItemsToInclude and before the loop, so the LDS items it adds
			// also get the formats and label settings below.
			itemsToIncludeOptions.AddLdsBepsItems();

			// default to always show blank facts
			itemsToIncludeOptions.FactsIncludeBlankFacts = true;

			// Name facts get only a name format, while media alias facts and all other facts get a
			// fact format; every item then gets capitalized full labels.
			foreach (IncludedItemOptions o in itemsToIncludeOptions.IncludedItemsList)
			{
                if (FactTypeID.Name == o.FactTypeID)
				{
					// for name facts
					o.NameFormatString = "R";
				}
                else if (FactTypeID.MediaAlias == o.FactTypeID)
				{
					// for media alias facts
					o.FactFormatString = "G";
				}
				else
				{
					// for Person and Relationship facts
					o.FactFormatString = "d " + GlobalStrings.In + " p; t";
				}

				// for all Facts
				o.FactLabelCase = FactLabelCase.Capitalized;
				o.FactLabelFormat = FactLabelFormat.Full;
			}

			// sort primarily by Person > infodata > indURName
			itemsToIncludeOptions.PrimarySortField = new FactSortField { SortFieldFactTypeId = FactTypeID.Name };

			// sort secondarily by RelationshipFact (Start Date Fact) > focus on Start Date property
			itemsToIncludeOptions.SecondarySortField = new FactSortField { SortFieldFactTypeId = FactTypeID.Marriage };
			// The secondary sort field uses the start property of the Marriage fact, while the
			// primary one uses the Name fact.
			itemsToIncludeOptions.SecondarySortField.SortFactProperty = SortFactProperty.PropertyStart;

			// remove notes
			itemsToIncludeOptions.NotesFactInclude = false;
			itemsToIncludeOptions.NotesPersonInclude = false;
			itemsToIncludeOptions.NotesPrivateInclude = false;
			itemsToIncludeOptions.NotesRelationshipInclude = false;
			itemsToIncludeOptions.NotesResearchInclude = false;
		}

		public override string GenerateReportTitle(TaldaTor.Shared.Interfaces.IPerson person)
		{
			return PersonReportsResource.PersonReport_D_LDS;
		}

		#region ICloneable Members
		public override string GetXml()
		{
			string xml;

			lock (lockObject)
			{
				xml = base.GetXml();
				// The bools are written as True or False, which bool.Parse in Set(string) reads
				// back; the two format strings are inserted exactly as they are held.
				xml = xml.Insert(xml.IndexOf(reportOptionsEndTag),
					"<showThumbnails>" + _showThumbnails + "</showThumbnails>" +
					"<includeMissingOnly>" + _includeMissingOnly + "</includeMissingOnly>" +
					"<factFormatBMD>" + _factFormatBMD + "</factFormatBMD>" +
					"<factFormatLDS>" + _factFormatLDS + "</factFormatLDS>");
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

				// A source of another report type only has its base settings copied, leaving these
				// four values as they were.
				LdsReportOptions sourceLDS = source as LdsReportOptions;
				if (null != sourceLDS)
				{
					_showThumbnails = sourceLDS.ShowThumbnails;
					_includeMissingOnly = sourceLDS.IncludeMissingOnly;
					_factFormatBMD = sourceLDS.FactFormatBMD;
					_factFormatLDS = sourceLDS.FactFormatLDS;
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
				XmlDocUtil xmlDocUtil = new XmlDocUtil(xml);
				// Each element is optional: a missing one leaves the constructor default or the
				// value already set, while bool text that cannot be parsed throws.
				var node = xmlDocUtil.GetXMLNode("//showThumbnails");
				if (null != node)
				{
					_showThumbnails = bool.Parse(node.InnerText);
				}
				node = xmlDocUtil.GetXMLNode("//includeMissingOnly");
				if (null != node)
				{
					_includeMissingOnly = bool.Parse(node.InnerText);
				}
				node = xmlDocUtil.GetXMLNode("//factFormatBMD");
				if (null != node)
				{
					_factFormatBMD = node.InnerText;
				}
				node = xmlDocUtil.GetXMLNode("//factFormatLDS");
				if (null != node)
				{
					_factFormatLDS = node.InnerText;
				}
			}
		}

		#endregion

		#region ICloneable Members

		public override object Clone()
		{
			LdsReportOptions newCloneObject = null;
			lock (lockObject)
			{
				newCloneObject = new LdsReportOptions();
				newCloneObject.Set(this);
			}
			return newCloneObject;
		}

		#endregion
	}
}
