/*
 * Adds one flag, whether to use the annotated format, to the settings of a sectioned source
 * report. The flag is kept in step with the base settings when options are saved to XML, loaded
 * from it, or copied. GetXml inserts a useAnnotatedFormat element before the closing options tag.
 * Set(string) reads the flag back after the base settings, and Set(BaseReportOptions) copies it
 * only from another instance of this type.
 */
using System;
using System.Xml;
using FTM.Charting.Shared.Models;

using FTM.Shared;
using FTM.Shared.XmlUtil;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
  public sealed class SourceBibliographyReportOptions :
    DividedSectionsReportOptions
  {
    private bool _useAnnotatedFormat;

    public SourceBibliographyReportOptions()
    {
      chartReportType = ChartReportType.SourceBibliography;
      // Remove invalid options
      fontOptions.RemoveSourceOptionsForReports();
      fontOptions.RemoveTimelineOptionsForReports();
    }

    public bool UseAnnotatedFormat
    {
      get { return _useAnnotatedFormat; }
      set
      {
        lock (lockObject) {
          _useAnnotatedFormat = value;
        }
      }
    }

    #region Clone method
    public override object Clone()
    {
      SourceBibliographyReportOptions cloned;
      lock (lockObject) {
        cloned = new SourceBibliographyReportOptions();
        cloned.Set(this);
      }

      return cloned;
    }
    #endregion

    public override string GetXml()
    {
      string optionsXml;
      lock (lockObject) {
        optionsXml = base.GetXml();
        // Inserting before the closing tag keeps the element inside the root element; the flag is
        // written as True or False, which bool.Parse reads back.
        optionsXml = optionsXml.Insert(optionsXml.IndexOf(reportOptionsEndTag),
                                       "<useAnnotatedFormat>" +
                                       _useAnnotatedFormat.ToString() +
                                       "</useAnnotatedFormat>");
      }

      return optionsXml;
    }

    public override void Set(BaseReportOptions source)
    {
      if (source != null) {
        lock (lockObject) {
          base.Set(source);

          SourceBibliographyReportOptions sourceBiblioOptions =
            source as SourceBibliographyReportOptions;
          // Other option types still get the base settings copied, and the flag keeps its value.
          if (sourceBiblioOptions != null) {
            _useAnnotatedFormat = sourceBiblioOptions._useAnnotatedFormat;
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

        XmlNode annotatedNotationNode =
          xmlUtil.GetXMLNode("//useAnnotatedFormat");
        // A missing node leaves the flag as it was; text other than true or false, in any case,
        // throws FormatException.
        if (annotatedNotationNode != null) {
          _useAnnotatedFormat = bool.Parse(annotatedNotationNode.InnerText);
        }
      }
    }
  }
}
