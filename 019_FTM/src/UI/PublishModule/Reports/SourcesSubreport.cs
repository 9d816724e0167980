/*
 * Builds a DevExpress subreport that lists numbered sources, each with a rich-text body, under a
 * header band repeated on every page. Init must run before printing: it styles the header and
 * source controls from the font options, sizes them to the given width, caps the number font at 18
 * points, rewrites each source's RTF alignment and binds the items as the data source. The
 * header's BeforePrint handler appends GlobalStrings.ConT to the header text on every print after
 * the first.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using System.Drawing.Printing;

namespace FTM.UI.PublishModule.Reports
{
	public class SourcesSubreport : XtraReport
	{
		private IContainer components;

		private DetailBand Detail;

		private XRLabel xrLabelSourceNumber;

		private XRRichText xrDataSource;

		private GroupHeaderBand GroupHeader;

		private XRLabel xrLabelSources;

		private TopMarginBand topMarginBand1;

		private BottomMarginBand bottomMarginBand1;

		/// <summary>
		/// Stays true only until the header first prints, so only later repeated headers get the
		/// suffix.
		/// </summary>
		private bool _firstSourceHeader = true;

		public SourcesSubreport()
		{
			this.InitializeComponent();
		}

		public void Init(ReportSources sources, int width, FontOptions fontOptions)
		{
			TextOptions textOptions;
			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Headers, out textOptions);
			ReportUtils.SetControlOptions(this.xrLabelSources, textOptions, false);
			// From here on, textOptions holds the Report_Sources options, which the cap and alignment
			// below use.
			fontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Sources, out textOptions);
			ReportUtils.SetControlOptions(this.xrDataSource, textOptions, false);
			ReportUtils.SetControlOptions(this.xrLabelSourceNumber, textOptions, true);
			// Each control spans from its left offset to the given width, e.g. width 650 with Left
			// 50 gives 600.
			this.xrLabelSources.Width = width - this.xrLabelSources.Left;
			this.xrDataSource.Width = width - this.xrDataSource.Left;
			// Only the number label is capped, keeping the family and style; the rich-text body
			// keeps the full Report_Sources size.
			if (textOptions.TextFont.Size > 18f)
			{
				Font font = new Font(textOptions.TextFont.FontFamily, 18f, textOptions.TextFont.Style);
				this.xrLabelSourceNumber.Font = font;
			}
			foreach (BaseReportSource current in sources.Items)
			{
				// Changes the items themselves, so the caller's source objects carry the rewritten
				// RTF.
				current.SourceText = RTFUtils.ReplaceTextAlignment(current.SourceText, textOptions.TextAlignment);
			}
			base.DataSource = sources.Items;
		}

		private void xrLabelSources_BeforePrint(object sender, PrintEventArgs e)
		{
			XRLabel xRLabel = sender as XRLabel;
			if (xRLabel == null)
			{
				return;
			}
			// The Contains check stops the suffix being added twice if the same label text prints
			// again.
			if (!this._firstSourceHeader && !xRLabel.Text.Contains(GlobalStrings.ConT))
			{
				xRLabel.Text += GlobalStrings.ConT;
			}
			this._firstSourceHeader = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}
				base.DataSource = null;
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(SourcesSubreport));
			this.Detail = new DetailBand();
			this.xrLabelSourceNumber = new XRLabel();
			this.xrDataSource = new XRRichText();
			this.GroupHeader = new GroupHeaderBand();
			this.xrLabelSources = new XRLabel();
			this.topMarginBand1 = new TopMarginBand();
			this.bottomMarginBand1 = new BottomMarginBand();
			this.xrDataSource.BeginInit();
			base.BeginInit();
			this.Detail.Controls.AddRange(new XRControl[]
			{
				this.xrLabelSourceNumber,
				this.xrDataSource
			});
			componentResourceManager.ApplyResources(this.Detail, "Detail");
			this.Detail.Name = "Detail";
			this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100f);
			componentResourceManager.ApplyResources(this.xrLabelSourceNumber, "xrLabelSourceNumber");
			this.xrLabelSourceNumber.CanShrink = true;
			this.xrLabelSourceNumber.DataBindings.AddRange(new XRBinding[]
			{
				new XRBinding("Text", null, "SourceNumber")
			});
			this.xrLabelSourceNumber.KeepTogether = true;
			this.xrLabelSourceNumber.Name = "xrLabelSourceNumber";
			this.xrLabelSourceNumber.Padding = new PaddingInfo(0, 0, 0, 0, 100f);
			this.xrLabelSourceNumber.StylePriority.UseBackColor = false;
			this.xrLabelSourceNumber.StylePriority.UseFont = false;
			this.xrLabelSourceNumber.StylePriority.UsePadding = false;
			this.xrLabelSourceNumber.StylePriority.UseTextAlignment = false;
			componentResourceManager.ApplyResources(this.xrDataSource, "xrDataSource");
			this.xrDataSource.DataBindings.AddRange(new XRBinding[]
			{
				new XRBinding("Rtf", null, "SourceText")
			});
			this.xrDataSource.KeepTogether = true;
			this.xrDataSource.Name = "xrDataSource";
			this.xrDataSource.Padding = new PaddingInfo(0, 0, 0, 0, 100f);
			this.xrDataSource.StylePriority.UseBackColor = false;
			this.xrDataSource.StylePriority.UsePadding = false;
			componentResourceManager.ApplyResources(this.GroupHeader, "GroupHeader");
			this.GroupHeader.Controls.AddRange(new XRControl[]
			{
				this.xrLabelSources
			});
			this.GroupHeader.Name = "GroupHeader";
			this.GroupHeader.RepeatEveryPage = true;
			this.GroupHeader.StylePriority.UseBackColor = false;
			componentResourceManager.ApplyResources(this.xrLabelSources, "xrLabelSources");
			this.xrLabelSources.Borders = BorderSide.Bottom;
			this.xrLabelSources.BorderWidth = 3;
			this.xrLabelSources.CanShrink = true;
			this.xrLabelSources.Name = "xrLabelSources";
			this.xrLabelSources.Padding = new PaddingInfo(2, 2, 0, 0, 100f);
			this.xrLabelSources.StylePriority.UseBackColor = false;
			this.xrLabelSources.StylePriority.UseBorderColor = false;
			this.xrLabelSources.BeforePrint += new PrintEventHandler(this.xrLabelSources_BeforePrint);
			componentResourceManager.ApplyResources(this.topMarginBand1, "topMarginBand1");
			this.topMarginBand1.Name = "topMarginBand1";
			componentResourceManager.ApplyResources(this.bottomMarginBand1, "bottomMarginBand1");
			this.bottomMarginBand1.Name = "bottomMarginBand1";
			base.Bands.AddRange(new Band[]
			{
				this.Detail,
				this.GroupHeader,
				this.topMarginBand1,
				this.bottomMarginBand1
			});
			base.Margins = new Margins(100, 100, 50, 50);
			base.Version = "12.2";
			this.xrDataSource.EndInit();
			base.EndInit();
		}
	}
}
