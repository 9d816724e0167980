using System;
using System.Drawing;
using System.Xml;

using FTM.Charting.Shared.Models;

using FTM.Shared;
using FTM.Shared.XmlUtil;

using FTM.UI.PublishModule.Utilities;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
  /// <summary>
  /// DescendantReportOptions contains the parameters that a user
  /// specifies for the Descendant Report (aka Chart). In addition, you
  /// are able to specify the font options used in the report by using the
  /// Font property.
  /// </summary>
  public sealed class DescendantReportOptions : BaseGenealogyReportOptions
  {
    #region Properties
    /// <summary>
    /// Gets or sets whether to display or list non-vital facts in Descendant / Second Family reports
    /// </summary>
    public AncestorGenerationType AncestorGenerationType { get; set; }

    /// <summary>
    /// Gets or sets the numbering system to use in Descendant / Second Family reports
    /// </summary>
    public DescendantNumberingSystem NumberingSystem { get; set; }

    #endregion

    #region Constructor
    /// <summary>
    /// Default constructor for descendant report options.
    /// </summary>
    public DescendantReportOptions()
    {
      // A new report starts with four generations and modified register numbering. Person and
      // child photos are off, but their sizes are preset to 60x60 and 35x35, each placed below the
      // text.
      chartReportType = ChartReportType.Descendant;
      Generations = 4;
      IncludeParentChildRelationType = false;
      AncestorGenerationType = AncestorGenerationType.PrimaryIndividual;
      NumberingSystem = DescendantNumberingSystem.Modified_Register_System;
      IncludePhoto = false;
      UsePhotoSilhouette = true;
      PhotoSize = new Size(60, 60);
      PhotoPosition = ImagePosition.Below;

      IncludeChildPhoto = false;
      UseChildPhotoSilhouette = true;
      ChildPhotoSize = new Size(35,35);
      ChildPhotoPosition = ImagePosition.Below;
      ShowGenerationDividerLine = true;
      // Remove invalid options
      fontOptions.RemoveTimelineOptionsForReports();
    }

    /// <summary>
    /// Constructs new report options by copying an existing one.
    /// </summary>
    public DescendantReportOptions(DescendantReportOptions source)
    {
      // Set is the only call here, so a null source leaves the values the base default constructor
      // produced.
      Set(source);
    }

    #endregion
    #region Methods

    #region Clone Method

    /// <summary>
    /// Clone and return the new copy.
    /// </summary>
    public override object Clone()
    {
      DescendantReportOptions cloned;
      lock (lockObject) {
        cloned = new DescendantReportOptions(this);
      }
      return cloned;
    }

    #endregion

    #region Get, Set, Compare Methods
    /// <summary>
    /// Returns the XML string for this report options.
    /// </summary>
    public override string GetXml()
    {
      // The base XML is parsed again so the two enum values can be appended under the
      // ReportOptions root. They are written by name, so renaming an enum member stops older XML
      // from being read.
      XmlDocUtil xmlDoc = new XmlDocUtil(base.GetXml());
      bool _;
      xmlDoc.AddElement("/ReportOptions", "AncestorGenerationType",
                        this.AncestorGenerationType.ToString(), out _);

      xmlDoc.AddElement("/ReportOptions", "NumberingSystem",
                        this.NumberingSystem.ToString(), out _);

      return xmlDoc.XDoc.OuterXml;
    }


    /// <summary>
    /// Override of Set
    /// </summary>
    public override void Set(BaseReportOptions source)
    {
      if (source != null) {
        lock (lockObject) {
          // Base values are copied first. The two descendant-only fields are copied only when the
          // source is itself a DescendantReportOptions.
          base.Set(source);

          if (source is DescendantReportOptions) {
            DescendantReportOptions desReport =
              (DescendantReportOptions) source;
            AncestorGenerationType = desReport.AncestorGenerationType;
            NumberingSystem = desReport.NumberingSystem;
          }
        }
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
        base.Set(xml);

        XmlDocUtil xmlUtil = new XmlDocUtil(xml);
        XmlNode tempNode;

        // This runs after base.Set, so chartReportType holds whatever value base.Set left. Only a
        // Descendant report reads the two enum elements. Ancestor and SecondFamily ignore them,
        // reset both to defaults and take Generations from numGenerations.
        switch (chartReportType) {
          case ChartReportType.Descendant:
            tempNode = xmlUtil.GetXMLNode("//AncestorGenerationType");
            if (tempNode != null) {
              // Enum.Parse is case-sensitive here and throws ArgumentException on an unknown name.
              AncestorGenerationType = (AncestorGenerationType) Enum.Parse(
                typeof(AncestorGenerationType), tempNode.InnerText);
            }

            tempNode = xmlUtil.GetXMLNode("//NumberingSystem");
            if (tempNode != null) {
              NumberingSystem = (DescendantNumberingSystem) Enum.Parse(
                typeof(DescendantNumberingSystem), tempNode.InnerText);
            }
            break;

          case ChartReportType.Ancestor: //2
            ListNonVitalFacts = false;
            AncestorGenerationType = AncestorGenerationType.PrimaryIndividual;
            NumberingSystem = DescendantNumberingSystem.Modified_Register_System;
            tempNode = xmlUtil.GetXMLNode("//numGenerations");
            if (tempNode != null) {
              // Convert.ToInt32 throws FormatException on non-numeric or empty text.
              Generations = Convert.ToInt32(tempNode.InnerText);
            }
            break;

          case ChartReportType.SecondFamily: // 4
            // SecondFamily differs from Ancestor only in turning ListNonVitalFacts on.
            ListNonVitalFacts = true;
            NumberingSystem = DescendantNumberingSystem.Modified_Register_System;
            AncestorGenerationType = AncestorGenerationType.PrimaryIndividual;

            tempNode = xmlUtil.GetXMLNode("//numGenerations");
            if (tempNode != null) {
              Generations = Convert.ToInt32(tempNode.InnerText);
            }
            break;
        }
      }
    }
    #endregion

    #region ReportTable Methods
    /// <summary>
    /// Generate the report title
    /// </summary>
    public override string GenerateReportTitle(IPerson person)
    {
      // The person's name is formatted using the name options chosen in the included-items list.
      string personName =
        ReportUtils.FormatPersonName(person,
                                     ReportUtils.GetNameOptions(
                                       itemsToIncludeOptions.
                                         IncludedItemsList));

      return
        String.Format(GlobalStrings.LegacyRegisterReportFor, personName);
    }

    // remove the other non-user data which is stored in the report itself.
    protected override string RemoveNonuserSettings(string xml)
    {

      var xmldoc = new XmlDocUtil(xml);
          // A stored SecondFamily or Ancestor report type is rewritten as Descendant, so the XML
          // handed to the base always names the Descendant type for these three. This parse
          // ignores case, and an unrecognised name throws ArgumentException.
          XmlNode tempNode = xmldoc.GetXMLNode("//reportType");
          if (tempNode != null)
          {
            var chartReportType =
            (ChartReportType)Enum.Parse(typeof(ChartReportType), tempNode.InnerText, true);
          if (chartReportType == ChartReportType.SecondFamily ||
              chartReportType == ChartReportType.Ancestor)
          {
            tempNode.InnerText = (ChartReportType.Descendant).ToString();
          }
        }
     return base.RemoveNonuserSettings(xmldoc.ToString());
    }
    #endregion

    #endregion
  }
}
