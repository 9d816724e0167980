/*
 * Holds the options shared by the genealogy-style reports and moves them between three forms: live
 * properties, another options object, and an XML string. The constructor sets the font alignments
 * and the defaults. Set(BaseReportOptions) and Set(string) each let the base class apply its part
 * first and then fill this class's fields. GetXml appends this class's elements to the XML the
 * base class produced. Both Set overloads run under lockObject and end by forcing blank facts off,
 * so that setting holds whichever way the options arrive.
 */
using System;
using System.Drawing;
using System.Xml;
using FTM.Charting.Shared.Models;
using FTM.Shared.XmlUtil;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// The properties here are plain auto-properties, so reads and writes outside the Set overloads
    /// take no lock.
    /// </summary>
    public class BaseGenealogyReportOptions : BaseReportOptions
    {
        /// <summary>
        /// Depth of the report in generations; it defaults to 4 and round-trips through the
        /// Generations element.
        /// </summary>
        public int Generations { get; set; }
        public bool ListNonVitalFacts { get; set; }
        public bool IncludeParentChildRelationType { get; set; }
        public bool IncludePhoto { get; set; }
        public bool UsePhotoSilhouette { get; set; }
        /// <summary>
        /// Only Width is stored in XML, so after a reload the size comes back square: a width of 60
        /// is written as "60" and read back as 60 x 60.
        /// </summary>
        public Size PhotoSize { get; set; }
        /// <summary>
        /// Written by its ToString text. On load, only the exact text "Left" gives Left, and any
        /// other text gives Right.
        /// </summary>
        public ImagePosition PhotoPosition { get; set; }
        public bool IncludeChildPhoto { get; set; }
        public bool UseChildPhotoSilhouette { get; set; }
        /// <summary>
        /// Kept square in the same way as PhotoSize: the default 35 is stored as "35" and read back
        /// as 35 x 35.
        /// </summary>
        public Size ChildPhotoSize { get; set; }
        public ImagePosition ChildPhotoPosition { get; set; }
        public bool ShowGenerationDividerLine { get; set; }

        public BaseGenealogyReportOptions()
        {
            InitFontOptions();
            // Blank facts start switched off, and both Set overloads switch them off again after
            // copying.
            itemsToIncludeOptions.FactsIncludeBlankFacts = false;
            Generations = 4;
            ListNonVitalFacts = false;
            IncludeParentChildRelationType = false;
            IncludePhoto = false;
            UsePhotoSilhouette = true;
            // The main photo defaults to 60 x 60, while child photos default to the smaller 35 x
            // 35.
            PhotoSize = new Size(60, 60);
            PhotoPosition = ImagePosition.Right;
            IncludeChildPhoto = false;
            UseChildPhotoSilhouette = true;
            ChildPhotoSize = new Size(35, 35);
            ChildPhotoPosition = ImagePosition.Right;
            ShowGenerationDividerLine = true;
        }

        /// <summary>
        /// Sets the text alignment on the options fetched for the title, body and footer text types
        /// (center, left and right), then drops the body label font options from the report set.
        /// </summary>
        private void InitFontOptions()
        {
            TextOptions options;
            // The return value of TryGetValue is not checked, so each of these text types is
            // expected to be present in TextOptionsDictionary.
            fontOptions.TextOptionsDictionary.TryGetValue((int) TextType.Report_Title, out options);
            options.TextAlignment = TextAlignment.Center;
            fontOptions.TextOptionsDictionary.TryGetValue((int) TextType.Report_Title, out options);
            options.TextAlignment = TextAlignment.Center;
            fontOptions.TextOptionsDictionary.TryGetValue((int) TextType.Report_Body, out options);
            options.TextAlignment = TextAlignment.Left;
            fontOptions.TextOptionsDictionary.TryGetValue((int) TextType.Report_Footer, out options);
            options.TextAlignment = TextAlignment.Right;
            fontOptions.RemoveBodyLabelOptionsForReports();
        }

        /// <summary>
        /// Rebuilds the default fact list in a fixed order: name, birth, baptism, child sealing, death.
        /// The list is cleared first so repeated calls never duplicate entries.
        /// </summary>
        public override void InitItemsToInclude()
        {
            itemsToIncludeOptions.IncludedItemsList.Clear();
            // The name and birth entries carry both a fact format and a name format; the later
            // three carry only a fact format.
            IncludedItemOptions nameIncludedItemOptions =
                new IncludedItemOptions
                {
                    FactTypeID = FactTypeID.Name,
                    FactFormatString = "G",
                    NameFormatString = "G"
                };
            itemsToIncludeOptions.IncludedItemsList.Add(nameIncludedItemOptions);
            IncludedItemOptions birthIncludedItemOptions =
                new IncludedItemOptions
                {
                    FactTypeID = FactTypeID.Birth,
                    FactFormatString = "G",
                    NameFormatString = "G"
                };
            itemsToIncludeOptions.IncludedItemsList.Add(birthIncludedItemOptions);
            IncludedItemOptions baptItemOptions =
                new IncludedItemOptions
                {
                    FactTypeID = FactTypeID.Baptism,
                    FactFormatString = "G"
                };
            itemsToIncludeOptions.IncludedItemsList.Add(baptItemOptions);
            IncludedItemOptions spouseSealingItemOptions =
                new IncludedItemOptions
                {
                    FactTypeID = FactTypeID.SealToParentsLds,
                    FactFormatString = "G"
                };
            itemsToIncludeOptions.IncludedItemsList.Add(spouseSealingItemOptions);
            IncludedItemOptions deathItemOptions =
                new IncludedItemOptions
                {
                    FactTypeID = FactTypeID.Death,
                    FactFormatString = "G"
                };
            itemsToIncludeOptions.IncludedItemsList.Add(deathItemOptions);
            // immediate call to base is required as we just want to reset default values based on the current config
            base.InitItemsToInclude();
            // This loop runs after the base call, so the Date label format and ChicagoStyle case
            // set here are what the baptism, sealing and death entries end up with. The name and
            // birth entries keep whatever the base call gave them.
            foreach (IncludedItemOptions includedItemOptions in itemsToIncludeOptions.IncludedItemsList)
            {
                if (includedItemOptions.FactTypeID == FactTypeID.Baptism ||
                    includedItemOptions.FactTypeID == FactTypeID.SealToParentsLds ||
                    includedItemOptions.FactTypeID == FactTypeID.Death)
                {
                    includedItemOptions.FactLabelFormat = FactLabelFormat.Date;
                    includedItemOptions.FactLabelCase = FactLabelCase.ChicagoStyle;
                }
            }
        }

        public override string GetXml()
        {
            // Starts from the base class's XML and adds this class's elements under the
            // /ReportOptions root.
            XmlDocUtil reportOptions = new XmlDocUtil(base.GetXml());
            bool nodeExist;
            reportOptions.AddElement("/ReportOptions", "Generations", Generations.ToString(), out nodeExist);
            // Bools are written through ToString as "True" or "False". bool.Parse in Set(string)
            // reads them back because it ignores case.
            reportOptions.AddElement("/ReportOptions", "ListNonvitalFacts", ListNonVitalFacts.ToString(), out nodeExist);
            reportOptions.AddElement("/ReportOptions", "IncRelationshipTypes", IncludeParentChildRelationType.ToString(),
                                     out nodeExist);
            reportOptions.AddElement("/ReportOptions", "IncludePhoto", IncludePhoto.ToString(), out nodeExist);
            reportOptions.AddElement("/ReportOptions", "UsePhotoSilhouette", UsePhotoSilhouette.ToString(), out nodeExist);
            // Only the width is written; Set(string) uses it for both sides.
            reportOptions.AddElement("/ReportOptions", "PhotoSize", PhotoSize.Width.ToString(), out nodeExist);
            // The enum's ToString text is written. Set(string) only checks it against "Left".
            reportOptions.AddElement("/ReportOptions", "PhotoPosition", PhotoPosition.ToString(), out nodeExist);
            reportOptions.AddElement("/ReportOptions", "IncludeChildPhoto", IncludeChildPhoto.ToString(), out nodeExist);
            reportOptions.AddElement("/ReportOptions", "UseChildPhotoSilhouette", UseChildPhotoSilhouette.ToString(), 
                                                out nodeExist);
            reportOptions.AddElement("/ReportOptions", "ChildPhotoSize", ChildPhotoSize.Width.ToString(), out nodeExist);
            reportOptions.AddElement("/ReportOptions", "ChildPhotoPosition", ChildPhotoPosition.ToString(), out nodeExist);
            reportOptions.AddElement("/ReportOptions", "ShowGenerationDividerLine", ShowGenerationDividerLine.ToString(), 
                                                out nodeExist);
            // Returns the whole updated document as one string.
            return reportOptions.XDoc.OuterXml;
        }
        public override void Set(BaseReportOptions source)
        {
            // A null source leaves every value unchanged.
            if (source == null)
            {
                return;
            }
            lock (lockObject)
            {
                // The base state is copied first, then this class's fields. A source that is only
                // a BaseReportOptions updates the base part and leaves the genealogy fields as
                // they were.
                base.Set(source);
                if (source is BaseGenealogyReportOptions)
                {
                    BaseGenealogyReportOptions genealogyReportOptions = source as BaseGenealogyReportOptions;
                    Generations = genealogyReportOptions.Generations;
                    ListNonVitalFacts = genealogyReportOptions.ListNonVitalFacts;
                    IncludeParentChildRelationType = genealogyReportOptions.IncludeParentChildRelationType;
                    IncludePhoto = genealogyReportOptions.IncludePhoto;
                    UsePhotoSilhouette = genealogyReportOptions.UsePhotoSilhouette;
                    PhotoSize = genealogyReportOptions.PhotoSize;
                    PhotoPosition = genealogyReportOptions.PhotoPosition;
                    IncludeChildPhoto = genealogyReportOptions.IncludeChildPhoto;
                    UseChildPhotoSilhouette = genealogyReportOptions.UseChildPhotoSilhouette;
                    ChildPhotoSize = genealogyReportOptions.ChildPhotoSize;
                    ChildPhotoPosition = genealogyReportOptions.ChildPhotoPosition;
                    ShowGenerationDividerLine = genealogyReportOptions.ShowGenerationDividerLine;
                }
                // This is assigned after the copy, whatever the source type, so nothing copied
                // above can leave blank facts on.
                itemsToIncludeOptions.FactsIncludeBlankFacts = false;
            }
        }

        public override void Set(string xml)
        {
            // Null or empty XML is ignored and changes nothing.
            if (string.IsNullOrEmpty(xml))
            {
                return;
            }
            lock (lockObject)
            {
                // The base class reads its own part of the same XML first; this class then parses
                // the string again for its own elements.
                base.Set(xml);
                XmlDocUtil reportOptions = new XmlDocUtil(xml);
                // get generation
                XmlNode generationsNode = reportOptions.GetXMLNode("//Generations");
                // Each element is optional. When an element is missing, its property keeps its
                // current value, so a partial XML string only changes what it names.
                if (generationsNode != null)
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text. The exception
                    // leaves the lock statement, which releases lockObject.
                    Generations = Convert.ToInt32(generationsNode.InnerText);
                }
                // get include nonvital facts
                XmlNode includeNonVitalFactsNode = reportOptions.GetXMLNode("//ListNonvitalFacts");
                if (includeNonVitalFactsNode != null)
                {
                    // bool.Parse accepts "True" or "false" in any case and throws on any other
                    // text.
                    ListNonVitalFacts = bool.Parse(includeNonVitalFactsNode.InnerText);
                }
                // get include parent/child relation type
                XmlNode includeParentChildRelationTypeNode = reportOptions.GetXMLNode("//IncRelationshipTypes");
                if (includeParentChildRelationTypeNode != null)
                {
                    IncludeParentChildRelationType = bool.Parse(includeParentChildRelationTypeNode.InnerText);
                }
                // get include photo
                XmlNode includePhotoNode = reportOptions.GetXMLNode("//IncludePhoto");
                if (includePhotoNode != null)
                {
                    IncludePhoto = bool.Parse(includePhotoNode.InnerText);
                }
                // get use photo silhouette
                XmlNode usePhotoSilhouetteNode = reportOptions.GetXMLNode("//UsePhotoSilhouette");
                if (usePhotoSilhouetteNode != null)
                {
                    UsePhotoSilhouette = bool.Parse(usePhotoSilhouetteNode.InnerText);
                }
                // get photo size
                XmlNode photoSizeNode = reportOptions.GetXMLNode("//PhotoSize");
                if (photoSizeNode != null)
                {
                    int width = Convert.ToInt32(photoSizeNode.InnerText);
                    // One number stands for both sides: "60" gives a 60 x 60 photo.
                    PhotoSize = new Size(width, width);
                }
                // get photo position
                XmlNode photoPositionNode = reportOptions.GetXMLNode("//PhotoPosition");
                if (photoPositionNode != null)
                {
                    // The match is case-sensitive: "Left" gives Left, while "left", "Right" or any
                    // other text gives Right.
                    PhotoPosition = photoPositionNode.InnerText.Equals("Left") ? ImagePosition.Left : ImagePosition.Right;
                }
                // get include child photo
                XmlNode includeChildPhotoNode = reportOptions.GetXMLNode("//IncludeChildPhoto");
                if (includeChildPhotoNode != null)
                {
                    IncludeChildPhoto = bool.Parse(includeChildPhotoNode.InnerText);
                }
                // get use child photo silhouette
                XmlNode useChildPhotoSilhouetteNode = reportOptions.GetXMLNode("//UseChildPhotoSilhouette");
                if (useChildPhotoSilhouetteNode != null)
                {
                    UseChildPhotoSilhouette = bool.Parse(useChildPhotoSilhouetteNode.InnerText);
                }
                // get child photo size
                XmlNode childPhotoSizeNode = reportOptions.GetXMLNode("//ChildPhotoSize");
                if (childPhotoSizeNode != null)
                {
                    int width = Convert.ToInt32(childPhotoSizeNode.InnerText);
                    // Same square rule as the main photo: "35" gives 35 x 35.
                    ChildPhotoSize = new Size(width, width);
                }
                // get child photo position
                XmlNode childPhotoPositionNode = reportOptions.GetXMLNode("//ChildPhotoPosition");
                if (childPhotoPositionNode != null)
                {
                    // Same case-sensitive "Left" test as PhotoPosition.
                    ChildPhotoPosition = childPhotoPositionNode.InnerText.Equals("Left") ? ImagePosition.Left : ImagePosition.Right;
                }
                // get show generation divider line
                XmlNode showGenerationDividerLineNode = reportOptions.GetXMLNode("//ShowGenerationDividerLine");
                if (showGenerationDividerLineNode != null)
                {
                    ShowGenerationDividerLine = bool.Parse(showGenerationDividerLineNode.InnerText);
                }
                // As in Set(BaseReportOptions), blank facts are forced off as the last step.
                itemsToIncludeOptions.FactsIncludeBlankFacts = false;
            }
        }
    }
}
