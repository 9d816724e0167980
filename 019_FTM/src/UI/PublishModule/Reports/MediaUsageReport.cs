/*
 * Lays out and fills a media usage report, whose designer groups rows by media title and ID with a
 * header per media item and detail rows of link data. InitializeFromOptions copies the chosen
 * options into the private flags, and SetupReportSpecificSections reads those flags to style the
 * controls, enlarge the picture, shift the fields right and remove fields that were not chosen.
 * The flags therefore need to be set before the setup runs. While printing, the BeforePrint
 * handlers load each media picture, show a lock for private media and blank the empty type labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FamilyTreeMediaShared2 = FTM.UI.PublishModule.Models.ReportOptions;
using ReportUtils = FTM.UI.PublishModule.Utilities.ReportUtils;

namespace FTM.UI.PublishModule.Reports
{
    public partial class MediaUsageReport : BaseReport
    {
        #region Properties

        /// <summary>
        /// These write-only flags are read only by SetupReportSpecificSections. Unless they are
        /// set, only the divider is shown and private media is off.
        /// </summary>
        private bool _includePrivateMedia = false;
        public bool IncludePrivateMedia
        {
            set { _includePrivateMedia = value; }
        }

        private bool _showDate = false;
        public bool ShowDate
        {
            set { _showDate = value; }
        }

        private bool _showDescription = false;
        public bool ShowDescription
        {
            set { _showDescription = value; }
        }

        private bool _showCategories = false;
        public bool ShowCategories
        {
            set { _showCategories = value; }
        }

        private bool _showNotes = false;
        public bool ShowNotes
        {
            set { _showNotes = value; }
        }

        private bool _showDivider = true;
        public bool ShowDivider
        {
            set { _showDivider = value; }
        }

        #endregion

        public MediaUsageReport()
        {
            InitializeComponent();
            reportName = "MediaUsageReport";
            Name = ErrorReportsResource.MediaReport_C_MediaUsage;
        }

        #region Methods

        /// <summary>
        /// The base setup runs first. The flags are overwritten only when the options are
        /// MediaUsageReportOptions; with any other options type they keep their current values.
        /// </summary>
        public override void InitializeFromOptions(FamilyTreeMediaShared2.BaseReportOptions options, IDataService dataManager)
        {
            base.InitializeFromOptions(options, dataManager);

            var specificReportOptions = options as FamilyTreeMediaShared2.MediaUsageReportOptions;
            if (specificReportOptions != null)
            {
                _includePrivateMedia = specificReportOptions.IncludePrivateMedia;
                _showDate = specificReportOptions.ShowDate;
                _showDescription = specificReportOptions.ShowDescription;
                _showCategories = specificReportOptions.ShowCategories;
                _showNotes = specificReportOptions.ShowNotes;
                _showDivider = specificReportOptions.ShowDivider;
            }
        }

        /// <summary>
        /// Styles the controls, then reworks the group header layout from the flags. Positions are
        /// adjusted with += and -= from their designer values, so running this twice on one
        /// instance would shift the controls twice.
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            // Media title 
            FTM.Charting.Shared.Models.TextOptions noteTitleOptions;
            // If key 10 is absent, TryGetValue leaves noteTitleOptions null, and that null is
            // still passed on. The same holds for the label and body lookups below.
            fontOptions.TextOptionsDictionary.TryGetValue(10, out noteTitleOptions);
            ReportUtils.SetControlOptions(xrDataMediaTitle, noteTitleOptions, false);

            // Labels
            FTM.Charting.Shared.Models.TextOptions labelOptions;
            fontOptions.TextOptionsDictionary.TryGetValue(11, out labelOptions);
            ReportUtils.SetControlOptions(xrLabelDate, labelOptions, false);
            ReportUtils.SetControlOptions(xrLabelDescription, labelOptions, false);
            ReportUtils.SetControlOptions(xrLabelCategories, labelOptions, false);
            ReportUtils.SetControlOptions(xrLabelNotes, labelOptions, false);
            ReportUtils.SetControlOptions(xrLabelFilename, labelOptions, false);
            ReportUtils.SetControlOptions(xrLabelType, labelOptions, false);

            // Data
            FTM.Charting.Shared.Models.TextOptions dataOptions;
            fontOptions.TextOptionsDictionary.TryGetValue((int)FTM.Charting.Shared.Models.TextType.Report_Body, out dataOptions);
            ReportUtils.SetControlOptions(xrDataDate, dataOptions, false);
            ReportUtils.SetControlOptions(xrDataDescription, dataOptions, false);
            ReportUtils.SetControlOptions(xrDataCategories, dataOptions, false);
            ReportUtils.SetControlOptions(xrDataNotes, dataOptions, false);
            ReportUtils.SetControlOptions(xrDataFilename, dataOptions, false);
            ReportUtils.SetControlOptions(xrDataLinkData, dataOptions, false);

            // All three lines are stretched to the report's width, so they span the printable area
            // whatever the page setup.
            xrLineTitle.Width = width;
            xrLineDivider.Width = width;
            xrLineFooter.Width = width;

            // Divider
            xrLineDivider.Visible = _showDivider;

            // Media photos adjusted by the height of the optional fields
            var mediaPhotoShift = 0;
            // The picture grows by the total height of the chosen optional fields. For example,
            // with a date of height 20 and notes of height 50 chosen, and description and
            // categories off, the shift is 70. The picture then gains 70 in both width and height,
            // and every field control moves 70 to the right to make room.
            mediaPhotoShift += _showDate ? xrDataDate.Height : 0;
            mediaPhotoShift += _showDescription ? xrDataDescription.Height : 0;
            mediaPhotoShift += _showCategories ? xrDataCategories.Height : 0;
            mediaPhotoShift += _showNotes ? xrDataNotes.Height : 0;
            xrPictMedia.Width += mediaPhotoShift;
            xrPictMedia.Height += mediaPhotoShift;

            // Title adjusted by the height of the optional fields
            xrLine1.Left += mediaPhotoShift;
            // After moving right, the width is recomputed so that the right edge stays at the
            // report width rather than running past it.
            xrLine1.Width = width - xrLine1.Left;
            xrDataMediaTitle.Left += mediaPhotoShift;
            // The title is narrowed by the lock icon's width, and the icon is then placed at the
            // title's right edge, so both end at the report width.
            xrDataMediaTitle.Width = width - xrPictPrivate.Width - xrDataMediaTitle.Left;
            xrPictPrivate.Left = xrDataMediaTitle.Right;

            // Labels adjusted by the width of the media photos
            xrLabelDate.Left += mediaPhotoShift;
            xrDataDate.Left += mediaPhotoShift;
            xrDataDate.Width = width - xrDataDate.Left;

            xrLabelDescription.Left += mediaPhotoShift;
            xrDataDescription.Left += mediaPhotoShift;
            xrDataDescription.Width = width - xrDataDescription.Left;

            xrLabelCategories.Left += mediaPhotoShift;
            xrDataCategories.Left += mediaPhotoShift;
            xrDataCategories.Width = width - xrDataCategories.Left;

            xrLabelNotes.Left += mediaPhotoShift;
            xrDataNotes.Left += mediaPhotoShift;
            xrDataNotes.Width = width - xrDataNotes.Left;

            xrLabelFilename.Left += mediaPhotoShift;
            xrDataFilename.Left += mediaPhotoShift;
            xrDataFilename.Width = width - xrDataFilename.Left;

            xrLabelType.Left += mediaPhotoShift;
            xrDataLinkData.Left += mediaPhotoShift;
            xrDataLinkData.Width = width - xrDataLinkData.Left;

            // Adjust locations and delete controls if not selected
            var y = 0;
            // Each unselected pair is removed from the header, and every control below it moves up
            // by the label's height. Later blocks adjust Top values already moved by earlier
            // blocks, so the shifts add up. For example, hiding the date (20) and the categories
            // (20) raises the filename fields by 40 and adds 40 to y.
            if(!_showDate)
            {
                GroupHeaderMediaTitle.Controls.Remove(xrLabelDate);
                GroupHeaderMediaTitle.Controls.Remove(xrDataDate);
                y += xrLabelDate.Height;
                xrLabelDescription.Top -= xrLabelDate.Height;
                xrDataDescription.Top -= xrLabelDate.Height;
                xrLabelCategories.Top -= xrLabelDate.Height;
                xrDataCategories.Top -= xrLabelDate.Height;
                xrLabelNotes.Top -= xrLabelDate.Height;
                xrDataNotes.Top -= xrLabelDate.Height;
                xrLabelFilename.Top -= xrLabelDate.Height;
                xrDataFilename.Top -= xrLabelDate.Height;
            }

            if (!_showDescription)
            {
                GroupHeaderMediaTitle.Controls.Remove(xrLabelDescription);
                GroupHeaderMediaTitle.Controls.Remove(xrDataDescription);
                y += xrLabelDescription.Height;
                xrLabelCategories.Top -= xrLabelDescription.Height;
                xrDataCategories.Top -= xrLabelDescription.Height;
                xrLabelNotes.Top -= xrLabelDescription.Height;
                xrDataNotes.Top -= xrLabelDescription.Height;
                xrLabelFilename.Top -= xrLabelDescription.Height;
                xrDataFilename.Top -= xrLabelDescription.Height;
            }

            if (!_showCategories)
            {
                GroupHeaderMediaTitle.Controls.Remove(xrLabelCategories);
                GroupHeaderMediaTitle.Controls.Remove(xrDataCategories);
                y += xrLabelCategories.Height;
                xrLabelNotes.Top -= xrLabelCategories.Height;
                xrDataNotes.Top -= xrLabelCategories.Height;
                xrLabelFilename.Top -= xrLabelCategories.Height;
                xrDataFilename.Top -= xrLabelCategories.Height;
            }

            if (!_showNotes)
            {
                GroupHeaderMediaTitle.Controls.Remove(xrLabelNotes);
                GroupHeaderMediaTitle.Controls.Remove(xrDataNotes);
                y += xrLabelNotes.Height;
                xrLabelFilename.Top -= xrLabelNotes.Height;
                xrDataFilename.Top -= xrLabelNotes.Height;
            }

            // The accumulated height y of all removed rows is taken off the inner line and the
            // header band, so no empty gap is left where the fields were.
            xrLine1.Top -= y;
            GroupHeaderMediaTitle.Height -= y;
        }

        #endregion

        #region Events

        /// <summary>
        /// The Tag is bound to colID and arrives as a string. int.Parse throws if it is not
        /// numeric. If no media is found for the ID, the picture is left unchanged.
        /// </summary>
        private void xrPictMedia_BeforePrint(object sender, PrintEventArgs e)
        {
            var pictMedia = (XRPictureBox)sender;
            if (pictMedia.Tag != null)
            {
                var imageID = (MediaID)int.Parse((string)pictMedia.Tag);
                var media = dbManager.Media.Get(imageID);
                if (media != null)
                {
                    var image = media.Thumbnail;
                    if (image != null)
                        pictMedia.Image = image.HorizontalResolution > 96f ? new Bitmap(image) : image;
                    else
                        pictMedia.Image = new Bitmap(ImageUtils.GetMediaImage(media));
                }
            }
        }


        /// <summary>
        /// The label text comes through the "{0}:" binding format. When the type value is empty,
        /// the text matches GlobalStrings.LabelFormat formatted with an empty string. In that case
        /// it is cleared so that a bare label is not printed.
        /// </summary>
        private void xrLabelType_BeforePrint(object sender, PrintEventArgs e)
        {
            var label = sender as XRLabel;
            if (label.Text.Equals(string.Format(GlobalStrings.LabelFormat, string.Empty)))
                label.Text = string.Empty;
        }

        /// <summary>
        /// The Tag is bound to colIsPrivate. bool.TryParse accepts "True" or "False" in any letter
        /// case. A null or unparsable tag leaves iSPrivate false, so no lock image is shown.
        /// Setting the image to null clears any lock left over from the previous group.
        /// </summary>
        private void xrPictPrivate_BeforePrint(object sender, PrintEventArgs e)
        {
            var pictMedia = sender as XRPictureBox;
            if (pictMedia != null)
            {
                bool iSPrivate;
                bool.TryParse(pictMedia.Tag as string, out iSPrivate);
                pictMedia.Image = iSPrivate ? GlobalResources.lock_mini : null;
            }
        }

        #endregion


    }
}
