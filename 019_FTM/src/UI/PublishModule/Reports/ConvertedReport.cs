/*
 * Builds a report that shows already-rendered chart output as bitmaps. It makes either one
 * custom-sized page holding the whole chart, or one picture per page of a print document. The
 * constructor picks the path from onePage. Both paths add controls to the single Detail band that
 * InitializeComponent creates, so InitializeComponent must run first. Either path throws
 * EmptyChartException when there is nothing to draw, and Dispose later clears the images the
 * picture boxes hold.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Properties;

using System.Drawing;
using FTM.Charting.Shared;

using Microsoft.Practices.CompositeUI;
using System.ComponentModel;
using System.Diagnostics;
using DevExpress.XtraReports.UI;


namespace FTM.UI.PublishModule.Reports
{
    public class ConvertedReport : DevExpress.XtraReports.UI.XtraReport
    {
        private IContainer components;
        private DetailBand Detail;

        public ConvertedReport(PublishPrintDocument pubPrintDoc, bool onePage, WorkItem workItem)
        {
            InitializeComponent();
            if (!onePage)
            {
                SetupMultiPagePDF(pubPrintDoc);
            }
            else
            {
                 SetupSinglePagePDF(pubPrintDoc, workItem);
            }
            
        }

        /// <summary>
        /// Takes the chart from the view stored under "PublishDetailsPreviewView" in the work item,
        /// so that item must exist and implement IPublishDetailsPreviewView. The page is sized to
        /// the bitmap plus margins. Example: a 300 by 150 pixel bitmap whose resolution reads 150
        /// is 2 by 1 inches. That is 200 by 100 hundredths, 250 by 150 with margins, and 251 by 151
        /// after the extra unit.
        /// </summary>
        private void SetupSinglePagePDF(PublishPrintDocument pubPrintDoc, WorkItem workItem)
        {
            const int TOPBOTTOMMARGIN = 25;
            const int LEFTRIGHTMARGIN = 25;
            const int MAXSINGLEPAGESIZE = 198;

            PublishMetaChart renderChart = ((IPublishDetailsPreviewView)workItem.Items["PublishDetailsPreviewView"]).MetaChart;
            RectangleF fullDrawingArea = renderChart.CalculateFullDrawingArea(renderChart.Gadgets);
            // Each side is capped at 198 in the drawing area's own units before rendering. If
            // either side is zero after this, the method throws below.
            fullDrawingArea.Width = Math.Min(fullDrawingArea.Width, MAXSINGLEPAGESIZE);
            fullDrawingArea.Height = Math.Min(fullDrawingArea.Height, MAXSINGLEPAGESIZE);
            if (fullDrawingArea.Width != 0 && fullDrawingArea.Height != 0)
            {
                float dpi = 150f;
                Bitmap chartBitmap = BaseChartPageGenerator.ChartToBitMap(fullDrawingArea, dpi, renderChart);
                this.Margins = new Margins(LEFTRIGHTMARGIN, LEFTRIGHTMARGIN, TOPBOTTOMMARGIN, TOPBOTTOMMARGIN);
                this.PaperKind = PaperKind.Custom;
                SizeF sizeInInches = new SizeF(chartBitmap.Size.Width, chartBitmap.Size.Height);
                sizeInInches.Width = sizeInInches.Width / chartBitmap.HorizontalResolution;
                sizeInInches.Height = sizeInInches.Height / chartBitmap.VerticalResolution;

                SizeF sizeIn100thsInch = new SizeF(sizeInInches.Width * 100, sizeInInches.Height * 100);
                // ToSize truncates the fractional hundredths before the margins and the extra unit
                // are added.
                Size pageSize = sizeIn100thsInch.ToSize();
                
                pageSize.Width += this.Margins.Left + this.Margins.Right;

                pageSize.Height += this.Margins.Top + this.Margins.Bottom;

                pageSize.Width = Math.Min( pageSize.Width+1, 20000);
                pageSize.Height = Math.Min(pageSize.Height+1, 20000);

                this.PageSize = pageSize;
                
				DevExpress.XtraReports.UI.DetailBand detailBand = this.Bands["Detail"] as DetailBand;
                int chartYpos = 0;


                DevExpress.XtraReports.UI.XRPictureBox xrpictureBox1 = new DevExpress.XtraReports.UI.XRPictureBox();
                xrpictureBox1.Image = chartBitmap;
                xrpictureBox1.Location = new System.Drawing.Point(0, chartYpos);
                xrpictureBox1.Sizing = DevExpress.XtraPrinting.ImageSizeMode.AutoSize;
                
                detailBand.Controls.Add(xrpictureBox1);
                chartYpos = xrpictureBox1.Bottom;
            }
            else
            {
                throw new EmptyChartException();
            }
        }


        /// <summary>
        /// Copies paper kind, orientation and printer name from the print document's default
        /// settings and uses no report margins. It then stacks one control per page down the Detail
        /// band, each followed by a page break, so every page starts on a new report page.
        /// </summary>
        private void SetupMultiPagePDF(PublishPrintDocument pubPrintDoc)
        {
            this.Margins = new Margins(0, 0, 0, 0);
            this.PaperKind = pubPrintDoc.PrintDocument.DefaultPageSettings.PaperSize.Kind;
            this.Landscape = pubPrintDoc.PrintDocument.DefaultPageSettings.Landscape;
            this.PrinterName = pubPrintDoc.PrintDocument.PrinterSettings.PrinterName;
			DevExpress.XtraReports.UI.DetailBand detailBand = this.Bands["Detail"] as DetailBand; 
			
            int totalPages = pubPrintDoc.PageCount();
            if (totalPages == 0){
                throw new EmptyChartException();
            }


            int chartYpos = 0;

            // Once set it stays set. Each remaining page gets a NotEnoughMemory label in place of
            // its bitmap, still followed by a page break, so the page count is kept.
            bool checkMemory = false;
            for (int curPage = 0; curPage < totalPages; curPage++)
            {
                try
                {
                    if (!checkMemory)
                    {
                        DevExpress.XtraReports.UI.XRPictureBox pictureBox = new DevExpress.XtraReports.UI.XRPictureBox();
                        // Renders the page at 150 dpi. AutoSize lets the box take the bitmap's
                        // size, and its Bottom becomes the next control's top.
                        pictureBox.Image = pubPrintDoc.GetPageAsBitMap(curPage, 150f);
                        pictureBox.Sizing = DevExpress.XtraPrinting.ImageSizeMode.AutoSize;
                        pictureBox.Location = new System.Drawing.Point(0, chartYpos);
                        detailBand.Controls.Add(pictureBox);
                        chartYpos = pictureBox.Bottom;
                    }
                    else
                    {
                        DevExpress.XtraReports.UI.XRLabel pictureBox = new DevExpress.XtraReports.UI.XRLabel();
                        pictureBox.Text = PublishModule.Properties.Resources.NotEnoughMemory;
                        pictureBox.Location = new System.Drawing.Point(0, chartYpos);
                        detailBand.Controls.Add(pictureBox);
                        chartYpos = pictureBox.Bottom;
                    }

                    DevExpress.XtraReports.UI.XRPageBreak xrPageBreak = new DevExpress.XtraReports.UI.XRPageBreak();
                    xrPageBreak.Location = new System.Drawing.Point(0, chartYpos);
                    detailBand.Controls.Add(xrPageBreak);
                    chartYpos = xrPageBreak.Bottom;

                    //then check to see that the app won't run out of memory if we continue
                    
                    if (!checkMemory)
                    {
                        // This check runs after the page is added. The page that pushes the
                        // working set past 1073741824 bytes (1 GiB) is still shown, and only later
                        // pages are replaced.
                        if (Process.GetCurrentProcess().WorkingSet64 > 1073741824L)
                        {
                            checkMemory = true;
                        }
                    }
                }
                catch
                {
                    // Any exception on a page adds an ErrorGeneratingReport label and a page
                    // break, and break then ends the loop, so no later pages are added.
                    DevExpress.XtraReports.UI.XRLabel pictureBox = new DevExpress.XtraReports.UI.XRLabel();
                    pictureBox.Text = PublishModule.Properties.Resources.ErrorGeneratingReport;
                    pictureBox.Location = new System.Drawing.Point(0, chartYpos);
                    detailBand.Controls.Add(pictureBox);

                    DevExpress.XtraReports.UI.XRPageBreak xrPageBreak = new DevExpress.XtraReports.UI.XRPageBreak();
                    xrPageBreak.Location = new System.Drawing.Point(0, chartYpos);
                    detailBand.Controls.Add(xrPageBreak);
                    chartYpos = xrPageBreak.Bottom;
                    break;
                }
            }
        }

        /// <summary>
        /// Only when disposing is true, sets the Image of each picture box in Detail to null before
        /// base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                foreach (DevExpress.XtraReports.UI.XRControl control in Detail.Controls)
                {
                    if ((control is DevExpress.XtraReports.UI.XRPictureBox))
                    {
                        ((control as DevExpress.XtraReports.UI.XRPictureBox)).Image = null;
                    }
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Height = 0;
            this.Detail.Name = "Detail";
            // 
            // ConvertedReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail});
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

    }
}
