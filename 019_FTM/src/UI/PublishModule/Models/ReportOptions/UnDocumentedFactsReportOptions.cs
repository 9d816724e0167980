/*
 * Holds the options for the undocumented facts report, adding one flag, preferred facts only, to
 * the selected-individual settings. GetXml inserts the flag as a preferredFactsOnly element before
 * the closing options tag. Set(string) reads it back after the base settings.
 * Set(BaseReportOptions) copies it from another instance before copying the shared settings. The
 * setter, both Set overloads, GetXml and Clone hold lockObject.
 */
using System;
using System.Xml;

using FTM.Charting.Shared.Models;

using TaldaTor.Shared.Interfaces;

using FTM.Reports.Export;

using FTM.Shared;
using FTM.Shared.XmlUtil;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
  public sealed class UnDocumentedFactsReportOptions :
    SelectedIndividualReportOptions
  {
    private bool _preferredFactsOnly;
    #region Constructor

    public UnDocumentedFactsReportOptions()
    {
      // Source and timeline font entries are dropped from the font options present at
      // construction.
      chartReportType = ChartReportType.UnDocumentedEvents;
      // Remove invalid options
      fontOptions.RemoveSourceOptionsForReports();
      fontOptions.RemoveTimelineOptionsForReports();
    }

    #endregion

    public bool PreferredFactsOnly
    {
      get { return _preferredFactsOnly; }
      set
      {
        lock (lockObject) {
          _preferredFactsOnly = value;
        }
      }
    }
    #region Methods

    #region Set Methods

    ///<summary>
    /// Sets the values
    ///</summary>
    public override void Set(BaseReportOptions source)
    {
      if (source != null) {
        lock (lockObject) {
          // A source of another options type skips this block and gets only the base settings, so
          // the flag keeps its value.
          if (source is UnDocumentedFactsReportOptions) {
            UnDocumentedFactsReportOptions undocumentedFactsReportOptions =
              (UnDocumentedFactsReportOptions) source;
            _preferredFactsOnly = undocumentedFactsReportOptions.PreferredFactsOnly;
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

        // The element is optional: a missing node keeps the current flag, and text that bool.Parse
        // cannot read throws FormatException.
        XmlNode preferredFactsOnlyNode = xmlUtil.GetXMLNode("//preferredFactsOnly");
        if (preferredFactsOnlyNode != null) {
          _preferredFactsOnly = bool.Parse(preferredFactsOnlyNode.InnerText);
        }
      }
    }

    public override string GetXml()
    {
      string optionsXml;
      lock (lockObject) {
        optionsXml = base.GetXml();
        // Inserting before the closing options tag keeps the element inside the root; the True or
        // False text reads back through bool.Parse in Set(string).
        optionsXml = optionsXml.Insert(optionsXml.IndexOf(reportOptionsEndTag),
                                       "<preferredFactsOnly>" +
                                       _preferredFactsOnly.ToString() +
                                       "</preferredFactsOnly>");
      }

      return optionsXml;
    }

    #endregion

    #region ReportTable methods

    public override string GenerateReportTitle(IPerson person)
    {
      // The title is the same for every person, and the argument is not used.
      return SourceReportsResource.SourceReport_D_UnDocumented_Events;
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
      UnDocumentedFactsReportOptions cloned;
      lock (lockObject) {
        cloned = new UnDocumentedFactsReportOptions();
        cloned.Set(this);
      }

      return cloned;
    }

    #endregion
    #endregion
  }
}
