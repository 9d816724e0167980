/*
 * Holds the settings for an ancestor report and moves them to and from XML and between option
 * objects. The constructor sets the defaults: four generations, no photos, silhouettes on and the
 * generation divider line shown. The copy constructor and Clone both go through
 * Set(BaseReportOptions). GetXml adds an ExcludeChildren element to the base XML, and Set(string)
 * reads either of two XML layouts. RemoveNonuserSettings rewrites an Ahnentafel report type to
 * Ancestor before the base class does its own clean-up.
 */
using System.Drawing;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    public sealed class AncestorReportOptions :
        BaseGenealogyReportOptions
    {
        /// <summary>
        /// When true, children are left out of the report. The value is written to and read from
        /// the ExcludeChildren XML element and copied by Set(BaseReportOptions).
        /// </summary>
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
            PhotoPosition = ImagePosition.Left;
            IncludeChildPhoto = false;
            UseChildPhotoSilhouette = true;
            ChildPhotoSize = new Size(35, 35);
            ChildPhotoPosition = ImagePosition.Left;

            ShowGenerationDividerLine = true;
            fontOptions.RemoveTimelineOptionsForReports();
        }

        /// <summary>
        /// Every option is copied through Set, so a new field must be handled there or it is lost
        /// in both copying and Clone.
        /// </summary>
        public AncestorReportOptions(AncestorReportOptions source)
        {
            Set(source);
        }

        #region Overrides

        /// <summary>
        /// The copy is built while this object's lock is held, so Set reads one consistent state.
        /// </summary>
        public override object Clone()
        {
            AncestorReportOptions f;
            lock (lockObject)
            {
                f = new AncestorReportOptions(this);
            }

            return f;
        }

        /// <summary>
        /// Takes the XML built by the base class and appends an ExcludeChildren element under the
        /// ReportOptions root.
        /// </summary>
        public override string GetXml()
        {
            FTM.Shared.XmlUtil.XmlDocUtil Doc = new FTM.Shared.XmlUtil.XmlDocUtil(base.GetXml());

            bool Added;
            Doc.AddElement("/ReportOptions", "ExcludeChildren", ExcludeChildren.ToString(), out Added);

            return Doc.XDoc.OuterXml;
        }

        /// <summary>
        /// Set report option values based on a serialized report option object.
        /// </summary>
        /// <param name="xml">The serialized report option object to use for initializing current object.</param>
        public override void Set(string xml)
        {
            // Null or empty input leaves every option unchanged.
            if (string.IsNullOrEmpty(xml))
                return;

            lock (lockObject)
            {
                base.Set(xml);

                FTM.Shared.XmlUtil.XmlDocUtil Doc = new FTM.Shared.XmlUtil.XmlDocUtil(xml);
                // A ListNonvitalFacts element marks one layout, and Generations and
                // ExcludeChildren are then read by their own names. The XPath is case-sensitive,
                // so the element must use the lowercase v.
                XmlNode child = Doc.GetXMLNode("//ListNonvitalFacts");
                if (child != null)
                {
                    // bool.Parse accepts only True or False in any case and throws on any other
                    // text.
                    ListNonVitalFacts = bool.Parse(child.InnerText);

                    child = Doc.GetXMLNode("//Generations");
                    if (child != null)
                        Generations = System.Convert.ToInt32(child.InnerText);

                    child = Doc.GetXMLNode("//ExcludeChildren");
                    if (child != null)
                        ExcludeChildren = bool.Parse(child.InnerText);
                }
                else
                {
                    // In the other layout, generations come from numGenerations and
                    // ExcludeChildren keeps its current value.
                    child = Doc.GetXMLNode("//numGenerations");
                    if (child != null)
                        Generations = System.Convert.ToInt32(child.InnerText);

                    child = Doc.GetXMLNode("//reportType");
                    if (child != null)
                    {
                        ChartReportType reportType = (ChartReportType)System.Enum.Parse(typeof(ChartReportType), child.InnerText);
                        // In this layout the report type decides the facts. Any type other than
                        // Ancestor, Ahnentafel for example, turns non-vital facts on.
                        ListNonVitalFacts = (reportType != ChartReportType.Ancestor);
                    }
                }
            }
        }

        /// <summary>
        /// Copy report option values from specified object to this object.
        /// </summary>
        /// <param name="source">The report options object that will be copied from.</param>
        public override void Set(BaseReportOptions source)
        {
            // A null source is ignored.
            if (source == null) return;

            lock (lockObject)
            {
                base.Set(source);

                // Only another AncestorReportOptions supplies ExcludeChildren. Any other source
                // leaves it as it was after the base copy.
                AncestorReportOptions otherOptions = source as AncestorReportOptions;
                if (otherOptions != null)
                {
                    ExcludeChildren = otherOptions.ExcludeChildren;
                }
            }
        }

        /// <summary>
        /// Generate a title for the report.
        /// </summary>
        public override string GenerateReportTitle(IPerson person)
        {
            // The name is formatted with the name options chosen among the included items, so the
            // title shows names the way the report body does.
            IncludedItemOptions nameReportItemOption = ReportUtils.GetNameOptions(itemsToIncludeOptions.IncludedItemsList);

            string strName = ReportUtils.FormatPersonName(person, nameReportItemOption);

            //e.g.  "Legacy Ahnentafel Report for John Doe"
            return string.Format(GlobalStrings.LegacyAhnentafelReportFor, strName);
        }

        /// <summary>
        /// Remove non-user-specified settings from the given xml string.
        /// </summary>
        /// <param name="xml">Raw report options serialized xml.</param>
        /// <returns>Sanitized report options serialized xml.</returns>
        protected override string RemoveNonuserSettings(string xml)
        {
            FTM.Shared.XmlUtil.XmlDocUtil xdoc = new FTM.Shared.XmlUtil.XmlDocUtil(xml);
            // The parse ignores case. Only an Ahnentafel type is rewritten, and every other type
            // passes through unchanged.
            XmlNode node = xdoc.GetXMLNode("//reportType");
            if (node != null)
            {
                if (ChartReportType.Ahnentafel == (ChartReportType)System.Enum.Parse(typeof(ChartReportType), node.InnerText, true))
                {
                    //SRFU_18104: setting ChartReportType to Ancestor because PDF report only support Ancestor/Descendant report types. 
                    //Simply serializing ChartReportType will break PDF generation.
                    node.InnerText = ChartReportType.Ancestor.ToString();
                }
            }
            // The base class does the remaining clean-up on the rewritten XML.
            xml = base.RemoveNonuserSettings(xdoc.ToString());
            return xml;
        }

        #endregion
    }
}
