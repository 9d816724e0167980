/*
 * Holds the options for a blank placeholder report. Besides the root person, its only setting is a
 * page count, which starts at 1. GetXml writes the report type, the root person id and name, and
 * the page count by hand, with no font options. Set(string) reads back the page count and, when a
 * data service is attached, the root person. Clone goes through Set(BaseReportOptions), which
 * expects another PlaceholderReportOptions.
 */
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
  public sealed class PlaceholderReportOptions : BaseReportOptions
  {
    private int _numberOfPages;

    #region Constructors

    public PlaceholderReportOptions()
    {
      _numberOfPages = 1;
      chartReportType = ChartReportType.Placeholder;
    }
    #endregion
    #region Properties

    /// <summary>
    /// The number of pages to include in the blank report. 
    /// </summary>
    public int NumberOfPages
    {
      get { return _numberOfPages; }
      set
      {
        // The setter takes lockObject so a write cannot interleave with GetXml, Set or Clone; the
        // value is stored as given, with no range check.
        lock (lockObject) {
          _numberOfPages = value;
        }
      }
    }

    #endregion

    #region Get, Set, Compare Methods

    public override string GetXml()
    {
      System.Text.StringBuilder sbReportOptionsXML =
        new System.Text.StringBuilder("<ReportOptions>");
      lock (lockObject) {
        // An attached person object takes precedence over the stored id and name, which are used
        // only when rootPerson is null.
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
        sbReportOptionsXML.Append("<RootPersonName><![CDATA[" +
                                  rootPersonNameString + "]]></RootPersonName>");
        // Written as a plain integer, which Set(string) parses back with int.Parse; for example, 3
        // pages gives <NumberOfPages>3</NumberOfPages>.
        sbReportOptionsXML.Append("<NumberOfPages>" +
                                  _numberOfPages.ToString() +
                                  "</NumberOfPages>");

      }
      sbReportOptionsXML.Append(reportOptionsEndTag);

      return sbReportOptionsXML.ToString();
    }

    /// <summary>
    /// Override of Set
    /// </summary>
    public override void Set(BaseReportOptions source)
    {
      if (source == null) {
        return;
      }

      lock (lockObject) {
        // The direct cast requires source to be a PlaceholderReportOptions; any other options type
        // throws InvalidCastException before anything is copied.
        PlaceholderReportOptions placeholderOptions =
          (PlaceholderReportOptions) source;
        rootPerson = placeholderOptions.RootPerson;
        _numberOfPages = placeholderOptions.NumberOfPages;
      }
    }

    /// <summary>
    /// Override of Set 
    /// </summary>
    public override void Set(string xml)
    {
      if (string.IsNullOrEmpty(xml)) {
        return;
      }

      lock (lockObject) {
        XmlDocUtil xmlUtil = new XmlDocUtil(xml);

        // Get the number of pages
        System.Xml.XmlNode numPagesNode = xmlUtil.GetXMLNode("//NumberOfPages");
        if (numPagesNode != null) {
          // Non-numeric text throws FormatException; a missing node leaves the count as it was,
          // for example 1 on a fresh instance.
          _numberOfPages = int.Parse(numPagesNode.InnerText);
        }

        System.Xml.XmlNode rootPersonNode = xmlUtil.GetXMLNode("//RootPerson");
        // Without a data service the id cannot be resolved, so rootPerson stays unchanged.
        if (rootPersonNode != null && dataService != null) {
          rootPerson =
            dataService.People.Get(int.Parse(rootPersonNode.InnerText));
        }
      }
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
      PlaceholderReportOptions cloned;
      lock (lockObject) {
        // The fresh instance starts with one page, and Set then replaces the root person and page
        // count with this instance's values.
        cloned = new PlaceholderReportOptions();
        cloned.Set(this);
      }

      return cloned;
    }

    #endregion
  }
}
