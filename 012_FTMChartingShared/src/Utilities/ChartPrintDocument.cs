using System;
using System.Drawing.Printing;
using System.Globalization;
using System.Text;
using System.Xml;
using FTM.Shared.XmlUtil;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// The print document of a chart. Paper sizes are saved with chart and report settings in one
    /// form: a PaperSize element with the name, the paper kind and the size in hundredths of an
    /// inch.
    /// </summary>
    public class ChartPrintDocument : PrintDocument
    {
        public static string PaperSizeXML(PaperSize paperSize)
        {
            if (paperSize == null)
                return string.Empty;
            StringBuilder sb = new StringBuilder("<PaperSize>");
            sb.AppendFormat("<name>{0}</name>", XmlDocUtil.EncodeXML(paperSize.PaperName ?? string.Empty));
            sb.AppendFormat(CultureInfo.InvariantCulture, "<rawKind>{0}</rawKind>", paperSize.RawKind);
            sb.AppendFormat(CultureInfo.InvariantCulture, "<width>{0}</width>", paperSize.Width);
            sb.AppendFormat(CultureInfo.InvariantCulture, "<height>{0}</height>", paperSize.Height);
            sb.Append("</PaperSize>");
            return sb.ToString();
        }

        /// <summary>
        /// Reads the first PaperSize element of xml. Without one, the region's usual paper: A4
        /// where the metric system is used, US Letter elsewhere.
        /// </summary>
        public static PaperSize PaperSizeFromXML(string xml)
        {
            XmlNode node = string.IsNullOrEmpty(xml) ? null : new XmlDocUtil(xml).GetXMLNode("//PaperSize");
            if (node == null)
            {
                return RegionInfo.CurrentRegion.IsMetric ? new PaperSize("A4", 827, 1169) : new PaperSize("Letter", 850, 1100);
            }
            PaperSize paperSize = new PaperSize(XmlDocUtil.DecodeXML(node.SelectSingleNode("name")?.InnerText ?? string.Empty),
                int.Parse(node.SelectSingleNode("width").InnerText, CultureInfo.InvariantCulture),
                int.Parse(node.SelectSingleNode("height").InnerText, CultureInfo.InvariantCulture));
            XmlNode rawKind = node.SelectSingleNode("rawKind");
            if (rawKind != null)
            {
                paperSize.RawKind = int.Parse(rawKind.InnerText, CultureInfo.InvariantCulture);
            }
            return paperSize;
        }
    }
}
