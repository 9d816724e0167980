/*
 * Builds an indented outline of descendants, where each detail row pairs a generation/number label
 * with a person label. InitializeFromOptions copies the indent character, the indent width and
 * whether numbers show from the options, and SetupReportSpecificSections applies fonts and page
 * widths. While printing, the level label's BeforePrint pads its text with indent characters
 * according to generation, sizes itself and moves the person label to its right edge. The person
 * label's BeforePrint then repeats that positioning, stretches to the page width and records each
 * person's first left offset, so the level handler must run first on each row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Text;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    public class OutlineDescendantReport : BaseReport
    {
        #region private fields

        /// <summary>
        /// Appended once per indent unit; set from the options' IndentCharacter.
        /// </summary>
        private string _indentChar;
        /// <summary>
        /// False until the first level label prints, so only the first row is unindented; it is
        /// never set back to false within this instance.
        /// </summary>
        private bool _firstPersonShown;
        /// <summary>
        /// Level label of the most recent row; the person label reads its Right edge, so this is
        /// null until a level label has printed.
        /// </summary>
        private XRControl _lastGenerationNumberControlPrinted;
        /// <summary>
        /// Maps each person ID to the left offset of the first row that printed it; later rows for
        /// the same ID don't overwrite it.
        /// </summary>
        private readonly Dictionary<PersonID, int> _spousePositionLookup;

        #endregion

        #region Public Properties

        public bool ShowNumbers
        {
            set { _showNumbers = value; }
        }

        public string IndentChar
        {
            get { return _indentChar; }
            set { _indentChar = value; }
        }

        public int NumberOfLeadingCharacters { get; set; }

        #endregion
        
        private IContainer components;
        private XRLine xrLineTitle;
        private XRLabel xrDataDescendant;
        private XRLabel xrDataLevel;

        /// <summary>
        /// When false, the display number is stripped from non-spouse level labels after sizing,
        /// leaving only the indent.
        /// </summary>
        private bool _showNumbers = true;

        public OutlineDescendantReport()
        {
            InitializeComponent();
            reportName = "OutlineDescendantReport";
            Name = RelationshipReportsResource.RelationshipReport_E_Outline;
            RegisterClickableReportItem(xrDataDescendant);
            _firstPersonShown = false;
            _spousePositionLookup = new Dictionary<PersonID, int>();
        }

        protected override void SetupReportSpecificSections()
        {
            // format the font for all the control
            TextOptions indexOptions;
            // TryGetValue leaves indexOptions null when the header style is missing, and that null
            // is passed on as is.
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out indexOptions);
            ReportUtils.SetControlOptions(xrDataLevel, indexOptions, true);

            TextOptions dataOptions;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out dataOptions);
            ReportUtils.SetControlOptions(xrDataDescendant, dataOptions, false);

            //set the width of the title line and the footer line to the paper width
            xrLineTitle.Width = width;
            xrLineFooter.Width = width;

            // set the size of the bio pace
            xrDataDescendant.Width = width - xrDataDescendant.Left;
        }
        #region Event Handlers


        private void xrDataLevel_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel levelLabel = (XRLabel)sender;

            // Tag carries colGeneration; an empty or null tag counts as generation 0, and a
            // non-numeric tag makes int.Parse throw.
            int generationNumber = 0;
            if (!string.IsNullOrEmpty((string)levelLabel.Tag))
            {
                generationNumber = int.Parse((string)levelLabel.Tag);
            }

            // Spouse rows carry "+" as their display text; the text is saved before clearing so it
            // can be added back after the indent.
            var isSpouse = levelLabel.Text.Equals("+");
            var spouseNumberString = levelLabel.Text;

            levelLabel.Text = string.Empty; // clear out the existing text

            // add a bunch of tabs at the beginning to "indent" the person
            if (_firstPersonShown)
            {
               // Children indent one unit less than their generation and spouses the full
               // generation, so a spouse sits one step deeper. Example: 2 characters per indent at
               // generation 3 gives 4 characters for a child and 6 for a spouse, while a child at
               // generation 0 or 1 gets none.
               int numOfChars = NumberOfLeadingCharacters * Math.Max(0, generationNumber-(isSpouse ? 0 : 1));
                var sb = new StringBuilder(numOfChars);
                for (int i = 0; i < numOfChars; i++)
                {
                    sb.Append(_indentChar);
                }
                levelLabel.Text += sb.ToString();
            }

            // The label is sized with indent and number both in its text, so its width, and thus
            // the person label's left edge, keeps the indent even after the text is trimmed below.
            levelLabel.Text += spouseNumberString;

            // ensure it's sized correctly to fit the text
            ReportUtils.SizeXRControlToFitText(ReportUnit, levelLabel);

            if (isSpouse)
                levelLabel.Text = "+";
            else if (!_showNumbers)
                levelLabel.Text = levelLabel.Text.Replace(spouseNumberString, "");
             
            _firstPersonShown = true; // i.e. the next person printed will not be first
            _lastGenerationNumberControlPrinted = levelLabel; 

            xrDataDescendant.Left = levelLabel.Right; // adjust the left position of the person bio
        }
        
        private void xrDataDescendant_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel dataLabel = (XRLabel)sender;
            // Relies on xrDataLevel_BeforePrint having run earlier on this row; the label then
            // fills the space from that edge to the page width.
            dataLabel.Left = _lastGenerationNumberControlPrinted.Right;
            dataLabel.Width = width - dataLabel.Left; 

            object currentPersonIDObject = base.GetCurrentColumnValue("colPersonID");

            // Only a non-empty string ID is recorded; Convert.ToInt32 throws if that string is not
            // numeric.
            if (currentPersonIDObject != null && currentPersonIDObject is string && (currentPersonIDObject as string).Length > 0)
            {
                var currentPersonID = (PersonID)Convert.ToInt32(currentPersonIDObject);
                if (!_spousePositionLookup.ContainsKey(currentPersonID)) _spousePositionLookup[currentPersonID] = dataLabel.Left;
            }                    
        }

        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);

            // Throws InvalidCastException unless options is an OutlineDescendantReportOptions.
            var outlineReportOptions = (OutlineDescendantReportOptions)options;
            _showNumbers = outlineReportOptions.IncludeGenNumber;
            _indentChar = outlineReportOptions.IndentCharacter;
            NumberOfLeadingCharacters = outlineReportOptions.NumberOfCharactersPerIndent;
        }

        #endregion

        #region Disposal

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Binds the level label's Tag to colGeneration and Text to colDisplayNumber, and the
        /// person label's Text to colPerson with colPersonID as both Tag and Bookmark; it also
        /// wires both BeforePrint handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutlineDescendantReport));
            this.xrDataDescendant = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataLevel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLineTitle = new DevExpress.XtraReports.UI.XRLine();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLineTitle});
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLineTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataDescendant,
            this.xrDataLevel});
            this.Detail.Height = 16;
            this.Detail.KeepTogether = true;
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
            // xrLabelPageNumber
            // 
            this.xrLabelPageNumber.StylePriority.UseBackColor = false;
            this.xrLabelPageNumber.StylePriority.UseFont = false;
            this.xrLabelPageNumber.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelDateTime
            // 
            this.xrLabelDateTime.StylePriority.UseFont = false;
            this.xrLabelDateTime.StylePriority.UseTextAlignment = false;
            // 
            // xrDataDescendant
            // 
            this.xrDataDescendant.CanShrink = true;
            this.xrDataDescendant.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabDescendant.colPerson", ""),
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabDescendant.colPersonID", ""),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabDescendant.colPersonID", "")});
            resources.ApplyResources(this.xrDataDescendant, "xrDataDescendant");
            this.xrDataDescendant.Multiline = true;
            this.xrDataDescendant.Name = "xrDataDescendant";
            this.xrDataDescendant.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataDescendant.StylePriority.UseBackColor = false;
            this.xrDataDescendant.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataDescendant_BeforePrint);
            // 
            // xrDataLevel
            // 
            this.xrDataLevel.CanShrink = true;
            this.xrDataLevel.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabDescendant.colGeneration", ""),
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabDescendant.colDisplayNumber", "")});
            resources.ApplyResources(this.xrDataLevel, "xrDataLevel");
            this.xrDataLevel.Name = "xrDataLevel";
            this.xrDataLevel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataLevel.StylePriority.UseBackColor = false;
            this.xrDataLevel.WordWrap = false;
            this.xrDataLevel.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrDataLevel_BeforePrint);
            // 
            // xrLineTitle
            // 
            this.xrLineTitle.BorderWidth = 3;
            this.xrLineTitle.LineWidth = 3;
            resources.ApplyResources(this.xrLineTitle, "xrLineTitle");
            this.xrLineTitle.Name = "xrLineTitle";
            // 
            // OutlineDescendantReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter});
            this.Version = "8.2";
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
    }
}
