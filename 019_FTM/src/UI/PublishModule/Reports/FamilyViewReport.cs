/*
 * Builds a printable family view with DevExpress reports, in three data-bound detail bands: an
 * ancestor chart from tabPedigree (person, parents, grandparents, great-grandparents), a
 * couple-and-marriage block from tabParents, and a child table from tabChild. The constructor
 * loads the blend images and registers the name labels that can be clicked. InitializeFromOptions
 * copies three option flags. SetupReportSpecificSections then applies fonts, recomputes horizontal
 * positions from the inherited width field, and hides pictures the options turn off. At print
 * time, BeforePrint handlers use the person ID bound into each control's Tag to fetch thumbnails
 * through dbManager, shorten names to fit, or shrink fonts.
 */
namespace FTM.UI.PublishModule.Reports
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using DevExpress.XtraReports.UI;
    using DevExpress.XtraPrinting;
    using FTM.UI.PublishModule.Utilities;
    using FTM.UI.PublishModule.Models.ReportOptions;
    using TaldaTor.Shared.Interfaces;
    using FTM.UI.Common;
    using FTM.Shared;
    using FTM.Charting.Shared.Models;

    public partial class FamilyViewReport : BaseReport
    {
        #region Designer

        /// <summary>
        /// Container created in InitializeComponent. It owns imageList1, so both are released
        /// together in Dispose.
        /// </summary>
        private IContainer components;
        private XRLine xrLineTitle;
        private XRPanel xrGFatherPedigree1;
        private XRPictureBox xrGFatherPicture1;
        private XRLabel xrGFatherLifespan1;
        private XRLabel xrGFatherName1;
        private XRPanel xrMotherPedigree;
        private XRPictureBox xrMotherPicture;
        private XRLabel xrGGMotherName3;
        private XRLabel xrGGMotherName4;
        private XRLabel xrGGFatherName4;
        private XRPanel xrGMotherPedigree2;
        private XRPictureBox xrGMotherPicture2;
        private XRLabel xrGMotherLifespan2;
        private XRLabel xrGMotherName2;
        private XRLabel xrGGFatherName3;
        private XRPanel xrGFatherPedigree2;
        private XRPictureBox xrGFatherPicture2;
        private XRLabel xrGFatherLifespan2;
        private XRLabel xrGFatherName2;
        private XRPanel xrPersonPedigree;
        private XRPictureBox xrPersonPicture;
        private XRLabel xrPersonLifespan;
        private XRLabel xrPersonName;
        private XRLabel xrGGMotherName2;
        private XRLabel xrGGFatherName2;
        private XRPanel xrGMotherPedigree1;
        private XRPictureBox xrGMotherPicture1;
        private XRLabel xrGMotherLifespan1;
        private XRLabel xrGMotherName1;
        private XRPanel xrFatherPedigree;
        private XRPictureBox xrFatherPicture;
        private XRLabel xrFatherLifespan;
        private XRLabel xrFatherName;
        private XRLabel xrGGMotherName1;
        private XRLabel xrGGFatherName1;
        private XRLabel xrChildBirth;
        private XRLabel xrChildDeath;
        private XRLabel xrChildName;
        private XRLabel xrChildSex;
        private XRLabel xrLabelDeath;
        private XRLabel xrLabelBirth;
        private XRLabel xrLabelSex;
        private XRLabel xrLabelChildren;
        private XRPanel xrWifePanel;
        private XRLabel xrLabelDied2;
        private XRLabel xrLabelBorn2;
        private XRLabel xrWifeDeathPlace;
        private XRLabel xrWifeDeathDate;
        private XRLabel xrWifeBirthPlace;
        private XRLabel xrWifeBirthDate;
        private XRLabel xrWifeName;
        private XRPanel xrMarriagePanel;
        private XRLabel xrMarriageDatePlace;
        private XRLabel xrLabelMarriage;
        private XRPanel xrHusbandPanel;
        private XRLabel xrLabelDied1;
        private XRLabel xrLabelBorn1;
        private XRLabel xrHusbandDeathPlace;
        private XRLabel xrHusbandDeathDate;
        private XRLabel xrHusbandBirthPlace;
        private XRLabel xrHusbandBirthDate;
        private XRLabel xrHusbandName;
        private XRLabel xrJoin2a;
        private XRLabel xrJoin1a;
        private XRPanel xrJoin7;
        private XRLabel xrLabel14;
        private XRLabel xrLabel10;
        private XRLabel xrMotherLifespan;
        private XRLabel xrMotherName;
        private XRPanel xrJoin6;
        private XRLabel xrLabel9;
        private XRLabel xrLabel13;
        private XRPanel xrJoin5;
        private XRLabel xrLabel7;
        private XRLabel xrLabel8;
        private XRPanel xrJoin4;
        private XRLabel xrLabel11;
        private XRLabel xrLabel12;
        private XRLabel xrJoin3b;
        private XRPictureBox xrChildBlend;
        /// <summary>
        /// Holds the child-row marker images under the string keys added in the constructor.
        /// xrChildBlend_BeforePrint picks one by the key found in the picture's Tag.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        private DetailReportBand DetailReport;
        private DetailBand Detail1;
        private DetailReportBand DetailReport1;
        private DetailBand Detail2;
        private DetailReportBand DetailReport2;
        private DetailBand Detail3;
        private GroupHeaderBand GroupHeader2;
        private XRLine xrLine1;
        private XRLabel xrJoin1b;
        private XRLabel xrJoin3a;
        private XRLabel xrJoin2b;

        #endregion // Designer

        // Public options
        public bool IncludeThumbnails { get; set; }
        /// <summary>
        /// When true, the BeforePrint handlers shrink label fonts to fit. When false, name labels
        /// get a compressed name instead and other labels are left as bound.
        /// </summary>
        public bool AutoAdjustFonts { get; set; }
        /// <summary>
        /// When false, SetupReportSpecificSections hides the child blend picture and gives its
        /// width to the child name column.
        /// </summary>
        public bool ShowBlendedFamilies { get; set; }

        /// <summary>
        /// Designer controls must exist before anything below touches imageList1 or registers
        /// labels, so InitializeComponent runs first.
        /// </summary>
        public FamilyViewReport()
            : base()
        {
            InitializeComponent();

            reportName = "FamilyViewReport";
            Name = RelationshipReportsResource.RelationshipReport_F_Family_View;

            // Add the images for the blended families
            imageList1.Images.Add("Blend", GlobalResources.blended_weave);
            imageList1.Images.Add("Couple", GlobalResources.BlendedFamilyCouple_HiRes);
            imageList1.Images.Add("Father", GlobalResources.BlendedFamilyFather_HiRes);
            imageList1.Images.Add("Mother", GlobalResources.BlendedFamilyMother_HiRes);

            // Track which lables should be clickable
            RegisterClickableReportItem(xrPersonName);
            RegisterClickableReportItem(xrFatherName);
            RegisterClickableReportItem(xrMotherName);

            RegisterClickableReportItem(xrGFatherName1);
            RegisterClickableReportItem(xrGMotherName1);
            RegisterClickableReportItem(xrGFatherName2);
            RegisterClickableReportItem(xrGMotherName2);

            RegisterClickableReportItem(xrGGFatherName1);
            RegisterClickableReportItem(xrGGMotherName1);
            RegisterClickableReportItem(xrGGFatherName2);
            RegisterClickableReportItem(xrGGMotherName2);
            RegisterClickableReportItem(xrGGFatherName3);
            RegisterClickableReportItem(xrGGMotherName3);
            RegisterClickableReportItem(xrGGFatherName4);
            RegisterClickableReportItem(xrGGMotherName4);

            RegisterClickableReportItem(xrHusbandName);
            RegisterClickableReportItem(xrWifeName);
            RegisterClickableReportItem(xrChildName);
        }

        /// <summary>
        /// Base initialisation runs first. If options is not a FamilyViewReportOptions, the three
        /// flags keep their current values, which are false on a new instance.
        /// </summary>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);

            FamilyViewReportOptions familyViewOptions = options as FamilyViewReportOptions;
            if (familyViewOptions != null)
            {
                IncludeThumbnails = familyViewOptions.IncludeThumbnails;
                AutoAdjustFonts = familyViewOptions.AutoAdjustFonts;
                ShowBlendedFamilies = familyViewOptions.ShowBlendedFamilies;
            }
        }

        #region Report Layout

        /// <summary>
        /// The order matters. Sizing sets the widths of the picture and name controls, and the hide
        /// steps then add the picture width onto those computed widths. Running the hide steps
        /// first would let sizing overwrite them.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            SetupFontOptions();

            // width is the inherited printable width. Every Left and Width computed below is
            // derived from it, so it must already be set when this runs.
            xrLineTitle.Width = width;
            xrLineFooter.Width = width;

            SizePedigreeArea();
            SizeFamilyArea();
            SizeChildrenArea();

            // Only the seven panels that contain a picture are handled here. Great-grandparent
            // labels have no thumbnail.
            if (!IncludeThumbnails)
            {
                HidePedigreeThumbnail(xrPersonPicture, xrPersonName, xrPersonLifespan);
                HidePedigreeThumbnail(xrFatherPicture, xrFatherName, xrFatherLifespan);
                HidePedigreeThumbnail(xrMotherPicture, xrMotherName, xrMotherLifespan);
                HidePedigreeThumbnail(xrGFatherPicture1, xrGFatherName1, xrGFatherLifespan1);
                HidePedigreeThumbnail(xrGMotherPicture1, xrGMotherName1, xrGMotherLifespan1);
                HidePedigreeThumbnail(xrGFatherPicture2, xrGFatherName2, xrGFatherLifespan2);
                HidePedigreeThumbnail(xrGMotherPicture2, xrGMotherName2, xrGMotherLifespan2);
            }

            if (!ShowBlendedFamilies)
            {
                HideBlendedFamilies();
            }
        }

        /// <summary>
        /// Each control group takes one TextOptions entry by text type. Names and the child column
        /// headings use header styling, the Born/Died/Marriage captions use body-label styling, and
        /// dates, places and lifespans use body styling.
        /// </summary>
        void SetupFontOptions()
        {
            // Name
            TextOptions option;
            // The same option instance is passed to every call until the next lookup replaces it.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out option);
            ReportUtils.SetControlOptions(xrPersonName, option);
            ReportUtils.SetControlOptions(xrFatherName, option);
            ReportUtils.SetControlOptions(xrMotherName, option);
            ReportUtils.SetControlOptions(xrGFatherName1, option);
            ReportUtils.SetControlOptions(xrGMotherName1, option);
            ReportUtils.SetControlOptions(xrGFatherName2, option);
            ReportUtils.SetControlOptions(xrGMotherName2, option);
            ReportUtils.SetControlOptions(xrGGFatherName1, option);
            ReportUtils.SetControlOptions(xrGGMotherName1, option);
            ReportUtils.SetControlOptions(xrGGFatherName2, option);
            ReportUtils.SetControlOptions(xrGGMotherName2, option);
            ReportUtils.SetControlOptions(xrGGFatherName3, option);
            ReportUtils.SetControlOptions(xrGGMotherName3, option);
            ReportUtils.SetControlOptions(xrGGFatherName4, option);
            ReportUtils.SetControlOptions(xrGGMotherName4, option);
            ReportUtils.SetControlOptions(xrHusbandName, option);
            ReportUtils.SetControlOptions(xrWifeName, option);
            ReportUtils.SetControlOptions(xrChildName, option);

            // The four child column headings take the header options with the extra true argument,
            // as do the captions below. Plain data labels omit it.
            ReportUtils.SetControlOptions(xrLabelChildren, option, true);
            ReportUtils.SetControlOptions(xrLabelSex, option, true);
            ReportUtils.SetControlOptions(xrLabelBirth, option, true);
            ReportUtils.SetControlOptions(xrLabelDeath, option, true);

            // Label
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out option);
            // These are the fixed Born, Died and Marriage captions inside the husband, wife and
            // marriage panels.
            ReportUtils.SetControlOptions(xrLabelBorn1, option, true);
            ReportUtils.SetControlOptions(xrLabelDied1, option, true);
            ReportUtils.SetControlOptions(xrLabelBorn2, option, true);
            ReportUtils.SetControlOptions(xrLabelDied2, option, true);
            ReportUtils.SetControlOptions(xrLabelMarriage, option, true);

            // Address
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out option);
            // These are the lifespan lines under each pedigree name, plus the parents' dates and
            // places.
            ReportUtils.SetControlOptions(xrPersonLifespan, option);
            ReportUtils.SetControlOptions(xrFatherLifespan, option);
            ReportUtils.SetControlOptions(xrMotherLifespan, option);
            ReportUtils.SetControlOptions(xrGFatherLifespan1, option);
            ReportUtils.SetControlOptions(xrGMotherLifespan1, option);
            ReportUtils.SetControlOptions(xrGFatherLifespan2, option);
            ReportUtils.SetControlOptions(xrGMotherLifespan2, option);

            ReportUtils.SetControlOptions(xrHusbandBirthDate, option);
            ReportUtils.SetControlOptions(xrHusbandBirthPlace, option);
            ReportUtils.SetControlOptions(xrHusbandDeathDate, option);
            ReportUtils.SetControlOptions(xrHusbandDeathPlace, option);

            ReportUtils.SetControlOptions(xrWifeBirthDate, option);
            ReportUtils.SetControlOptions(xrWifeBirthPlace, option);
            ReportUtils.SetControlOptions(xrWifeDeathDate, option);
            ReportUtils.SetControlOptions(xrWifeDeathPlace, option);
            ReportUtils.SetControlOptions(xrMarriageDatePlace, option);

            ReportUtils.SetControlOptions(xrChildName, option);
            ReportUtils.SetControlOptions(xrChildSex, option, true);
            ReportUtils.SetControlOptions(xrChildBirth, option);
            ReportUtils.SetControlOptions(xrChildDeath, option);
        }

        /// <summary>
        /// The chart is laid out from right to left. The four great-grandparent pairs take the
        /// right quarter, a connector column sits just left of them, and the remaining width is
        /// split into two equal panel widths. For example, with width 800 and a 20-wide xrJoin4:
        /// the right panel is 200 wide at Left 600, xrJoin4 sits at 580, and centerPanelWidth =
        /// (800-200-20)/2 = 290.
        /// </summary>
        void SizePedigreeArea()
        {
            // 4 panels on the right, each at 25% width
            int rightPanelWidth = (int)(width * 0.25);
            // All eight great-grandparent labels share the same Left and Width. Their vertical
            // positions stay as loaded from the designer resources, since no Top is set here.
            xrGGFatherName1.Left = width - rightPanelWidth;
            xrGGFatherName1.Width = rightPanelWidth;
            xrGGMotherName1.Left = width - rightPanelWidth;
            xrGGMotherName1.Width = rightPanelWidth;
            xrJoin4.Left = xrGGFatherName1.Left - xrJoin4.Width;    // Move the join left to accomodate the new right panels

            xrGGFatherName2.Left = width - rightPanelWidth;
            xrGGFatherName2.Width = rightPanelWidth;
            xrGGMotherName2.Left = width - rightPanelWidth;
            xrGGMotherName2.Width = rightPanelWidth;
            // Connectors 5 to 7 reuse xrJoin4's Left, so the four joins form one vertical column
            // against the great-grandparent labels.
            xrJoin5.Left = xrJoin4.Left;

            xrGGFatherName3.Left = width - rightPanelWidth;
            xrGGFatherName3.Width = rightPanelWidth;
            xrGGMotherName3.Left = width - rightPanelWidth;
            xrGGMotherName3.Width = rightPanelWidth;
            xrJoin6.Left = xrJoin4.Left;

            xrGGFatherName4.Left = width - rightPanelWidth;
            xrGGFatherName4.Width = rightPanelWidth;
            xrGGMotherName4.Left = width - rightPanelWidth;
            xrGGMotherName4.Width = rightPanelWidth;
            xrJoin7.Left = xrJoin4.Left;

            // Center area and size
            int centerPanelWidth = (width - rightPanelWidth - xrJoin4.Width) / 2;
            // The person panel keeps its designer Left and only changes width.
            xrPersonPedigree.Width = centerPanelWidth;

            xrPersonPicture.Left = 2;
            xrPersonName.Left = xrPersonPicture.Right + 2;
            // The name sits 2 units right of the picture and ends 2 units inside the panel. For
            // example, a 40-wide picture at Left 2 gives the name Left 44 and Width 290-40-6 =
            // 244, so it ends at 288 in a 290-wide panel.
            xrPersonName.Width = centerPanelWidth - xrPersonPicture.Width - 6;

            xrPersonLifespan.Left = xrPersonName.Left;
            xrPersonLifespan.Width = xrPersonName.Width;

            // The father and mother panels start half a center width in (145 when centerPanelWidth
            // is 290), so they step right of the person panel and overlap half of it.
            xrFatherPedigree.Left = centerPanelWidth / 2;
            xrFatherPedigree.Width = centerPanelWidth;

            xrFatherPicture.Left = 2;
            xrFatherName.Left = xrPersonPicture.Right + 2;
            xrFatherName.Width = centerPanelWidth - xrFatherPicture.Width - 6;

            xrFatherLifespan.Left = xrFatherName.Left;
            xrFatherLifespan.Width = xrFatherName.Width;

            xrMotherPedigree.Left = xrFatherPedigree.Left;
            xrMotherPedigree.Width = centerPanelWidth;

            xrMotherPicture.Left = 2;
            xrMotherName.Left = xrPersonPicture.Right + 2;
            xrMotherName.Width = centerPanelWidth - xrMotherPicture.Width - 6;

            xrMotherLifespan.Left = xrMotherName.Left;
            xrMotherLifespan.Width = xrMotherName.Width;

            xrJoin1a.Left = xrFatherPedigree.Left - xrJoin2a.Width;
            xrJoin1b.Left = xrMotherPedigree.Left - xrJoin2b.Width;

            // Left area
            xrGFatherPedigree1.Left = centerPanelWidth;
            // The grandparent panels start one full center width from the left (290 in the
            // example), so they end at 580, which is where the connector column begins.
            xrGFatherPedigree1.Width = centerPanelWidth;

            xrGFatherPicture1.Left = 2;
            xrGFatherName1.Left = xrGFatherPicture1.Right + 2;
            xrGFatherName1.Width = centerPanelWidth - xrGFatherPicture1.Width - 6;

            xrGFatherLifespan1.Left = xrGFatherName1.Left;
            xrGFatherLifespan1.Width = xrGFatherName1.Width;

            xrGMotherPedigree1.Left = xrGFatherPedigree1.Left;
            xrGMotherPedigree1.Width = centerPanelWidth;

            xrGMotherPicture1.Left = 2;
            xrGMotherName1.Left = xrGMotherPicture1.Right + 2;
            xrGMotherName1.Width = centerPanelWidth - xrGMotherPicture1.Width - 6;

            xrGMotherLifespan1.Left = xrGMotherName1.Left;
            xrGMotherLifespan1.Width = xrGMotherName1.Width;

            // Each connector's right edge is placed on the left edge of the grandparent panel it
            // links to.
            xrJoin2a.Left = xrGFatherPedigree1.Left - xrJoin2a.Width;
            xrJoin2b.Left = xrGMotherPedigree1.Left - xrJoin2b.Width;

            // Left area
            xrGFatherPedigree2.Left = centerPanelWidth;
            // The second grandparent pair uses the same horizontal placement as the first pair.
            // Only their designer Top values separate the two pairs.
            xrGFatherPedigree2.Width = centerPanelWidth;

            xrGFatherPicture2.Left = 2;
            xrGFatherName2.Left = xrGFatherPicture2.Right + 2;
            xrGFatherName2.Width = centerPanelWidth - xrGFatherPicture2.Width - 6;

            xrGFatherLifespan2.Left = xrGFatherName2.Left;
            xrGFatherLifespan2.Width = xrGFatherName2.Width;

            xrGMotherPedigree2.Left = xrGFatherPedigree2.Left;
            xrGMotherPedigree2.Width = centerPanelWidth;

            xrGMotherPicture2.Left = 2;
            xrGMotherName2.Left = xrGMotherPicture2.Right + 2;
            xrGMotherName2.Width = centerPanelWidth - xrGMotherPicture2.Width - 6;

            xrGMotherLifespan1.Left = xrGMotherName2.Left;
            xrGMotherLifespan2.Width = xrGMotherName2.Width;

            xrJoin3a.Left = xrGFatherPedigree1.Left - xrJoin3a.Width;
            xrJoin3b.Left = xrGMotherPedigree1.Left - xrJoin3b.Width;
        }

        /// <summary>
        /// Two equal columns are separated by a 10-unit gap. With width 800, lineWidth = 395 and
        /// the wife panel starts 10 past the husband panel's right edge, so it ends at 800 if the
        /// husband panel sits at 0. The date and place labels start 2 past the Born caption and
        /// stop 2 short of the panel edge.
        /// </summary>
        void SizeFamilyArea()
        {
            // Sizing for Husband and Wife panels
            int lineWidth = (width - 10) / 2;
            xrHusbandPanel.Width = lineWidth;
            xrHusbandName.Left = 2;
            xrHusbandName.Width = lineWidth - 4;
            xrLabelBorn1.Left = 2;
            xrLabelDied1.Left = 2;
            xrHusbandBirthDate.Left = xrLabelBorn1.Right + 2;
            xrHusbandBirthDate.Width = lineWidth - xrHusbandBirthDate.Left - 2;
            xrHusbandBirthPlace.Left = xrHusbandBirthDate.Left;
            xrHusbandBirthPlace.Width = xrHusbandBirthDate.Width;
            xrHusbandDeathDate.Left = xrHusbandBirthDate.Left;
            xrHusbandDeathDate.Width = xrHusbandBirthDate.Width;
            xrHusbandDeathPlace.Left = xrHusbandBirthDate.Left;
            xrHusbandDeathPlace.Width = xrHusbandBirthDate.Width;

            xrWifePanel.Left = xrHusbandPanel.Right + 10;
            xrWifePanel.Width = lineWidth;
            xrWifeName.Left = 2;
            xrWifeName.Width = lineWidth - 4;
            xrLabelBorn2.Left = 2;
            xrLabelDied2.Left = 2;
            xrWifeBirthDate.Left = xrLabelBorn2.Right + 2;
            xrWifeBirthDate.Width = lineWidth - xrWifeBirthDate.Left - 2;
            xrWifeBirthPlace.Left = xrWifeBirthDate.Left;
            xrWifeBirthPlace.Width = xrWifeBirthDate.Width;
            xrWifeDeathDate.Left = xrWifeBirthDate.Left;
            xrWifeDeathDate.Width = xrWifeBirthDate.Width;
            xrWifeDeathPlace.Left = xrWifeBirthDate.Left;
            xrWifeDeathPlace.Width = xrWifeBirthDate.Width;

            // The marriage row spans the full width, and its text fills the space right of its
            // designer Left, less 2 units.
            xrMarriagePanel.Width = width;
            xrMarriageDatePlace.Width = width - xrMarriageDatePlace.Left - 2;
        }

        /// <summary>
        /// The sex column keeps its designer width, and the rest is split into three equal columns.
        /// With width 800 and an 80-wide sex column, gapWidth = 240: children, then sex, then birth
        /// and death at 240 each. Integer division can leave up to 2 units unused at the right.
        /// </summary>
        void SizeChildrenArea()
        {
            // Children panel sizing
            int gapWidth = (width - xrLabelSex.Width) / 3;
            xrLabelChildren.Width = gapWidth;
            xrLabelSex.Left = xrLabelChildren.Right;
            xrLabelBirth.Left = xrLabelSex.Right;
            xrLabelBirth.Width = gapWidth;
            xrLabelDeath.Left = xrLabelBirth.Right;
            xrLabelDeath.Width = gapWidth;

            // Child rows mirror the headings. The name shares the first column with the blend
            // picture, so it starts at the picture's right edge and loses its width.
            xrChildName.Left = xrChildBlend.Right;
            xrChildName.Width = gapWidth - xrChildBlend.Width;
            xrChildSex.Left = xrLabelChildren.Right;
            xrChildBirth.Left = xrChildSex.Right;
            xrChildBirth.Width = gapWidth;
            xrChildDeath.Left = xrChildBirth.Right;
            xrChildDeath.Width = gapWidth;

            xrLine1.Width = width;
        }

        /// <summary>
        /// The picture's space is handed to the text beside it. Name and lifespan move to the
        /// picture's Left and grow by its width plus the 2-unit gap, so their right edge stays put.
        /// For example, Left 44 Width 244 with a 40-wide picture at 2 becomes Left 2 Width 286.
        /// </summary>
        void HidePedigreeThumbnail(XRControl picBox, XRControl lblName, XRControl lblLifespan)
        {
            lblName.Left = picBox.Left;
            lblName.Width += picBox.Width + 2;
            lblLifespan.Left = picBox.Left;
            lblLifespan.Width += picBox.Width + 2;
            picBox.Visible = false;
        }

        /// <summary>
        /// This applies the same width handover to the child name column when the blend picture is
        /// hidden.
        /// </summary>
        void HideBlendedFamilies()
        {
            xrChildName.Left = xrChildBlend.Left;
            xrChildName.Width += xrChildBlend.Width;
            xrChildBlend.Visible = false;
        }

        #endregion // Report Layout

        #region Data Population
        
        /// <summary>
        /// One handler serves all seven pedigree pictures. It does nothing unless IncludeThumbnails
        /// is set, so the hidden pictures never load images.
        /// </summary>
        private void xrPictureBox1_BeforePrint(object sender, PrintEventArgs e)
        {
            XRPictureBox pictureBox = sender as XRPictureBox;
            if (IncludeThumbnails && pictureBox != null)
            {
                // Set the default image to be transparent and clear the border
                pictureBox.Image = GlobalResources.transparent;
                pictureBox.BorderWidth = 0;

                IPerson person = null;
                string tagValue = pictureBox.Tag as string;
                if (tagValue != null)
                {
                    // The Tag holds the bound ID column value and must be integer text for the
                    // lookup.
                    int personID = int.Parse(tagValue);
                    person = dbManager.People.Get(personID);
                    if (person != null)
                    {
                        // The border is shown only once a person has been found, so blank slots
                        // stay frameless.
                        pictureBox.BorderWidth = 1;

                        if (person.Photo != null && person.Photo.Thumbnail != null)
                        {
                            pictureBox.Image = person.Photo.Thumbnail;
                        }
                        else
                        {
                            // Without a photo thumbnail, a silhouette chosen by sex is used. Any
                            // value other than Male or Female gets the unknown silhouette.
                            switch (person.Sex)
                            {
                                case Sex.Male:
                                    pictureBox.Image = GlobalResources.silhouette_male;
                                    break;
                                case Sex.Female:
                                    pictureBox.Image = GlobalResources.silhouette_female;
                                    break;
                                default:
                                    pictureBox.Image = GlobalResources.silhouette_unknown;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The Tag text from colChildBlend selects the image key. A null Tag, or a key not in
        /// imageList1, leaves the picture empty.
        /// </summary>
        private void xrChildBlend_BeforePrint(object sender, PrintEventArgs e)
        {
            XRPictureBox pictureBox = sender as XRPictureBox;
            if (pictureBox != null)
            {
                string imageType = pictureBox.Tag as string;
                pictureBox.Image = imageType != null ? imageList1.Images[imageType] : null;
            }
        }

        /// <summary>
        /// Handles every person-name label. In auto-adjust mode it keeps the bound text and shrinks
        /// the font. Otherwise it rebuilds the text from the person record, shortened to fit the
        /// label's current font and width.
        /// </summary>
        private void xrName_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel label = sender as XRLabel;
            if (label == null)
            {
                return;
            }

            // If the user wants to auto adjust the font size, call AutoAdjustFont
            // otherwise, compress the name in the label given the size and font
            if (AutoAdjustFonts)
            {
                AutoAdjustFont(label);
            }
            else
            {
                string tagValue = label.Tag as string;
                if (tagValue != null)
                {
                    int personID = int.Parse(tagValue);
                    IPerson person = dbManager.People.Get(personID);
                    if (person != null)
                    {
                        // The text is replaced only when the person lookup succeeds. Otherwise the
                        // bound name from the data set prints unchanged.
                        label.Text = person.Name.ToString(new CompressedPersonNameFormatInfo(label.Font, label.Width));
                    }
                }
            }
        }

        /// <summary>
        /// Handles the non-name data labels and headings. Without AutoAdjustFonts it leaves them
        /// exactly as bound and styled.
        /// </summary>
        private void xrLabel_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel label = sender as XRLabel;
            if (label == null)
            {
                return;
            }

            // If the user wants to auto adjust the font size, call AutoAdjustFont
            if (AutoAdjustFonts)
            {
                AutoAdjustFont(label);
            }
        }

        /// <summary>
        /// Shrinks the label's font one point at a time until the text fits inside the label's
        /// width (less the left padding) and height, or until the size falls below 6.25. The last
        /// font tried is kept even if the text still does not fit.
        /// </summary>
        void AutoAdjustFont(XRLabel label)
        {
            if (string.IsNullOrEmpty(label.Text))
            {
                return;
            }

            // Get the best font size for the inputs
            Font originalFont = label.Tag is Font ? (Font)label.Tag : label.Font;
            Font currentFont = originalFont;
            Size textSize = TextRenderer.MeasureText(label.Text, currentFont);
            // The comparison uses >=, so text that exactly fills the width still triggers one step
            // down.
            while (textSize.Width >= label.Width - label.Padding.Left || textSize.Height >= label.Height)
            {
                // If we've reached a threshold, just break out and return the best fit we have
                if (currentFont.Size < 6.25f)
                {
                    break;
                }

                // Family and style come from label.Font, not from originalFont, so a Font held in
                // Tag supplies only the starting size.
                currentFont = new Font(label.Font.FontFamily, currentFont.Size - 1, label.Font.Style);
                textSize = TextRenderer.MeasureText(label.Text, currentFont);
            }
            label.Font = currentFont;
        }

        #endregion // Data Population

        #region Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes imageList1, which was created inside that
            // container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FamilyViewReport));
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelSex = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelChildren = new DevExpress.XtraReports.UI.XRLabel();
            this.xrJoin7 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel14 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel10 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrWifePanel = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabelDied2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelBorn2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrWifeDeathPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrWifeDeathDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrWifeBirthPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrWifeBirthDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrWifeName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrMarriagePanel = new DevExpress.XtraReports.UI.XRPanel();
            this.xrMarriageDatePlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelMarriage = new DevExpress.XtraReports.UI.XRLabel();
            this.xrHusbandPanel = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabelDied1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelBorn1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrHusbandDeathPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrHusbandDeathDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrHusbandBirthPlace = new DevExpress.XtraReports.UI.XRLabel();
            this.xrHusbandBirthDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrHusbandName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrMotherPedigree = new DevExpress.XtraReports.UI.XRPanel();
            this.xrMotherPicture = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrMotherLifespan = new DevExpress.XtraReports.UI.XRLabel();
            this.xrMotherName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGGMotherName3 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGGMotherName4 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGGFatherName4 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGMotherPedigree2 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrGMotherPicture2 = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrGMotherLifespan2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGMotherName2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGGFatherName3 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGFatherPedigree2 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrGFatherPicture2 = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrGFatherLifespan2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGFatherName2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPersonPedigree = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPersonPicture = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrPersonLifespan = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPersonName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGGMotherName2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGGFatherName2 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGMotherPedigree1 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrGMotherPicture1 = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrGMotherLifespan1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGMotherName1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrFatherPedigree = new DevExpress.XtraReports.UI.XRPanel();
            this.xrFatherPicture = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrFatherLifespan = new DevExpress.XtraReports.UI.XRLabel();
            this.xrFatherName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGGMotherName1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGFatherPedigree1 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrGFatherPicture1 = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrGFatherLifespan1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGFatherName1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrGGFatherName1 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrJoin6 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel9 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel13 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrJoin5 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel7 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel8 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrJoin4 = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLabel11 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabel12 = new DevExpress.XtraReports.UI.XRLabel();
            this.xrJoin1a = new DevExpress.XtraReports.UI.XRLabel();
            this.xrJoin3b = new DevExpress.XtraReports.UI.XRLabel();
            this.xrJoin2a = new DevExpress.XtraReports.UI.XRLabel();
            this.xrChildName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrChildSex = new DevExpress.XtraReports.UI.XRLabel();
            this.xrChildBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrChildDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrChildBlend = new DevExpress.XtraReports.UI.XRPictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrJoin3a = new DevExpress.XtraReports.UI.XRLabel();
            this.xrJoin2b = new DevExpress.XtraReports.UI.XRLabel();
            this.xrJoin1b = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReport1 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            this.DetailReport2 = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail3 = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineTitle});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.KeepTogether = true;
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // ReportFooter
            // 
            this.ReportFooter.Expanded = false;
            // 
            // PageFooter
            // 
            this.PageFooter.Expanded = false;
            resources.ApplyResources(this.PageFooter, "PageFooter");
            this.PageFooter.StylePriority.UseBackColor = false;
            // 
            // xrLabelReportTitle
            // 
            resources.ApplyResources(this.xrLabelReportTitle, "xrLabelReportTitle");
            // 
            // xrLineFooter
            // 
            resources.ApplyResources(this.xrLineFooter, "xrLineFooter");
            // 
            // xrLabelBookFooter
            // 
            this.xrLabelBookFooter.StylePriority.UseBackColor = false;
            this.xrLabelBookFooter.StylePriority.UseFont = false;
            this.xrLabelBookFooter.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBookHeader
            // 
            this.xrLabelBookHeader.StylePriority.UseTextAlignment = false;
            // 
            // xrSubreportPreparerInfo
            // 
            resources.ApplyResources(this.xrSubreportPreparerInfo, "xrSubreportPreparerInfo");
            // 
            // xrLabelPageNumber
            // 
            resources.ApplyResources(this.xrLabelPageNumber, "xrLabelPageNumber");
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            resources.ApplyResources(this.xrLabelDateTime, "xrLabelDateTime");
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            this.xrLineTitle.LineWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.Name = "xrLineTitle";
            // 
            // xrLabelDeath
            // 
            resources.ApplyResources(this.xrLabelDeath, "xrLabelDeath");
            this.xrLabelDeath.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrLabelDeath.CanGrow = false;
            this.xrLabelDeath.KeepTogether = true;
            this.xrLabelDeath.Name = "xrLabelDeath";
            this.xrLabelDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelDeath.StylePriority.UseBackColor = false;
            this.xrLabelDeath.StylePriority.UseBorderColor = false;
            this.xrLabelDeath.StylePriority.UseBorders = false;
            this.xrLabelDeath.StylePriority.UseFont = false;
            this.xrLabelDeath.StylePriority.UsePadding = false;
            this.xrLabelDeath.StylePriority.UseTextAlignment = false;
            this.xrLabelDeath.WordWrap = false;
            this.xrLabelDeath.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrLabelBirth
            // 
            resources.ApplyResources(this.xrLabelBirth, "xrLabelBirth");
            this.xrLabelBirth.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrLabelBirth.CanGrow = false;
            this.xrLabelBirth.KeepTogether = true;
            this.xrLabelBirth.Name = "xrLabelBirth";
            this.xrLabelBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelBirth.StylePriority.UseBackColor = false;
            this.xrLabelBirth.StylePriority.UseBorderColor = false;
            this.xrLabelBirth.StylePriority.UseBorders = false;
            this.xrLabelBirth.StylePriority.UseFont = false;
            this.xrLabelBirth.StylePriority.UsePadding = false;
            this.xrLabelBirth.StylePriority.UseTextAlignment = false;
            this.xrLabelBirth.WordWrap = false;
            this.xrLabelBirth.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrLabelSex
            // 
            resources.ApplyResources(this.xrLabelSex, "xrLabelSex");
            this.xrLabelSex.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrLabelSex.CanGrow = false;
            this.xrLabelSex.KeepTogether = true;
            this.xrLabelSex.Name = "xrLabelSex";
            this.xrLabelSex.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelSex.StylePriority.UseBackColor = false;
            this.xrLabelSex.StylePriority.UseBorderColor = false;
            this.xrLabelSex.StylePriority.UseBorders = false;
            this.xrLabelSex.StylePriority.UseFont = false;
            this.xrLabelSex.StylePriority.UsePadding = false;
            this.xrLabelSex.StylePriority.UseTextAlignment = false;
            this.xrLabelSex.WordWrap = false;
            this.xrLabelSex.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrLabelChildren
            // 
            resources.ApplyResources(this.xrLabelChildren, "xrLabelChildren");
            this.xrLabelChildren.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrLabelChildren.CanGrow = false;
            this.xrLabelChildren.KeepTogether = true;
            this.xrLabelChildren.Name = "xrLabelChildren";
            this.xrLabelChildren.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelChildren.StylePriority.UseBackColor = false;
            this.xrLabelChildren.StylePriority.UseBorderColor = false;
            this.xrLabelChildren.StylePriority.UseBorders = false;
            this.xrLabelChildren.StylePriority.UsePadding = false;
            this.xrLabelChildren.StylePriority.UseTextAlignment = false;
            this.xrLabelChildren.WordWrap = false;
            this.xrLabelChildren.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrJoin7
            // 
            resources.ApplyResources(this.xrJoin7, "xrJoin7");
            this.xrJoin7.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrJoin7.CanGrow = false;
            this.xrJoin7.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel14,
            this.xrLabel10});
            this.xrJoin7.Name = "xrJoin7";
            this.xrJoin7.StylePriority.UseBackColor = false;
            this.xrJoin7.StylePriority.UseBorders = false;
            // 
            // xrLabel14
            // 
            resources.ApplyResources(this.xrLabel14, "xrLabel14");
            this.xrLabel14.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrLabel14.CanGrow = false;
            this.xrLabel14.KeepTogether = true;
            this.xrLabel14.Name = "xrLabel14";
            this.xrLabel14.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabel14.StylePriority.UseBorderColor = false;
            this.xrLabel14.StylePriority.UseBorders = false;
            this.xrLabel14.StylePriority.UsePadding = false;
            this.xrLabel14.StylePriority.UseTextAlignment = false;
            this.xrLabel14.WordWrap = false;
            // 
            // xrLabel10
            // 
            resources.ApplyResources(this.xrLabel10, "xrLabel10");
            this.xrLabel10.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Bottom | DevExpress.XtraPrinting.BorderSide.Top)));
            this.xrLabel10.CanGrow = false;
            this.xrLabel10.KeepTogether = true;
            this.xrLabel10.Name = "xrLabel10";
            this.xrLabel10.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabel10.StylePriority.UseBorderColor = false;
            this.xrLabel10.StylePriority.UseBorders = false;
            this.xrLabel10.StylePriority.UsePadding = false;
            this.xrLabel10.StylePriority.UseTextAlignment = false;
            this.xrLabel10.WordWrap = false;
            // 
            // xrWifePanel
            // 
            resources.ApplyResources(this.xrWifePanel, "xrWifePanel");
            this.xrWifePanel.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrWifePanel.CanGrow = false;
            this.xrWifePanel.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelDied2,
            this.xrLabelBorn2,
            this.xrWifeDeathPlace,
            this.xrWifeDeathDate,
            this.xrWifeBirthPlace,
            this.xrWifeBirthDate,
            this.xrWifeName});
            this.xrWifePanel.Name = "xrWifePanel";
            this.xrWifePanel.StylePriority.UseBackColor = false;
            this.xrWifePanel.StylePriority.UseBorderColor = false;
            // 
            // xrLabelDied2
            // 
            this.xrLabelDied2.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelDied2.CanGrow = false;
            resources.ApplyResources(this.xrLabelDied2, "xrLabelDied2");
            this.xrLabelDied2.KeepTogether = true;
            this.xrLabelDied2.Name = "xrLabelDied2";
            this.xrLabelDied2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelDied2.StylePriority.UseBorders = false;
            this.xrLabelDied2.StylePriority.UseFont = false;
            this.xrLabelDied2.StylePriority.UsePadding = false;
            this.xrLabelDied2.StylePriority.UseTextAlignment = false;
            this.xrLabelDied2.WordWrap = false;
            this.xrLabelDied2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrLabelBorn2
            // 
            this.xrLabelBorn2.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelBorn2.CanGrow = false;
            resources.ApplyResources(this.xrLabelBorn2, "xrLabelBorn2");
            this.xrLabelBorn2.KeepTogether = true;
            this.xrLabelBorn2.Name = "xrLabelBorn2";
            this.xrLabelBorn2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelBorn2.StylePriority.UseBorders = false;
            this.xrLabelBorn2.StylePriority.UseFont = false;
            this.xrLabelBorn2.StylePriority.UsePadding = false;
            this.xrLabelBorn2.StylePriority.UseTextAlignment = false;
            this.xrLabelBorn2.WordWrap = false;
            this.xrLabelBorn2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrWifeDeathPlace
            // 
            this.xrWifeDeathPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrWifeDeathPlace.CanGrow = false;
            this.xrWifeDeathPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colWifeDeathPlace")});
            resources.ApplyResources(this.xrWifeDeathPlace, "xrWifeDeathPlace");
            this.xrWifeDeathPlace.KeepTogether = true;
            this.xrWifeDeathPlace.Name = "xrWifeDeathPlace";
            this.xrWifeDeathPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrWifeDeathPlace.StylePriority.UseBorders = false;
            this.xrWifeDeathPlace.StylePriority.UsePadding = false;
            this.xrWifeDeathPlace.StylePriority.UseTextAlignment = false;
            this.xrWifeDeathPlace.WordWrap = false;
            this.xrWifeDeathPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrWifeDeathDate
            // 
            this.xrWifeDeathDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrWifeDeathDate.CanGrow = false;
            this.xrWifeDeathDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colWifeDeathDate")});
            resources.ApplyResources(this.xrWifeDeathDate, "xrWifeDeathDate");
            this.xrWifeDeathDate.KeepTogether = true;
            this.xrWifeDeathDate.Name = "xrWifeDeathDate";
            this.xrWifeDeathDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrWifeDeathDate.StylePriority.UseBorders = false;
            this.xrWifeDeathDate.StylePriority.UsePadding = false;
            this.xrWifeDeathDate.StylePriority.UseTextAlignment = false;
            this.xrWifeDeathDate.WordWrap = false;
            this.xrWifeDeathDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrWifeBirthPlace
            // 
            this.xrWifeBirthPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrWifeBirthPlace.CanGrow = false;
            this.xrWifeBirthPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colWifeBirthPlace")});
            resources.ApplyResources(this.xrWifeBirthPlace, "xrWifeBirthPlace");
            this.xrWifeBirthPlace.KeepTogether = true;
            this.xrWifeBirthPlace.Name = "xrWifeBirthPlace";
            this.xrWifeBirthPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrWifeBirthPlace.StylePriority.UseBorders = false;
            this.xrWifeBirthPlace.StylePriority.UsePadding = false;
            this.xrWifeBirthPlace.StylePriority.UseTextAlignment = false;
            this.xrWifeBirthPlace.WordWrap = false;
            this.xrWifeBirthPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrWifeBirthDate
            // 
            this.xrWifeBirthDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrWifeBirthDate.CanGrow = false;
            this.xrWifeBirthDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colWifeBirthDate")});
            resources.ApplyResources(this.xrWifeBirthDate, "xrWifeBirthDate");
            this.xrWifeBirthDate.KeepTogether = true;
            this.xrWifeBirthDate.Name = "xrWifeBirthDate";
            this.xrWifeBirthDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrWifeBirthDate.StylePriority.UseBorders = false;
            this.xrWifeBirthDate.StylePriority.UsePadding = false;
            this.xrWifeBirthDate.StylePriority.UseTextAlignment = false;
            this.xrWifeBirthDate.WordWrap = false;
            this.xrWifeBirthDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrWifeName
            // 
            this.xrWifeName.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrWifeName.CanGrow = false;
            this.xrWifeName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabParents.colWifeID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabParents.colWifeID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colWifeName")});
            resources.ApplyResources(this.xrWifeName, "xrWifeName");
            this.xrWifeName.KeepTogether = true;
            this.xrWifeName.Name = "xrWifeName";
            this.xrWifeName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrWifeName.StylePriority.UseBorders = false;
            this.xrWifeName.StylePriority.UsePadding = false;
            this.xrWifeName.StylePriority.UseTextAlignment = false;
            this.xrWifeName.WordWrap = false;
            this.xrWifeName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrMarriagePanel
            // 
            resources.ApplyResources(this.xrMarriagePanel, "xrMarriagePanel");
            this.xrMarriagePanel.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrMarriagePanel.CanGrow = false;
            this.xrMarriagePanel.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrMarriageDatePlace,
            this.xrLabelMarriage});
            this.xrMarriagePanel.Name = "xrMarriagePanel";
            this.xrMarriagePanel.StylePriority.UseBackColor = false;
            this.xrMarriagePanel.StylePriority.UseBorderColor = false;
            // 
            // xrMarriageDatePlace
            // 
            this.xrMarriageDatePlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrMarriageDatePlace.CanGrow = false;
            this.xrMarriageDatePlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colMarriageDatePlace")});
            resources.ApplyResources(this.xrMarriageDatePlace, "xrMarriageDatePlace");
            this.xrMarriageDatePlace.KeepTogether = true;
            this.xrMarriageDatePlace.Name = "xrMarriageDatePlace";
            this.xrMarriageDatePlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrMarriageDatePlace.StylePriority.UseBorders = false;
            this.xrMarriageDatePlace.StylePriority.UsePadding = false;
            this.xrMarriageDatePlace.StylePriority.UseTextAlignment = false;
            this.xrMarriageDatePlace.WordWrap = false;
            this.xrMarriageDatePlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrLabelMarriage
            // 
            this.xrLabelMarriage.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelMarriage.CanGrow = false;
            resources.ApplyResources(this.xrLabelMarriage, "xrLabelMarriage");
            this.xrLabelMarriage.KeepTogether = true;
            this.xrLabelMarriage.Name = "xrLabelMarriage";
            this.xrLabelMarriage.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelMarriage.StylePriority.UseBorders = false;
            this.xrLabelMarriage.StylePriority.UsePadding = false;
            this.xrLabelMarriage.StylePriority.UseTextAlignment = false;
            this.xrLabelMarriage.WordWrap = false;
            this.xrLabelMarriage.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrHusbandPanel
            // 
            resources.ApplyResources(this.xrHusbandPanel, "xrHusbandPanel");
            this.xrHusbandPanel.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrHusbandPanel.CanGrow = false;
            this.xrHusbandPanel.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelDied1,
            this.xrLabelBorn1,
            this.xrHusbandDeathPlace,
            this.xrHusbandDeathDate,
            this.xrHusbandBirthPlace,
            this.xrHusbandBirthDate,
            this.xrHusbandName});
            this.xrHusbandPanel.Name = "xrHusbandPanel";
            this.xrHusbandPanel.StylePriority.UseBackColor = false;
            this.xrHusbandPanel.StylePriority.UseBorderColor = false;
            // 
            // xrLabelDied1
            // 
            this.xrLabelDied1.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelDied1.CanGrow = false;
            resources.ApplyResources(this.xrLabelDied1, "xrLabelDied1");
            this.xrLabelDied1.KeepTogether = true;
            this.xrLabelDied1.Name = "xrLabelDied1";
            this.xrLabelDied1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelDied1.StylePriority.UseBorders = false;
            this.xrLabelDied1.StylePriority.UseFont = false;
            this.xrLabelDied1.StylePriority.UsePadding = false;
            this.xrLabelDied1.StylePriority.UseTextAlignment = false;
            this.xrLabelDied1.WordWrap = false;
            this.xrLabelDied1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrLabelBorn1
            // 
            this.xrLabelBorn1.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrLabelBorn1.CanGrow = false;
            resources.ApplyResources(this.xrLabelBorn1, "xrLabelBorn1");
            this.xrLabelBorn1.KeepTogether = true;
            this.xrLabelBorn1.Name = "xrLabelBorn1";
            this.xrLabelBorn1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabelBorn1.StylePriority.UseBorders = false;
            this.xrLabelBorn1.StylePriority.UseFont = false;
            this.xrLabelBorn1.StylePriority.UsePadding = false;
            this.xrLabelBorn1.StylePriority.UseTextAlignment = false;
            this.xrLabelBorn1.WordWrap = false;
            this.xrLabelBorn1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrHusbandDeathPlace
            // 
            this.xrHusbandDeathPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrHusbandDeathPlace.CanGrow = false;
            this.xrHusbandDeathPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colHusbandDeathPlace")});
            resources.ApplyResources(this.xrHusbandDeathPlace, "xrHusbandDeathPlace");
            this.xrHusbandDeathPlace.KeepTogether = true;
            this.xrHusbandDeathPlace.Name = "xrHusbandDeathPlace";
            this.xrHusbandDeathPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrHusbandDeathPlace.StylePriority.UseBorders = false;
            this.xrHusbandDeathPlace.StylePriority.UsePadding = false;
            this.xrHusbandDeathPlace.StylePriority.UseTextAlignment = false;
            this.xrHusbandDeathPlace.WordWrap = false;
            this.xrHusbandDeathPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrHusbandDeathDate
            // 
            this.xrHusbandDeathDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrHusbandDeathDate.CanGrow = false;
            this.xrHusbandDeathDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colHusbandDeathDate")});
            resources.ApplyResources(this.xrHusbandDeathDate, "xrHusbandDeathDate");
            this.xrHusbandDeathDate.KeepTogether = true;
            this.xrHusbandDeathDate.Name = "xrHusbandDeathDate";
            this.xrHusbandDeathDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrHusbandDeathDate.StylePriority.UseBorders = false;
            this.xrHusbandDeathDate.StylePriority.UsePadding = false;
            this.xrHusbandDeathDate.StylePriority.UseTextAlignment = false;
            this.xrHusbandDeathDate.WordWrap = false;
            this.xrHusbandDeathDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrHusbandBirthPlace
            // 
            this.xrHusbandBirthPlace.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrHusbandBirthPlace.CanGrow = false;
            this.xrHusbandBirthPlace.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colHusbandBirthPlace")});
            resources.ApplyResources(this.xrHusbandBirthPlace, "xrHusbandBirthPlace");
            this.xrHusbandBirthPlace.KeepTogether = true;
            this.xrHusbandBirthPlace.Name = "xrHusbandBirthPlace";
            this.xrHusbandBirthPlace.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrHusbandBirthPlace.StylePriority.UseBorders = false;
            this.xrHusbandBirthPlace.StylePriority.UsePadding = false;
            this.xrHusbandBirthPlace.StylePriority.UseTextAlignment = false;
            this.xrHusbandBirthPlace.WordWrap = false;
            this.xrHusbandBirthPlace.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrHusbandBirthDate
            // 
            this.xrHusbandBirthDate.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrHusbandBirthDate.CanGrow = false;
            this.xrHusbandBirthDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colHusbandBirthDate")});
            resources.ApplyResources(this.xrHusbandBirthDate, "xrHusbandBirthDate");
            this.xrHusbandBirthDate.KeepTogether = true;
            this.xrHusbandBirthDate.Name = "xrHusbandBirthDate";
            this.xrHusbandBirthDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrHusbandBirthDate.StylePriority.UseBorders = false;
            this.xrHusbandBirthDate.StylePriority.UsePadding = false;
            this.xrHusbandBirthDate.StylePriority.UseTextAlignment = false;
            this.xrHusbandBirthDate.WordWrap = false;
            this.xrHusbandBirthDate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrHusbandName
            // 
            this.xrHusbandName.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrHusbandName.CanGrow = false;
            this.xrHusbandName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabParents.colHusbandID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabParents.colHusbandID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabParents.colHusbandName")});
            resources.ApplyResources(this.xrHusbandName, "xrHusbandName");
            this.xrHusbandName.KeepTogether = true;
            this.xrHusbandName.Name = "xrHusbandName";
            this.xrHusbandName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrHusbandName.StylePriority.UseBorders = false;
            this.xrHusbandName.StylePriority.UsePadding = false;
            this.xrHusbandName.StylePriority.UseTextAlignment = false;
            this.xrHusbandName.WordWrap = false;
            this.xrHusbandName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrMotherPedigree
            // 
            resources.ApplyResources(this.xrMotherPedigree, "xrMotherPedigree");
            this.xrMotherPedigree.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrMotherPedigree.CanGrow = false;
            this.xrMotherPedigree.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrMotherPicture,
            this.xrMotherLifespan,
            this.xrMotherName});
            this.xrMotherPedigree.Name = "xrMotherPedigree";
            this.xrMotherPedigree.StylePriority.UseBackColor = false;
            this.xrMotherPedigree.StylePriority.UseBorderColor = false;
            // 
            // xrMotherPicture
            // 
            this.xrMotherPicture.BorderWidth = 1;
            this.xrMotherPicture.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colMotherID")});
            resources.ApplyResources(this.xrMotherPicture, "xrMotherPicture");
            this.xrMotherPicture.Name = "xrMotherPicture";
            this.xrMotherPicture.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrMotherPicture.StylePriority.UseBorderColor = false;
            this.xrMotherPicture.StylePriority.UseBorderWidth = false;
            this.xrMotherPicture.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBox1_BeforePrint);
            // 
            // xrMotherLifespan
            // 
            this.xrMotherLifespan.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrMotherLifespan.CanGrow = false;
            this.xrMotherLifespan.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colMotherLifespan")});
            resources.ApplyResources(this.xrMotherLifespan, "xrMotherLifespan");
            this.xrMotherLifespan.KeepTogether = true;
            this.xrMotherLifespan.Name = "xrMotherLifespan";
            this.xrMotherLifespan.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrMotherLifespan.StylePriority.UseBorders = false;
            this.xrMotherLifespan.StylePriority.UsePadding = false;
            this.xrMotherLifespan.StylePriority.UseTextAlignment = false;
            this.xrMotherLifespan.WordWrap = false;
            this.xrMotherLifespan.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrMotherName
            // 
            this.xrMotherName.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrMotherName.CanGrow = false;
            this.xrMotherName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colMotherID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colMotherID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colMotherName")});
            resources.ApplyResources(this.xrMotherName, "xrMotherName");
            this.xrMotherName.KeepTogether = true;
            this.xrMotherName.Name = "xrMotherName";
            this.xrMotherName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrMotherName.StylePriority.UseBorders = false;
            this.xrMotherName.StylePriority.UsePadding = false;
            this.xrMotherName.StylePriority.UseTextAlignment = false;
            this.xrMotherName.WordWrap = false;
            this.xrMotherName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGGMotherName3
            // 
            resources.ApplyResources(this.xrGGMotherName3, "xrGGMotherName3");
            this.xrGGMotherName3.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGGMotherName3.CanGrow = false;
            this.xrGGMotherName3.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGGMother3ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGGMother3ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGGMother3Name")});
            this.xrGGMotherName3.KeepTogether = true;
            this.xrGGMotherName3.Name = "xrGGMotherName3";
            this.xrGGMotherName3.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGGMotherName3.StylePriority.UseBackColor = false;
            this.xrGGMotherName3.StylePriority.UseBorderColor = false;
            this.xrGGMotherName3.StylePriority.UseBorders = false;
            this.xrGGMotherName3.StylePriority.UsePadding = false;
            this.xrGGMotherName3.StylePriority.UseTextAlignment = false;
            this.xrGGMotherName3.WordWrap = false;
            this.xrGGMotherName3.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGGMotherName4
            // 
            resources.ApplyResources(this.xrGGMotherName4, "xrGGMotherName4");
            this.xrGGMotherName4.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGGMotherName4.CanGrow = false;
            this.xrGGMotherName4.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGGMother4ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGGMother4ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGGMother4Name")});
            this.xrGGMotherName4.KeepTogether = true;
            this.xrGGMotherName4.Name = "xrGGMotherName4";
            this.xrGGMotherName4.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGGMotherName4.StylePriority.UseBackColor = false;
            this.xrGGMotherName4.StylePriority.UseBorderColor = false;
            this.xrGGMotherName4.StylePriority.UseBorders = false;
            this.xrGGMotherName4.StylePriority.UsePadding = false;
            this.xrGGMotherName4.StylePriority.UseTextAlignment = false;
            this.xrGGMotherName4.WordWrap = false;
            this.xrGGMotherName4.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGGFatherName4
            // 
            resources.ApplyResources(this.xrGGFatherName4, "xrGGFatherName4");
            this.xrGGFatherName4.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGGFatherName4.CanGrow = false;
            this.xrGGFatherName4.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGGFather4ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGGFather4ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGGFather4Name")});
            this.xrGGFatherName4.KeepTogether = true;
            this.xrGGFatherName4.Name = "xrGGFatherName4";
            this.xrGGFatherName4.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGGFatherName4.StylePriority.UseBackColor = false;
            this.xrGGFatherName4.StylePriority.UseBorderColor = false;
            this.xrGGFatherName4.StylePriority.UseBorders = false;
            this.xrGGFatherName4.StylePriority.UsePadding = false;
            this.xrGGFatherName4.StylePriority.UseTextAlignment = false;
            this.xrGGFatherName4.WordWrap = false;
            this.xrGGFatherName4.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGMotherPedigree2
            // 
            resources.ApplyResources(this.xrGMotherPedigree2, "xrGMotherPedigree2");
            this.xrGMotherPedigree2.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGMotherPedigree2.CanGrow = false;
            this.xrGMotherPedigree2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrGMotherPicture2,
            this.xrGMotherLifespan2,
            this.xrGMotherName2});
            this.xrGMotherPedigree2.Name = "xrGMotherPedigree2";
            this.xrGMotherPedigree2.StylePriority.UseBackColor = false;
            this.xrGMotherPedigree2.StylePriority.UseBorderColor = false;
            // 
            // xrGMotherPicture2
            // 
            this.xrGMotherPicture2.BorderWidth = 1;
            this.xrGMotherPicture2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGMother2ID")});
            resources.ApplyResources(this.xrGMotherPicture2, "xrGMotherPicture2");
            this.xrGMotherPicture2.Name = "xrGMotherPicture2";
            this.xrGMotherPicture2.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrGMotherPicture2.StylePriority.UseBorderColor = false;
            this.xrGMotherPicture2.StylePriority.UseBorderWidth = false;
            this.xrGMotherPicture2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBox1_BeforePrint);
            // 
            // xrGMotherLifespan2
            // 
            this.xrGMotherLifespan2.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrGMotherLifespan2.CanGrow = false;
            this.xrGMotherLifespan2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGMother2Lifespan")});
            resources.ApplyResources(this.xrGMotherLifespan2, "xrGMotherLifespan2");
            this.xrGMotherLifespan2.KeepTogether = true;
            this.xrGMotherLifespan2.Name = "xrGMotherLifespan2";
            this.xrGMotherLifespan2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGMotherLifespan2.StylePriority.UseBorders = false;
            this.xrGMotherLifespan2.StylePriority.UsePadding = false;
            this.xrGMotherLifespan2.StylePriority.UseTextAlignment = false;
            this.xrGMotherLifespan2.WordWrap = false;
            this.xrGMotherLifespan2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrGMotherName2
            // 
            this.xrGMotherName2.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrGMotherName2.CanGrow = false;
            this.xrGMotherName2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGMother2ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGMother2ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGMother2Name")});
            resources.ApplyResources(this.xrGMotherName2, "xrGMotherName2");
            this.xrGMotherName2.KeepTogether = true;
            this.xrGMotherName2.Name = "xrGMotherName2";
            this.xrGMotherName2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGMotherName2.StylePriority.UseBorders = false;
            this.xrGMotherName2.StylePriority.UsePadding = false;
            this.xrGMotherName2.StylePriority.UseTextAlignment = false;
            this.xrGMotherName2.WordWrap = false;
            this.xrGMotherName2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGGFatherName3
            // 
            resources.ApplyResources(this.xrGGFatherName3, "xrGGFatherName3");
            this.xrGGFatherName3.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGGFatherName3.CanGrow = false;
            this.xrGGFatherName3.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGGFather3ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGGFather3ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGGFather3Name")});
            this.xrGGFatherName3.KeepTogether = true;
            this.xrGGFatherName3.Name = "xrGGFatherName3";
            this.xrGGFatherName3.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGGFatherName3.StylePriority.UseBackColor = false;
            this.xrGGFatherName3.StylePriority.UseBorderColor = false;
            this.xrGGFatherName3.StylePriority.UseBorders = false;
            this.xrGGFatherName3.StylePriority.UsePadding = false;
            this.xrGGFatherName3.StylePriority.UseTextAlignment = false;
            this.xrGGFatherName3.WordWrap = false;
            this.xrGGFatherName3.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGFatherPedigree2
            // 
            resources.ApplyResources(this.xrGFatherPedigree2, "xrGFatherPedigree2");
            this.xrGFatherPedigree2.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGFatherPedigree2.CanGrow = false;
            this.xrGFatherPedigree2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrGFatherPicture2,
            this.xrGFatherLifespan2,
            this.xrGFatherName2});
            this.xrGFatherPedigree2.Name = "xrGFatherPedigree2";
            this.xrGFatherPedigree2.StylePriority.UseBackColor = false;
            this.xrGFatherPedigree2.StylePriority.UseBorderColor = false;
            // 
            // xrGFatherPicture2
            // 
            this.xrGFatherPicture2.BorderWidth = 1;
            this.xrGFatherPicture2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGFather2ID")});
            resources.ApplyResources(this.xrGFatherPicture2, "xrGFatherPicture2");
            this.xrGFatherPicture2.Name = "xrGFatherPicture2";
            this.xrGFatherPicture2.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrGFatherPicture2.StylePriority.UseBorderColor = false;
            this.xrGFatherPicture2.StylePriority.UseBorderWidth = false;
            this.xrGFatherPicture2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBox1_BeforePrint);
            // 
            // xrGFatherLifespan2
            // 
            this.xrGFatherLifespan2.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrGFatherLifespan2.CanGrow = false;
            this.xrGFatherLifespan2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGFather2Lifespan")});
            resources.ApplyResources(this.xrGFatherLifespan2, "xrGFatherLifespan2");
            this.xrGFatherLifespan2.KeepTogether = true;
            this.xrGFatherLifespan2.Name = "xrGFatherLifespan2";
            this.xrGFatherLifespan2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGFatherLifespan2.StylePriority.UseBorders = false;
            this.xrGFatherLifespan2.StylePriority.UsePadding = false;
            this.xrGFatherLifespan2.StylePriority.UseTextAlignment = false;
            this.xrGFatherLifespan2.WordWrap = false;
            this.xrGFatherLifespan2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrGFatherName2
            // 
            this.xrGFatherName2.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrGFatherName2.CanGrow = false;
            this.xrGFatherName2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGFather2ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGFather2ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGFather2Name")});
            resources.ApplyResources(this.xrGFatherName2, "xrGFatherName2");
            this.xrGFatherName2.KeepTogether = true;
            this.xrGFatherName2.Name = "xrGFatherName2";
            this.xrGFatherName2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGFatherName2.StylePriority.UseBorders = false;
            this.xrGFatherName2.StylePriority.UsePadding = false;
            this.xrGFatherName2.StylePriority.UseTextAlignment = false;
            this.xrGFatherName2.WordWrap = false;
            this.xrGFatherName2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrPersonPedigree
            // 
            resources.ApplyResources(this.xrPersonPedigree, "xrPersonPedigree");
            this.xrPersonPedigree.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrPersonPedigree.CanGrow = false;
            this.xrPersonPedigree.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPersonPicture,
            this.xrPersonLifespan,
            this.xrPersonName});
            this.xrPersonPedigree.Name = "xrPersonPedigree";
            this.xrPersonPedigree.StylePriority.UseBackColor = false;
            this.xrPersonPedigree.StylePriority.UseBorderColor = false;
            // 
            // xrPersonPicture
            // 
            this.xrPersonPicture.BorderWidth = 1;
            this.xrPersonPicture.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colPersonID")});
            resources.ApplyResources(this.xrPersonPicture, "xrPersonPicture");
            this.xrPersonPicture.Name = "xrPersonPicture";
            this.xrPersonPicture.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPersonPicture.StylePriority.UseBorderColor = false;
            this.xrPersonPicture.StylePriority.UseBorderWidth = false;
            this.xrPersonPicture.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBox1_BeforePrint);
            // 
            // xrPersonLifespan
            // 
            this.xrPersonLifespan.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonLifespan.CanGrow = false;
            this.xrPersonLifespan.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colPersonLifespan")});
            resources.ApplyResources(this.xrPersonLifespan, "xrPersonLifespan");
            this.xrPersonLifespan.KeepTogether = true;
            this.xrPersonLifespan.Name = "xrPersonLifespan";
            this.xrPersonLifespan.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrPersonLifespan.StylePriority.UseBorders = false;
            this.xrPersonLifespan.StylePriority.UsePadding = false;
            this.xrPersonLifespan.StylePriority.UseTextAlignment = false;
            this.xrPersonLifespan.WordWrap = false;
            this.xrPersonLifespan.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrPersonName
            // 
            this.xrPersonName.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrPersonName.CanGrow = false;
            this.xrPersonName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colPersonID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colPersonID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colPersonName")});
            resources.ApplyResources(this.xrPersonName, "xrPersonName");
            this.xrPersonName.KeepTogether = true;
            this.xrPersonName.Name = "xrPersonName";
            this.xrPersonName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrPersonName.StylePriority.UseBorders = false;
            this.xrPersonName.StylePriority.UsePadding = false;
            this.xrPersonName.StylePriority.UseTextAlignment = false;
            this.xrPersonName.WordWrap = false;
            this.xrPersonName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGGMotherName2
            // 
            resources.ApplyResources(this.xrGGMotherName2, "xrGGMotherName2");
            this.xrGGMotherName2.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGGMotherName2.CanGrow = false;
            this.xrGGMotherName2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGGMother2ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGGMother2ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGGMother2Name")});
            this.xrGGMotherName2.KeepTogether = true;
            this.xrGGMotherName2.Name = "xrGGMotherName2";
            this.xrGGMotherName2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGGMotherName2.StylePriority.UseBackColor = false;
            this.xrGGMotherName2.StylePriority.UseBorderColor = false;
            this.xrGGMotherName2.StylePriority.UseBorders = false;
            this.xrGGMotherName2.StylePriority.UsePadding = false;
            this.xrGGMotherName2.StylePriority.UseTextAlignment = false;
            this.xrGGMotherName2.WordWrap = false;
            this.xrGGMotherName2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGGFatherName2
            // 
            resources.ApplyResources(this.xrGGFatherName2, "xrGGFatherName2");
            this.xrGGFatherName2.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGGFatherName2.CanGrow = false;
            this.xrGGFatherName2.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGGFather2ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGGFather2ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGGFather2Name")});
            this.xrGGFatherName2.KeepTogether = true;
            this.xrGGFatherName2.Name = "xrGGFatherName2";
            this.xrGGFatherName2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGGFatherName2.StylePriority.UseBackColor = false;
            this.xrGGFatherName2.StylePriority.UseBorderColor = false;
            this.xrGGFatherName2.StylePriority.UseBorders = false;
            this.xrGGFatherName2.StylePriority.UsePadding = false;
            this.xrGGFatherName2.StylePriority.UseTextAlignment = false;
            this.xrGGFatherName2.WordWrap = false;
            this.xrGGFatherName2.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGMotherPedigree1
            // 
            resources.ApplyResources(this.xrGMotherPedigree1, "xrGMotherPedigree1");
            this.xrGMotherPedigree1.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGMotherPedigree1.CanGrow = false;
            this.xrGMotherPedigree1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrGMotherPicture1,
            this.xrGMotherLifespan1,
            this.xrGMotherName1});
            this.xrGMotherPedigree1.Name = "xrGMotherPedigree1";
            this.xrGMotherPedigree1.StylePriority.UseBackColor = false;
            this.xrGMotherPedigree1.StylePriority.UseBorderColor = false;
            // 
            // xrGMotherPicture1
            // 
            this.xrGMotherPicture1.BorderWidth = 1;
            this.xrGMotherPicture1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGMother1ID")});
            resources.ApplyResources(this.xrGMotherPicture1, "xrGMotherPicture1");
            this.xrGMotherPicture1.Name = "xrGMotherPicture1";
            this.xrGMotherPicture1.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrGMotherPicture1.StylePriority.UseBorderColor = false;
            this.xrGMotherPicture1.StylePriority.UseBorderWidth = false;
            this.xrGMotherPicture1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBox1_BeforePrint);
            // 
            // xrGMotherLifespan1
            // 
            this.xrGMotherLifespan1.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrGMotherLifespan1.CanGrow = false;
            this.xrGMotherLifespan1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGMother1Lifespan")});
            resources.ApplyResources(this.xrGMotherLifespan1, "xrGMotherLifespan1");
            this.xrGMotherLifespan1.KeepTogether = true;
            this.xrGMotherLifespan1.Name = "xrGMotherLifespan1";
            this.xrGMotherLifespan1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGMotherLifespan1.StylePriority.UseBorders = false;
            this.xrGMotherLifespan1.StylePriority.UsePadding = false;
            this.xrGMotherLifespan1.StylePriority.UseTextAlignment = false;
            this.xrGMotherLifespan1.WordWrap = false;
            this.xrGMotherLifespan1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrGMotherName1
            // 
            this.xrGMotherName1.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrGMotherName1.CanGrow = false;
            this.xrGMotherName1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGMother1ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGMother1ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGMother1Name")});
            resources.ApplyResources(this.xrGMotherName1, "xrGMotherName1");
            this.xrGMotherName1.KeepTogether = true;
            this.xrGMotherName1.Name = "xrGMotherName1";
            this.xrGMotherName1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGMotherName1.StylePriority.UseBorders = false;
            this.xrGMotherName1.StylePriority.UsePadding = false;
            this.xrGMotherName1.StylePriority.UseTextAlignment = false;
            this.xrGMotherName1.WordWrap = false;
            this.xrGMotherName1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrFatherPedigree
            // 
            resources.ApplyResources(this.xrFatherPedigree, "xrFatherPedigree");
            this.xrFatherPedigree.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrFatherPedigree.CanGrow = false;
            this.xrFatherPedigree.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrFatherPicture,
            this.xrFatherLifespan,
            this.xrFatherName});
            this.xrFatherPedigree.Name = "xrFatherPedigree";
            this.xrFatherPedigree.StylePriority.UseBackColor = false;
            this.xrFatherPedigree.StylePriority.UseBorderColor = false;
            // 
            // xrFatherPicture
            // 
            this.xrFatherPicture.BorderWidth = 1;
            this.xrFatherPicture.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colFatherID")});
            resources.ApplyResources(this.xrFatherPicture, "xrFatherPicture");
            this.xrFatherPicture.Name = "xrFatherPicture";
            this.xrFatherPicture.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrFatherPicture.StylePriority.UseBorderColor = false;
            this.xrFatherPicture.StylePriority.UseBorderWidth = false;
            this.xrFatherPicture.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBox1_BeforePrint);
            // 
            // xrFatherLifespan
            // 
            this.xrFatherLifespan.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrFatherLifespan.CanGrow = false;
            this.xrFatherLifespan.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colFatherLifespan")});
            resources.ApplyResources(this.xrFatherLifespan, "xrFatherLifespan");
            this.xrFatherLifespan.KeepTogether = true;
            this.xrFatherLifespan.Name = "xrFatherLifespan";
            this.xrFatherLifespan.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrFatherLifespan.StylePriority.UseBorders = false;
            this.xrFatherLifespan.StylePriority.UsePadding = false;
            this.xrFatherLifespan.StylePriority.UseTextAlignment = false;
            this.xrFatherLifespan.WordWrap = false;
            this.xrFatherLifespan.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrFatherName
            // 
            this.xrFatherName.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrFatherName.CanGrow = false;
            this.xrFatherName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colFatherID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colFatherID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colFatherName")});
            resources.ApplyResources(this.xrFatherName, "xrFatherName");
            this.xrFatherName.KeepTogether = true;
            this.xrFatherName.Name = "xrFatherName";
            this.xrFatherName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrFatherName.StylePriority.UseBorders = false;
            this.xrFatherName.StylePriority.UsePadding = false;
            this.xrFatherName.StylePriority.UseTextAlignment = false;
            this.xrFatherName.WordWrap = false;
            this.xrFatherName.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGGMotherName1
            // 
            resources.ApplyResources(this.xrGGMotherName1, "xrGGMotherName1");
            this.xrGGMotherName1.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGGMotherName1.CanGrow = false;
            this.xrGGMotherName1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGGMother1ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGGMother1ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGGMother1Name")});
            this.xrGGMotherName1.KeepTogether = true;
            this.xrGGMotherName1.Name = "xrGGMotherName1";
            this.xrGGMotherName1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGGMotherName1.StylePriority.UseBackColor = false;
            this.xrGGMotherName1.StylePriority.UseBorderColor = false;
            this.xrGGMotherName1.StylePriority.UseBorders = false;
            this.xrGGMotherName1.StylePriority.UsePadding = false;
            this.xrGGMotherName1.StylePriority.UseTextAlignment = false;
            this.xrGGMotherName1.WordWrap = false;
            this.xrGGMotherName1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGFatherPedigree1
            // 
            resources.ApplyResources(this.xrGFatherPedigree1, "xrGFatherPedigree1");
            this.xrGFatherPedigree1.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGFatherPedigree1.CanGrow = false;
            this.xrGFatherPedigree1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrGFatherPicture1,
            this.xrGFatherLifespan1,
            this.xrGFatherName1});
            this.xrGFatherPedigree1.Name = "xrGFatherPedigree1";
            this.xrGFatherPedigree1.StylePriority.UseBackColor = false;
            this.xrGFatherPedigree1.StylePriority.UseBorderColor = false;
            // 
            // xrGFatherPicture1
            // 
            this.xrGFatherPicture1.BorderWidth = 1;
            this.xrGFatherPicture1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGFather1ID")});
            resources.ApplyResources(this.xrGFatherPicture1, "xrGFatherPicture1");
            this.xrGFatherPicture1.Name = "xrGFatherPicture1";
            this.xrGFatherPicture1.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrGFatherPicture1.StylePriority.UseBorderColor = false;
            this.xrGFatherPicture1.StylePriority.UseBorderWidth = false;
            this.xrGFatherPicture1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictureBox1_BeforePrint);
            // 
            // xrGFatherLifespan1
            // 
            this.xrGFatherLifespan1.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrGFatherLifespan1.CanGrow = false;
            this.xrGFatherLifespan1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGFather1Lifespan")});
            resources.ApplyResources(this.xrGFatherLifespan1, "xrGFatherLifespan1");
            this.xrGFatherLifespan1.KeepTogether = true;
            this.xrGFatherLifespan1.Name = "xrGFatherLifespan1";
            this.xrGFatherLifespan1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGFatherLifespan1.StylePriority.UseBorders = false;
            this.xrGFatherLifespan1.StylePriority.UsePadding = false;
            this.xrGFatherLifespan1.StylePriority.UseTextAlignment = false;
            this.xrGFatherLifespan1.WordWrap = false;
            this.xrGFatherLifespan1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrLabel_BeforePrint);
            // 
            // xrGFatherName1
            // 
            this.xrGFatherName1.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrGFatherName1.CanGrow = false;
            this.xrGFatherName1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGFather1ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGFather1ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGFather1Name")});
            resources.ApplyResources(this.xrGFatherName1, "xrGFatherName1");
            this.xrGFatherName1.KeepTogether = true;
            this.xrGFatherName1.Name = "xrGFatherName1";
            this.xrGFatherName1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGFatherName1.StylePriority.UseBorders = false;
            this.xrGFatherName1.StylePriority.UsePadding = false;
            this.xrGFatherName1.StylePriority.UseTextAlignment = false;
            this.xrGFatherName1.WordWrap = false;
            this.xrGFatherName1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrGGFatherName1
            // 
            resources.ApplyResources(this.xrGGFatherName1, "xrGGFatherName1");
            this.xrGGFatherName1.Borders = (DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom));
            this.xrGGFatherName1.CanGrow = false;
            this.xrGGFatherName1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPedigree.colGGFather1ID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabPedigree.colGGFather1ID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPedigree.colGGFather1Name")});
            this.xrGGFatherName1.KeepTogether = true;
            this.xrGGFatherName1.Name = "xrGGFatherName1";
            this.xrGGFatherName1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrGGFatherName1.StylePriority.UseBackColor = false;
            this.xrGGFatherName1.StylePriority.UseBorderColor = false;
            this.xrGGFatherName1.StylePriority.UseBorders = false;
            this.xrGGFatherName1.StylePriority.UsePadding = false;
            this.xrGGFatherName1.StylePriority.UseTextAlignment = false;
            this.xrGGFatherName1.WordWrap = false;
            this.xrGGFatherName1.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrName_BeforePrint);
            // 
            // xrJoin6
            // 
            resources.ApplyResources(this.xrJoin6, "xrJoin6");
            this.xrJoin6.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrJoin6.CanGrow = false;
            this.xrJoin6.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel9,
            this.xrLabel13});
            this.xrJoin6.Name = "xrJoin6";
            this.xrJoin6.StylePriority.UseBackColor = false;
            this.xrJoin6.StylePriority.UseBorders = false;
            // 
            // xrLabel9
            // 
            resources.ApplyResources(this.xrLabel9, "xrLabel9");
            this.xrLabel9.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrLabel9.CanGrow = false;
            this.xrLabel9.KeepTogether = true;
            this.xrLabel9.Name = "xrLabel9";
            this.xrLabel9.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabel9.StylePriority.UseBorderColor = false;
            this.xrLabel9.StylePriority.UseBorders = false;
            this.xrLabel9.StylePriority.UsePadding = false;
            this.xrLabel9.StylePriority.UseTextAlignment = false;
            this.xrLabel9.WordWrap = false;
            // 
            // xrLabel13
            // 
            resources.ApplyResources(this.xrLabel13, "xrLabel13");
            this.xrLabel13.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabel13.CanGrow = false;
            this.xrLabel13.KeepTogether = true;
            this.xrLabel13.Name = "xrLabel13";
            this.xrLabel13.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabel13.StylePriority.UseBorderColor = false;
            this.xrLabel13.StylePriority.UseBorders = false;
            this.xrLabel13.StylePriority.UsePadding = false;
            this.xrLabel13.StylePriority.UseTextAlignment = false;
            this.xrLabel13.WordWrap = false;
            // 
            // xrJoin5
            // 
            resources.ApplyResources(this.xrJoin5, "xrJoin5");
            this.xrJoin5.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrJoin5.CanGrow = false;
            this.xrJoin5.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel7,
            this.xrLabel8});
            this.xrJoin5.Name = "xrJoin5";
            this.xrJoin5.StylePriority.UseBackColor = false;
            this.xrJoin5.StylePriority.UseBorders = false;
            // 
            // xrLabel7
            // 
            resources.ApplyResources(this.xrLabel7, "xrLabel7");
            this.xrLabel7.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrLabel7.CanGrow = false;
            this.xrLabel7.KeepTogether = true;
            this.xrLabel7.Name = "xrLabel7";
            this.xrLabel7.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabel7.StylePriority.UseBorderColor = false;
            this.xrLabel7.StylePriority.UseBorders = false;
            this.xrLabel7.StylePriority.UsePadding = false;
            this.xrLabel7.StylePriority.UseTextAlignment = false;
            this.xrLabel7.WordWrap = false;
            // 
            // xrLabel8
            // 
            resources.ApplyResources(this.xrLabel8, "xrLabel8");
            this.xrLabel8.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabel8.CanGrow = false;
            this.xrLabel8.KeepTogether = true;
            this.xrLabel8.Name = "xrLabel8";
            this.xrLabel8.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabel8.StylePriority.UseBorderColor = false;
            this.xrLabel8.StylePriority.UseBorders = false;
            this.xrLabel8.StylePriority.UsePadding = false;
            this.xrLabel8.StylePriority.UseTextAlignment = false;
            this.xrLabel8.WordWrap = false;
            // 
            // xrJoin4
            // 
            resources.ApplyResources(this.xrJoin4, "xrJoin4");
            this.xrJoin4.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrJoin4.CanGrow = false;
            this.xrJoin4.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabel11,
            this.xrLabel12});
            this.xrJoin4.Name = "xrJoin4";
            this.xrJoin4.StylePriority.UseBackColor = false;
            this.xrJoin4.StylePriority.UseBorders = false;
            // 
            // xrLabel11
            // 
            resources.ApplyResources(this.xrLabel11, "xrLabel11");
            this.xrLabel11.Borders = DevExpress.XtraPrinting.BorderSide.Left;
            this.xrLabel11.CanGrow = false;
            this.xrLabel11.KeepTogether = true;
            this.xrLabel11.Name = "xrLabel11";
            this.xrLabel11.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabel11.StylePriority.UseBorderColor = false;
            this.xrLabel11.StylePriority.UseBorders = false;
            this.xrLabel11.StylePriority.UsePadding = false;
            this.xrLabel11.StylePriority.UseTextAlignment = false;
            this.xrLabel11.WordWrap = false;
            // 
            // xrLabel12
            // 
            resources.ApplyResources(this.xrLabel12, "xrLabel12");
            this.xrLabel12.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrLabel12.CanGrow = false;
            this.xrLabel12.KeepTogether = true;
            this.xrLabel12.Name = "xrLabel12";
            this.xrLabel12.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrLabel12.StylePriority.UseBorderColor = false;
            this.xrLabel12.StylePriority.UseBorders = false;
            this.xrLabel12.StylePriority.UsePadding = false;
            this.xrLabel12.StylePriority.UseTextAlignment = false;
            this.xrLabel12.WordWrap = false;
            // 
            // xrJoin1a
            // 
            resources.ApplyResources(this.xrJoin1a, "xrJoin1a");
            this.xrJoin1a.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Top)));
            this.xrJoin1a.CanGrow = false;
            this.xrJoin1a.KeepTogether = true;
            this.xrJoin1a.Name = "xrJoin1a";
            this.xrJoin1a.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrJoin1a.StylePriority.UseBackColor = false;
            this.xrJoin1a.StylePriority.UseBorderColor = false;
            this.xrJoin1a.StylePriority.UseBorders = false;
            this.xrJoin1a.StylePriority.UsePadding = false;
            this.xrJoin1a.StylePriority.UseTextAlignment = false;
            this.xrJoin1a.WordWrap = false;
            // 
            // xrJoin3b
            // 
            resources.ApplyResources(this.xrJoin3b, "xrJoin3b");
            this.xrJoin3b.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrJoin3b.CanGrow = false;
            this.xrJoin3b.KeepTogether = true;
            this.xrJoin3b.Name = "xrJoin3b";
            this.xrJoin3b.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrJoin3b.StylePriority.UseBackColor = false;
            this.xrJoin3b.StylePriority.UseBorderColor = false;
            this.xrJoin3b.StylePriority.UseBorders = false;
            this.xrJoin3b.StylePriority.UsePadding = false;
            this.xrJoin3b.StylePriority.UseTextAlignment = false;
            this.xrJoin3b.WordWrap = false;
            // 
            // xrJoin2a
            // 
            resources.ApplyResources(this.xrJoin2a, "xrJoin2a");
            this.xrJoin2a.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Top)));
            this.xrJoin2a.CanGrow = false;
            this.xrJoin2a.KeepTogether = true;
            this.xrJoin2a.Name = "xrJoin2a";
            this.xrJoin2a.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrJoin2a.StylePriority.UseBackColor = false;
            this.xrJoin2a.StylePriority.UseBorderColor = false;
            this.xrJoin2a.StylePriority.UseBorders = false;
            this.xrJoin2a.StylePriority.UsePadding = false;
            this.xrJoin2a.StylePriority.UseTextAlignment = false;
            this.xrJoin2a.WordWrap = false;
            // 
            // xrChildName
            // 
            resources.ApplyResources(this.xrChildName, "xrChildName");
            this.xrChildName.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrChildName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabChild.colChildID"),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabChild.colChildID"),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabChild.colChildName")});
            this.xrChildName.KeepTogether = true;
            this.xrChildName.Multiline = true;
            this.xrChildName.Name = "xrChildName";
            this.xrChildName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrChildName.StylePriority.UseBackColor = false;
            this.xrChildName.StylePriority.UseBorderColor = false;
            this.xrChildName.StylePriority.UseBorders = false;
            this.xrChildName.StylePriority.UseFont = false;
            this.xrChildName.StylePriority.UsePadding = false;
            this.xrChildName.StylePriority.UseTextAlignment = false;
            // 
            // xrChildSex
            // 
            resources.ApplyResources(this.xrChildSex, "xrChildSex");
            this.xrChildSex.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrChildSex.CanGrow = false;
            this.xrChildSex.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabChild.colChildSex")});
            this.xrChildSex.KeepTogether = true;
            this.xrChildSex.Name = "xrChildSex";
            this.xrChildSex.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrChildSex.StylePriority.UseBackColor = false;
            this.xrChildSex.StylePriority.UseBorderColor = false;
            this.xrChildSex.StylePriority.UseBorders = false;
            this.xrChildSex.StylePriority.UseFont = false;
            this.xrChildSex.StylePriority.UsePadding = false;
            this.xrChildSex.StylePriority.UseTextAlignment = false;
            this.xrChildSex.WordWrap = false;
            // 
            // xrChildBirth
            // 
            resources.ApplyResources(this.xrChildBirth, "xrChildBirth");
            this.xrChildBirth.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrChildBirth.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabChild.colChildBirth")});
            this.xrChildBirth.KeepTogether = true;
            this.xrChildBirth.Multiline = true;
            this.xrChildBirth.Name = "xrChildBirth";
            this.xrChildBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrChildBirth.StylePriority.UseBackColor = false;
            this.xrChildBirth.StylePriority.UseBorderColor = false;
            this.xrChildBirth.StylePriority.UseBorders = false;
            this.xrChildBirth.StylePriority.UseFont = false;
            this.xrChildBirth.StylePriority.UsePadding = false;
            this.xrChildBirth.StylePriority.UseTextAlignment = false;
            // 
            // xrChildDeath
            // 
            resources.ApplyResources(this.xrChildDeath, "xrChildDeath");
            this.xrChildDeath.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrChildDeath.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabChild.colChildDeath")});
            this.xrChildDeath.KeepTogether = true;
            this.xrChildDeath.Multiline = true;
            this.xrChildDeath.Name = "xrChildDeath";
            this.xrChildDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrChildDeath.StylePriority.UseBackColor = false;
            this.xrChildDeath.StylePriority.UseBorderColor = false;
            this.xrChildDeath.StylePriority.UseBorders = false;
            this.xrChildDeath.StylePriority.UseFont = false;
            this.xrChildDeath.StylePriority.UsePadding = false;
            this.xrChildDeath.StylePriority.UseTextAlignment = false;
            // 
            // xrChildBlend
            // 
            resources.ApplyResources(this.xrChildBlend, "xrChildBlend");
            this.xrChildBlend.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.xrChildBlend.BorderWidth = 1;
            this.xrChildBlend.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabChild.colChildBlend")});
            this.xrChildBlend.Name = "xrChildBlend";
            this.xrChildBlend.Sizing = DevExpress.XtraPrinting.ImageSizeMode.AutoSize;
            this.xrChildBlend.StylePriority.UseBackColor = false;
            this.xrChildBlend.StylePriority.UseBorderColor = false;
            this.xrChildBlend.StylePriority.UseBorders = false;
            this.xrChildBlend.StylePriority.UseBorderWidth = false;
            this.xrChildBlend.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrChildBlend_BeforePrint);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail1});
            this.DetailReport.DataMember = "tabPedigree";
            this.DetailReport.DataSource = this.dataSet;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // Detail1
            // 
            this.Detail1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrJoin3a,
            this.xrJoin2b,
            this.xrJoin1b,
            this.xrGGFatherName1,
            this.xrJoin7,
            this.xrMotherPedigree,
            this.xrGGMotherName3,
            this.xrGGMotherName4,
            this.xrGGFatherName4,
            this.xrGMotherPedigree2,
            this.xrGGFatherName3,
            this.xrGFatherPedigree2,
            this.xrPersonPedigree,
            this.xrGGMotherName2,
            this.xrGGFatherName2,
            this.xrGMotherPedigree1,
            this.xrFatherPedigree,
            this.xrGGMotherName1,
            this.xrGFatherPedigree1,
            this.xrJoin6,
            this.xrJoin5,
            this.xrJoin4,
            this.xrJoin3b,
            this.xrJoin2a,
            this.xrJoin1a});
            resources.ApplyResources(this.Detail1, "Detail1");
            this.Detail1.Name = "Detail1";
            // 
            // xrJoin3a
            // 
            resources.ApplyResources(this.xrJoin3a, "xrJoin3a");
            this.xrJoin3a.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Top)));
            this.xrJoin3a.CanGrow = false;
            this.xrJoin3a.KeepTogether = true;
            this.xrJoin3a.Name = "xrJoin3a";
            this.xrJoin3a.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrJoin3a.StylePriority.UseBackColor = false;
            this.xrJoin3a.StylePriority.UseBorderColor = false;
            this.xrJoin3a.StylePriority.UseBorders = false;
            this.xrJoin3a.StylePriority.UsePadding = false;
            this.xrJoin3a.StylePriority.UseTextAlignment = false;
            this.xrJoin3a.WordWrap = false;
            // 
            // xrJoin2b
            // 
            resources.ApplyResources(this.xrJoin2b, "xrJoin2b");
            this.xrJoin2b.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrJoin2b.CanGrow = false;
            this.xrJoin2b.KeepTogether = true;
            this.xrJoin2b.Name = "xrJoin2b";
            this.xrJoin2b.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrJoin2b.StylePriority.UseBackColor = false;
            this.xrJoin2b.StylePriority.UseBorderColor = false;
            this.xrJoin2b.StylePriority.UseBorders = false;
            this.xrJoin2b.StylePriority.UsePadding = false;
            this.xrJoin2b.StylePriority.UseTextAlignment = false;
            this.xrJoin2b.WordWrap = false;
            // 
            // xrJoin1b
            // 
            resources.ApplyResources(this.xrJoin1b, "xrJoin1b");
            this.xrJoin1b.Borders = ((DevExpress.XtraPrinting.BorderSide)((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrJoin1b.CanGrow = false;
            this.xrJoin1b.KeepTogether = true;
            this.xrJoin1b.Name = "xrJoin1b";
            this.xrJoin1b.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 0, 0, 0, 100F);
            this.xrJoin1b.StylePriority.UseBackColor = false;
            this.xrJoin1b.StylePriority.UseBorderColor = false;
            this.xrJoin1b.StylePriority.UseBorders = false;
            this.xrJoin1b.StylePriority.UsePadding = false;
            this.xrJoin1b.StylePriority.UseTextAlignment = false;
            this.xrJoin1b.WordWrap = false;
            // 
            // DetailReport1
            // 
            this.DetailReport1.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2});
            this.DetailReport1.DataMember = "tabParents";
            this.DetailReport1.DataSource = this.dataSet;
            this.DetailReport1.Level = 1;
            this.DetailReport1.Name = "DetailReport1";
            // 
            // Detail2
            // 
            this.Detail2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrHusbandPanel,
            this.xrMarriagePanel,
            this.xrWifePanel});
            resources.ApplyResources(this.Detail2, "Detail2");
            this.Detail2.Name = "Detail2";
            // 
            // DetailReport2
            // 
            this.DetailReport2.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail3,
            this.GroupHeader2});
            this.DetailReport2.DataMember = "tabChild";
            this.DetailReport2.DataSource = this.dataSet;
            this.DetailReport2.Level = 2;
            this.DetailReport2.Name = "DetailReport2";
            // 
            // Detail3
            // 
            this.Detail3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine1,
            this.xrChildBlend,
            this.xrChildBirth,
            this.xrChildDeath,
            this.xrChildName,
            this.xrChildSex});
            resources.ApplyResources(this.Detail3, "Detail3");
            this.Detail3.Name = "Detail3";
            // 
            // xrLine1
            // 
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.BorderWidth = 3;
            this.xrLine1.Name = "xrLine1";
            this.xrLine1.StylePriority.UseBorderColor = false;
            this.xrLine1.StylePriority.UseForeColor = false;
            // 
            // GroupHeader2
            // 
            this.GroupHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelBirth,
            this.xrLabelSex,
            this.xrLabelChildren,
            this.xrLabelDeath});
            resources.ApplyResources(this.GroupHeader2, "GroupHeader2");
            this.GroupHeader2.Name = "GroupHeader2";
            this.GroupHeader2.RepeatEveryPage = true;
            // 
            // FamilyViewReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.topMarginBand1,
            this.bottomMarginBand1,
            this.DetailReport,
            this.DetailReport1,
            this.DetailReport2});
            resources.ApplyResources(this, "$this");
            this.Version = "10.1";
            this.Controls.SetChildIndex(this.DetailReport2, 0);
            this.Controls.SetChildIndex(this.DetailReport1, 0);
            this.Controls.SetChildIndex(this.DetailReport, 0);
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion        
    }
}
