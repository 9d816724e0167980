/*
 * Holds the print and layout options of the calendar report on top of the selected-individual
 * settings: extended family as the individuals to include, landscape pages with narrow margins, a
 * calendar options object, a full-event-list flag and a font size index. The three added settings
 * move with the base settings by three paths. GetXml appends them as elements before the
 * report-options end tag, Set(string) reads them back from that XML, and Set(BaseReportOptions)
 * copies them from another instance, which Clone uses on a fresh object. Each of these runs inside
 * lockObject, as do the property setters.
 */
using System;
using System.Drawing.Printing;
using FTM.UI.PublishModule.Models.ReportOptions;
using System.Xml.XPath;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.XmlUtil;
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
	public sealed class CalendarReportOptions : SelectedIndividualReportOptions
	{
		bool _includeFullEventList;
		int _fontSizeIndex = 2;
		/// <summary>
		/// Created once in the constructor; both Set overloads fill this same object through its
		/// own Set rather than replacing it, though the property setter can swap in another.
		/// </summary>
		CalendarOptions _calendarOptions;

		public bool IncludeFullEventList
		{
			get
			{
				return _includeFullEventList;
			}
			set
			{
				lock (lockObject)
				{
					_includeFullEventList = value;
				}
			}
		}

		public int FontSizeIndex
		{
			get
			{
				return _fontSizeIndex;
			}

			set
			{
				lock (lockObject)
				{
					_fontSizeIndex = value;
				}
			}
		}

		public CalendarOptions CalendarOptions
		{
			get
			{
				return _calendarOptions;
			}
			set
			{
				lock (lockObject)
				{
					_calendarOptions = value;
				}
			}
		}

		public CalendarReportOptions()
			: base()
		{
			indToInclude = IndividualsToInclude.ExtendedFamily;
			chartReportType = ChartReportType.CalendarReportChartType;

			_calendarOptions = new CalendarOptions();

			_includeFullEventList = false;
			_fontSizeIndex = 2;

			// margins are 0.35" on all sides
			Margins = new Margins(35, 35, 35, 35);
			Landscape = true;
		}

		/// <summary>
		/// Sets the name and fact format strings of the included items.
		/// </summary>
		public override void InitItemsToInclude()
		{
			base.InitItemsToInclude();

			foreach (IncludedItemOptions o in itemsToIncludeOptions.IncludedItemsList)
			{
                 if (FactTypeID.Name == o.FactTypeID )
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
			}
		}

		public override string GetXml()
		{
			string xml;
			lock (lockObject)
			{
				xml = base.GetXml();
				// Inserting at the index of reportOptionsEndTag puts the calendar XML and the two
				// elements just before the closing tag, so they become the last children of the
				// options element. The bool is written by ToString as True or False, which
				// bool.Parse in Set(string) accepts.
				xml = xml.Insert(xml.IndexOf(reportOptionsEndTag), _calendarOptions.GetXml() + "<incEventList>" + _includeFullEventList + "</incEventList><fontSizeIndex>" + _fontSizeIndex + "</fontSizeIndex>");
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
				base.Set(xml);
				XmlDocUtil xmlDocUtil = new XmlDocUtil(xml);
				_calendarOptions.Set(xmlDocUtil);

				// A missing element leaves the current value, so XML saved without these settings
				// keeps the constructor defaults; text that is not a valid bool or int makes Parse
				// throw.
				var node = xmlDocUtil.GetXMLNode("//incEventList");
				if (node != null)
				{
					_includeFullEventList = bool.Parse(node.InnerText);
				}

				node = xmlDocUtil.GetXMLNode("//fontSizeIndex");
				if (node != null)
				{
					_fontSizeIndex = Int32.Parse(node.InnerText);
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

				// The direct cast needs source to be a CalendarReportOptions; any other type
				// throws InvalidCastException after base.Set has already run.
				CalendarReportOptions calSource = (CalendarReportOptions)source;

				_calendarOptions.Set(calSource._calendarOptions);
				_includeFullEventList = calSource.IncludeFullEventList;
				_fontSizeIndex = calSource.FontSizeIndex;
			}
		}

		public override object Clone()
		{
			CalendarReportOptions newCloneObject = null;
			lock (lockObject)
			{
				newCloneObject = new CalendarReportOptions();
				newCloneObject.Set(this);
			}
			return newCloneObject;
		}
	}
}
