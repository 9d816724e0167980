/*
 * Holds the settings for descendant reports and moves them between option objects and XML. Two
 * enum settings, AncestorGenerationType and NumberingSystem, sit on top of what
 * BaseGenealogyReportOptions stores. GetXml appends them to the base XML. Set(string) reads them
 * back after the base has read its own part. Set(BaseReportOptions) copies them after the base
 * copy. When the current report type is the narrative or legacy register type, Set(string) ignores
 * the stored enums, forces fixed values and reads only the generation count. Methods that write
 * the object or copy it take the shared lockObject.
 */
using FTM.Shared;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// The options associated with a descendant report.
    /// </summary>
    public sealed class DescendantReportOptions : BaseGenealogyReportOptions
    {
        /// <summary>
        /// Initializes a new instance of the DescendantReportOptions class.
        /// </summary>
        public DescendantReportOptions()
        {
            chartReportType = FTM.Charting.Shared.Models.ChartReportType.DescendantReport;
            Generations = 4;
            IncludeParentChildRelationType = false;
            AncestorGenerationType = Charting.Shared.Models.AncestorGenerationType.Normal;
            NumberingSystem = Charting.Shared.Models.DescendantNumberingSystem.AhnentafelNumber;
            IncludePhoto = false;
            UsePhotoSilhouette = true;
            PhotoSize = new System.Drawing.Size(60, 60);
            PhotoPosition = Charting.Shared.Models.ImagePosition.Left;
            IncludeChildPhoto = false;
            UseChildPhotoSilhouette = true;
            ChildPhotoSize = new System.Drawing.Size(35, 35);
            ChildPhotoPosition = Charting.Shared.Models.ImagePosition.Left;
            ShowGenerationDividerLine = true;
            fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// This constructor does not chain to the parameterless one, so the defaults above are not
        /// applied first. The new object's state comes only from Set, which returns at once on a
        /// null source.
        /// </summary>
        public DescendantReportOptions(DescendantReportOptions source)
        {
            Set(source);
        }

        /// <summary>
        /// To be used when showing a person on a chart who have another relationship to the root person rather than a direct parent/child relationship.
        /// </summary>
        public FTM.Charting.Shared.Models.AncestorGenerationType AncestorGenerationType { get; set; }

        /// <summary>
        /// Gets or sets the numbering system being used for this report.
        /// </summary>
        public FTM.Charting.Shared.Models.DescendantNumberingSystem NumberingSystem { get; set; }

        /// <summary>
        /// Holding the lock while copying keeps another thread's Set from changing this object
        /// halfway through the copy.
        /// </summary>
        public override object Clone()
        {
            lock (lockObject)
            {
                return new DescendantReportOptions(this);
            }
        }

        public override string GetXml()
        {
            // The base XML is parsed so that elements can be added under the /ReportOptions root.
            // Enum names are written with ToString so that Enum.Parse in Set(string) can read them
            // back. For example, the default numbering is written as NumberingSystem with the text
            // AhnentafelNumber.
            XmlDocUtil doc = new XmlDocUtil(base.GetXml());
            bool tempInsertType;
            doc.AddElement("/ReportOptions", "AncestorGenerationType", AncestorGenerationType.ToString(), out tempInsertType);
            doc.AddElement("/ReportOptions", "NumberingSystem", NumberingSystem.ToString(), out tempInsertType);
            return doc.XDoc.OuterXml;
        }

        public override void Set(BaseReportOptions source)
        {
            if (source == null)
                return;
            lock (lockObject)
            {
                // The base copy runs first. The two enum values are copied only when the source is
                // also a DescendantReportOptions; any other options type leaves them as they were.
                base.Set(source);

                var cs = source as DescendantReportOptions;
                if (cs != null)
                {
                    AncestorGenerationType = cs.AncestorGenerationType;
                    NumberingSystem = cs.NumberingSystem;
                }
            }
        }

        public override void Set(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return;
            lock (lockObject)
            {
                // The base reads its part of the XML first. The switch below then uses
                // chartReportType as it stands after that read. Report types with no case here
                // read nothing beyond the base.
                base.Set(xml);

                XmlDocUtil util = new XmlDocUtil(xml);
                FTM.Charting.Shared.Models.ChartReportType reportType = chartReportType;
                switch (reportType)
                {
                    case Charting.Shared.Models.ChartReportType.DescendantReport:
                        {
                            var tempAGNode = util.GetXMLNode("//AncestorGenerationType");
                            if (tempAGNode != null)
                            {
                                // Enum.Parse here is case-sensitive and throws on a name that is
                                // not defined. When a node is missing, the current value is kept.
                                AncestorGenerationType = (FTM.Charting.Shared.Models.AncestorGenerationType)Enum.Parse(typeof(FTM.Charting.Shared.Models.AncestorGenerationType), tempAGNode.InnerText);
                            }
                            var tempNumberingSystemNode = util.GetXMLNode("//NumberingSystem");
                            if (tempNumberingSystemNode != null)
                            {
                                NumberingSystem = (Charting.Shared.Models.DescendantNumberingSystem)Enum.Parse(typeof(Charting.Shared.Models.DescendantNumberingSystem), tempNumberingSystemNode.InnerText);
                            }
                            break;
                        }
                    case Charting.Shared.Models.ChartReportType.LegacyRegisterReport:
                        {
                            // For the legacy register type, any stored enum values are ignored and
                            // reset to Normal and AhnentafelNumber. Convert.ToInt32 throws if
                            // numGenerations does not hold an integer.
                            ListNonVitalFacts = false;
                            AncestorGenerationType = Charting.Shared.Models.AncestorGenerationType.Normal;
                            NumberingSystem = Charting.Shared.Models.DescendantNumberingSystem.AhnentafelNumber;
                            var tempGenerationNode = util.GetXMLNode("//numGenerations");
                            if (tempGenerationNode != null)
                            {
                                Generations = Convert.ToInt32(tempGenerationNode.InnerText);
                            }
                            break;
                        }
                    case Charting.Shared.Models.ChartReportType.NarrativeReport:
                        {
                            // The narrative type follows the same path as the legacy register
                            // type, except that non-vital facts are listed.
                            ListNonVitalFacts = true;
                            NumberingSystem = Charting.Shared.Models.DescendantNumberingSystem.AhnentafelNumber;
                            AncestorGenerationType = Charting.Shared.Models.AncestorGenerationType.Normal;
                            var tempGenerationNode = util.GetXMLNode("//numGenerations");
                            if (tempGenerationNode != null)
                            {
                                Generations = Convert.ToInt32(tempGenerationNode.InnerText);
                            }
                            break;
                        }
                }
            }
        }

        public override string GenerateReportTitle(IPerson person)
        {
            // The person's name is formatted with the name options taken from the included-items
            // list, then placed into the LegacyRegisterReportFor format string.
            var personName = ReportUtils.FormatPersonName(person, ReportUtils.GetNameOptions(itemsToIncludeOptions.IncludedItemsList));
            return string.Format(GlobalStrings.LegacyRegisterReportFor, personName);
        }

        protected override string RemoveNonuserSettings(string xml)
        {
            XmlDocUtil doc = new XmlDocUtil(xml);
            var reportTypeNode = doc.GetXMLNode("//reportType");
            if (reportTypeNode != null)
            {
                // The local variable hides the field, so this object's own report type is
                // unchanged. Parsing ignores case, so "narrativereport" is accepted; a name that
                // is not defined throws.
                var chartReportType = (FTM.Charting.Shared.Models.ChartReportType)Enum.Parse(typeof(FTM.Charting.Shared.Models.ChartReportType), reportTypeNode.InnerText, true);
                if (chartReportType == Charting.Shared.Models.ChartReportType.NarrativeReport ||
                    chartReportType == Charting.Shared.Models.ChartReportType.LegacyRegisterReport)
                {
                    // A saved reportType of NarrativeReport or LegacyRegisterReport is rewritten
                    // to DescendantReport before the base removes its own settings. Any other type
                    // passes through unchanged.
                    reportTypeNode.InnerText = Charting.Shared.Models.ChartReportType.DescendantReport.ToString();
                }
            }
            return base.RemoveNonuserSettings(doc.ToString());
        }
    }
}
