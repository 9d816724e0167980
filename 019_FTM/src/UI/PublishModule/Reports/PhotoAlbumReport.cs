/*
 * Prints a photo album page: a header with a person's name, dates and relatives, then a grid of
 * that person's photos with captions. InitializeFromOptions copies settings from
 * PhotoAlbumReportOptions into fields before calling the base implementation.
 * SetupReportSpecificSections reads those fields to apply fonts, pick a one-person or
 * person-and-spouse header, and size square photo cells. While printing, each photo cell's bound
 * media ID is looked up in mediaList to load the image file, and a lock icon is drawn when the
 * row's private flag is true.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Reports
{
    public class PhotoAlbumReport : BaseReport
    {
        /// <summary>
        /// Filled only through MediaList; InitializeFromOptions does not set it, so it must be
        /// assigned before the report prints or no photos can be matched.
        /// </summary>
        private System.Collections.Generic.IList<IMedia> mediaList;
        /// <summary>
        /// Number of grid columns and the divisor for cell size in SetupReportSpecificSections; a
        /// value of zero there throws DivideByZeroException.
        /// </summary>
        private int photosPerRow;
        private bool includePrivateMedia;
        /// <summary>
        /// True switches the header to two halves, with the person on the left and the spouse on
        /// the right.
        /// </summary>
        private bool showRelationshipInformation;

        /// <summary>
        /// These write-only setters share fields with InitializeFromOptions, so whichever of the
        /// two runs last decides the value.
        /// </summary>
        public int PhotosPerRow
        {
            set { photosPerRow = value; }
        }

        public System.Collections.Generic.IList<IMedia> MediaList
        {
            set { mediaList = value; }
        }

        public bool IncludePrivateMedia
        {
            set { includePrivateMedia = value; }
        }

        public bool ShowRelationshipInformation
        {
            set { showRelationshipInformation = value; }
        }
        #region Constructors
        public PhotoAlbumReport()
            : base()
        {
            InitializeComponent();
            reportName = "PhotoAlbumReport";
            this.Name = ErrorReportsResource.MediaReport_B_PhotoAlbum;
        }
        #endregion Constructors
        #region Report intiliazation methods
        public override void InitializeFromOptions(BaseReportOptions options, TaldaTor.Shared.Interfaces.IDataService dataManager)
        {
            // A direct cast, so options of any other type throw InvalidCastException.
            PhotoAlbumReportOptions photoOptions = (PhotoAlbumReportOptions)options;
            photosPerRow = photoOptions.PhotosPerRow;
            includePrivateMedia = photoOptions.IncludePrivateMedia;
            // Any report type whose numeric value is not zero turns on the spouse columns; value 0
            // gives the single-person header.
            showRelationshipInformation = (int)photoOptions.ReportType != 0;

            // The fields are assigned before this call so they are already in place when the base
            // implementation runs.
            base.InitializeFromOptions(options, dataManager);            

        }//end initializeFromOptions

        /// <summary>
        /// Set up the options that are report specific
        /// </summary>
        protected override void SetupReportSpecificSections()
        {
            TextOptions txtOption;
            // textboxes in the page header section
            fontOptions.TextOptionsDictionary.TryGetValue(10, out txtOption); //name options
            ReportUtils.SetControlOptions(this.xrDataPersonName, txtOption, false);
            ReportUtils.SetControlOptions(this.xrLabelSpouseName, txtOption, false);

            fontOptions.TextOptionsDictionary.TryGetValue(11, out txtOption); //labels options
            ReportUtils.SetControlOptions(this.xrLabelBirth, txtOption, false);
            ReportUtils.SetControlOptions(this.xrLabelDeath, txtOption, false);
            ReportUtils.SetControlOptions(this.xrLabelMarriage, txtOption, false);
            ReportUtils.SetControlOptions(this.xrLabelPersonFather, txtOption, false);
            ReportUtils.SetControlOptions(this.xrLabelPersonMother, txtOption, false);
            ReportUtils.SetControlOptions(this.xrLabelPersonSpouse, txtOption, false);
            ReportUtils.SetControlOptions(this.xrLabelSpouseBirth, txtOption, false);
            ReportUtils.SetControlOptions(this.xrLabelSpouseDeath, txtOption, false);

            fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out txtOption); //data options
            ReportUtils.SetControlOptions(this.xrDataBirth, txtOption, false);
            ReportUtils.SetControlOptions(this.xrDataDeath, txtOption, false);
            ReportUtils.SetControlOptions(this.xrDataMarriage, txtOption, false);
            ReportUtils.SetControlOptions(this.xrDataPersonFather, txtOption, false);
            ReportUtils.SetControlOptions(this.xrDataPersonMother, txtOption, false);
            ReportUtils.SetControlOptions(this.xrDataPersonSpouse, txtOption, false);
            ReportUtils.SetControlOptions(this.xrPhotoCaption, txtOption, true);
            ReportUtils.SetControlOptions(this.xrLabelSpouseBirthData, txtOption, true);
            ReportUtils.SetControlOptions(this.xrLabelSpouseDeathData, txtOption, true);

            int pageHeight = this.PageHeight;
            // Printable page height, used below to cap the photo cell size.
            int height = pageHeight - this.Margins.Top - this.Margins.Bottom;
            // width is the inherited field that drives every horizontal size in this method.
            this.xrLine1.Width = this.width;
            this.xrLine2.Width = this.width;
            this.xrLine3.Width = this.width;
            this.xrLineFooter.Width = this.width;
            // Single-person layout: the spouse controls are hidden and the name takes the full
            // width, while the father, mother and spouse rows keep their designer layout.
            if (!showRelationshipInformation)
            {
                this.xrLabelSpouseName.Visible = false;
                this.xrLabelSpouseBirthData.Visible = false;
                this.xrLabelSpouseBirth.Visible = false;
                this.xrLabelSpouseDeath.Visible = false;
                this.xrLabelSpouseDeathData.Visible = false;

                this.xrDataPersonName.Width = width;
            }//endif deciding whether should display 2 or 4

            else
            {
                // Splits the header into halves, e.g. width 600 gives the person name 0 to 300 and
                // the spouse name 300 to 600.
                int temp1 = width / 2;
                this.xrDataPersonName.Width = temp1;

                this.xrLabelSpouseName.Left = this.xrDataPersonName.Width;
                this.xrLabelSpouseName.Width = temp1;
                this.xrLabelSpouseName.Visible = true;
                this.xrLabelSpouseBirthData.Visible = true;
                this.xrLabelSpouseBirth.Visible = true;
                this.xrLabelSpouseDeath.Visible = true;
                this.xrLabelSpouseDeathData.Visible = true;
                this.xrLabelSpouseBirth.Left = this.xrLabelSpouseName.Left;
                // Each data label starts 9 units right of its caption and runs to the right edge,
                // e.g. caption left 300 and width 60 give data left 369 and width 231.
                this.xrLabelSpouseBirthData.Left = this.xrLabelSpouseBirth.Left+this.xrLabelSpouseBirth.Width+9;
                this.xrLabelSpouseBirthData.Width = width-this.xrLabelSpouseBirthData.Left;

                this.xrLabelSpouseDeath.Left = this.xrLabelSpouseName.Left;
                this.xrLabelSpouseDeathData.Left = this.xrLabelSpouseDeath.Left + this.xrLabelSpouseDeath.Width + 9;
                this.xrLabelSpouseDeathData.Width = width - this.xrLabelSpouseDeathData.Left;
                // In this layout the right half shows the spouse's details, so the person's
                // father, mother and spouse rows are hidden.
                this.xrLabelPersonFather.Visible = false;
                this.xrLabelPersonMother.Visible = false;
                this.xrLabelPersonSpouse.Visible = false;
                this.xrDataPersonFather.Visible = false;
                this.xrDataPersonMother.Visible = false;
                this.xrDataPersonSpouse.Visible = false;
            }
            
            // Runs in both layouts; all three relative fields are stretched from the father
            // field's Left to the right edge, which assumes they share that Left.
            int temp = width - this.xrDataPersonFather.Left;

            this.xrDataPersonFather.Width = temp;
            this.xrDataPersonMother.Width = temp;
            this.xrDataPersonSpouse.Width = temp;

            // Bands are looked up by their designer names, so renaming a band breaks these
            // lookups.
            DevExpress.XtraReports.UI.DetailBand detail = this.DetailReport.Bands["DetailMedia"] as DetailBand;
            Band pageHeader = this.Bands["PageHeader"];
            Band pageFooter = this.Bands["PageFooter"];
            // Cell edge is width divided by columns, e.g. 600 / 4 = 150, capped so one cell fits
            // the printable height below the header and footer with 50 spare.
            int uniHeight = width / photosPerRow;
            uniHeight = Math.Min(uniHeight, height - pageHeader.Height - pageFooter.Height - 50);
            // Replaces the designer's fixed-width mode so the media band splits into exactly
            // photosPerRow columns, filled left to right and then down.
            detail.MultiColumn.ColumnCount = photosPerRow;
            detail.MultiColumn.Mode = MultiColumnMode.UseColumnCount;
            detail.MultiColumn.Layout = DevExpress.XtraPrinting.ColumnLayout.AcrossThenDown;

            // The photo is square and 8 smaller than the cell, e.g. 142 by 142 for a 150 cell.
            this.xrPhoto.Height = uniHeight - 8;
            this.xrPhoto.Width = uniHeight - 8;
            // The lock icon sits inside the photo's bottom-left corner with a 1-unit inset.
            this.xrPictPrivate.Left = this.xrPhoto.Left + 1;
            this.xrPictPrivate.Top = this.xrPhoto.Bottom - this.xrPictPrivate.Height - 1;
            // The caption sits 4 in from the left, at cell height minus 4 (146 for a 150 cell),
            // and is as wide as the photo.
            this.xrPhotoCaption.Location = new Point(4, uniHeight - 4);
            this.xrPhotoCaption.Width = uniHeight - 8;
        }//end SetupReportSpecificSections
        #endregion Report intiliazation methods
        #region Report display methods
        #endregion Report display methods
        #region XR control event handlers
         /// <summary>
        /// This event will get the image for the picture box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void xrPhoto_BeforePrint(object sender, PrintEventArgs e)
        {
            // Tag holds the media row's tabMedia.colID value, bound in InitializeComponent.
            XRPictureBox picBox = sender as XRPictureBox;

            if (picBox.Tag != null && picBox.Tag is string)
            {
                // int.Parse throws FormatException on non-numeric text, and nothing here catches
                // it.
                MediaID mediaId = (MediaID)int.Parse(picBox.Tag as string);
                //get the matching image from the mediaList
                foreach (IMedia media in mediaList)
                {
                    if (media.ID == mediaId && File.Exists(media.Filename))
                    {
                        try
                        {
                            // Files that ImageUtils.IsAwalk accepts are read by GetImageFromTap;
                            // all others are decoded from a file stream.
                            if (ImageUtils.IsAwalk(new FileInfo(media.Filename)))
                            {
                                picBox.Image = FTM.Shared.Controls.ImageProcessing.ImageUtils.GetImageFromTap(media.Filename);
                            }
                            else
                            {
                                FileStream fs = null;

                                fs = new FileStream(media.Filename, FileMode.Open, FileAccess.Read);
                                // Image.FromStream needs its stream open for the image's lifetime,
                                // so the picture box gets a new Bitmap copy, which lets the
                                // finally block dispose the image and close the file.
                                Image loadedImage = Image.FromStream(fs);

                                picBox.Image = null;
                                try
                                {
                                    picBox.Image = new Bitmap(loadedImage);
                                }
                                catch (OutOfMemoryException)
                                {
                                    // GDI+ reports some unreadable or unsupported images as
                                    // OutOfMemoryException; in that case the box uses the image
                                    // from ImageUtils.GetMediaImage instead.
                                    picBox.Image = new Bitmap(ImageUtils.GetMediaImage(media));
                                }
                                catch (Exception)
                                {
                                }
                                finally
                                {
                                    loadedImage.Dispose();
                                    fs.Close();
                                    fs.Dispose();
                                }
                            }
                            // The loop stops at the first matching media with an existing file,
                            // whether or not the image loaded.
                            break;
                        }
                        catch (Exception)
                        {
                        }//end catch
                        break;
                    }//endif found the right image
                    else
                    {
                        picBox.Image = null;
                    }//end else we dont want to have the last image there

                }//endforeach media
            }//endif we wanted an image
            
            // Forces a full garbage collection after each photo cell so decoded images are freed
            // between rows, at a time cost per cell.
            GC.Collect();
        }//end xrPhoto_BeforePrint

        private void xrPictPrivate_BeforePrint(object sender, PrintEventArgs e)
        {
            XRPictureBox picBox = sender as XRPictureBox;
            // Tag is bound to tabMedia.colIsPrivate.
            if (picBox != null && picBox.Tag != null)
            {
                // bool.Parse accepts "True" or "False" in any case and throws on other text;
                // "True" draws the lock icon, "False" clears it.
                bool show = bool.Parse(picBox.Tag as string);
                picBox.Image = show ? FTM.Shared.GlobalResources.lock_mini : null;
            }
        }
        #endregion XR control event handlers
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Report Designer-generated code
        private IContainer components = null;

        private XRLabel xrLabelPersonMother;
        private XRLabel xrDataPersonMother;
        private XRLabel xrDataPersonName;
        private XRLine xrLine2;
        private XRLine xrLine1;
        private XRLabel xrLabelPersonFather;
        private XRLabel xrDataPersonFather;
        private XRLabel xrPhotoCaption;
        private XRPictureBox xrPhoto;
        private XRLine xrLine3;
        /// <summary>
        /// Nested band bound to tabMedia, which prints one DetailMedia cell per media row under the
        /// person header.
        /// </summary>
        private DetailReportBand DetailReport;
        private DetailBand DetailMedia;
        private XRLabel xrDataPersonSpouse;
        private XRLabel xrLabelPersonSpouse;
        private XRLabel xrDataMarriage;
        private XRLabel xrLabelMarriage;
        private XRLabel xrDataDeath;
        private XRLabel xrLabelDeath;
        private XRLabel xrDataBirth;
        private XRLabel xrLabelBirth;
        private XRLabel xrLabelSpouseName;
        private XRLabel xrLabelSpouseBirth;
        private XRLabel xrLabelSpouseBirthData;
        private XRLabel xrLabelSpouseDeath;
        private XRLabel xrLabelSpouseDeathData;
        private XRPictureBox xrPictPrivate;

        /// <summary>
        /// Creates the controls, binds header labels to tabPerson columns and media controls to
        /// tabMedia columns, and wires both BeforePrint handlers. The four-column setup on the
        /// Detail band here is separate from the DetailMedia layout that
        /// SetupReportSpecificSections applies.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhotoAlbumReport));
            this.xrPhotoCaption = new DevExpress.XtraReports.UI.XRLabel();
            this.xrPhoto = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrLabelPersonFather = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataPersonFather = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPersonMother = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataPersonMother = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataPersonName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrDataPersonSpouse = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelPersonSpouse = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataMarriage = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelMarriage = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrDataBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine3 = new DevExpress.XtraReports.UI.XRLine();
            this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.DetailMedia = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPictPrivate = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrLabelSpouseName = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelSpouseBirth = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelSpouseBirthData = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelSpouseDeath = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelSpouseDeathData = new DevExpress.XtraReports.UI.XRLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrDataPersonSpouse,
            this.xrLabelPersonSpouse,
            this.xrDataMarriage,
            this.xrLabelMarriage,
            this.xrDataDeath,
            this.xrLabelDeath,
            this.xrDataBirth,
            this.xrLabelBirth,
            this.xrLine3,
            this.xrLine1,
            this.xrLine2,
            this.xrDataPersonName,
            this.xrDataPersonMother,
            this.xrLabelPersonMother,
            this.xrDataPersonFather,
            this.xrLabelPersonFather,
            this.xrLabelSpouseName,
            this.xrLabelSpouseBirth,
            this.xrLabelSpouseBirthData,
            this.xrLabelSpouseDeath,
            this.xrLabelSpouseDeathData});
            resources.ApplyResources(this.PageHeader, "PageHeader");
            this.PageHeader.StylePriority.UseBackColor = false;
            this.PageHeader.Controls.SetChildIndex(this.xrLabelSpouseDeathData, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelSpouseDeath, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelSpouseBirthData, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelSpouseBirth, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelSpouseName, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelPersonFather, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrDataPersonFather, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelPersonMother, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrDataPersonMother, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrDataPersonName, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLine2, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLine1, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLine3, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBirth, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrDataBirth, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelDeath, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrDataDeath, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelMarriage, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrDataMarriage, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelPersonSpouse, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrDataPersonSpouse, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelReportTitle, 0);
            this.PageHeader.Controls.SetChildIndex(this.xrLabelBookHeader, 0);
            // 
            // Detail
            // 
            resources.ApplyResources(this.Detail, "Detail");
            this.Detail.KeepTogether = true;
            this.Detail.KeepTogetherWithDetailReports = true;
            this.Detail.MultiColumn.ColumnCount = 4;
            this.Detail.MultiColumn.ColumnWidth = 160F;
            this.Detail.MultiColumn.Layout = DevExpress.XtraPrinting.ColumnLayout.AcrossThenDown;
            this.Detail.MultiColumn.Mode = DevExpress.XtraReports.UI.MultiColumnMode.UseColumnWidth;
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
            // xrPhotoCaption
            // 
            this.xrPhotoCaption.CanShrink = true;
            this.xrPhotoCaption.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabMedia.colCaption")});
            resources.ApplyResources(this.xrPhotoCaption, "xrPhotoCaption");
            this.xrPhotoCaption.Multiline = true;
            this.xrPhotoCaption.Name = "xrPhotoCaption";
            this.xrPhotoCaption.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrPhotoCaption.StylePriority.UseBackColor = false;
            // 
            // xrPhoto
            // 
            resources.ApplyResources(this.xrPhoto, "xrPhoto");
            this.xrPhoto.Borders = ((DevExpress.XtraPrinting.BorderSide)((((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top)
                        | DevExpress.XtraPrinting.BorderSide.Right)
                        | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.xrPhoto.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMedia.colID")});
            this.xrPhoto.Name = "xrPhoto";
            this.xrPhoto.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPhoto.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPhoto_BeforePrint);
            // 
            // xrLabelPersonFather
            // 
            this.xrLabelPersonFather.CanShrink = true;
            resources.ApplyResources(this.xrLabelPersonFather, "xrLabelPersonFather");
            this.xrLabelPersonFather.KeepTogether = true;
            this.xrLabelPersonFather.Name = "xrLabelPersonFather";
            this.xrLabelPersonFather.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataPersonFather
            // 
            this.xrDataPersonFather.CanShrink = true;
            this.xrDataPersonFather.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colFather")});
            resources.ApplyResources(this.xrDataPersonFather, "xrDataPersonFather");
            this.xrDataPersonFather.KeepTogether = true;
            this.xrDataPersonFather.Name = "xrDataPersonFather";
            this.xrDataPersonFather.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelPersonMother
            // 
            this.xrLabelPersonMother.CanShrink = true;
            resources.ApplyResources(this.xrLabelPersonMother, "xrLabelPersonMother");
            this.xrLabelPersonMother.KeepTogether = true;
            this.xrLabelPersonMother.Name = "xrLabelPersonMother";
            this.xrLabelPersonMother.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataPersonMother
            // 
            this.xrDataPersonMother.CanShrink = true;
            this.xrDataPersonMother.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colMother")});
            resources.ApplyResources(this.xrDataPersonMother, "xrDataPersonMother");
            this.xrDataPersonMother.KeepTogether = true;
            this.xrDataPersonMother.Name = "xrDataPersonMother";
            this.xrDataPersonMother.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataPersonName
            // 
            this.xrDataPersonName.CanShrink = true;
            this.xrDataPersonName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colName"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPerson.personIds")});
            resources.ApplyResources(this.xrDataPersonName, "xrDataPersonName");
            this.xrDataPersonName.KeepTogether = true;
            this.xrDataPersonName.Name = "xrDataPersonName";
            this.xrDataPersonName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLine2
            // 
            resources.ApplyResources(this.xrLine2, "xrLine2");
            this.xrLine2.Name = "xrLine2";
            // 
            // xrLine1
            // 
            this.xrLine1.BorderWidth = 3;
            this.xrLine1.LineWidth = 3;
            resources.ApplyResources(this.xrLine1, "xrLine1");
            this.xrLine1.Name = "xrLine1";
            // 
            // xrDataPersonSpouse
            // 
            this.xrDataPersonSpouse.CanShrink = true;
            this.xrDataPersonSpouse.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colSpouse")});
            resources.ApplyResources(this.xrDataPersonSpouse, "xrDataPersonSpouse");
            this.xrDataPersonSpouse.KeepTogether = true;
            this.xrDataPersonSpouse.Name = "xrDataPersonSpouse";
            this.xrDataPersonSpouse.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelPersonSpouse
            // 
            this.xrLabelPersonSpouse.CanShrink = true;
            resources.ApplyResources(this.xrLabelPersonSpouse, "xrLabelPersonSpouse");
            this.xrLabelPersonSpouse.KeepTogether = true;
            this.xrLabelPersonSpouse.Name = "xrLabelPersonSpouse";
            this.xrLabelPersonSpouse.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataMarriage
            // 
            this.xrDataMarriage.CanShrink = true;
            this.xrDataMarriage.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colMarriageDate")});
            resources.ApplyResources(this.xrDataMarriage, "xrDataMarriage");
            this.xrDataMarriage.KeepTogether = true;
            this.xrDataMarriage.Name = "xrDataMarriage";
            this.xrDataMarriage.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelMarriage
            // 
            this.xrLabelMarriage.CanShrink = true;
            resources.ApplyResources(this.xrLabelMarriage, "xrLabelMarriage");
            this.xrLabelMarriage.KeepTogether = true;
            this.xrLabelMarriage.Name = "xrLabelMarriage";
            this.xrLabelMarriage.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataDeath
            // 
            this.xrDataDeath.CanShrink = true;
            this.xrDataDeath.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colDeathDate")});
            resources.ApplyResources(this.xrDataDeath, "xrDataDeath");
            this.xrDataDeath.KeepTogether = true;
            this.xrDataDeath.Name = "xrDataDeath";
            this.xrDataDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelDeath
            // 
            this.xrLabelDeath.CanShrink = true;
            resources.ApplyResources(this.xrLabelDeath, "xrLabelDeath");
            this.xrLabelDeath.KeepTogether = true;
            this.xrLabelDeath.Name = "xrLabelDeath";
            this.xrLabelDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrDataBirth
            // 
            this.xrDataBirth.CanShrink = true;
            this.xrDataBirth.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colBirthDate")});
            resources.ApplyResources(this.xrDataBirth, "xrDataBirth");
            this.xrDataBirth.KeepTogether = true;
            this.xrDataBirth.Name = "xrDataBirth";
            this.xrDataBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLabelBirth
            // 
            this.xrLabelBirth.CanShrink = true;
            resources.ApplyResources(this.xrLabelBirth, "xrLabelBirth");
            this.xrLabelBirth.KeepTogether = true;
            this.xrLabelBirth.Name = "xrLabelBirth";
            this.xrLabelBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // xrLine3
            // 
            resources.ApplyResources(this.xrLine3, "xrLine3");
            this.xrLine3.Name = "xrLine3";
            // 
            // DetailReport
            // 
            this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.DetailMedia});
            this.DetailReport.DataMember = "tabMedia";
            this.DetailReport.DataSource = this.dataSet;
            this.DetailReport.Level = 0;
            this.DetailReport.Name = "DetailReport";
            // 
            // DetailMedia
            // 
            this.DetailMedia.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPictPrivate,
            this.xrPhotoCaption,
            this.xrPhoto});
            resources.ApplyResources(this.DetailMedia, "DetailMedia");
            this.DetailMedia.KeepTogether = true;
            this.DetailMedia.Name = "DetailMedia";
            // 
            // xrPictPrivate
            // 
            this.xrPictPrivate.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Tag", null, "tabMedia.colIsPrivate")});
            resources.ApplyResources(this.xrPictPrivate, "xrPictPrivate");
            this.xrPictPrivate.Name = "xrPictPrivate";
            this.xrPictPrivate.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            this.xrPictPrivate.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.xrPictPrivate_BeforePrint);
            // 
            // xrLabelSpouseName
            // 
            this.xrLabelSpouseName.CanShrink = true;
            this.xrLabelSpouseName.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colSpouse"),
            new DevExpress.XtraReports.UI.XRBinding("Bookmark", null, "tabPerson.personIds")});
            resources.ApplyResources(this.xrLabelSpouseName, "xrLabelSpouseName");
            this.xrLabelSpouseName.KeepTogether = true;
            this.xrLabelSpouseName.Name = "xrLabelSpouseName";
            this.xrLabelSpouseName.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSpouseName.StylePriority.UseBackColor = false;
            this.xrLabelSpouseName.StylePriority.UseFont = false;
            // 
            // xrLabelSpouseBirth
            // 
            this.xrLabelSpouseBirth.CanShrink = true;
            this.xrLabelSpouseBirth.KeepTogether = true;
            resources.ApplyResources(this.xrLabelSpouseBirth, "xrLabelSpouseBirth");
            this.xrLabelSpouseBirth.Name = "xrLabelSpouseBirth";
            this.xrLabelSpouseBirth.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSpouseBirth.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelSpouseBirthData
            // 
            this.xrLabelSpouseBirthData.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colSpouseBirthDate")});
            resources.ApplyResources(this.xrLabelSpouseBirthData, "xrLabelSpouseBirthData");
            this.xrLabelSpouseBirthData.Name = "xrLabelSpouseBirthData";
            this.xrLabelSpouseBirthData.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSpouseBirthData.StylePriority.UseBackColor = false;
            // 
            // xrLabelSpouseDeath
            // 
            resources.ApplyResources(this.xrLabelSpouseDeath, "xrLabelSpouseDeath");
            this.xrLabelSpouseDeath.Name = "xrLabelSpouseDeath";
            this.xrLabelSpouseDeath.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSpouseDeath.StylePriority.UseTextAlignment = false;
            // 
            // xrLabelSpouseDeathData
            // 
            this.xrLabelSpouseDeathData.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "tabPerson.colSpouseDeathDate")});
            resources.ApplyResources(this.xrLabelSpouseDeathData, "xrLabelSpouseDeathData");
            this.xrLabelSpouseDeathData.Name = "xrLabelSpouseDeathData";
            this.xrLabelSpouseDeathData.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrLabelSpouseDeathData.StylePriority.UseBackColor = false;
            // 
            // PhotoAlbumReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.PageHeader,
            this.Detail,
            this.ReportFooter,
            this.PageFooter,
            this.DetailReport,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.Version = "10.1";
            this.Controls.SetChildIndex(this.bottomMarginBand1, 0);
            this.Controls.SetChildIndex(this.topMarginBand1, 0);
            this.Controls.SetChildIndex(this.DetailReport, 0);
            this.Controls.SetChildIndex(this.PageFooter, 0);
            this.Controls.SetChildIndex(this.ReportFooter, 0);
            this.Controls.SetChildIndex(this.Detail, 0);
            this.Controls.SetChildIndex(this.PageHeader, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion Report Designer-generated code
        #endregion Component Designer generated code
    }
}
