/*
 * Lays out one child's block in a family group sheet report: order and gender labels, a facts
 * subreport, rows for the preferred and other spouses, a thumbnail and a blended-family icon.
 * InitDataSource supplies the single child row, the facts and the data service.
 * SetupReportSpecificSections then sizes the controls to the page width and removes the ones the
 * options turn off, shrinking the detail band as it goes. It must run before printing, because it
 * stores the flags that the BeforePrint handlers read. While printing, those handlers pick the
 * images and drop empty spouse rows.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using System.Collections.Generic;

namespace FTM.UI.PublishModule.Reports
{
    /// <summary>
	/// FGSChildSection - The report section showing a single child with spouses, facts and thumbnail
	/// </summary>
	public partial class FGSChildSection : XtraReport
    {
        /// <summary>
        /// When true, the spouse handlers return at once, so empty spouse rows still print.
        /// </summary>
        bool _includeBlankFacts;
        /// <summary>
        /// When true, a person without a thumbnail gets a silhouette image chosen by sex.
        /// </summary>
        bool _useSilhouettes;

        /// <summary>
        /// Used by xrPictureBoxChild_BeforePrint to look up the person; set by InitDataSource or by
        /// the DataManager setter.
        /// </summary>
        private IDataService _dataManager;

        /// <summary>
        /// Created once in the constructor as the subreport's source; the designer's Dispose
        /// disposes it through ReportSource.
        /// </summary>
        private readonly FGSChildFactSection _fgsChildFactSection;

        public FGSChildSection()
        {
            InitializeComponent();
            _fgsChildFactSection = new FGSChildFactSection();
            xrSubreportFacts.ReportSource = _fgsChildFactSection;
        }

        public IDataService DataManager
        {
            set { _dataManager = value; }
        }

        public void SetupReportSpecificSections(bool includeThumbnails, FontOptions fontOptions, int width, bool includeOtherSpouses, bool includeBlankFacts, bool useSil, bool viewBlended)
        {
            
            TextOptions options;
            // The bool result of TryGetValue is dropped, so if the key is missing, options keeps
            // its type's default value. Header options go to the order and gender labels, body
            // options to the spouse labels.
            _ = fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out options);
            ReportUtils.SetControlOptions(xrLabelOrder, options, true);
            ReportUtils.SetControlOptions(xrLabelGender, options, true);
            _ = fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out options);
            ReportUtils.SetControlOptions(xrLabelSpouse, options, false);
            ReportUtils.SetControlOptions(xrLabelOtherSpouses, options, false);
            
            // Spouse rows fill the space right of their left edge, minus the thumbnail column. For
            // example, width 700, Left 100 and picture width 80 give 520.
            xrRichTextSpouse.Width = width - xrRichTextSpouse.Left - xrPictureBoxChild.Width;
            xrRichTextOtherSpouses.Width = width - xrRichTextOtherSpouses.Left - xrPictureBoxChild.Width;

            xrPictureBoxChild.Visible = includeThumbnails;
            // Without the blended view, the icon is removed and both spouse rows move up by its
            // height; the subreport and the band shrink by the same amount.
            if (!viewBlended)
            {
                xrPictureBoxBlendedIcon.Visible = false;
                xrLabelSpouse.Location = new Point(xrLabelSpouse.Location.X, xrLabelSpouse.Location.Y - xrPictureBoxBlendedIcon.Height);
                // The rich text takes the label's new Y so the two stay on one line.
                xrRichTextSpouse.Location = new Point(xrRichTextSpouse.Location.X, xrLabelSpouse.Location.Y);
                xrLabelOtherSpouses.Location = new Point(xrLabelOtherSpouses.Location.X, xrLabelOtherSpouses.Location.Y - xrPictureBoxBlendedIcon.Height);
                xrRichTextOtherSpouses.Location = new Point(xrRichTextOtherSpouses.Location.X, xrLabelOtherSpouses.Location.Y);
                xrSubreportFacts.Height -= xrPictureBoxBlendedIcon.Height;
                Detail.Controls.Remove(xrPictureBoxBlendedIcon);
                Detail.Height -= xrPictureBoxBlendedIcon.Height;
            }
            
            if (includeThumbnails)
            {
                xrSubreportFacts.Width = width - xrLabelOrder.Width - xrPictureBoxChild.Width;
                xrPictureBoxChild.Left = xrSubreportFacts.Left + xrSubreportFacts.Width;
            }
            else
            {
                xrSubreportFacts.Width = width - xrLabelOrder.Width;
                // Without thumbnails, the spouse rows take back the picture column; in the example
                // above, 520 grows to 600.
                xrRichTextSpouse.Width += xrPictureBoxChild.Width;
                xrRichTextOtherSpouses.Width += xrPictureBoxChild.Width;
                Detail.Controls.Remove(xrPictureBoxChild);
                // The band shrinks by the picture's height minus the subreport's. For example, a
                // picture 120 high and a subreport 80 high take 40 off the band.
                Detail.Height -= xrPictureBoxChild.Height - xrSubreportFacts.Height;
            }

            xrRichTextOtherSpouses.Visible = xrLabelOtherSpouses.Visible = includeOtherSpouses;
            if (!includeOtherSpouses)
            {
                Detail.Controls.Remove(xrRichTextOtherSpouses);
                Detail.Controls.Remove(xrLabelOtherSpouses);
                // Only the label's height is taken from the band when the other-spouses row is
                // removed.
                Detail.Height -= xrLabelOtherSpouses.Height;
            }

            xrLine1.Width = width;
            // Runs after the width steps above so the facts section is laid out to the subreport's
            // final width.
            _fgsChildFactSection.SetupReportSpecificSections(fontOptions, xrSubreportFacts.Width);
            _includeBlankFacts = includeBlankFacts;
            _useSilhouettes = useSil;
        }

        void xrPictureBoxChild_BeforePrint(object sender, PrintEventArgs e)
        {
            // Tag is bound to PersonId, so the cast expects an int. The image is first reset to
            // transparent, and it stays transparent when there is no photo and silhouettes are
            // off.
            var control = sender as XRPictureBox;
            var personId = (int)control.Tag;
            control.Image = GlobalResources.transparent;

            if (PersonID.None != (PersonID)personId)
            {
                IPerson pers = _dataManager.People.Get(personId);
                if (null != pers)
                {
                    // A real thumbnail wins over any silhouette. Male and female get their own
                    // silhouettes, and any other sex gets the unknown one.
                    if (null != pers.Photo && null != pers.Photo.Thumbnail)
                    {
                        control.Image = pers.Photo.Thumbnail;
                    }
                    else if (Sex.Male == pers.Sex && _useSilhouettes)
                    {
                        control.Image = GlobalResources.silhouette_male;
                    }
                    else if (Sex.Female == pers.Sex && _useSilhouettes)
                    {
                        control.Image = GlobalResources.silhouette_female;
                    }
                    else if (_useSilhouettes)
                    {
                        control.Image = GlobalResources.silhouette_unknown;
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the child in a one-element list, so this report prints exactly one detail row. The
        /// child's formatted facts feed the subreport.
        /// </summary>
        public void InitDataSource(FGSChild child, IDataService dbManager, WorkItem workItem)
        {
            _dataManager = dbManager;
            _fgsChildFactSection.DataSource = child.FormattedFacts;
            _fgsChildFactSection.DataManager = dbManager;
            _fgsChildFactSection.WorkItem = workItem;
            DataSource = new List<FGSChild> {child};
        }

        void xrLabelSpouses_BeforePrint(object sender, PrintEventArgs e)
        {
            if (_includeBlankFacts) return;
            var control = sender as XRControl;
            if (null != control)
            {
                // Tag is bound to the PreferredSpouse RTF, and a null tag counts as empty. The RTF
                // is turned into plain text and trimmed. If nothing is left, printing is cancelled
                // and both spouse controls are removed. The other-spouses row then moves up by the
                // taller of the two heights, and the band shrinks by that amount.
                if (null == control.Tag || control.Tag is string)
                {
                    var value = control.Tag is string ? Utils.RtfToText((string) control.Tag, true).Trim() : string.Empty;
                    if (string.IsNullOrEmpty(value))
                    {
                        e.Cancel = true;
                        Detail.Controls.Remove(xrLabelSpouse);
                        Detail.Controls.Remove(xrRichTextSpouse);
                        var hgt = Math.Max(xrLabelSpouse.Height, xrRichTextSpouse.Height);
                        xrLabelOtherSpouses.Top -= hgt;
                        xrRichTextOtherSpouses.Top -= hgt;
                        Detail.Height -= hgt;
                    }
                }
            }
        }

        void xrRichTextSpouse_BeforePrint(object sender, PrintEventArgs e)
        {
            if (_includeBlankFacts) return;
            var control = sender as XRControl;
            if (null != control)
            {
                // Cancels printing of the rich text when its bound text is empty.
                if (string.IsNullOrEmpty(control.Text))
                {
                    e.Cancel = true;
                }
            }
        }

        void xrLabelOtherSpouses_BeforePrint(object sender, PrintEventArgs e)
        {
            if (_includeBlankFacts) return;
            var control = sender as XRControl;
            if (null != control)
            {
                if (null == control.Tag || control.Tag is string)
                {
                    // Same test as for the preferred spouse. Here both controls are removed and
                    // the band shrinks by the taller of their heights, with nothing below to move
                    // up.
                    var value = control.Tag is string ? Utils.RtfToText((string) control.Tag, true).Trim() : string.Empty;
                    if (string.IsNullOrEmpty(value))
                    {
                        e.Cancel = true;
                        Detail.Controls.Remove(xrLabelOtherSpouses);
                        Detail.Controls.Remove(xrRichTextOtherSpouses);
                        var hgt = Math.Max(xrLabelOtherSpouses.Height, xrRichTextOtherSpouses.Height);
                        Detail.Height -= hgt;
                    }
                }
            }
        }

        void xrRichTextOtherSpouses_BeforePrint(object sender, PrintEventArgs e)
        {
            if (_includeBlankFacts) return;
            var control = sender as XRControl;
            if (null != control)
            {
                // Cancels printing of the other-spouses rich text when its text is empty.
                if (string.IsNullOrEmpty(control.Text))
                {
                    e.Cancel = true;
                }
            }
        }

        private void xrPictureBoxBlendedIcon_BeforePrint(object sender, PrintEventArgs e)
        {
            // GetCurrentRow gives the FGSChild being printed, and its owner type picks the icon.
            // Any other owner type, or a row that is not an FGSChild, cancels printing of the
            // icon.
            var fgs = GetCurrentRow() as FGSChild;
            if (fgs != null)
            {
                XRPictureBox pic = (XRPictureBox)sender;
                switch (fgs.BlendedChildOwnerType)
                {
                    case BlendedFamilyChildOwner.Ours:
                        pic.Image = GlobalResources.blendedFamily_couple;
                        break;
                    case BlendedFamilyChildOwner.His:
                        pic.Image = GlobalResources.blendedFamily_father;
                        break;
                    case BlendedFamilyChildOwner.Hers:
                        pic.Image = GlobalResources.blendedFamily_mother;
                        break;
                    default:
                        e.Cancel = true;
                        break;
                }
            }
            else
            {
                e.Cancel = true;
            }
        }
    }
}
