/*
 * Holds the settings for the individuals list report: which kind of list to build, whether to
 * include only living people, and how to sort. These four values are stored as XML and read back
 * from it. GetXml takes the base XML and inserts four elements in front of the closing options
 * tag. Set(string) reads those same element names back, and Set(BaseReportOptions) copies the
 * fields directly. Every setter and both Set overloads hold lockObject. Clone builds its copy
 * inside that lock through the copy constructor, which goes through Set.
 */
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.XmlUtil;

using TaldaTor.Shared.Interfaces;


namespace FTM.UI.PublishModule.Models.ReportOptions
{
  public sealed class IndexOfIndividualsReportOptions :
    SelectedIndividualReportOptions
  {
    /// <summary>
    /// Written to XML as its int value, so the numeric values of IndexListType must stay stable for
    /// saved options to load back as the same list type.
    /// </summary>
    private IndexListType _listType;
    private bool _livingOnly;
    private bool _sortByDate;
    private ListSortOrder _sortByOrder;

    #region Constructors

    /// <summary>
    /// Drops the body label, source and timeline font entries from the font options present at
    /// construction, leaving only those this report keeps.
    /// </summary>
    public IndexOfIndividualsReportOptions()
    {
      chartReportType = ChartReportType.ListOfIndividuals;
      // Remove invalid options
      fontOptions.RemoveBodyLabelOptionsForReports();
      fontOptions.RemoveSourceOptionsForReports();
      fontOptions.RemoveTimelineOptionsForReports();
    }

    public IndexOfIndividualsReportOptions(IndexOfIndividualsReportOptions source)
    {
      // Set copies the source's values first, so the two removals below act on the font options as
      // Set leaves them.
      Set(source);
      // Remove invalid options
      fontOptions.RemoveSourceOptionsForReports();
      fontOptions.RemoveTimelineOptionsForReports();
    }

    #endregion
    #region Properties

    public IndexListType ListType
    {
      get { return _listType; }
      set
      {
        // Writes take lockObject so they cannot interleave with Set, GetXml or Clone, which hold
        // the same lock while reading or replacing the fields together.
        lock (lockObject) {
          _listType = value;
        }
      }
    }

    public bool LivingOnly
    {
      get { return _livingOnly; }
      set
      {
        lock (lockObject) {
          _livingOnly = value;
        }
      }
    }

    public bool SortByDate
    {
      get { return _sortByDate; }
      set
      {
        lock (lockObject) {
          _sortByDate = value;
        }
      }
    }

    public ListSortOrder SortByOrder
    {
      get { return _sortByOrder; }
      set
      {
        lock (lockObject) {
          _sortByOrder = value;
        }
      }
    }
    #endregion
    #region Methods

    #region Set Methods


    /// <summary>
    /// Sets the values
    /// </summary>
    public override void Set(BaseReportOptions source)
    {
      if (source != null) {
        lock (lockObject) {
          // A source of another options type still reaches base.Set below, so only the shared
          // settings are copied and these four fields keep their current values.
          if (source is IndexOfIndividualsReportOptions) {
            IndexOfIndividualsReportOptions iIReportOptions =
              (IndexOfIndividualsReportOptions) source;
            _listType = iIReportOptions._listType;
            _livingOnly = iIReportOptions._livingOnly;
            _sortByDate = iIReportOptions._sortByDate;
            _sortByOrder = iIReportOptions._sortByOrder;
          }

          base.Set(source);
        }
      }
    }
    public override void Set(string xml)
    {
      if (string.IsNullOrEmpty(xml)) {
        return;
      }

      lock (lockObject) {
        base.Set(xml);
        XmlDocUtil xmlUtil = new XmlDocUtil(xml);

        // Each element is optional: a missing node leaves the current value, while text that
        // int.Parse or bool.Parse cannot read throws FormatException.
        XmlNode listTypeNode = xmlUtil.GetXMLNode("//indexListType");
        if (listTypeNode != null) {
          // Read as a number to match the int written by GetXml; for example, a stored 2 becomes
          // (IndexListType)2, and the cast does not check that a member has that value.
          _listType = (IndexListType) int.Parse(listTypeNode.InnerText);
        }

        XmlNode livingOnlyNode = xmlUtil.GetXMLNode("//livingOnly");
        if (livingOnlyNode != null) {
          // bool.Parse ignores case, so the True/False text written by bool.ToString in GetXml
          // reads back; for example, <livingOnly>True</livingOnly> sets _livingOnly to true.
          _livingOnly = bool.Parse(livingOnlyNode.InnerText);
        }

        XmlNode sortByDateNode = xmlUtil.GetXMLNode("//sortByDate");
        if (sortByDateNode != null) {
          _sortByDate = bool.Parse(sortByDateNode.InnerText);
        }


        XmlNode sortByOrderNode = xmlUtil.GetXMLNode("//sortByOrder");
        if (sortByOrderNode != null) {
          _sortByOrder = (ListSortOrder) int.Parse(sortByOrderNode.InnerText);
        }
      }
    }

    public override string GetXml()
    {
      string rg;
      lock (lockObject) {
        rg = base.GetXml();
        // The elements go just before the closing options tag so they stay inside the root
        // element; if that tag were absent, IndexOf would return -1 and Insert would throw
        // ArgumentOutOfRangeException.
        rg = rg.Insert(rg.IndexOf(reportOptionsEndTag),
                       "<indexListType>" +
                       ((int) _listType).ToString() +
                       "</indexListType>" +
                       "<livingOnly>" +
                       _livingOnly.ToString() +
                       "</livingOnly>" +
                       "<sortByDate>" +
                       _sortByDate.ToString() +
                       "</sortByDate>" +
                       "<sortByOrder>" +
                       ((int) _sortByOrder).ToString() +
                       "</sortByOrder>");
      }

      return rg;
    }

    #endregion

    #region ReportTable Methods

    public override string GenerateReportTitle(IPerson person)
    {
      // Starts from the plain list title, which remains the result for any list type not matched
      // below; the person argument is not used.
      string reportTitle = PersonReportsResource.PersonReport_I_ListOfIndividuals;

      switch (_listType) {
        case IndexListType.Index:
          reportTitle = PersonReportsResource.PersonReport_I_IndexOfIndividuals;
          break;
        case IndexListType.IndexWithIDs:
          reportTitle =
            PersonReportsResource.PersonReport_I_IndexOfIndividualsIDs;
          break;
        case IndexListType.Anniversary:
          reportTitle = PersonReportsResource.PersonReport_I_AnniversaryList;
          break;
        case IndexListType.Birthday:
          reportTitle = PersonReportsResource.PersonReport_I_BirthdayList;
          break;
        case IndexListType.Contacts:
          reportTitle = PersonReportsResource.PersonReport_I_ContactsList;
          break;
      }

      return reportTitle;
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
      IndexOfIndividualsReportOptions cloned;
      lock (lockObject) {
        // Copying under the lock keeps other threads from changing fields partway through the
        // copy.
        cloned = new IndexOfIndividualsReportOptions(this);
      }

      return cloned;
    }

    #endregion
    #endregion
  }
}
