using System;
using System.Text;
using FTM.Shared.XmlUtil;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// A saved chart: its chart type and the XML of its chart options (the ChartOptions element),
    /// from which the options and their print document are set again.
    /// </summary>
    public interface IPersistableChart : IPersistable
    {
        ChartReportType Type { get; }

        string ChartOptionsXml { get; }
    }

    /// <summary>
    /// Keeps a chart as &lt;SavedChart&gt; XML: version, save date, chart type and the chart
    /// options' XML, the way saved reports keep theirs.
    /// </summary>
    public sealed class PersistableChart : IPersistableChart
    {
        private readonly object lockObject = new object();
        private string version = "1.1";
        private long date = DateTime.Now.ToBinary();
        private ChartReportType type;
        private string chartOptionsXml = string.Empty;

        public PersistableChart(ChartReportType type, string chartOptionsXml)
        {
            this.type = type;
            this.chartOptionsXml = chartOptionsXml ?? string.Empty;
        }

        private PersistableChart()
        {
        }

        /// <summary>
        /// Restores a saved chart from its &lt;SavedChart&gt; XML (a publication's or a book item's).
        /// </summary>
        public static PersistableChart Factory(string xml)
        {
            PersistableChart chart = new PersistableChart();
            chart.Restore(xml);
            return chart;
        }

        /// <summary>
        /// The saved form of a chart as it stands: its type and its whole options (with whose
        /// chart it is).
        /// </summary>
        public static PersistableChart Factory(MetaChart metaChart)
        {
            BaseChartOptions options = metaChart.ChartOptions;
            return new PersistableChart(options.ChartReportType, options.GetXML(ChartStateLevel.FULL_CHART));
        }

        public ChartReportType Type
        {
            get { return this.type; }
        }

        public string ChartOptionsXml
        {
            get { return this.chartOptionsXml; }
        }

        public string Version
        {
            get { return this.version; }
        }

        public DateTime Date
        {
            get { return DateTime.FromBinary(this.date); }
        }

        public string GetPersistablePayload()
        {
            StringBuilder text = new StringBuilder();
            lock (this.lockObject)
            {
                text.Append("<SavedChart>");
                text.Append("<Version>1.1</Version>");
                text.AppendFormat("<Date>{0}</Date>", this.date);
                text.AppendFormat("<Type>{0}</Type>", this.type);
                text.Append(this.chartOptionsXml);
                text.Append("</SavedChart>");
            }

            return text.ToString();
        }

        public void Restore(string payload)
        {
            lock (this.lockObject)
            {
                XmlDocUtil util = new XmlDocUtil(payload);
                string value;

                if (util.GetXMLNodeValue("/SavedChart/Version", out value))
                {
                    this.version = value;
                }

                util.GetXMLNodeValue("/SavedChart/Date", out value);
                long savedDate;
                this.date = long.TryParse(value, out savedDate) ? savedDate : DateTime.Now.ToBinary();

                util.GetXMLNodeValue("/SavedChart/Type", out value);
                this.type = (ChartReportType)Enum.Parse(typeof(ChartReportType), value);

                string optionsXml;
                this.chartOptionsXml = util.GetNodeValueOuterXml("//ChartOptions", out optionsXml) ? optionsXml : string.Empty;
            }
        }
    }
}
