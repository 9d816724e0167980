/*
 * Holds the ancestor report settings and moves them to and from XML and between option objects.
 * The default constructor sets the ancestor defaults. The copying constructor and Clone both go
 * through Set(BaseReportOptions), which copies the base settings and then ExcludeChildren. GetXml
 * adds ExcludeChildren to the base XML, and Set(string) reads it back along with the generation
 * count and the non-vital facts flag. Each Set and Clone holds lockObject, so a copy or load is
 * never seen half done.
 */
using System;
using System.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
	public sealed class AncestorReportOptions : BaseGenealogyReportOptions
	{
		#region Constructors
		public bool ExcludeChildren { get; set; }

		public AncestorReportOptions()
		{
			chartReportType = ChartReportType.Ancestor;
			Generations = 4;
			ListNonVitalFacts = false;
			IncludeParentChildRelationType = false;
			ExcludeChildren = false;
			IncludePhoto = false;
			UsePhotoSilhouette = true;
			PhotoSize = new Size(60, 60);
			PhotoPosition = ImagePosition.BelowFact;
			IncludeChildPhoto = false;
			UseChildPhotoSilhouette = true;
			ChildPhotoSize = new Size(35, 35);
			ChildPhotoPosition = ImagePosition.BelowFact;
			ShowGenerationDividerLine = true;
			fontOptions.RemoveTimelineOptionsForReports();
		}

		public AncestorReportOptions(AncestorReportOptions source)
		{
			// Only what Set copies comes from source; the defaults of the parameterless
			// constructor are not applied first.
			Set(source);
		}
		#endregion Constructors

        #region IClonable Members
        public override object Clone()
        {
			AncestorReportOptions cloned;
			// The source's lock is held while the new object reads from it, so the source cannot
			// change partway through the copy.
			lock (lockObject)
			{
				cloned = new AncestorReportOptions(this);
			}
			return cloned;
        }
        #endregion IClonable Members

		#region Methods
		public override string GetXml()
		{
			var xmlDocUtil = new XmlDocUtil(base.GetXml());
			bool elementAdded;
			// The element goes under the root ReportOptions element of the base XML; the
			// elementAdded result is not checked.
			xmlDocUtil.AddElement("/ReportOptions", "ExcludeChildren", ExcludeChildren.ToString(), out elementAdded);
			return xmlDocUtil.XDoc.OuterXml;
		}

		public override void Set(string xml)
		{
			if (string.IsNullOrEmpty(xml))
				return;

			lock (lockObject)
			{
				base.Set(xml);

				var xmlDoc = new XmlDocUtil(xml);
				var newNode = xmlDoc.GetXMLNode("//ListNonvitalFacts");
				// A ListNonvitalFacts element marks XML that stores Generations and
				// ExcludeChildren by those names; without it, the values come from numGenerations
				// and reportType instead.
				if (newNode != null)
				{
					ListNonVitalFacts = bool.Parse(newNode.InnerText);
					newNode = xmlDoc.GetXMLNode("//Generations");
					if (newNode != null)
						Generations = Convert.ToInt32(newNode.InnerText);
					newNode = xmlDoc.GetXMLNode("//ExcludeChildren");
					if (newNode != null)
						ExcludeChildren = bool.Parse(newNode.InnerText);
				}
				else
				{
					newNode = xmlDoc.GetXMLNode("//numGenerations");
					if (newNode != null)
						Generations = Convert.ToInt32(newNode.InnerText);
					newNode = xmlDoc.GetXMLNode("//reportType");
					if (newNode != null)
					{
						var reportType = (ChartReportType)Enum.Parse(typeof(ChartReportType), newNode.InnerText);
						// Any report type other than Ancestor turns non-vital facts on, e.g.
						// reportType Ahnentafel gives true. This parse is case-sensitive, unlike
						// the one in RemoveNonuserSettings.
						ListNonVitalFacts = (reportType != ChartReportType.Ancestor);
					}
				}
			}
		}

		public override void Set(BaseReportOptions source)
		{
			if (source == null)
				return;

			lock (lockObject)
			{
				base.Set(source);

				var ancestorReportOptions = source as AncestorReportOptions;
				if (ancestorReportOptions != null)
				{
					ExcludeChildren = ancestorReportOptions.ExcludeChildren;
				}
			}
		}

		public override string GenerateReportTitle(IPerson person)
		{
			var nameOptions = ReportUtils.GetNameOptions(itemsToIncludeOptions.IncludedItemsList);
			var personName = ReportUtils.FormatPersonName(person, nameOptions);

			return string.Format(GlobalStrings.LegacyAhnentafelReportFor, personName);
		}

		protected override string RemoveNonuserSettings(string xml)
		{
			var xmlDoc = new XmlDocUtil(xml);

			var reportTypeNode = xmlDoc.GetXMLNode("//reportType");
			if (reportTypeNode != null)
			{
				// don't remember legacy ahnentafel report type.
				var reportType = (ChartReportType)Enum.Parse(typeof(ChartReportType), reportTypeNode.InnerText, true);
				// The parse ignores case, so Ahnentafel in any casing is stored as Ancestor before
				// the base method removes the remaining settings.
				if (reportType == ChartReportType.Ahnentafel)
					reportTypeNode.InnerText = ChartReportType.Ancestor.ToString();
			}

			return base.RemoveNonuserSettings(xmlDoc.ToString());
		}
		#endregion Methods
	}
}
