using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    public partial class DocumentedFactsReport : BaseReport
    {
        /// <summary>
        /// Whether or not to show a divider line after the facts belonging to a single person.
        /// </summary>
        public bool ShowDivider
        {
            set { _showDivider = value; }
        }

        // banded fields
        private string _factTypeName = string.Empty;
        private bool _showDivider = true;
        private bool _showNotes;
        private bool _showRating;
        private string _lastPerson = string.Empty;

        /// <summary>
        /// Gets or sets whether indivdiual source citation notes are displayed with the detailed citation.
        /// </summary>
        public bool ShowNotes
        {
            get { return _showNotes; }
            set { _showNotes = value; }
        }

        /// <summary>
        /// Gets or sets whether indivdiual source citation ratings are displayed in a graphical form.
        /// </summary>
        public bool ShowRating
        {
            get { return _showRating; }
            set { _showRating = value; }
        }

        public DocumentedFactsReport()
        {
            InitializeComponent();

            // Set up initialization data
            reportName = "DocumentedFactsReport";
            Name = SourceReportsResource.SourceReport_C_Documented_Events;
            // Person names act as clickable items, and their Bookmark is bound to colPersonID.
            RegisterClickableReportItem(xrDataPerson);
        }

        protected override void SetupReportSpecificSections()
        {
            // Get the font info
            TextOptions options;
            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
            ReportUtils.SetControlOptions(xrDataPerson, options, false);

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_BodyLabel, out options);
            ReportUtils.SetControlOptions(xrLabelType, options, false);
            ReportUtils.SetControlOptions(xrDataSourceNo, options, false);
            ReportUtils.SetControlOptions(xrLabelNotes, options);
            ReportUtils.SetControlOptions(xrLabelRating, options);

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
            ReportUtils.SetControlOptions(xrDataFactData, options, false);
            ReportUtils.SetControlOptions(xrDataSourceCitation, options, false);
            ReportUtils.SetControlOptions(xrRichTextNotes, options, false);
            ReportUtils.SetControlOptions(xrLabelRatingNote, options);
            // update the widths of the changable controls to be initialized at the size of the report
            xrLineTitle.Width = width;
            xrLineDivider.Width = width;
            xrLineFooter.Width = width;

            // The divider lives in the person group footer. Hiding it keeps the footer band but
            // leaves the line out.
            xrLineDivider.Visible = _showDivider;

            xrDataPerson.Width = width;
            // These controls start at a left indent and stretch to the report width, so their
            // width is the page width minus their own Left offset.
            xrDataFactData.Width = width - xrDataFactData.Left;
            xrDataSourceCitation.Width = width - xrDataSourceCitation.Left;
            xrRichTextNotes.Width = width - xrRichTextNotes.Left;

            // Conditionally show source citation ratings as graphics underneath the citation details
            xrLabelRating.Visible = _showRating;
            xrLabelRatingNote.Visible = _showRating;
            xrPictStar1.Visible = _showRating;
            xrPictStar2.Visible = _showRating;
            xrPictStar3.Visible = _showRating;
            xrPictStar4.Visible = _showRating;

            // If ratings are not being shown, remove graphical star elements and adjust detail band height
            if (_showRating == false)
            {
                // need to move the notes labels up to where the rating label was before it was removed.
                xrLabelNotes.Top = xrLabelRating.Top;
                // The notes controls take the rating controls' positions before those are removed.
                // The Detail.Height reduction below assumes this move, otherwise a gap would
                // remain where the ratings were.
                xrRichTextNotes.Top = xrLabelRatingNote.Top;

                Detail.Controls.Remove(xrLabelRating);
                Detail.Controls.Remove(xrLabelRatingNote);
                Detail.Controls.Remove(xrPictStar1);
                Detail.Controls.Remove(xrPictStar2);
                Detail.Controls.Remove(xrPictStar3);
                Detail.Controls.Remove(xrPictStar4);
                // The band shrinks by the rating label's height only. This assumes the star boxes
                // and rating note fit inside that same row.
                Detail.Height -= xrLabelRating.Height;
            }

            // Conditionally show source citation notes underneath the source citation details
            xrLabelNotes.Visible = _showNotes;
            xrRichTextNotes.Visible = _showNotes;

            // If notes are not being shown, remove the rich text box and adjust detail band height
            if (_showNotes == false)
            {
                Detail.Controls.Remove(xrRichTextNotes);
                Detail.Controls.Remove(xrLabelNotes);

                // The band shrinks by the notes rich text's height. This runs after the rating
                // shrink, so the two reductions add up when both options are off.
                Detail.Height -= xrRichTextNotes.Height;
            }
        }

        #region event handling
        /// <summary>
        /// If person has not changed, repeat name so users will know which person these data pertain to
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xrDataPerson_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel lbl = sender as XRLabel;
            if (lbl == null)
                return;

            // Tag is bound to colPersonID, so the comparison is by ID rather than display name.
            // Two people with the same name still each get a fresh header, and a repeated page
            // header for the same ID gets the continuation suffix.
            string currentPersonID = lbl.Tag as string;

            if (currentPersonID != null && currentPersonID.Equals(_lastPerson))
                lbl.Text += GlobalStrings.ConT;

            // _lastPerson is updated on every print, including the first print for a new person.
            // The next repeat of that header is therefore recognised as a continuation.
            _lastPerson = currentPersonID;
        }

        /// <summary>
        /// Only display Fact Type Label when fact type changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xrLabelType_BeforePrint(object sender, PrintEventArgs e)
        {
            object val = GetCurrentColumnValue("colFactType");
            if (val != null)
            {
                string currentFactType = val.ToString();

                // Check field value, to see if we are going to be printing a newly sorted fact type.
                if (_factTypeName != null && currentFactType != _factTypeName)
                {
                    _factTypeName = currentFactType;
                }
            }
            else
            {
                e.Cancel = true;
            }

            XRLabel label = sender as XRLabel;
            // The binding format "{0}:" turns an empty fact type into a lone ":". That case is
            // suppressed so no bare colon prints.
            if (label != null && string.Compare(label.Text, ":", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Implements the BaseReport InitializefromOptions method.
        /// </summary>
        /// <param name="options">A report options configuration object.</param>
        /// <param name="dataManager"></param>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            // The same options object is cast to two types, so it must be a
            // DocumentedFactsReportOptions that is also a SelectedIndividualReportOptions; any
            // other type throws InvalidCastException. The flags are set before the base call,
            // which is expected to lay out the sections that read them.
            _showDivider = ((SelectedIndividualReportOptions)options).ShowDivider;
            _showNotes = ((DocumentedFactsReportOptions)options).IncludeCitationNotes;
            _showRating = ((DocumentedFactsReportOptions)options).IncludeCitationRating;

            base.InitializeFromOptions(options, dataManager);
        }

        private void xrDataSourceNo_BeforePrint(object sender, PrintEventArgs e)
        {
            // hide number if sourceUsage is empty
            object val = GetCurrentColumnValue("colSourceCitation");

            // The citation is bound as Rtf, so a row without a citation leaves this column null or
            // empty. The running record number is hidden for that row.
            if (string.IsNullOrEmpty(val as string))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shows each rating star as filled or empty according to the citation rating.
        /// </summary>
        private void xrPictStar_BeforePrint(object sender, PrintEventArgs e)
        {
            XRPictureBox pictureBox = sender as XRPictureBox;

            if (pictureBox == null)
            {
                return;
            }

            // set initial default color
            Bitmap inactive = GlobalResources.star_empty_small;
            // The empty image is assigned before any early return because the picture box is
            // reused across detail rows. Without it, a row with no rating would keep the previous
            // row's stars.
            pictureBox.Image = inactive;

            string rating = pictureBox.Tag as string;
            if (string.IsNullOrEmpty(rating))
            {
                return;
            }

            // get the number of stars from the first character of the rating
            int number = int.Parse(rating.Substring(0, 1));

            // calculated ratings use a different star color
            Bitmap active = rating.Contains(GlobalStrings.CalcualtedRating) ?
                GlobalResources.star_gold_small :
                GlobalResources.star_blue_small;

            switch (pictureBox.Name)
            {
                case "xrPictStar1":
                    // Each star box shows the active image only when the rating's leading digit
                    // reaches its position. For example, "3..." fills stars 1-3 and leaves star 4
                    // empty. All four boxes bind Tag to the same rating column, so they are told
                    // apart only by Name; renaming a box in the designer leaves it stuck on the
                    // empty image.
                    pictureBox.Image = number >= 1 ? active : inactive;
                    break;
                case "xrPictStar2":
                    pictureBox.Image = number >= 2 ? active : inactive;
                    break;
                case "xrPictStar3":
                    pictureBox.Image = number >= 3 ? active : inactive;
                    break;
                case "xrPictStar4":
                    pictureBox.Image = number >= 4 ? active : inactive;
                    break;
            }
        }
        #endregion
    }
}
