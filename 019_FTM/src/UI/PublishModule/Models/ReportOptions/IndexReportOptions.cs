/*
 * Holds the options for a book index page, which are only a root person and a fixed set of fonts.
 * The constructor replaces the inherited font options with a title, a body and a body label font.
 * GetXml writes its own XML instead of extending the base XML. The two Set overloads read back
 * just the root person and the fonts, so Clone, which is built on Set, carries over nothing else.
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
  public sealed class IndexReportOptions : BaseBookIndexReportOptions
  {
    #region Constructors

    public IndexReportOptions()
    {
      chartReportType = ChartReportType.BookIndex;
      // A new FontOptions with its dictionary emptied means only the three entries added below
      // exist, each keyed by its TextType value: a centred 24-point title and 9-point body and
      // body label fonts.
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

      textOptions = new TextOptions();
      textOptions.Key = (int)TextType.Report_BodyLabel;
      textOptions.TextFont = FontFactory.CreateFont("Times New Roman", 9.0f);
      fontOptions.TextOptionsDictionary.Add((int)TextType.Report_BodyLabel,
                                            textOptions);

      reportTitle = GlobalStrings.IndexOfIndividuals;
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
        // The name is wrapped in CDATA, so characters such as & or < in it need no escaping.
        sbReportOptionsXML.Append("<RootPersonName><![CDATA[" +
                                  rootPersonNameString + "]]></RootPersonName>");
        sbReportOptionsXML.Append(fontOptions.GetXML());
      }

      sbReportOptionsXML.Append(reportOptionsEndTag);

      return sbReportOptionsXML.ToString();
    }

    /// <summary>
    /// Sets the values
    /// </summary>
    public override void Set(BaseReportOptions source)
    {
      if (source == null) {
        return;
      }

      // Only the root person and the fonts are taken from source, whatever its options type.
      rootPerson = source.RootPerson;
      fontOptions.Set(source.FontOptions);
    }

    public override void Set(string xml)
    {
      if (string.IsNullOrEmpty(xml)) {
        return;
      }

      lock (lockObject) {
        XmlDocUtil xmlUtil = new XmlDocUtil(xml);

        XmlNode rootPersonNode = xmlUtil.GetXMLNode("//RootPerson");
        // The id is looked up only when a data service is attached; otherwise rootPerson keeps its
        // current value. Convert.ToInt32 throws FormatException on non-numeric text.
        if (rootPersonNode != null && dataService != null) {
          rootPerson =
            dataService.People.Get(Convert.ToInt32(rootPersonNode.InnerText));
        }

        fontOptions.Set(xmlUtil);
      }
    }
    #endregion

    #region ReportTable Methods

    public override string GenerateReportTitle(IPerson person)
    {
      return GlobalStrings.IndexOfIndividuals;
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
      IndexReportOptions cloned;
      lock (lockObject) {
        // The fresh instance already has the constructor's fonts, and Set then overwrites the root
        // person and fonts with this instance's values.
        cloned = new IndexReportOptions();
        cloned.Set(this);
      }

      return cloned;
    }

    #endregion
    #endregion
  }
}
