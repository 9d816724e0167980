/*
 * Lays out and fills a relationship report. The header shows the relationship type. The top band
 * shows one person and a spouse side by side. A nested band repeats over tabPersonPair rows and
 * prints a left and a right person box for each row, with an optional civil/canon footer.
 * InitializeFromOptions copies option flags into fields, and SetupReportSpecificSections reads
 * those flags to apply fonts and compute every width and offset, so the flags must be set before
 * layout runs. At print time, BeforePrint handlers hide boxes that have no name, give the from and
 * to persons a heavy border, load thumbnails, and shrink or compress text to fit.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using DevExpress.XtraPrinting;
using FTM.Shared;

namespace FTM.UI.PublishModule.Reports
{
    public partial class RelationshipReport : BaseReport
    {
        #region Fields

        /// <summary>
        /// The two persons are compared against each printed pair row to pick which boxes get a
        /// heavy border. A null person means no box on that side is highlighted.
        /// </summary>
        private IPerson _person1 = null;
        private IPerson _person2 = null;
        /// <summary>
        /// These defaults stay in force when InitializeFromOptions receives options that are not
        /// RelationshipReportOptions.
        /// </summary>
        private bool _showRelationship = true;
        private bool _showThumbnail = true;
        private bool _useShortPlaceNames = true;
        private bool _autoAdjustfonts = true;
        private bool _showCivilCanon = false;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the from person
        /// </summary>
        public IPerson FromPerson
        {
            get { return _person1; }
            set { _person1 = value; }
        }

        /// <summary>
        /// Gets or sets the to person
        /// </summary>
        public IPerson ToPerson
        {
            get { return _person2; }
            set { _person2 = value; }
        }

        /// <summary>
        /// Gets or sets whether relationship description should be shown
        /// </summary>
        public bool ShowRelationship
        {
            get { return _showRelationship; }
            set { _showRelationship = value; }
        }

        /// <summary>
        /// Gets or sets whether to show thumbnail images for each person
        /// </summary>
        public bool ShowThumbnail
        {
            get { return _showThumbnail; }
            set { _showThumbnail = value; }
        }

        /// <summary>
        /// Gets or sets whether to fit dates by shortening place names first (instead of shrinking font)
        /// </summary>
        public bool UseShortPlaceNames
        {
            get { return _useShortPlaceNames; }
            set { _useShortPlaceNames = value; }
        }

        /// <summary>
        /// Gets or sets whether to automatically adjust fonts to fit
        /// </summary>
        public bool AutoAdjustFonts
        {
            get { return _autoAdjustfonts; }
            set { _autoAdjustfonts = value; }
        }

		public bool ShowCivilCanon { get { return _showCivilCanon; } set { _showCivilCanon = value; } }

        #endregion

        #region Methods

        public RelationshipReport()
        {
            // Designer setup has to run first, because every control the rest of the class touches
            // is created there.
            InitializeComponent();

            reportName = "RelationshipReport";
            Name = AncestorChartResources.Chart_C_Relationship;
        }

        /// <summary>
        /// Prepares report components based on options provided
        /// </summary>
        /// <param name="options">Report Generation options</param>
        /// <param name="dataManager">Report data provider</param>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            // The base class is initialised first. Option types other than
            // RelationshipReportOptions then leave every field at its current value.
            base.InitializeFromOptions(options, dataManager);

            RelationshipReportOptions actualOptions = options as RelationshipReportOptions;

            if (actualOptions != null)
            {
                _person1 = actualOptions.FromPerson;
                _person2 = actualOptions.ToPerson;
                // ShowLabel from the options drives the visibility of the three per-person
                // relationship labels.
                _showRelationship = actualOptions.ShowLabel;
                _showThumbnail = actualOptions.ShowThumbnail;
				_showCivilCanon = actualOptions.IncludeCivilCanon;
                _useShortPlaceNames = actualOptions.UseShortPlaceNames;
                _autoAdjustfonts = actualOptions.AutoAdjustFonts;
            }
        }

        protected override void SetupReportSpecificSections()
        {
            Charting.Shared.Models.TextOptions options;

            // Site font options
            fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_Headers, out options);

            // Top left
            ReportUtils.SetControlOptions(xrDataTopLeftName, options);
            // Each control's configured font is also stored in its Tag, so AutoAdjustFont can
            // start shrinking from that size. AutoAdjustFont uses Tag only while it holds a Font,
            // and otherwise starts from label.Font; xrName_BeforePrint and xrPicture_BeforePrint
            // read a Tag as a person ID string.
            xrDataTopLeftName.Tag = options.TextFont;

            // Top right
            ReportUtils.SetControlOptions(xrDataTopRightName, options);
            xrDataTopRightName.Tag = options.TextFont;

            // Left
            ReportUtils.SetControlOptions(xrDataLeftName, options);
            xrDataLeftName.Tag = options.TextFont;

            // Right
            ReportUtils.SetControlOptions(xrDataRightName, options);
            xrDataRightName.Tag = options.TextFont;

            // The same options variable is reused for each of the three text types: headers for
            // names, body labels for the Birth/Death captions and civil/canon captions, and body
            // for values and relationship text.
            fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_BodyLabel, out options);

            // Top left
            ReportUtils.SetControlOptions(xrLabelTopLeftBirth, options, true);
            xrLabelTopLeftBirth.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrLabelTopLeftDeath, options, true);
            xrLabelTopLeftDeath.Tag = options.TextFont;

            // Top right
            ReportUtils.SetControlOptions(xrLabelTopRightBirth, options, true);
            xrLabelTopRightBirth.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrLabelTopRightDeath, options, true);
            xrLabelTopRightDeath.Tag = options.TextFont;

            // Left
            ReportUtils.SetControlOptions(xrLabelLeftBirth, options, true);
            xrLabelLeftBirth.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrLabelLeftDeath, options, true);
            xrLabelLeftDeath.Tag = options.TextFont;

            // Right
            ReportUtils.SetControlOptions(xrLabelRightBirth, options, true);
            xrLabelRightBirth.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrLabelRightDeath, options, true);
            xrLabelRightDeath.Tag = options.TextFont;

			// Canon/Civil
			ReportUtils.SetControlOptions(xrLabelCivil, options);
			xrLabelCivil.Tag = options.TextFont;
			ReportUtils.SetControlOptions(xrLabelCanon, options);
			xrLabelCanon.Tag = options.TextFont;

			fontOptions.TextOptionsDictionary.TryGetValue((int)Charting.Shared.Models.TextType.Report_Body, out options);

			// Relationship
			ReportUtils.SetControlOptions(xrLabelRelationship, options);
            xrLabelRelationship.Tag = options.TextFont;

            // The relationship labels get the extra flag also passed to the Birth/Death captions,
            // which plain body values do not receive.
            ReportUtils.SetControlOptions(xrDataTopRelationship, options, true);
            xrDataTopRelationship.Tag = options.TextFont;

            // Top left
            ReportUtils.SetControlOptions(xrDataTopLeftBirthDate, options);
            xrDataTopLeftBirthDate.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataTopLeftBirthPlace, options);
            xrDataTopLeftBirthPlace.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataTopLeftDeathDate, options);
            xrDataTopLeftDeathDate.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataTopLeftDeathPlace, options);
            xrDataTopLeftDeathPlace.Tag = options.TextFont;

            // Top right
            ReportUtils.SetControlOptions(xrDataTopRightBirthDate, options);
            xrDataTopRightBirthDate.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataTopRightBirthPlace, options);
            xrDataTopRightBirthPlace.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataTopRightDeathDate, options);
            xrDataTopRightDeathDate.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataTopRightDeathPlace, options);
            xrDataTopRightDeathPlace.Tag = options.TextFont;

            // Left
            ReportUtils.SetControlOptions(xrDataLeftRelationship, options, true);
            xrDataLeftRelationship.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataLeftBirthDate, options);
            xrDataLeftBirthDate.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataLeftBirthPlace, options);
            xrDataLeftBirthPlace.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataLeftDeathDate, options);
            xrDataLeftDeathDate.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataLeftDeathPlace, options);
            xrDataLeftDeathPlace.Tag = options.TextFont;

            // Right
            ReportUtils.SetControlOptions(xrDataRightRelationship, options, true);
            xrDataRightRelationship.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataRightBirthDate, options);
            xrDataRightBirthDate.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataRightBirthPlace, options);
            xrDataRightBirthPlace.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataRightDeathDate, options);
            xrDataRightDeathDate.Tag = options.TextFont;
            ReportUtils.SetControlOptions(xrDataRightDeathPlace, options);
            xrDataRightDeathPlace.Tag = options.TextFont;

			// Canon/Civil
			ReportUtils.SetControlOptions(xrDataCivil, options);
			xrDataCivil.Tag = options.TextFont;
			ReportUtils.SetControlOptions(xrDataCanon, options);
			xrDataCanon.Tag = options.TextFont;

			// Manage section sizes

			// Lines
			xrLine1.Width = this.width;
            // Header and footer rules and the header relationship label span the full report
            // width.
            xrLineFooter.Width = this.width;

            // Labels
            xrLabelRelationship.Width = this.width;

            // Relationship labels
            xrDataTopRelationship.Visible = _showRelationship;
            // The Visible flags are set here, once, from the options, and BeforePrint handlers
            // only ever hide controls further.
            xrDataLeftRelationship.Visible = _showRelationship;
            xrDataRightRelationship.Visible = _showRelationship;

			// Canon/Civil
			xrPanelCivilCanon.Visible = _showCivilCanon;

			// Top picture column
			xrPictTopLeft.Visible = _showThumbnail;
            // A shown thumbnail is square, with width equal to its height. A hidden one gets width
            // 0, so its Right equals its Left and the text starts 2 units from the picture's Left
            // instead of 2 units past a picture.
            xrPictTopLeft.Width = _showThumbnail ? xrPictTopLeft.Height : 0;

            // The name and caption Left values must be set before the widths below, because
            // top_name_width and top_value_width are measured from these positions. For example, a
            // picture at Left 0 with height 50 puts the text at 52.
            xrDataTopLeftName.Left = xrPictTopLeft.Right + 2;
            xrLabelTopLeftBirth.Left = xrPictTopLeft.Right + 2;
            xrLabelTopLeftDeath.Left = xrPictTopLeft.Right + 2;

            xrPictTopRight.Visible = _showThumbnail;
            xrPictTopRight.Width = _showThumbnail ? xrPictTopRight.Height : 0;
            
            xrDataTopRightName.Left = xrPictTopRight.Right + 2;
            xrLabelTopRightBirth.Left = xrPictTopRight.Right + 2;
            xrLabelTopRightDeath.Left = xrPictTopRight.Right + 2;

            // Left picture column
            xrPictLeft.Visible = _showThumbnail;
            xrPictLeft.Width = _showThumbnail ? xrPictLeft.Height : 0;
            xrDataLeftName.Left = xrPictLeft.Right + 2;
            xrLabelLeftBirth.Left = xrPictLeft.Right + 2;
            xrLabelLeftDeath.Left = xrPictLeft.Right + 2;

            // Right picture column
            xrPictRight.Visible = _showThumbnail;
            xrPictRight.Width = _showThumbnail ? xrPictRight.Height : 0;
            xrDataRightName.Left = xrPictRight.Right + 2;
            xrLabelRightBirth.Left = xrPictRight.Right + 2;
            xrLabelRightDeath.Left = xrPictRight.Right + 2;

            // Manage label/value sizes

            // 49% column
            int column_width_top = (int) (this.width * .49);

            // Adjust name lengths /w image and row labels
            // Subtract dividing line width / 2 from name length
            int top_name_width = Math.Max(0, column_width_top - xrDataTopLeftName.Left - 8);

            // Subtract a divider line from the label width to get width for values
            int top_value_width = Math.Max(0, column_width_top - xrLabelTopLeftBirth.Right - 8);
            
            // Top middle
            xrDataTopRelationship.Width = this.width;

            // Adjust panel widths (panel contains everything + borderwidth = 1/2 for this)
            xrPanelTop.Width = this.width;
            xrPanelTopInner.Width = this.width;
            
            xrDataTopLeftName.Width = top_name_width;

            xrDataTopLeftBirthDate.Left = xrLabelTopLeftBirth.Right;
            xrDataTopLeftBirthDate.Width = top_value_width;
            
            xrDataTopLeftBirthPlace.Left = xrLabelTopLeftBirth.Right;
            xrDataTopLeftBirthPlace.Width = top_value_width;

            xrDataTopLeftDeathDate.Left = xrLabelTopLeftDeath.Right;
            xrDataTopLeftDeathDate.Width = top_value_width;
            
            xrDataTopLeftDeathPlace.Left = xrLabelTopLeftDeath.Right;
            xrDataTopLeftDeathPlace.Width = top_value_width;

            // The dotted divider is centred in the top panel. The spouse picture starts at its
            // right edge, so the right half begins at the centre.
            xrLineTopDivider.Left = (this.width - xrLineTopDivider.Width) / 2;

            xrPictTopRight.Left = xrLineTopDivider.Right;
            // The spouse name and captions are positioned again here because the spouse picture
            // has just moved to the divider. The positions set before the width calculation were
            // relative to its old Left.
            xrDataTopRightName.Left = xrPictTopRight.Right + 2;
            xrDataTopRightName.Width = top_name_width;
            xrLabelTopRightBirth.Left = xrPictTopRight.Right + 2;
            xrLabelTopRightDeath.Left = xrPictTopRight.Right + 2;

            xrDataTopRightBirthDate.Left = xrLabelTopRightBirth.Right;
            xrDataTopRightBirthDate.Width = top_value_width;
            
            xrDataTopRightBirthPlace.Left = xrLabelTopRightBirth.Right;
            xrDataTopRightBirthPlace.Width = top_value_width;

            xrDataTopRightDeathDate.Left = xrLabelTopRightDeath.Right;
            xrDataTopRightDeathDate.Width = top_value_width;

            xrDataTopRightDeathPlace.Left = xrLabelTopRightDeath.Right;
            xrDataTopRightDeathPlace.Width = top_value_width;

            // Set everything related to column width
            xrDataLeftRelationship.Width = column_width_top;

            xrPanelLeft.Width = column_width_top;
            xrPanelLeftInner.Width = column_width_top;

            // The vertical line is placed at half the column width, relative to the panel. For
            // example, a 343 column gives 171.
            xrLineLeft.Left = column_width_top / 2;
            xrDataLeftName.Width = top_name_width;
            
            xrDataLeftBirthDate.Left = xrLabelLeftBirth.Right;
            xrDataLeftBirthDate.Width = top_value_width;
            
            xrDataLeftBirthPlace.Left = xrLabelLeftBirth.Right;
            xrDataLeftBirthPlace.Width = top_value_width;
            
            xrDataLeftDeathDate.Left = xrLabelLeftDeath.Right;
            xrDataLeftDeathDate.Width = top_value_width;
            
            xrDataLeftDeathPlace.Left = xrLabelLeftDeath.Right;
            xrDataLeftDeathPlace.Width = top_value_width;

            // The right column is one unit narrower than the left. Its panel is anchored so that
            // its left edge sits column_width_top in from the report's right edge, for example 700
            // - 343 = 357.
            xrDataRightRelationship.Width = column_width_top - 1;

            xrPanelRight.Left = this.width - column_width_top;
            xrPanelRight.Width = column_width_top - 1;
            xrPanelRightInner.Width = column_width_top - 1;
            xrLineRight.Left = column_width_top / 2;
            
            xrDataRightName.Width = top_name_width;
            xrDataRightBirthDate.Left = xrLabelRightBirth.Right;
            xrDataRightBirthDate.Width = top_value_width;
            
            xrDataRightBirthPlace.Left = xrLabelRightBirth.Right;
            xrDataRightBirthPlace.Width = top_value_width;
            
            xrDataRightDeathDate.Left = xrLabelRightDeath.Right;
            xrDataRightDeathDate.Width = top_value_width;
            
            xrDataRightDeathPlace.Left = xrLabelRightDeath.Right;
            xrDataRightDeathPlace.Width = top_value_width;

			// Canon/Civil
			xrPanelCivilCanon.Width = width;

			// Both civil/canon rules span the full width, like the panel that holds them.
			xrLine3.Width = width;
			xrLine4.Width = width;
		}

		/// <summary>
		/// This handler is attached to the top panel, so it runs each time that panel prints. An
		/// empty top-left name hides the whole top panel along with the vertical lines in the left
		/// and right pair panels.
		/// </summary>
		private void xrPanelMiddle_BeforePrint(object sender, PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(xrDataTopLeftName.Text))
            {
                // HIDE ALL MIDDLE
                xrLineLeft.Visible = false;
                xrLineRight.Visible = false;
                xrPanelTop.Visible = false;
            }
            // An empty spouse name turns the top-right half into a single placeholder.
            if (string.IsNullOrEmpty(xrDataTopRightName.Text))
            {
                // Change Text, font, etc.
                xrDataTopRightName.BorderWidth = 0;
                // The placeholder takes the caption font, with no underline, grey text and
                // centring.
                xrDataTopRightName.Font = xrLabelTopRightBirth.Font;
                xrDataTopRightName.ForeColor = Color.Gray;
                xrDataTopRightName.Text = FTM.Shared.GlobalStrings.UnknownSpouseLabel;
                xrDataTopRightName.TextAlignment = TextAlignment.MiddleCenter;

                // The placeholder is stretched from the hidden picture's Left to the birth date's
                // right edge, and from its own Top down to the death place's bottom. It covers the
                // whole area that the hidden spouse fields occupied.
                xrDataTopRightName.Left = xrPictTopRight.Left;
                xrDataTopRightName.Width = (xrDataTopRightBirthDate.Right - xrDataTopRightName.Left);
                xrDataTopRightName.Height = (xrDataTopRightDeathPlace.Bottom - xrDataTopRightName.Top);

                xrPictTopRight.Visible = false;
                xrLabelTopRightBirth.Visible = false;
                xrDataTopRightBirthDate.Visible = false;
                xrDataTopRightBirthPlace.Visible = false;
                xrLabelTopRightDeath.Visible = false;
                xrDataTopRightDeathDate.Visible = false;
                xrDataTopRightDeathPlace.Visible = false;
            }
        }

        /// <summary>
        /// If the pair row has no left-hand name, the whole left box is hidden and the ID check is
        /// skipped.
        /// </summary>
        void xrPanelLeft_BeforePrint(object sender, PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(xrDataLeftName.Text))
            {
                // hide if no name available
                xrPanelLeft.Visible = false;
                // The early return matters because the row has no person to compare, and the tag
                // parse below would otherwise run on it.
                return;
            }

            // Get current ID as an string from the panel's tag
            int personID = int.Parse((string)xrPanelLeft.Tag);

            // Verify active/inactive/testperson    
            if (personID != 0 && _person1 != null && (PersonID)personID == _person1.ID)
            {
                // A 3-unit inner border marks the from person's box, and the name keeps a 1-unit
                // underline inside it.
                xrPanelLeftInner.BorderWidth = 3;
                xrDataLeftName.BorderWidth = 1;
            }
        }

        /// <summary>
        /// This handler mirrors xrPanelLeft_BeforePrint for the right column, using colID2 and the
        /// to person.
        /// </summary>
        private void xrPanelRight_BeforePrint(object sender, PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(xrDataRightName.Text))
            {
                // hide if no name available
                xrPanelRight.Visible = false;
                return;
            }

            // Get current ID as an string from the panel's tag
            int personID = int.Parse((string)xrPanelRight.Tag);

            // Verify active/inactive/testperson
            if (personID != 0 && _person2 != null && (PersonID)personID == _person2.ID)
            {
                xrPanelRightInner.BorderWidth = 3;
                xrDataRightName.BorderWidth = 1;
            }
        }

        /// <summary>
        /// All four picture boxes share this handler. Each reads a person ID from its Tag, which is
        /// bound to the row's ID column.
        /// </summary>
        private void xrPicture_BeforePrint(object sender, PrintEventArgs e)
        {
            XRPictureBox picture = sender as XRPictureBox;

            if (picture != null)
            {
                // The same int.Parse rules apply as for the panel tags, so the Tag must hold a
                // numeric string.
                int id = int.Parse(picture.Tag as string);                      // label tag is got updated to be used as PersonID

                // The person is looked up in the data service on every print of the picture, so
                // each row's thumbnail reflects the current stored record.
                IPerson person = dbManager.People.Get(id);

                if (person != null)
                {
                    if (person.Photo != null && person.Photo.Thumbnail != null)
                    {
                        // A stored thumbnail is used whenever the person has a photo that has one.
                        picture.Image = person.Photo.Thumbnail;
                    }
                    else
                    {
                        // Without a thumbnail, a silhouette is chosen by sex. Any value other than
                        // Male or Female gets the unknown silhouette.
                        if (person.Sex == Sex.Male)
                        {
                            picture.Image = GlobalResources.silhouette_male;
                        }
                        else
                            if (Sex.Female == person.Sex)
                        {
                            picture.Image = GlobalResources.silhouette_female;
                        }
                        else
                        {
                            picture.Image = GlobalResources.silhouette_unknown;
                        }
                    }
                }
                else
                {
                    // An ID that finds no person gets a transparent image, so the box keeps its
                    // space but shows nothing.
                    picture.Image = GlobalResources.transparent;
                }
            }
        }

        /// <summary>
        /// All four name labels share this handler. With auto-adjust on, the font is shrunk until
        /// the name fits and no name compression is done.
        /// </summary>
        private void xrName_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel name = sender as XRLabel;
            if (name == null) return;

            // Adjust font size to shrink
            if (_autoAdjustfonts)
            {
                AutoAdjustFont(name);
                return;
            }

            // else adjust name length versus width to fit
            if (name.Width < TextRenderer.MeasureText(name.Text, name.Font).Width)
            {
                // Compression happens only when the Tag holds a person ID string, which the name
                // labels' Tag binding supplies. Any other Tag value leaves the text unchanged.
                string tag = name.Tag as string;
                if (tag != null)
                {
                    int id = int.Parse(tag);              // label tag is got updated to be used as PersonId

                    IPerson person = dbManager.People.Get(id);
                    // The person returned here is used without a null check, unlike the lookup in
                    // xrPicture_BeforePrint.
                    name.Text = person.Name.ToString(new CompressedPersonNameFormatInfo(name.Font, name.Width));
                }
            }
        }



        /// <summary>
        /// Captions, dates, places, relationship text and civil/canon text share this handler. It
        /// does nothing when auto-adjust is off, so long values are left as they are.
        /// </summary>
        private void xrData_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel data = sender as XRLabel;
            if (data == null) return;

            // Adjust font size to shrink
            if (_autoAdjustfonts)
            {
                AutoAdjustFont(data);
            }
        }

        /// <summary>
        /// adjust the xrLabel font to a size to fit the width available
        /// </summary>
        /// <param name="label">target xrLabel</param>
        private void AutoAdjustFont(XRLabel label)
        {
            // Empty text needs no fitting, and the label keeps its current font.
            if (string.IsNullOrEmpty(label.Text)) return;

            // The search starts from the font stored in Tag by SetupReportSpecificSections when
            // there is one. Otherwise it starts from the label's current font.
            Font testFont = (label.Tag is Font) ? (Font)label.Tag : label.Font;

            while (true)
            {
                Size textSize = TextRenderer.MeasureText(label.Text, testFont);
                // Text fits only if it is strictly narrower than the label width minus the left
                // padding and strictly shorter than the label height. Any font under 6.25 points
                // is accepted whether or not the text fits, which stops the loop.
                if ((textSize.Width < label.Width - label.Padding.Left && textSize.Height < label.Height) ||
                    testFont.Size < 6.25f)
                {
                    // If measured size is smaller than label's desired size (in both directions) or we've hit a too-small font size, 
                    // it's good as set it!
                    label.Font = testFont;
                    return;
                }
                else
                {
                    // Else, cycle with a smaller font
                    testFont = new Font(label.Font.FontFamily, testFont.Size - 1, label.Font.Style);
                }
            }
        }

        #endregion
    }
}
