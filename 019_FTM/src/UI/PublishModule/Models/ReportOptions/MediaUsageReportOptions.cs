/*
 * Holds the options of the media usage report: whether private media is included, which media
 * details are shown, which kinds of linked media are listed, and whether unlinked media appears,
 * on top of the selected-individual settings. The constructor turns every kind of media on and
 * every detail off, and removes the source, modifier and timeline font options. GetXml appends the
 * eleven flags as elements before the options end tag, Set(string) reads back any that are
 * present, and Set(BaseReportOptions) copies them from another instance, which Clone uses on a
 * fresh object. SelectedMediaList is neither written to the XML nor copied.
 */
using System;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.XmlUtil;
using FTM.Shared;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
	public sealed class MediaUsageReportOptions : SelectedIndividualReportOptions
	{

        /// <summary>
        /// These are plain auto-properties, so their setters take no lock, while GetXml and both
        /// Set overloads read or write them inside lockObject.
        /// </summary>
        public bool IncludePrivateMedia { get; set; }
        public bool ShowDate { get; set; }
        public bool ShowDescription { get; set; }
        public bool ShowCategories { get; set; }
        public bool ShowNotes { get; set; }
        public bool ShowSourceMedia { get; set; }
        public bool ShowCitationMedia { get; set; }
        public bool ShowRelationshipMedia { get; set; }
        public bool ShowFactMedia { get; set; }
        public bool ShowPersonMedia { get; set; }
        public bool ShowUnlinkedMedia { get; set; }

        /// <summary>
        /// The media the report is made for (the media workspace's selection); null for all.
        /// </summary>
        public System.Collections.Generic.IList<IMedia> SelectedMediaList { get; set; }

		public MediaUsageReportOptions()
			: base()
		{
			chartReportType = ChartReportType.MediaUsageChartType;
			indToInclude = IndividualsToInclude.ExtendedFamily;

            //options specific to the media usage report
            IncludePrivateMedia = false;
            // The detail flags start false and the five linked-media kinds plus unlinked media
            // start true, the same values a fresh instance has before Set(string) overrides any of
            // them.
            ShowDate = false;
            ShowDescription = false;
            ShowCategories = false;
            ShowNotes = false;
            ShowSourceMedia = true;
            ShowCitationMedia = true;
            ShowRelationshipMedia = true;
            ShowFactMedia = true;
            ShowPersonMedia = true;
	        ShowUnlinkedMedia = true;

			// remove the fact source options and modifier options
			// because they are not supported in the Media Usage Report
			fontOptions.RemoveSourceOptionsForReports();

			// remove the timeline options because the Media Usage Report
			// doesn't include timelines by default
			fontOptions.RemoveTimelineOptionsForReports();

           
		}

		public override string GenerateReportTitle(IPerson person)
		{
			return ErrorReportsResource.MediaReport_C_MediaUsage;
		}

			#region ICloneable Members

		public override object Clone()
		{
			MediaUsageReportOptions newCloneObject = null;
			lock (lockObject)
			{
			    newCloneObject = new MediaUsageReportOptions();
			    // Set(this) copies the base settings and the eleven flags; SelectedMediaList is
			    // not copied, so a clone's list stays null.
			    newCloneObject.Set(this);
			}
			return newCloneObject;
		}

		public override string GetXml()
		{
			string xml;

			lock (lockObject)
			{
			    xml = base.GetXml();
				// ShowCategories is stored under the showCategory element, and Set(string) reads
				// that same name, so renaming either side alone breaks the round trip; the other
				// ten elements follow their property names.
				xml = xml.Insert(xml.IndexOf(reportOptionsEndTag),
					"<includePrivateMedia>" + IncludePrivateMedia +
					"</includePrivateMedia><showDate>" + ShowDate +
					"</showDate><showDescription>" + ShowDescription +
					"</showDescription><showCategory>" + ShowCategories +
					"</showCategory><showNotes>" + ShowNotes +
					"</showNotes><showSourceMedia>" + ShowSourceMedia +
					"</showSourceMedia><showCitationMedia>" + ShowCitationMedia +
					"</showCitationMedia><showRelationshipMedia>" + ShowRelationshipMedia +
					"</showRelationshipMedia><showFactMedia>" + ShowFactMedia +
					"</showFactMedia><showPersonMedia>" + ShowPersonMedia + 
                    "</showPersonMedia><showUnlinkedMedia>" + ShowUnlinkedMedia +
					"</showUnlinkedMedia>");

			}
		    return xml;
		}

		public override void Set(string xml)
		{
			if (string.IsNullOrEmpty(xml))
			{
				return;
			}

			lock (lockObject)
			{
			    // The base settings are read first, then each flag; a missing element keeps the
			    // current flag, and text that bool.Parse cannot read throws.
			    base.Set(xml);
			    XmlDocUtil xmlDocUtil = new XmlDocUtil(xml);
				var node = xmlDocUtil.GetXMLNode("//includePrivateMedia");
				if (null != node)
				{
					IncludePrivateMedia = bool.Parse(node.InnerText);
				}
				node = xmlDocUtil.GetXMLNode("//showDate");
				if (null != node)
				{
					ShowDate = bool.Parse(node.InnerText);
				}
                node = xmlDocUtil.GetXMLNode("//showDescription");
                if (null != node)
                {
                    ShowDescription = bool.Parse(node.InnerText);
                }
                node = xmlDocUtil.GetXMLNode("//showCategory");
                if (null != node)
                {
                    ShowCategories = bool.Parse(node.InnerText);
                }
                node = xmlDocUtil.GetXMLNode("//showNotes");
                if (null != node)
                {
                    ShowNotes = bool.Parse(node.InnerText);
                }
                node = xmlDocUtil.GetXMLNode("//showSourceMedia");
                if (null != node)
                {
                    ShowSourceMedia = bool.Parse(node.InnerText);
                }
                node = xmlDocUtil.GetXMLNode("//showCitationMedia");
                if (null != node)
                {
                    ShowCitationMedia = bool.Parse(node.InnerText);
                }
                node = xmlDocUtil.GetXMLNode("//showRelationshipMedia");
                if (null != node)
                {
                    ShowRelationshipMedia = bool.Parse(node.InnerText);
                }
                node = xmlDocUtil.GetXMLNode("//showFactMedia");
                if (null != node)
                {
                    ShowFactMedia = bool.Parse(node.InnerText);
                }
                node = xmlDocUtil.GetXMLNode("//showPersonMedia");
                if (null != node)
                {
                    ShowPersonMedia = bool.Parse(node.InnerText);
                }
                node = xmlDocUtil.GetXMLNode("//showUnlinkedMedia");
                if (null != node)
                {
                    ShowUnlinkedMedia = bool.Parse(node.InnerText);
                }
			}
		    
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

				// A source of another report type only has its base settings copied, leaving all
				// eleven flags unchanged.
				MediaUsageReportOptions sourceMediaUsage = source as MediaUsageReportOptions;
				if (null != sourceMediaUsage)
				{
					IncludePrivateMedia = sourceMediaUsage.IncludePrivateMedia;
				    ShowDate = sourceMediaUsage.ShowDate;
				    ShowDescription = sourceMediaUsage.ShowDescription;
				    ShowCategories = sourceMediaUsage.ShowCategories;
				    ShowNotes = sourceMediaUsage.ShowNotes;
				    ShowSourceMedia = sourceMediaUsage.ShowSourceMedia;
				    ShowRelationshipMedia = sourceMediaUsage.ShowRelationshipMedia;
				    ShowPersonMedia = sourceMediaUsage.ShowPersonMedia;
				    ShowFactMedia = sourceMediaUsage.ShowFactMedia;
				    ShowCitationMedia = sourceMediaUsage.ShowCitationMedia;
				    ShowUnlinkedMedia = sourceMediaUsage.ShowUnlinkedMedia;
				}
			}
		}

		#endregion // ICloneable Members
	}
}
