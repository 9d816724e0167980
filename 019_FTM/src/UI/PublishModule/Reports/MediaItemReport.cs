/*
 * Builds a DevExpress report for one media item, with the picture in an image header band, a
 * details panel and optional notes in the Detail band, and a nested report listing the item's
 * links grouped by person. Settings arrive through the write-only setters or InitializeFromOptions
 * and are stored in fields. SetupReportSpecificSections reads those fields to apply fonts, hide
 * sections, load and size the picture and lay out widths, so the fields must be set before it
 * runs. At print time, BeforePrint handlers adjust each row: they suppress the not-found message
 * when the file exists, show a lock icon for private rows and add a colon to link types.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    public class MediaItemReport : BaseReport
    {
        /// <summary>
        /// The item whose picture is loaded. When null, the image, Detail and links bands are
        /// hidden.
        /// </summary>
        private IMedia _media;
        private bool _showNotes;
        /// <summary>
        /// Links and picture display default to on, while notes default to off until set.
        /// </summary>
        private bool _showLinks = true;
        private bool _canDisplayMedia = true;
        /// <summary>
        /// Values 1 to 6 select a fixed fraction of the page width. Any other value, including the
        /// default 0, selects automatic sizing.
        /// </summary>
        private int _imageSize;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Write-only alternatives to the options object. Media and CanDisplayMedia can be set only
        /// this way.
        /// </summary>
        public IMedia Media { set { this._media = value; } }
        public bool CanDisplayMedia { set { _canDisplayMedia = value; } }
        public bool ShowNotes { set { _showNotes = value; } }
        public bool ShowLinks { set { _showLinks = value; } }
        public int ImageSize { set { _imageSize = value; } }

        /// <summary>
        /// InitializeComponent must run first because it creates every control that the later setup
        /// code resizes and moves.
        /// </summary>
        public MediaItemReport()
        {
            InitializeComponent();
            reportName = "MediaItemReport";
            this.Name = ErrorReportsResource.MediaReport_A_MediaItem;
        }

        /// <summary>
        /// The fields are copied only when options is a MediaItemReportOptions; any other type
        /// leaves them unchanged. They are assigned before the base call so they are already in
        /// place when the base class initializes.
        /// </summary>
        public override void InitializeFromOptions(BaseReportOptions options, IDataService dataManager)
        {
            MediaItemReportOptions mityOptions = options as MediaItemReportOptions;
            if (mityOptions != null)
            {
                this._showNotes = mityOptions.ShowNotes;
                this._showLinks = mityOptions.ShowLinks;
                this._imageSize = mityOptions.ImageSize;
            }
            base.InitializeFromOptions(options, dataManager);
        }


        protected override void SetupReportSpecificSections()
        {
            TextOptions textOptions;
            // Each TryGetValue overwrites textOptions, so a missing key passes the default value
            // on rather than the previous style.
            fontOptions.TextOptionsDictionary.TryGetValue(10, out textOptions);
            ReportUtils.SetControlOptions(xrLabelLinks, textOptions, false);

            fontOptions.TextOptionsDictionary.TryGetValue(11, out textOptions);
            ReportUtils.SetControlOptions(xrLabelCaption, textOptions, false);
            ReportUtils.SetControlOptions(xrLabelDate, textOptions, false);
            ReportUtils.SetControlOptions(xrLabelCategories, textOptions, false);
            ReportUtils.SetControlOptions(xrLabelDescription, textOptions, false);
            ReportUtils.SetControlOptions(xrLabelNotes, textOptions, false);
            ReportUtils.SetControlOptions(xrLabelLinkType, textOptions, false);

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            ReportUtils.SetControlOptions(xrDataCaption, textOptions, false);
            ReportUtils.SetControlOptions(xrDataDate, textOptions, false);
            ReportUtils.SetControlOptions(xrDataCategories, textOptions, false);
            ReportUtils.SetControlOptions(xrDataDescription, textOptions, false);
            ReportUtils.SetControlOptions(xrDataNote, textOptions, false);
            ReportUtils.SetControlOptions(xrDataLinkData, textOptions, false);

            // Removes both note controls from the Detail band and shrinks the band by the label's
            // height so no blank gap remains.
            if (!_showNotes)
            {
                XRControl controlContainer = (XRControl)Bands["Detail"];
                controlContainer.Controls.Remove(xrLabelNotes);
                controlContainer.Controls.Remove(xrDataNote);
                controlContainer.Height -= xrLabelNotes.Height;
            }

            // The whole links report is hidden and collapsed to zero height rather than removed.
            if (!_showLinks)
            {
                XRControl detailReportLinksControl = (XRControl)Bands["DetailReportLinks"];
                detailReportLinksControl.Visible = false;
                detailReportLinksControl.Height = 0;
            }

            // The rules and the details panel are stretched to the report's width field so they
            // span the page.
            xrLine1.Width = width;
            xrLine2.Width = width;
            xrLine3.Width = width;
            xrLine4.Width = width;
            xrLineFooter.Width = width;

            xrPanelDetails.Width = width;

            // Picture source priority: the file on disk, then the fallback image if loading
            // throws, then the stored thumbnail or a missing-media image when the file is absent.
            if (_media != null && _canDisplayMedia)
            {
                if (File.Exists(_media.Filename))
                {
                    try
                    {
                        if (ImageUtils.IsAwalk(_media.Filename))
                        {
                            xrPictMedia.Image = new Bitmap(FTM.Shared.Controls.ImageProcessing.ImageUtils.GetImageFromTap(_media.Filename));
                        }
                        else
                        {
                            // Copying into a new Bitmap detaches the image from the stream, so the
                            // stream can close and the temporary image can be disposed without
                            // invalidating the picture.
                            using (var stream = new System.IO.FileStream(_media.Filename, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                            {
                                var tmpThumbnail = System.Drawing.Image.FromStream(stream);
                                xrPictMedia.Image = new Bitmap(tmpThumbnail);
                                tmpThumbnail.Dispose();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Any load failure falls back to the image that ImageUtils.GetMediaImage
                        // gives for this media.
                        xrPictMedia.Image = new Bitmap(ImageUtils.GetMediaImage(_media));
                    }
                    finally
                    {
                        // Runs after both success and failure to reclaim memory from the loaded
                        // images.
                        GC.Collect();
                    }

                }
                else
                {
                    // The thumbnail is copied into a new Bitmap, and the shared missing-media
                    // resource is used when there is no thumbnail.
                    xrPictMedia.Image = (_media.Thumbnail != null ? new Bitmap(_media.Thumbnail) : GlobalResources.media_missing);
                }

                // Example: with a page width of 600 and an image size of 3, the picture becomes
                // 600 wide and 300 high.
                switch (_imageSize)
                {
                    case 1:
                        SetImageSizePercent(.25f);
                        break;
                    case 2:
                        SetImageSizePercent(.33f);
                        break;
                    case 3:
                        SetImageSizePercent(.5f);
                        break;
                    case 4:
                        SetImageSizePercent(.67f);
                        break;
                    case 5:
                        SetImageSizePercent(.75f);
                        break;
                    case 6:
                        SetImageSizePercent(1f);
                        break;
                    default:
                        SetImageSizeAuto();
                        break;
                }

                xrPictMedia.Top = 0;
                // Centers the picture horizontally. After percentage sizing the picture spans the
                // page, so Left becomes 0.
                xrPictMedia.Left = (width - xrPictMedia.Width) / 2;
            }
            else
            {
                ((XRControl)Bands["GroupHeaderImage"]).Visible = false;
                ((XRControl)Bands["Detail"]).Visible = false;
                ((XRControl)Bands["DetailReportLinks"]).Visible = false;
            }


            // Check if the media is not found, if this is the case display message.
            if (_media != null && !File.Exists(_media.Filename))
            {
                // This check runs even when picture display was switched off. A missing file puts
                // the message directly below the picture.
                xrLabelNotFound.Top = xrPictMedia.Bottom;
                xrLabelNotFound.Width = width;
                xrLabelNotFound.Visible = true;
            }
            else
            {
                // When the file exists or there is no media, the label sits at the picture's top
                // and is hidden.
                xrLabelNotFound.Top = xrPictMedia.Top;
                xrLabelNotFound.Width = width;
                xrLabelNotFound.Visible = false;
            }

            ((XRControl)Bands["GroupHeaderImage"]).Height = xrPictMedia.Height;
            // This replaces the AutoSize or StretchImage mode chosen in SetImageSizeAuto, so zoom
            // is the final mode on every path.
            xrPictMedia.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;

            // Splits the remaining width between caption and date data. Example: width 600 with
            // caption and date labels of 100 each gives half 200, so the date label starts at 300,
            // the date data starts at 400 and is 200 minus the lock icon's width, and the lock
            // follows it.
            int half = (width - xrLabelCaption.Width - xrLabelDate.Width) / 2;
            xrDataCaption.Width = half;
            xrLabelDate.Left = xrLabelCaption.Width + xrDataCaption.Width;
            xrDataDate.Left = xrLabelDate.Left + xrLabelDate.Width;
            xrDataDate.Width = half - xrPictPrivate.Width;
            xrPictPrivate.Left = xrDataDate.Right;

            xrDataCategories.Width = width - xrLabelCategories.Width;
            xrDataDescription.Width = width - xrLabelDescription.Width;

            // Notes share the links' left edge, and both run to the right margin.
            xrDataNote.Width = width - xrDataLinkData.Left;
            xrDataLinkData.Width = width - xrDataLinkData.Left;
        }

        /// <summary>
        /// The height scales with page width, not with the image's own aspect ratio; the zoom mode
        /// set later fits the image inside that box.
        /// </summary>
        private void SetImageSizePercent(float percent)
        {
            xrPictMedia.HeightF = width * percent;
            xrPictMedia.Width = width;
        }

        /// <summary>
        /// Relies on the image already assigned during setup. The local width shadows the
        /// page-width field, which is reached through this.width.
        /// </summary>
        private void SetImageSizeAuto()
        {
            // Integer arithmetic truncates. Example: 400x200 pixels becomes 288x144, giving a max
            // of 288.
            int width = xrPictMedia.Image.Width * 72 / 100;
            int height = xrPictMedia.Image.Height * 72 / 100;
            int max = Math.Max(width, height);
            // A floor of 200 also covers zero-size images, which then take the square branch, so
            // there is no division by zero.
            if (max < 200) max = 200;

            // When the box is large enough in both directions, landscape images keep their aspect
            // ratio; if the box were 300x300, 288x144 stays 288x144. Portrait and square images
            // get a max-by-max square.
            if (max <= xrPictMedia.Width && max <= xrPictMedia.Height)
            {
                if (width > height)
                {
                    xrPictMedia.Width = max;
                    xrPictMedia.Height = max * height / width;
                }
                else
                {
                    xrPictMedia.Width = max;
                    xrPictMedia.Height = max;
                }

                xrPictMedia.Sizing = DevExpress.XtraPrinting.ImageSizeMode.AutoSize;
                if (xrPictMedia.Width >= this.width)
                {
                    // too wide so back off
                    xrPictMedia.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
                    xrPictMedia.Left = 0;
                    xrPictMedia.Width = this.width;
                }
            }
            else
            {
                // Otherwise the picture fills the page width, with proportional height for
                // landscape images and a square for others. Image.Width > Height guarantees a
                // nonzero divisor.
                if (xrPictMedia.Image.Width > xrPictMedia.Image.Height)
                {
                    xrPictMedia.Width = this.width;
                    xrPictMedia.Height = (this.width * xrPictMedia.Image.Height) / xrPictMedia.Image.Width;
                }
                else
                {
                    xrPictMedia.Width = this.width;
                    xrPictMedia.Height = this.width;
                }
            }
        }

        /// <summary>
        /// The Tag is bound to tabMedia.colFullFilename. Cancelling print for existing files leaves
        /// the not-found message only on rows whose file is missing. File.Exists returns false for
        /// a null tag.
        /// </summary>
        private void xrLabelNotFound_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel xrLabelNotFound = sender as XRLabel;

            if (xrLabelNotFound != null && System.IO.File.Exists(xrLabelNotFound.Tag as string))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The Tag is bound to tabMedia.colIsPrivate and must hold text that bool.Parse accepts.
        /// Private rows get the lock icon, and all others have their image cleared.
        /// </summary>
        private void xrPictPrivate_BeforePrint(object sender, PrintEventArgs e)
        {
            XRPictureBox xrPictPrivate = sender as XRPictureBox;
            if (xrPictPrivate != null)
            {
                bool isPrivate = bool.Parse(xrPictPrivate.Tag as string);
                xrPictPrivate.Image = isPrivate ? GlobalResources.lock_mini : null;
            }
        }

        /// <summary>
        /// The colon is added only to non-empty link types, so rows without a type print nothing.
        /// </summary>
        private void xrLabelLinkType_BeforePrint(object sender, PrintEventArgs e)
        {
            XRLabel xrLabelLinkType = sender as XRLabel;

            if (xrLabelLinkType != null && !string.IsNullOrEmpty(xrLabelLinkType.Text))
            {
                xrLabelLinkType.Text += ":";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Controls are bound to columns of tabMedia, tabMediaNotes and
        /// tabMediaUsage, and the links report is grouped by colPerson in ascending order with its
        /// header repeated on every page. Positions and sizes come from the resource file, and the
        /// three BeforePrint handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::FTM.UI.PublishModule.Reports.MediaItemReport));
            this.xrPanelDetails = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrDataCaption = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataDate = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelCategories = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataCategories = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelDescription = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelCaption = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataDescription = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPictPrivate = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrPictMedia = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelLinks = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine4 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLabelLinkType = new DevExpress.XtraReports.UI.XRLabel();
            this.DetailReportLinks = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailLinks = new DevExpress.XtraReports.UI.DetailBand();
            this.xrDataLinkData = new DevExpress.XtraReports.UI.XRRichText();
            this.GroupHeaderLinks = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.GroupHeaderImage = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrLabelNotFound = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataNote = new DevExpress.XtraReports.UI.XRRichText();
            this.xrLabelNotes = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataLinkData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataNote)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine1});
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLine1, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelDetails,
            this.xrLabelNotes,
            this.xrDataNote});
            resources.ApplyResources(this.Detail, "Detail");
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
            // xrPanelDetails
            // 
            this.xrPanelDetails.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine2,
            this.xrDataCaption,
            this.xrLabelDate,
            this.xrDataDate,
            this.xrLabelCategories,
            this.xrDataCategories,
            this.xrLabelDescription,
            this.xrLabelCaption,
            this.xrDataDescription,
            this.xrPictPrivate});
            resources.ApplyResources(this.xrPanelDetails, "xrPanelDetails");
            this.xrPanelDetails.Name = "xrPanelDetails";
            // 
            // xrLine2
            // 
            this.xrLine2.LineWidth = 3;
            resources.ApplyResources(this.xrLine2, "xrLine2");
            this.xrLine2.Name = "xrLine2";
            // 
            // xrDataCaption
            // 
            this.xrDataCaption.CanShrink = true;
            this.xrDataCaption.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colCaption")});
            resources.ApplyResources(this.xrDataCaption, "xrDataCaption");
            this.xrDataCaption.KeepTogether = true;
            this.xrDataCaption.Name = "xrDataCaption";
            this.xrDataCaption.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelDate
            // 
            this.xrLabelDate.CanShrink = true;
            resources.ApplyResources(this.xrLabelDate, "xrLabelDate");
            this.xrLabelDate.KeepTogether = true;
            this.xrLabelDate.Name = "xrLabelDate";
            this.xrLabelDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataDate
            // 
            this.xrDataDate.CanShrink = true;
            this.xrDataDate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colDate")});
            resources.ApplyResources(this.xrDataDate, "xrDataDate");
            this.xrDataDate.KeepTogether = true;
            this.xrDataDate.Name = "xrDataDate";
            this.xrDataDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelCategories
            // 
            this.xrLabelCategories.CanShrink = true;
            resources.ApplyResources(this.xrLabelCategories, "xrLabelCategories");
            this.xrLabelCategories.KeepTogether = true;
            this.xrLabelCategories.Name = "xrLabelCategories";
            this.xrLabelCategories.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataCategories
            // 
            this.xrDataCategories.CanShrink = true;
            this.xrDataCategories.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colCategories")});
            resources.ApplyResources(this.xrDataCategories, "xrDataCategories");
            this.xrDataCategories.KeepTogether = true;
            this.xrDataCategories.Name = "xrDataCategories";
            this.xrDataCategories.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelDescription
            // 
            this.xrLabelDescription.CanShrink = true;
            resources.ApplyResources(this.xrLabelDescription, "xrLabelDescription");
            this.xrLabelDescription.KeepTogether = true;
            this.xrLabelDescription.Name = "xrLabelDescription";
            this.xrLabelDescription.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelCaption
            // 
            this.xrLabelCaption.CanShrink = true;
            resources.ApplyResources(this.xrLabelCaption, "xrLabelCaption");
            this.xrLabelCaption.KeepTogether = true;
            this.xrLabelCaption.Name = "xrLabelCaption";
            this.xrLabelCaption.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataDescription
            // 
            this.xrDataDescription.CanShrink = true;
            this.xrDataDescription.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colDescription")});
            resources.ApplyResources(this.xrDataDescription, "xrDataDescription");
            this.xrDataDescription.KeepTogether = true;
            this.xrDataDescription.Multiline = true;
            this.xrDataDescription.Name = "xrDataDescription";
            this.xrDataDescription.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrPictPrivate
            // 
            resources.ApplyResources(this.xrPictPrivate, "xrPictPrivate");
            this.xrPictPrivate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMedia.colIsPrivate")});
            this.xrPictPrivate.Name = "xrPictPrivate";
            this.xrPictPrivate.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
            this.xrPictPrivate.BeforePrint += new PrintEventHandler(xrPictPrivate_BeforePrint);
            // 
            // xrPictMedia
            // 
            resources.ApplyResources(this.xrPictMedia, "xrPictMedia");
            this.xrPictMedia.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMedia.colID")});
            this.xrPictMedia.Name = "xrPictMedia";
            this.xrPictMedia.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
            // 
            // xrLine1
            // 
            this.xrLine1.BorderWidth = 3;
            this.xrLine1.LineWidth = 3;
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.Name = "xrLine1";
            // 
            // xrLine3
            // 
            this.xrLine3.BorderWidth = 3;
            this.xrLine3.LineWidth = 3;
            resources.ApplyResources(this.xrLine3, "xrLine3");
            this.xrLine3.Name = "xrLine3";
            // 
            // xrLabelLinks
            // 
            this.xrLabelLinks.CanShrink = true;
            resources.ApplyResources(this.xrLabelLinks, "xrLabelLinks");
            this.xrLabelLinks.Name = "xrLabelLinks";
            this.xrLabelLinks.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLine4
            // 
            resources.ApplyResources(this.xrLine4, "xrLine4");
            this.xrLine4.Name = "xrLine4";
            // 
            // xrLabelLinkType
            // 
            this.xrLabelLinkType.CanShrink = true;
            this.xrLabelLinkType.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMediaUsage.colType")});
            resources.ApplyResources(this.xrLabelLinkType, "xrLabelLinkType");
            this.xrLabelLinkType.Name = "xrLabelLinkType";
            this.xrLabelLinkType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelLinkType.BeforePrint += new PrintEventHandler(xrLabelLinkType_BeforePrint);
            // 
            // DetailReportLinks
            // 
            this.DetailReportLinks.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailLinks,
            this.GroupHeaderLinks});
            this.DetailReportLinks.DataMember = "tabMediaUsage";
            this.DetailReportLinks.DataSource = this.dataSet;
            this.DetailReportLinks.Level = 0;
            this.DetailReportLinks.Name = "DetailReportLinks";
            // 
            // DetailLinks
            // 
            this.DetailLinks.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataLinkData,
            this.xrLabelLinkType});
            resources.ApplyResources(this.DetailLinks, "DetailLinks");
            this.DetailLinks.KeepTogether = true;
            this.DetailLinks.Name = "DetailLinks";
            // 
            // xrDataLinkData
            // 
            this.xrDataLinkData.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabMediaUsage.colData"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabMediaUsage.colPersonId")});
            resources.ApplyResources(this.xrDataLinkData, "xrDataLinkData");
            this.xrDataLinkData.Name = "xrDataLinkData";
            this.xrDataLinkData.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataLinkData.SerializableRtfString = ((string)(resources.GetObject("xrDataLinkData.SerializableRtfString")));
            // 
            // GroupHeaderLinks
            // 
            this.GroupHeaderLinks.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine4,
            this.xrLabelLinks,
            this.xrLine3});
            this.GroupHeaderLinks.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("colPerson", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            resources.ApplyResources(this.GroupHeaderLinks, "GroupHeaderLinks");
            this.GroupHeaderLinks.Name = "GroupHeaderLinks";
            this.GroupHeaderLinks.RepeatEveryPage = true;
            // 
            // GroupHeaderImage
            // 
            this.GroupHeaderImage.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLabelNotFound,
            this.xrPictMedia});
            resources.ApplyResources(this.GroupHeaderImage, "GroupHeaderImage");
            this.GroupHeaderImage.KeepTogether = true;
            this.GroupHeaderImage.Name = "GroupHeaderImage";
            // 
            // xrLabelNotFound
            // 
            resources.ApplyResources(this.xrLabelNotFound, "xrLabelNotFound");
            this.xrLabelNotFound.CanShrink = true;
            this.xrLabelNotFound.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMedia.colFullFilename")});
            this.xrLabelNotFound.Name = "xrLabelNotFound";
            this.xrLabelNotFound.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelNotFound.StylePriority.UseBackColor = false;
            this.xrLabelNotFound.StylePriority.UseFont = false;
            this.xrLabelNotFound.BeforePrint += new PrintEventHandler(xrLabelNotFound_BeforePrint);
            // 
            // xrDataNote
            // 
            this.xrDataNote.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Rtf", null, "tabMediaNotes.colNote")});
            resources.ApplyResources(this.xrDataNote, "xrDataNote");
            this.xrDataNote.Name = "xrDataNote";
            this.xrDataNote.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrDataNote.SerializableRtfString = ((string)(resources.GetObject("xrDataNote.SerializableRtfString")));
            // 
            // xrLabelNotes
            // 
            this.xrLabelNotes.CanShrink = true;
            resources.ApplyResources(this.xrLabelNotes, "xrLabelNotes");
            this.xrLabelNotes.Name = "xrLabelNotes";
            this.xrLabelNotes.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelNotes.StylePriority.UseFont = false;
            this.xrLabelNotes.StylePriority.UseTextAlignment = false;
            // 
            // MediaItemReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.DetailReportLinks,
            this.GroupHeaderImage,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Version = "12.2";
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.GroupHeaderImage, 0);
            this.Controls.SetChildIndex(this.DetailReportLinks, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataLinkData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrDataNote)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        private XRLabel xrLabelCategories;
        private XRPictureBox xrPictMedia;
        private XRLabel xrDataCategories;
        private XRLine xrLine1;
        private XRLabel xrLabelCaption;
        private XRLabel xrDataCaption; 
        private XRLabel xrLabelDate;
        private XRLabel xrDataDate;
        private XRLabel xrLabelLinkType;
        private XRLine xrLine4;
        private XRLabel xrLabelLinks;
        private XRLine xrLine3;
        /// <summary>
        /// Looked up in SetupReportSpecificSections by its Name string "DetailReportLinks", so
        /// renaming it here would break those Bands lookups.
        /// </summary>
        private DetailReportBand DetailReportLinks;
        private DetailBand DetailLinks;
        private GroupHeaderBand GroupHeaderLinks;
        private XRRichText xrDataLinkData;
        private XRLabel xrDataDescription;
        private XRLabel xrLabelDescription;
        /// <summary>
        /// Also found through Bands by name. Its height is set to the picture height during setup.
        /// </summary>
        private GroupHeaderBand GroupHeaderImage;
        private XRLine xrLine2;
        private XRLabel xrLabelNotFound;
        private XRPanel xrPanelDetails;
        private XRLabel xrLabelNotes;
        private XRRichText xrDataNote;
        private XRPictureBox xrPictPrivate;
    }
}
