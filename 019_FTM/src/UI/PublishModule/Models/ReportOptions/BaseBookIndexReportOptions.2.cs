/*
 * Gives book index report options a short XML form that holds only the fonts, the root person and
 * the report type. It reads and copies those same settings back while holding lockObject.
 */
using System;
using System.Text;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;
using FTM.Data;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
	public abstract class BaseBookIndexReportOptions : BaseReportOptions
	{
		public override string GetXml()
		{
			var reportOptionsString = new StringBuilder("<ReportOptions>");

			lock (lockObject)
			{
				reportOptionsString.Append(fontOptions.GetXML());
				// The root person is written both by ID and, inside CDATA, by name; Set reads back
				// only the ID.
				reportOptionsString.Append("<RootPerson>" + rootPerson.ID + "</RootPerson>");
				reportOptionsString.Append("<RootPersonName><![CDATA[" + rootPerson.Name.ToString() + "]]></RootPersonName>");
				reportOptionsString.Append("<reportType>" + chartReportType + "</reportType>");
			}

			reportOptionsString.Append(reportOptionsEndTag);

			return reportOptionsString.ToString();
		}

		public override void Set(string xml)
		{
			lock (lockObject)
			{
				var xmlDoc = new XmlDocUtil(xml);

				var node = xmlDoc.GetXMLNode("//reportType");
				chartReportType = (FTM.Charting.Shared.Models.ChartReportType)Enum.Parse(typeof(FTM.Charting.Shared.Models.ChartReportType), node.InnerText);

				node = xmlDoc.GetXMLNode("//RootPerson");
				// Without a data service the ID cannot be resolved, so rootPerson keeps its
				// earlier value.
				if (node != null && dataService != null)
					rootPerson = dataService.People.Get(Convert.ToInt32(node.InnerText));

				fontOptions.Set(xmlDoc);
			}
		}

		public override void Set(BaseReportOptions source)
		{
			lock (lockObject)
			{
				chartReportType = source.ChartReportType;
				rootPerson = source.RootPerson;
				fontOptions.Set(source.FontOptions);
			}
		}

		protected BaseBookIndexReportOptions() { }
	}
}
