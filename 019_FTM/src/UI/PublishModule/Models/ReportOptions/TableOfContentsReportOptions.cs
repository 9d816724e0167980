/*
 * Holds the options for a table of contents page: a root person and two fonts, a centred 24-point
 * title and a 9-point body font, both Times New Roman. GetXml writes the report type, root person
 * and fonts by hand rather than extending the base XML. Set(string) restores only the root person
 * and the fonts. Set(BaseReportOptions) copies the base settings and then the root person. Clone
 * builds a fresh instance and copies into it through Set.
 */
using System;
using System.Text;
using System.Xml;
using FTM.Charting.Shared.Models;

using FTM.Shared;
using FTM.Shared.Fonts;
using FTM.Shared.XmlUtil;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
  public sealed class TableOfContentsReportOptions : BaseReportOptions
  {
    #region Constructors

    public TableOfContentsReportOptions()
    {
      chartReportType = ChartReportType.TableOfContents;
      // Clearing a new FontOptions leaves only the title and body entries added next, so no other
      // text type has a font for this page.
      fontOptions = new FontOptions();
      fontOptions.TextOptionsDictionary.Clear();

      TextOptions textOptions = new TextOptions();
      textOptions.TextAlignment = TextAlignment.Center;
      textOptions.Key = (int)TextType.Report_Title;
      textOptions.TextFont = FontFactory.CreateFont("Times New Roman", 24.0f);
      fontOptions.TextOptionsDictionary.Add((int)TextType.Report_Title,
                                            textOptions);
      textOptions = new TextOptions();
      textOptions.Key = (int)TextType.Report_Body;
      textOptions.TextFont = FontFactory.CreateFont("Times New Roman", 9.0f);
      fontOptions.TextOptionsDictionary.Add((int)TextType.Report_Body,
                                            textOptions);

      reportTitle = OtherReportsResource.OtherReport_D_TableOfContents;
    }
    #endregion

    #region Methods
    #region Get, Set, Compare Methods
    public override string GetXml()
    {
      StringBuilder sbReportOptionsXML = new StringBuilder("<ReportOptions>");
      lock (lockObject) {
        // An attached person object takes precedence; the stored id and name are used only when
        // rootPerson is null.
        int rootPersonIDInt = rootPerson == null
                                ? rootPersonId
                                : (int) rootPerson.ID;


        string rootPersonNameString = rootPerson == null
                                        ? rootPersonName
                                        : rootPerson.Name.ToString();

        sbReportOptionsXML.Append("<reportType>" +
                                  chartReportType.ToString() +
                                  "</reportType>");
        sbReportOptionsXML.Append("<RootPerson>" + rootPersonIDInt.ToString() +
                                  "</RootPerson>");
        // CDATA lets the name hold characters such as & or < without escaping.
        sbReportOptionsXML.Append("<RootPersonName><![CDATA[" +
                                  rootPersonNameString + "]]></RootPersonName>");
        sbReportOptionsXML.Append(fontOptions.GetXML());
      }
      sbReportOptionsXML.Append(reportOptionsEndTag);

      return sbReportOptionsXML.ToString();
    }

    public override void Set(BaseReportOptions source)
    {
      if (source == null) {
        return;
      }

      lock (lockObject) {
        // The base settings, including the fonts, are copied first, then the root person.
        base.Set(source);
        // Assigning the root person after base.Set makes the source's value the final one.
        rootPerson = source.RootPerson;
      }
    }

    public override void Set(string xml)
    {
      if (string.IsNullOrEmpty(xml)) {
        return;
      }
      lock (lockObject) {
        XmlDocUtil xmlUtil = new XmlDocUtil(xml);

        XmlNode rootPersonNode = xmlUtil.GetXMLNode("//RootPerson");
        // The id is resolved only when a data service is attached; otherwise rootPerson stays as
        // it was. Convert.ToInt32 throws FormatException on non-numeric text.
        if (rootPersonNode != null && dataService != null) {
          rootPerson =
            dataService.People.Get(Convert.ToInt32(rootPersonNode.InnerText));
        }

        // Fonts are read from the same parsed document. base.Set(xml) is not called, so only the
        // root person and the fonts are restored from XML.
        fontOptions.Set(xmlUtil);
      }
    }
    #endregion

    #region ReportTable Methods

    public override string GenerateReportTitle(IPerson person)
    {
      // The title is the same for every person, and the argument is not used.
      return OtherReportsResource.OtherReport_D_TableOfContents;
    }
    #endregion

    #region Clone method

    /// <summary>
    /// Implements IClonable.Clone()
    /// </summary>
    /// <returns>
    /// A clone of this report
    /// </returns>
    public override object Clone()
    {
      TableOfContentsReportOptions cloned;
      lock (lockObject) {
        cloned = new TableOfContentsReportOptions();
        cloned.Set(this);
      }

      return cloned;
    }

    #endregion
    #endregion
  }
}
