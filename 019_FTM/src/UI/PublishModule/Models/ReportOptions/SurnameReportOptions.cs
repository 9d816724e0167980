/*
 * Holds the options for the surname report, adding two flags to the selected-individual settings:
 * whether to sort by surname count, and whether to count only included individuals. GetXml appends
 * both flags as elements under the ReportOptions root of the base XML. Set(string) reads them back
 * by the same element names, so a rename on one side must be matched on the other. Clone creates a
 * fresh instance and copies into it through Set.
 */
using System;
using System.Xml;
using FTM.Charting.Shared.Models;

using FTM.Shared;
using FTM.Shared.XmlUtil;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
  public sealed class SurnameReportOptions : SelectedIndividualReportOptions
  {
    private bool _sortBySurnameCount;
    private bool _countOnlyIncludedIndividuals;
    #region Constructors
    public SurnameReportOptions()
    {
      _sortBySurnameCount = false;
      // Defaults: no sorting by surname count, and counting only included individuals. These hold
      // until Set overwrites them.
      _countOnlyIncludedIndividuals = true;
      chartReportType = ChartReportType.Surname;
      fontOptions.RemoveBodyLabelOptionsForReports();
      fontOptions.RemoveSourceOptionsForReports();
      fontOptions.RemoveTimelineOptionsForReports();
    }
    #endregion
    #region Properties

    public bool SortBySurnameCount
    {
      get { return _sortBySurnameCount; }
      set
      {
        lock (lockObject) {
          _sortBySurnameCount = value;
        }
      }
    }

    public bool CountOnlyIncludedIndividuals
    {
      get { return _countOnlyIncludedIndividuals; }
      set
      {
        lock (lockObject) {
          _countOnlyIncludedIndividuals = value;
        }
      }
    }

    #endregion
    #region Methods

    #region Set Methods

    public override string GetXml()
    {
      XmlDocUtil xmlDoc = new XmlDocUtil(base.GetXml());
      bool _;
      // The out result of AddElement is discarded, so it has no effect on what GetXml returns.
      xmlDoc.AddElement("/ReportOptions", "SortBySurnameCount",
                        _sortBySurnameCount.ToString(), out _);

      // The element name CountOnlyIncIndividuals differs from the property name; Set(string) looks
      // up this same name, so the two must stay in step.
      xmlDoc.AddElement("/ReportOptions", "CountOnlyIncIndividuals",
                        _countOnlyIncludedIndividuals.ToString(), out _);

      return xmlDoc.XDoc.OuterXml;
    }

    /// <summary>
    /// Sets the values
    /// </summary>
    public override void Set(BaseReportOptions source)
    {
      if (source != null) {
        lock (lockObject) {
          base.Set(source);

          // The as cast yields null for other option types, which then get only the base settings.
          SurnameReportOptions sRepOptoins = source as SurnameReportOptions;
          if (sRepOptoins != null) {
            _sortBySurnameCount = sRepOptoins._sortBySurnameCount;
            _countOnlyIncludedIndividuals = sRepOptoins._countOnlyIncludedIndividuals;
          }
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

        XmlNode sortBySurnameCountNode =
          xmlUtil.GetXMLNode("//SortBySurnameCount");
        if (sortBySurnameCountNode != null) {
          // Boolean.Parse accepts the True/False text written by GetXml in any case and throws
          // FormatException on anything else.
          _sortBySurnameCount = Boolean.Parse(sortBySurnameCountNode.InnerText);
        }

        XmlNode countOnlyIncIndividualsNode =
          xmlUtil.GetXMLNode("//CountOnlyIncIndividuals");
        if (countOnlyIncIndividualsNode != null) {
          _countOnlyIncludedIndividuals =
            Boolean.Parse(countOnlyIncIndividualsNode.InnerText);
        }
      }
    }
    #endregion

    #region ReportTable Methods
    public override string GenerateReportTitle(IPerson person)
    {
      // The title is the same for every person, and the argument is not used.
      return PersonReportsResource.PersonReport_H_Surname;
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
      SurnameReportOptions cloned;
      lock (lockObject) {
        cloned = new SurnameReportOptions();
        cloned.Set(this);
      }

      return cloned;
    }

    #endregion
    #endregion
  }
}
