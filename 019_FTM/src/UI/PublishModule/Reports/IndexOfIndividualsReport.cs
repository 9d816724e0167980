/*
 * Builds a printable index of people in one of five list types: plain index, index with IDs,
 * anniversaries, birthdays or contacts. InitializeFromOptions copies the list type and the divider
 * flag from the options object. SetupReportSpecificSections then reads those fields to set up the
 * designer-built controls: it stretches the lines to the page, drops the divider, shows the right
 * columns, lays them out by percentage, applies text options and registers the two name columns as
 * clickable. Rows come from whatever object is passed to ReportDataSource, matched by field name
 * through the bindings made in InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
    /// DevExpress report used to generate the Index of Individuals report
    /// </summary>
    public class IndexOfIndividualsReport : BaseReport
    {
        #region Private fields

        /// <summary>
        /// Options cast in InitializeFromOptions and null until then; only the Birthday visibility
        /// and layout code reads it, for LivingOnly.
        /// </summary>
        private IndexOfIndividualsReportOptions iiro;      // Report options

        /// <summary>
        /// Controls whether the dotted divider stays in each detail row; set from the options or
        /// through ShowDivider.
        /// </summary>
        private bool showDivider;
        /// <summary>
        /// Selects which column pairs SetControlVisibility shows and which layout method
        /// SetControlLayout runs.
        /// </summary>
        private IndexListType listType;

        #endregion

        #region Designer fields

        private IContainer components;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        /// <summary>
        /// Each header label in PageHeader pairs with a "Data" label in Detail that is bound to a
        /// row field. The layout methods give both members of a pair the same Left and Width so
        /// each value sits under its heading.
        /// </summary>
        private XRLabel xrLabelDeath;
        private XRLabel xrLabelMarriage;
        private XRLabel xrLabelBirth;
        private XRLabel xrLabelName;
        private XRLine xrLineHeader;
        private XRLine xrLineTitle;
        private XRLabel xrLabelNameData;
        private XRLine xrLineDivider;
        private XRLabel xrLabelDeathData;
        private XRLabel xrLabelMarriageData;
        private XRLabel xrLabelBirthData;
        private XRLabel xrLabelSpouseName;
        private XRLabel xrLabelSpouseNameData;
        private XRLabel xrLabelRelId;
        private XRLabel xrLabelPerId;
        private XRLabel xrLabelRelIdData;
        private XRLabel xrLabelPerIdData;
        private XRLabel xrLabelBirthday;
        private XRLabel xrLabelBirthdayData;
        private XRLabel xrLabelAnniv;
        private XRLabel xrLabelAnnivData;
        private XRLabel xrLabelAge;
        private XRLabel xrLabelAgeData;
        private XRLabel xrLabelPhone;
        private XRLabel xrLabelEmail;
        private XRLabel xrLabelAddress;
        private XRLabel xrLabelPhoneData;
        private XRLabel xrLabelEmailData;
        private XRLabel xrLabelAddressData;
        private XRLabel xrLabelLifespan;
        private XRLabel xrLabelLifespanData;

        #endregion

        /// <summary>
        /// Controls get their initial geometry from resources here; the column widths are
        /// recalculated later in SetupReportSpecificSections from the inherited width.
        /// </summary>
        public IndexOfIndividualsReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set up report-specific sections.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            // width is the inherited page content width, so all three lines span the printable
            // area.
            xrLineTitle.Width = width;
            xrLineHeader.Width = width;
            xrLineDivider.Width = width;
            xrLineDivider.Visible = showDivider;

            if (!showDivider)
            {
                xrLineDivider.Visible = false;

                // Hiding the line alone would still leave its vertical space in every row.
                // Removing it and shrinking the band by its height closes that gap.
                this.Detail.Controls.Remove(xrLineDivider);

                this.Detail.Height -= xrLineDivider.Height;
            }

            SetControlVisibility();

            SetControlLayout();

            SetControlColors();

            // These two labels bind Tag and Bookmark to the person's and spouse's IDs, and they
            // are the only labels registered as clickable.
            RegisterClickableReportItem(xrLabelNameData);
            RegisterClickableReportItem(xrLabelSpouseNameData);

            return;
        }

        /// <summary>
        /// Header and data label of each column are set together, so a pair is always shown or
        /// hidden as one. Index shows Name, Birth, Marriage, Death and Spouse. IndexWithIDs shows
        /// PerId, Name, Lifespan, RelId and Spouse. Anniversary shows Name, Marriage, Spouse and
        /// Anniv. Contacts shows Name, Address, Email and Phone. Birthday shows Name, Birth and
        /// Birthday, plus Death and Age unless LivingOnly is set.
        /// </summary>
        private void SetControlVisibility()
        {
            xrLabelPerId.Visible = listType == IndexListType.IndexWithIDs;
            xrLabelPerIdData.Visible = xrLabelPerId.Visible;

            xrLabelName.Visible = true;
            xrLabelNameData.Visible = xrLabelName.Visible;

            xrLabelBirth.Visible
                = listType == IndexListType.Index
                || listType == IndexListType.Birthday;
            xrLabelBirthData.Visible = xrLabelBirth.Visible;

            xrLabelBirthday.Visible = listType == IndexListType.Birthday;
            xrLabelBirthdayData.Visible = xrLabelBirthday.Visible;

            xrLabelLifespan.Visible = listType == IndexListType.IndexWithIDs;
            xrLabelLifespanData.Visible = xrLabelLifespan.Visible;

            xrLabelMarriage.Visible
                = listType == IndexListType.Index
                || listType == IndexListType.Anniversary;
            xrLabelMarriageData.Visible = xrLabelMarriage.Visible;

            // && binds tighter than ||, so this reads Index || (Birthday && !LivingOnly). iiro is
            // therefore only dereferenced when the list type is Birthday.
            xrLabelDeath.Visible
                = listType == IndexListType.Index
                || listType == IndexListType.Birthday && !iiro.LivingOnly;
            xrLabelDeathData.Visible = xrLabelDeath.Visible;

            xrLabelAge.Visible = listType == IndexListType.Birthday && !iiro.LivingOnly;
            xrLabelAgeData.Visible = xrLabelAge.Visible;

            xrLabelRelId.Visible = listType == IndexListType.IndexWithIDs;
            xrLabelRelIdData.Visible = xrLabelRelId.Visible;

            xrLabelSpouseName.Visible
                = listType == IndexListType.Index
                || listType == IndexListType.IndexWithIDs
                || listType == IndexListType.Anniversary;
            xrLabelSpouseNameData.Visible = xrLabelSpouseName.Visible;

            xrLabelAnniv.Visible = listType == IndexListType.Anniversary;
            xrLabelAnnivData.Visible = xrLabelAnniv.Visible;

            xrLabelAddress.Visible = listType == IndexListType.Contacts;
            xrLabelAddressData.Visible = xrLabelAddress.Visible;
            xrLabelEmail.Visible = listType == IndexListType.Contacts;
            xrLabelEmailData.Visible = xrLabelEmail.Visible;
            xrLabelPhone.Visible = listType == IndexListType.Contacts;
            xrLabelPhoneData.Visible = xrLabelPhone.Visible;
        }

        /// <summary>
        /// Adjusts the label widths and positions to fit the report width
        /// </summary>
        private void SetControlLayout()
        {
            // Exactly one layout method runs per list type. A value outside the five handled ones
            // keeps the positions loaded from resources.
            if (listType == IndexListType.Index)
            {
                SetControlLayoutIndex();
                return;
            }
            if (listType == IndexListType.IndexWithIDs)
            {
                SetControlLayoutIndexWithIDs();
                return;
            }
            if (listType == IndexListType.Anniversary)
            {
                SetControlLayoutAnniversary();
                return;
            }
            if (listType == IndexListType.Birthday)
            {
                SetControlLayoutBirthday();
                return;
            }
            if (listType == IndexListType.Contacts)
            {
                SetControlLayoutContacts();
                return;
            }
        }

        /// <summary>
        /// Percentages 28+15+15+15+27 sum to 100. Integer division truncates each width, so
        /// leftover pixels gather at the right edge. For example, width 650 gives 182, 97, 97, 97
        /// and 175, which ends at 648.
        /// </summary>
        private void SetControlLayoutIndex()
        {
            xrLabelName.Left = 0;
            xrLabelName.Width = width * 28 / 100;
            xrLabelNameData.Left = xrLabelName.Left;
            xrLabelNameData.Width = xrLabelName.Width;

            xrLabelBirth.Left = xrLabelName.Right;
            xrLabelBirth.Width = width * 15 / 100;
            xrLabelBirthData.Left = xrLabelBirth.Left;
            xrLabelBirthData.Width = xrLabelBirth.Width;

            xrLabelMarriage.Left = xrLabelBirth.Right;
            xrLabelMarriage.Width = width * 15 / 100;
            xrLabelMarriageData.Left = xrLabelMarriage.Left;
            xrLabelMarriageData.Width = xrLabelMarriage.Width;

            xrLabelDeath.Left = xrLabelMarriage.Right;
            xrLabelDeath.Width = width * 15 / 100;
            xrLabelDeathData.Left = xrLabelDeath.Left;
            xrLabelDeathData.Width = xrLabelDeath.Width;

            // The spouse column is chained from DeathData.Right, which equals Death.Right because
            // the data label copies the header's Left and Width.
            xrLabelSpouseName.Left = xrLabelDeathData.Right;
            xrLabelSpouseName.Width = width * 27 / 100;
            xrLabelSpouseNameData.Left = xrLabelSpouseName.Left;
            xrLabelSpouseNameData.Width = xrLabelSpouseName.Width;
        }

        /// <summary>
        /// Percentages 15+28+15+15+27 sum to 100, with each column starting at the previous one's
        /// Right.
        /// </summary>
        private void SetControlLayoutIndexWithIDs()
        {
            xrLabelPerId.Left = 0;
            xrLabelPerId.Width = width * 15 / 100;
            xrLabelPerIdData.Left = xrLabelPerId.Left;
            xrLabelPerIdData.Width = xrLabelPerId.Width;

            xrLabelName.Left = xrLabelPerId.Right;
            xrLabelName.Width = width * 28 / 100;
            xrLabelNameData.Left = xrLabelName.Left;
            xrLabelNameData.Width = xrLabelName.Width;

            xrLabelLifespan.Left = xrLabelName.Right;
            xrLabelLifespan.Width = width * 15 / 100;
            xrLabelLifespanData.Left = xrLabelLifespan.Left;
            xrLabelLifespanData.Width = xrLabelLifespan.Width;

            xrLabelRelId.Left = xrLabelLifespan.Right;
            xrLabelRelId.Width = width * 15 / 100;
            xrLabelRelIdData.Left = xrLabelRelId.Left;
            xrLabelRelIdData.Width = xrLabelRelId.Width;

            xrLabelSpouseName.Left = xrLabelRelIdData.Right;
            xrLabelSpouseName.Width = width * 27 / 100;
            xrLabelSpouseNameData.Left = xrLabelSpouseName.Left;
            xrLabelSpouseNameData.Width = xrLabelSpouseName.Width;
        }

        /// <summary>
        /// Percentages 30+20+30+20 sum to 100.
        /// </summary>
        private void SetControlLayoutAnniversary()
        {
            xrLabelName.Left = 0;
            xrLabelName.Width = width * 30 / 100;
            xrLabelNameData.Left = xrLabelName.Left;
            xrLabelNameData.Width = xrLabelName.Width;

            xrLabelMarriage.Left = xrLabelName.Right;
            xrLabelMarriage.Width = width * 20 / 100;
            xrLabelMarriageData.Left = xrLabelMarriage.Left;
            xrLabelMarriageData.Width = xrLabelMarriage.Width;

            xrLabelSpouseName.Left = xrLabelMarriage.Right;
            xrLabelSpouseName.Width = width * 30 / 100;
            xrLabelSpouseNameData.Left = xrLabelSpouseName.Left;
            xrLabelSpouseNameData.Width = xrLabelSpouseName.Width;

            xrLabelAnniv.Left = xrLabelSpouseName.Right;
            xrLabelAnniv.Width = width * 20 / 100;
            xrLabelAnnivData.Left = xrLabelAnniv.Left;
            xrLabelAnnivData.Width = xrLabelAnniv.Width;
        }

        /// <summary>
        /// With LivingOnly the widths are 40+30+30+0+0; otherwise they are 35+20+15+20+10, and both
        /// sets sum to 100. In the LivingOnly case Death and Age get zero width, which matches
        /// their hidden state. For example, width 600 without LivingOnly gives Name 0–210, Birth
        /// 210–330, Birthday 330–420, Death 420–540 and Age 540–600.
        /// </summary>
        private void SetControlLayoutBirthday()
        {
            int width_percentage = this.iiro.LivingOnly
                ? 40    // Living only
                : 35;   // Living and Deceased    
            xrLabelName.Left = 0;
            xrLabelName.Width = width * width_percentage / 100;
            xrLabelNameData.Left = xrLabelName.Left;
            xrLabelNameData.Width = xrLabelName.Width;

            width_percentage = this.iiro.LivingOnly
               ? 30    // Living only
               : 20;   // Living and Deceased   
            xrLabelBirth.Left = xrLabelName.Right;
            xrLabelBirth.Width = width * width_percentage / 100;
            xrLabelBirthData.Left = xrLabelBirth.Left;
            xrLabelBirthData.Width = xrLabelBirth.Width;

            width_percentage = this.iiro.LivingOnly
               ? 30    // Living only
               : 15;   // Living and Deceased   
            xrLabelBirthday.Left = xrLabelBirth.Right;
            xrLabelBirthday.Width = width * width_percentage / 100;
            xrLabelBirthdayData.Left = xrLabelBirthday.Left;
            xrLabelBirthdayData.Width = xrLabelBirthday.Width;
            
            width_percentage = this.iiro.LivingOnly
               ? 0     // Living only
               : 20;   // Living and Deceased   
            xrLabelDeath.Left = xrLabelBirthday.Right;
            xrLabelDeath.Width = width * width_percentage / 100;
            xrLabelDeathData.Left = xrLabelDeath.Left;
            xrLabelDeathData.Width = xrLabelDeath.Width;

            width_percentage = this.iiro.LivingOnly
               ? 0     // Living only
               : 10;   // Living and Deceased   
            xrLabelAge.Left = xrLabelDeath.Right;
            xrLabelAge.Width = width * width_percentage / 100;
            xrLabelAgeData.Left = xrLabelAge.Left;
            xrLabelAgeData.Width = xrLabelAge.Width;
        }

        /// <summary>
        /// Percentages 25+35+25+15 sum to 100; width_percentage is reused for each column in turn.
        /// </summary>
        private void SetControlLayoutContacts()
        {
            int width_percentage = 25;
            xrLabelName.Left = 0;
            xrLabelName.Width = width * width_percentage / 100;
            xrLabelNameData.Left = xrLabelName.Left;
            xrLabelNameData.Width = xrLabelName.Width;

            width_percentage = 35;
            xrLabelAddress.Left = xrLabelName.Right;
            xrLabelAddress.Width = width * width_percentage / 100;
            xrLabelAddressData.Left = xrLabelAddress.Left;
            xrLabelAddressData.Width = xrLabelAddress.Width;

            width_percentage = 25;
            xrLabelEmail.Left = xrLabelAddress.Right;
            xrLabelEmail.Width = width * width_percentage / 100;
            xrLabelEmailData.Left = xrLabelEmail.Left;
            xrLabelEmailData.Width = xrLabelEmail.Width;

            width_percentage = 15;
            xrLabelPhone.Left = xrLabelEmail.Right;
            xrLabelPhone.Width = width * width_percentage / 100;
            xrLabelPhoneData.Left = xrLabelPhone.Left;
            xrLabelPhoneData.Width = xrLabelPhone.Width;
        }

        /// <summary>
        /// Header labels get the Report_Headers text options and data labels the Report_Body ones.
        /// This covers every column, visible or not, so switching list type needs no change here.
        /// The third argument is true only for the Birthday, Age and Anniv columns, both header and
        /// data.
        /// </summary>
        void SetControlColors()
        {
            TextOptions textOptions;

            // Font style for header
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out textOptions);
            ReportUtils.SetControlOptions(this.xrLabelPerId, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelName, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelBirth, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelBirthday, textOptions, true);
            ReportUtils.SetControlOptions(this.xrLabelLifespan, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelMarriage, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelDeath, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelAge, textOptions, true);
            ReportUtils.SetControlOptions(this.xrLabelRelId, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelSpouseName, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelAnniv, textOptions, true);
            ReportUtils.SetControlOptions(this.xrLabelAddress, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelEmail, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelPhone, textOptions, false);

            // Font style for members
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            ReportUtils.SetControlOptions(this.xrLabelPerIdData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelNameData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelBirthData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelBirthdayData, textOptions, true);
            ReportUtils.SetControlOptions(this.xrLabelLifespanData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelMarriageData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelDeathData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelAgeData, textOptions, true);
            ReportUtils.SetControlOptions(this.xrLabelRelIdData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelSpouseNameData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelAnnivData, textOptions, true);
            ReportUtils.SetControlOptions(this.xrLabelAddressData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelEmailData, textOptions, false);
            ReportUtils.SetControlOptions(this.xrLabelPhoneData, textOptions, false);
        }

        /// <summary>
        /// Nothing to create here; the data source is assigned through ReportDataSource.
        /// </summary>
        protected override void CreateDataSet()
        {
        }

        /// <summary>
        /// Setter only; the value goes straight to DataSource. The bindings use a null data member
        /// with field names such as Name, ID, Birth, SpouseName, SpouseID, AgeInYears and Phone, so
        /// the source's rows must expose them.
        /// </summary>
        public override object ReportDataSource
        {
            set { base.DataSource = value; }
        }

        /// <summary>
        /// These values overwrite those taken from the options, so setting them after
        /// InitializeFromOptions and before setup takes effect.
        /// </summary>
        public IndexListType ListType
        {
            get { return this.listType; }
            set { this.listType = value; }
        }

        public bool ShowDivider
        {
            get { return this.showDivider; }
            set { this.showDivider = value; }
        }

        /// <summary>
        /// Accepts Index of Individuals report options to populate the options.
        /// </summary>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            // The base call runs first, then the options are cast. Options of another
            // BaseReportOptions subtype throw InvalidCastException, and null options make the next
            // line throw NullReferenceException.
            base.InitializeFromOptions(options, dataManager);

            iiro = (IndexOfIndividualsReportOptions)options;

            listType = iiro.ListType;
            showDivider = iiro.ShowDivider;
        }

        /// <summary>
        /// Disposes the designer container when called from Dispose(), then lets the base report
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Creates every label and line, puts the header labels and both lines into PageHeader, and
        /// puts the data labels and the divider into Detail. Geometry and text come from the
        /// resource file, and each data label gets CanShrink plus its field binding. Birthday,
        /// Anniv and Age are bound to AgeInYears, YearsAnniversary and AgeAtDeath. BeginInit and
        /// EndInit bracket the whole setup, and the page margins are 75 on the left and right and 0
        /// on the top and bottom.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(IndexOfIndividualsReport));
            this.TopMargin = new TopMarginBand();
            this.BottomMargin = new BottomMarginBand();
            this.xrLineTitle = new XRLine();
            this.xrLineHeader = new XRLine();
            this.xrLabelName = new XRLabel();
            this.xrLabelBirth = new XRLabel();
            this.xrLabelMarriage = new XRLabel();
            this.xrLabelDeath = new XRLabel();
            this.xrLabelNameData = new XRLabel();
            this.xrLabelBirthData = new XRLabel();
            this.xrLabelMarriageData = new XRLabel();
            this.xrLabelDeathData = new XRLabel();
            this.xrLineDivider = new XRLine();
            this.xrLabelSpouseName = new XRLabel();
            this.xrLabelSpouseNameData = new XRLabel();
            this.xrLabelPerId = new XRLabel();
            this.xrLabelPerIdData = new XRLabel();
            this.xrLabelRelId = new XRLabel();
            this.xrLabelRelIdData = new XRLabel();
            this.xrLabelBirthday = new XRLabel();
            this.xrLabelBirthdayData = new XRLabel();
            this.xrLabelAnniv = new XRLabel();
            this.xrLabelAnnivData = new XRLabel();
            this.xrLabelAge = new XRLabel();
            this.xrLabelAgeData = new XRLabel();
            this.xrLabelAddress = new XRLabel();
            this.xrLabelEmail = new XRLabel();
            this.xrLabelPhone = new XRLabel();
            this.xrLabelAddressData = new XRLabel();
            this.xrLabelEmailData = new XRLabel();
            this.xrLabelPhoneData = new XRLabel();
            this.xrLabelLifespan = new XRLabel();
            this.xrLabelLifespanData = new XRLabel();
            ((ISupportInitialize)(this.dataSet)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new XRControl[] {
                this.xrLabelLifespan,
                this.xrLabelPhone,
                this.xrLabelEmail,
                this.xrLabelAddress,
                this.xrLabelAge,
                this.xrLabelAnniv,
                this.xrLabelBirthday,
                this.xrLabelRelId,
                this.xrLabelPerId,
                this.xrLabelSpouseName,
                this.xrLabelDeath,
                this.xrLabelMarriage,
                this.xrLabelBirth,
                this.xrLabelName,
                this.xrLineHeader,
                this.xrLineTitle});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLineHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelName, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBirth, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelMarriage, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelDeath, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelSpouseName, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelPerId, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelRelId, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBirthday, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelAnniv, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelAge, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelAddress, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelEmail, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelPhone, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelLifespan, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new XRControl[] {
                this.xrLabelLifespanData,
                this.xrLabelPhoneData,
                this.xrLabelEmailData,
                this.xrLabelAddressData,
                this.xrLabelAgeData,
                this.xrLabelAnnivData,
                this.xrLabelBirthdayData,
                this.xrLabelRelIdData,
                this.xrLabelPerIdData,
                this.xrLabelSpouseNameData,
                this.xrLineDivider,
                this.xrLabelDeathData,
                this.xrLabelMarriageData,
                this.xrLabelBirthData,
                this.xrLabelNameData});
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.StylePriority.UseBackColor = false;
            // 
            // PageFooter
            // 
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
            // TopMargin
            // 
            resources.ApplyResources(this.TopMargin, "TopMargin");
            this.TopMargin.Name = "TopMargin";
            // 
            // BottomMargin
            // 
            resources.ApplyResources(this.BottomMargin, "BottomMargin");
            this.BottomMargin.Name = "BottomMargin";
            // 
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.LineWidth = 3;
            this.xrLineTitle.Name = "xrLineTitle";
            this.xrLineTitle.StylePriority.UseBorderWidth = false;
            this.xrLineTitle.StylePriority.UseForeColor = false;
            // 
            // xrLineHeader
            // 
            resources.ApplyResources(this.xrLineHeader, "xrLineHeader");
            this.xrLineHeader.Name = "xrLineHeader";
            // 
            // xrLabelName
            // 
            resources.ApplyResources(this.xrLabelName, "xrLabelName");
            this.xrLabelName.Name = "xrLabelName";
            this.xrLabelName.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelBirth
            // 
            resources.ApplyResources(this.xrLabelBirth, "xrLabelBirth");
            this.xrLabelBirth.Name = "xrLabelBirth";
            this.xrLabelBirth.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelMarriage
            // 
            resources.ApplyResources(this.xrLabelMarriage, "xrLabelMarriage");
            this.xrLabelMarriage.Name = "xrLabelMarriage";
            this.xrLabelMarriage.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelDeath
            // 
            resources.ApplyResources(this.xrLabelDeath, "xrLabelDeath");
            this.xrLabelDeath.Name = "xrLabelDeath";
            this.xrLabelDeath.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelNameData
            // 
            resources.ApplyResources(this.xrLabelNameData, "xrLabelNameData");
            this.xrLabelNameData.CanShrink = true;
            this.xrLabelNameData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "Name"),
                new XRBinding("Tag", null, "ID"),
                new XRBinding("Bookmark", null, "ID")});
            this.xrLabelNameData.Name = "xrLabelNameData";
            this.xrLabelNameData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelNameData.StylePriority.UseBackColor = false;
            this.xrLabelNameData.StylePriority.UseBorderColor = false;
            // 
            // xrLabelBirthData
            // 
            resources.ApplyResources(this.xrLabelBirthData, "xrLabelBirthData");
            this.xrLabelBirthData.CanShrink = true;
            this.xrLabelBirthData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "Birth")});
            this.xrLabelBirthData.Name = "xrLabelBirthData";
            this.xrLabelBirthData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelBirthData.StylePriority.UseBackColor = false;
            // 
            // xrLabelMarriageData
            // 
            resources.ApplyResources(this.xrLabelMarriageData, "xrLabelMarriageData");
            this.xrLabelMarriageData.CanShrink = true;
            this.xrLabelMarriageData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "Marriage")});
            this.xrLabelMarriageData.Name = "xrLabelMarriageData";
            this.xrLabelMarriageData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelMarriageData.StylePriority.UseBackColor = false;
            // 
            // xrLabelDeathData
            // 
            resources.ApplyResources(this.xrLabelDeathData, "xrLabelDeathData");
            this.xrLabelDeathData.CanShrink = true;
            this.xrLabelDeathData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "Death")});
            this.xrLabelDeathData.Name = "xrLabelDeathData";
            this.xrLabelDeathData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelDeathData.StylePriority.UseBackColor = false;
            // 
            // xrLineDivider
            // 
            resources.ApplyResources(this.xrLineDivider, "xrLineDivider");
            this.xrLineDivider.LineStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            this.xrLineDivider.Name = "xrLineDivider";
            this.xrLineDivider.StylePriority.UseForeColor = false;
            // 
            // xrLabelSpouseName
            // 
            resources.ApplyResources(this.xrLabelSpouseName, "xrLabelSpouseName");
            this.xrLabelSpouseName.Name = "xrLabelSpouseName";
            this.xrLabelSpouseName.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelSpouseNameData
            // 
            resources.ApplyResources(this.xrLabelSpouseNameData, "xrLabelSpouseNameData");
            this.xrLabelSpouseNameData.CanShrink = true;
            this.xrLabelSpouseNameData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "SpouseName"),
                new XRBinding("Tag", null, "SpouseID"),
                new XRBinding("Bookmark", null, "SpouseID")});
            this.xrLabelSpouseNameData.Name = "xrLabelSpouseNameData";
            this.xrLabelSpouseNameData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSpouseNameData.StylePriority.UseBackColor = false;
            // 
            // xrLabelPerId
            // 
            resources.ApplyResources(this.xrLabelPerId, "xrLabelPerId");
            this.xrLabelPerId.Name = "xrLabelPerId";
            this.xrLabelPerId.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelPerIdData
            // 
            resources.ApplyResources(this.xrLabelPerIdData, "xrLabelPerIdData");
            this.xrLabelPerIdData.CanShrink = true;
            this.xrLabelPerIdData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "PerRefID")});
            this.xrLabelPerIdData.Name = "xrLabelPerIdData";
            this.xrLabelPerIdData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPerIdData.StylePriority.UseBackColor = false;
            this.xrLabelPerIdData.StylePriority.UseBorderColor = false;
            // 
            // xrLabelRelId
            // 
            resources.ApplyResources(this.xrLabelRelId, "xrLabelRelId");
            this.xrLabelRelId.Name = "xrLabelRelId";
            this.xrLabelRelId.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelRelIdData
            // 
            resources.ApplyResources(this.xrLabelRelIdData, "xrLabelRelIdData");
            this.xrLabelRelIdData.CanShrink = true;
            this.xrLabelRelIdData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "RelRefID")});
            this.xrLabelRelIdData.Name = "xrLabelRelIdData";
            this.xrLabelRelIdData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelRelIdData.StylePriority.UseBackColor = false;
            // 
            // xrLabelBirthday
            // 
            resources.ApplyResources(this.xrLabelBirthday, "xrLabelBirthday");
            this.xrLabelBirthday.Name = "xrLabelBirthday";
            this.xrLabelBirthday.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelBirthday.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelBirthdayData
            // 
            resources.ApplyResources(this.xrLabelBirthdayData, "xrLabelBirthdayData");
            this.xrLabelBirthdayData.CanShrink = true;
            this.xrLabelBirthdayData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "AgeInYears")});
            this.xrLabelBirthdayData.Name = "xrLabelBirthdayData";
            this.xrLabelBirthdayData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelBirthdayData.StylePriority.UseBackColor = false;
            this.xrLabelBirthdayData.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelAnniv
            // 
            resources.ApplyResources(this.xrLabelAnniv, "xrLabelAnniv");
            this.xrLabelAnniv.Name = "xrLabelAnniv";
            this.xrLabelAnniv.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAnniv.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelAnnivData
            // 
            resources.ApplyResources(this.xrLabelAnnivData, "xrLabelAnnivData");
            this.xrLabelAnnivData.CanShrink = true;
            this.xrLabelAnnivData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "YearsAnniversary")});
            this.xrLabelAnnivData.Name = "xrLabelAnnivData";
            this.xrLabelAnnivData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAnnivData.StylePriority.UseBackColor = false;
            this.xrLabelAnnivData.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelAge
            // 
            resources.ApplyResources(this.xrLabelAge, "xrLabelAge");
            this.xrLabelAge.Name = "xrLabelAge";
            this.xrLabelAge.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAge.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelAgeData
            // 
            resources.ApplyResources(this.xrLabelAgeData, "xrLabelAgeData");
            this.xrLabelAgeData.CanShrink = true;
            this.xrLabelAgeData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "AgeAtDeath")});
            this.xrLabelAgeData.Name = "xrLabelAgeData";
            this.xrLabelAgeData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAgeData.StylePriority.UseBackColor = false;
            this.xrLabelAgeData.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelAddress
            // 
            resources.ApplyResources(this.xrLabelAddress, "xrLabelAddress");
            this.xrLabelAddress.Name = "xrLabelAddress";
            this.xrLabelAddress.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAddress.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelEmail
            // 
            resources.ApplyResources(this.xrLabelEmail, "xrLabelEmail");
            this.xrLabelEmail.Name = "xrLabelEmail";
            this.xrLabelEmail.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelEmail.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPhone
            // 
            resources.ApplyResources(this.xrLabelPhone, "xrLabelPhone");
            this.xrLabelPhone.Name = "xrLabelPhone";
            this.xrLabelPhone.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPhone.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelAddressData
            // 
            resources.ApplyResources(this.xrLabelAddressData, "xrLabelAddressData");
            this.xrLabelAddressData.CanShrink = true;
            this.xrLabelAddressData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "Address")});
            this.xrLabelAddressData.Name = "xrLabelAddressData";
            this.xrLabelAddressData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelAddressData.StylePriority.UseBackColor = false;
            this.xrLabelAddressData.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelEmailData
            // 
            resources.ApplyResources(this.xrLabelEmailData, "xrLabelEmailData");
            this.xrLabelEmailData.CanShrink = true;
            this.xrLabelEmailData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "Email")});
            this.xrLabelEmailData.Name = "xrLabelEmailData";
            this.xrLabelEmailData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelEmailData.StylePriority.UseBackColor = false;
            this.xrLabelEmailData.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelPhoneData
            // 
            resources.ApplyResources(this.xrLabelPhoneData, "xrLabelPhoneData");
            this.xrLabelPhoneData.CanShrink = true;
            this.xrLabelPhoneData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "Phone")});
            this.xrLabelPhoneData.Name = "xrLabelPhoneData";
            this.xrLabelPhoneData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelPhoneData.StylePriority.UseBackColor = false;
            this.xrLabelPhoneData.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelLifespan
            // 
            resources.ApplyResources(this.xrLabelLifespan, "xrLabelLifespan");
            this.xrLabelLifespan.Name = "xrLabelLifespan";
            this.xrLabelLifespan.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelLifespan.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelLifespanData
            // 
            resources.ApplyResources(this.xrLabelLifespanData, "xrLabelLifespanData");
            this.xrLabelLifespanData.CanShrink = true;
            this.xrLabelLifespanData.DataBindings.AddRange(new XRBinding[] {
                new XRBinding("Text", null, "Lifespan")});
            this.xrLabelLifespanData.Name = "xrLabelLifespanData";
            this.xrLabelLifespanData.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelLifespanData.StylePriority.UseBackColor = false;
            this.xrLabelLifespanData.StylePriority.UseTextAlignment = false;
            // 
            // IndexOfIndividualsReport
            // 
            this.Bands.AddRange(new Band[] {
                this.PageHeader,
                this.Detail,
                this.ReportFooter,
                this.PageFooter,
                this.TopMargin,
                this.BottomMargin,
                this.topMarginBand1,
                this.bottomMarginBand1});
            this.Margins = new System.Drawing.Printing.Margins(75, 75, 0, 0);
            this.Version = "12.2";
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.BottomMargin, 0);
            this.Controls.SetChildIndex(this.TopMargin, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((ISupportInitialize)(this.dataSet)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
        }

        #endregion
    }
}
