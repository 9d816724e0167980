/*
 * A dialog that lets the user change the node spacing and placement of a graph chart, and shows
 * how the chart falls across printed pages. The Gadgets setter picks the first BasicGraphChartView
 * it finds and saves its node spacing, graph origin and node state; Cancel and Reset later restore
 * these. Each layout action runs layout transforms on the graph and calls ChartChanged. It then
 * rebuilds the page grid with Paginate, fits the zoom again and updates the scroll area. Painting
 * turns the scroll origin and zoom into one transform, builds pages if none exist, and draws each
 * visible page. Pages hold the gadgets in MiddleViewGadgets, so ResetPages must detach and dispose
 * them before pages are rebuilt and when the form closes.
 */
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Utilities;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Views.Controls;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using FTM.Charting.Shared;
using FTM.Charting.Shared.Views;
using Microsoft.Win32;
using FTM.Charting.Shared.Views.Person;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.UI.PublishModule.Views.Dialogs;

namespace FTM.UI.PublishModule.Views.Dialogs
{
	/// <summary>
	/// Kept out of the designer toolbox. IDisposable is re-implemented explicitly, so a Dispose
	/// call made through an IDisposable reference releases the pages before the form itself.
	/// </summary>
	[ToolboxItem(false)]
	public class GraphChartLayout : Form, IDisposable
	{
		/// <summary>
		/// Every gadget that is drawn and paginated. Paginate, DissassociatePagesAndGadgets and the
		/// FormClosed handler read gadgets.Count without a null check, so the Gadgets setter must
		/// run before any of them.
		/// </summary>
		protected GadgetSack gadgets;
		/// <summary>
		/// Preview scale per axis, applied in the paint transform and to the scroll area.
		/// FindZoomThatFitsPages never returns a factor below 0.1.
		/// </summary>
		protected SizeF zoom = new SizeF(1.0f, 1.0f);
		protected BasicChartOptions chartOptions;
		/// <summary>
		/// Captured once in the Gadgets setter. Cancel and Reset write it back together with
		/// originalGraphOrigin and graphState.
		/// </summary>
		protected SizeF originalNodeSpacing;
		protected PointF originalGraphOrigin;
		protected BasicGraphChartView basicGraphChartView;
		/// <summary>
		/// Trackbar units are spacing times 100, so 100 means a node spacing of 1.0.
		/// </summary>
		protected int trackBarInitialVerticalValue = 100; // start in the middle
		protected int trackBarInitialHorizontalValue = 100;
		/// <summary>
		/// Node state taken by GetNodesState for the view's chart number, restored at
		/// ChartStateLevel.Level7MenuData.
		/// </summary>
		protected Dictionary<int, List<PersonViewState>> graphState;
		/// <summary>
		/// An empty list makes the next paint call Paginate.
		/// </summary>
		protected List<Page> pages = new List<Page>();
		/// <summary>
		/// Only set from outside through PageDrawableSize. Passed to the center and avoid-overlap
		/// transforms.
		/// </summary>
		protected SizeF pageDrawableSize;
		protected IChartPrintDocument chartPrintDoc;
		protected OriginControl graphOriginControl;
		protected PublishMetaChart metaChart;
		/// <summary>
		/// Cleared at the end of the constructor. Resize events raised while InitializeComponent
		/// runs are ignored, because no chart options or gadgets exist yet.
		/// </summary>
		protected bool initializing = true;

		private IContainer components;
		private ChartScrollster scrollster;
		private Label labelVerticalSpacing;
		private TrackBar trackBarVerticalSpacing;
		private Button buttonHelp;
		private Button buttonCancel;
		private Button buttonApply;
		private GroupBox groupBoxPositioning;
		private Button buttonAvoidPageBreaks;
		private Button buttonCenter;
		private Button buttonColumnReset;
		private GroupBox groupBoxZoom;
		private CheckBox checkBoxLockAspect;
		private CheckBox checkBoxFitHorizontally;
		private CheckBox checkBoxFitVertically;
		private HelpProvider helpProvider;
		private TrackBar trackBar_HorizontalSpacing;
		private Label labelHorizontalSpacing;
		private ToolTip toolTipAdvandedLayout;

		public GraphChartLayout()
		{
			// Must run first: the scrollster and the help provider used below are created here.
			InitializeComponent();
			helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
			this.graphOriginControl = this.scrollster.OriginControl;
			// The scrollster, its origin control and the meta chart refer to one another. The meta
			// chart is built only after the origin control's Paint handler is attached.
			this.scrollster.AddScrollsterEventHandler(new ScrollsterScrollEventHandler(this.scrollster_Scroll));
			this.graphOriginControl.Paint += new PaintEventHandler(this.panelPedigreeContainer_Paint);
			this.metaChart = new PublishMetaChart();
			this.metaChart.Scrollster = this.scrollster;
			this.metaChart.OriginControl = this.graphOriginControl;
			this.graphOriginControl.MetaChart = this.metaChart;
			initializing = false;

		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F1 always opens help and marks the key as handled, whatever the base class returned.
			bool result = base.ProcessCmdKey(ref msg, keyData);

			if (keyData == Keys.F1)
			{
				buttonHelp_Click(null, null);
				result = true;
			}
			return result;
		}

		public GadgetSack Gadgets
		{
			set
			{
				this.gadgets = value;
				// Only the first BasicGraphChartView is bound, because of the break. Every gadget
				// is still added to each page in GeneratePages.
				for (int i = 0; i < gadgets.Count; ++i)
				{
					BasicGraphChartView gcView = gadgets.GetGadget(i) as BasicGraphChartView;
					if (gcView != null)
					{
						this.basicGraphChartView = gcView;
						this.chartOptions = this.basicGraphChartView.Presenter.ChartOptions as BasicChartOptions;
						this.originalNodeSpacing = this.chartOptions.NodeSpacing;
						this.originalGraphOrigin = this.basicGraphChartView.Graph.GraphOrigin;
						this.graphOriginControl.ChartOptions = this.chartOptions;
						this.chartPrintDoc = this.chartOptions.ChartPrintDocument;
						this.graphOriginControl.ChartPrintDocument = this.chartPrintDoc;
						this.graphState = this.basicGraphChartView.Graph.GetNodesState(this.basicGraphChartView.ChartNumber);
						// The trackbars are seeded from the current spacing before control
						// enabling is decided by chart type.
						SetVerticalSpacingValue();
						SetHorizontalSpacingValue();
						SetControlsEnabledState();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Only circle and fan charts change anything here. Circle charts lose horizontal spacing
		/// and avoid-page-breaks. Fan charts lose avoid-page-breaks, and also vertical spacing when
		/// FanAngle exceeds 90. Every other chart type keeps the controls enabled as the designer
		/// set them.
		/// </summary>
		private void SetControlsEnabledState()
		{
			if (this.chartOptions.ChartReportType == ChartReportType.FormattedCircleChart)
			{
				// circle chart, can't use horizontal adjustment
				this.labelHorizontalSpacing.Enabled = false;
				this.trackBar_HorizontalSpacing.Enabled = false;
				this.buttonAvoidPageBreaks.Enabled = false;
			}
			else if (this.chartOptions.ChartReportType == ChartReportType.FormattedFanChart)
			{
				// only disable vertical spacing if fan angle > 90 
				if (this.chartOptions.FanAngle > 90)
				{
					this.labelVerticalSpacing.Enabled = false;
					this.trackBarVerticalSpacing.Enabled = false;
				}
				this.buttonAvoidPageBreaks.Enabled = false;
			}

		}

		/// <summary>
		/// Converts NodeSpacing.Height to trackbar units only when the graph has more than one
		/// generation; otherwise the designer value 100 stays. Example: 0.756 becomes 75.6 and
		/// rounds to 76. A value below Minimum (1) is clamped up. A value above Maximum raises
		/// Maximum instead, so 2.5 sets Maximum and Value to 250.
		/// </summary>
		private void SetVerticalSpacingValue()
		{
			if (this.basicGraphChartView.Graph.GenerationCount > 1)
			{
				float fHeight = this.chartOptions.NodeSpacing.Height;
				fHeight *= 100;
				this.trackBarInitialVerticalValue = (int)Math.Round(fHeight);
				if (this.trackBarInitialVerticalValue < this.trackBarVerticalSpacing.Minimum)
				{
					this.trackBarInitialVerticalValue = this.trackBarVerticalSpacing.Minimum;
				}
				if (this.trackBarInitialVerticalValue > this.trackBarVerticalSpacing.Maximum)
				{
					this.trackBarVerticalSpacing.Maximum = this.trackBarInitialVerticalValue;
				}
				this.trackBarVerticalSpacing.Value = this.trackBarInitialVerticalValue;
			}
		}

		/// <summary>
		/// Same conversion and clamping as the vertical version, using NodeSpacing.Width and the
		/// horizontal trackbar.
		/// </summary>
		private void SetHorizontalSpacingValue()
		{
			if (this.basicGraphChartView.Graph.GenerationCount > 1)
			{
				float fWidth = this.chartOptions.NodeSpacing.Width;
				fWidth *= 100;
				this.trackBarInitialHorizontalValue = (int)Math.Round(fWidth);
				if (this.trackBarInitialHorizontalValue < this.trackBar_HorizontalSpacing.Minimum)
				{
					this.trackBarInitialHorizontalValue = this.trackBar_HorizontalSpacing.Minimum;
				}
				if (this.trackBarInitialHorizontalValue > this.trackBar_HorizontalSpacing.Maximum)
				{
					this.trackBar_HorizontalSpacing.Maximum = this.trackBarInitialHorizontalValue;
				}
				this.trackBar_HorizontalSpacing.Value = this.trackBarInitialHorizontalValue;
			}
		}

		public SizeF Zoom
		{
			get { return zoom; }
			// Setting the zoom always resizes the scroll area so the scrollbars match the scaled
			// chart.
			set { zoom = value; SetScrollsterValues(); }
		}

		public BasicChartOptions ChartOptions
		{
			set { chartOptions = value; }
		}

		public SizeF PageDrawableSize
		{
			set { this.pageDrawableSize = value; }
		}

		private void panelScrollableContainer_Paint(object sender, PaintEventArgs e)
		{
		}

		/// <summary>
		/// The scroll position becomes the origin control's origin, and the control is repainted
		/// along with its children.
		/// </summary>
		void scrollster_Scroll(object sender, ScrollsterEventArgs args)
		{
			System.Drawing.Point scrollValue = args.ScrollValue;
			this.graphOriginControl.Origin = scrollValue;
			this.graphOriginControl.Invalidate(true);
		}
		private void panelPedigreeContainer_Paint(object sender, PaintEventArgs e)
		{
			GraphicsUnit oldUnit = e.Graphics.PageUnit;

			// Drawing happens in the chart's graphics unit.
			e.Graphics.PageUnit = chartOptions.GraphicsUnit;

			// view window origin in the page coordinate space
			PointF pagePoint = this.graphOriginControl.Origin;
			// The scroll origin is moved between the Page and Device coordinate spaces before it
			// becomes the negative translation below.
			pagePoint = GraphicsUtils.TransformPoint(e.Graphics, System.Drawing.Drawing2D.CoordinateSpace.Page, System.Drawing.Drawing2D.CoordinateSpace.Device,pagePoint);

			// transform graph view
			Matrix graphTranslate = new Matrix();
			graphTranslate.Translate(-pagePoint.X, -pagePoint.Y);
			Matrix graphViewTransform = new Matrix();
			graphViewTransform.Scale(zoom.Width, zoom.Height);
			// Scale is applied first, then the translation by minus the origin, and the Graphics'
			// existing transform is prepended. Example: zoom 0.5 and origin x 100 put a chart x of
			// 400 at 200 - 100 = 100.
			graphViewTransform.Multiply(graphTranslate, MatrixOrder.Append);
			graphViewTransform.Multiply(e.Graphics.Transform, MatrixOrder.Prepend);
			e.Graphics.Transform = graphViewTransform;

			// for painting in center, need to be pagenumber out of range
			if (pages.Count == 0)
			{
				// Lazy pagination: this only runs when nothing has built pages since the last
				// reset.
				Paginate(e.Graphics);
			}
			int pgNum = -1;
			DrawableEventArgs seaArgs = new DrawableEventArgs(e, e.Graphics);
			seaArgs.Add(EventArgConstants.PAGENUMBER, pgNum);

			// The visible client area is taken into page units and then through the inverted view
			// transform. This gives the chart-space rectangle on screen, which pages receive as
			// PAGE_CLIP_RECT.
			RectangleF deviceRect = this.scrollster.OriginControl.ClientRectangle;
			deviceRect = seaArgs.Graphics.PageRectFromDevice(deviceRect);
			Matrix rectTransform = graphViewTransform.Clone();
			rectTransform.Invert();
			RectangleF clipRect = MatrixUtils.TransformRectangle(rectTransform, deviceRect);
			seaArgs.Add(EventArgConstants.PAGE_CLIP_RECT, clipRect);

			Pen blackPen = new Pen(Brushes.LightGray);
			// In GDI+, a pen width of 0 draws one device pixel whatever the zoom.
			blackPen.Width = 0;

			// instead of printing here, use print function, with page number -1 to force artwork into center of graph view page, and then print to correct page number
			foreach (Page page in pages)
			{
				// Each page's bounds go through the view transform and the Device/Page conversion
				// into screen and then canvas coordinates. Only pages touching the canvas draw
				// their contents, but every page outline is drawn.
				RectangleF bounds = MatrixUtils.TransformRectangle(graphViewTransform, page.Bounds);
				bounds = GraphicsUtils.TransformRectangle(e.Graphics, System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.Page, bounds);
				Rectangle bounds2 = GraphicsUtils.ConvertRectangle(bounds);
				bounds2 = graphOriginControl.RectangleToScreen(bounds2);
				bounds2 = this.scrollster.RectangleToCanvas(bounds2);
				if (this.scrollster.Canvas.IntersectsWith(bounds2))
				{
					page.Draw(this, seaArgs);
				}
				GraphicsUtils.DrawRectangle(e.Graphics, blackPen, page.Bounds);
			}

			blackPen.Dispose();
		}

		private void ResetPages()
		{
			// Gadgets are removed from every page before the pages are disposed. The list is then
			// emptied so the next paint or Paginate starts from no pages.
			DissassociatePagesAndGadgets();
			foreach (Page page in pages)
			{
				page.Dispose();
			}
			pages.Clear();
		}

		private void Paginate()
		{
			// Uses a temporary Graphics set to the chart's unit, released by the using block.
			Graphics graphics = this.CreateGraphics();
			using (graphics)
			{
				graphics.PageUnit = this.chartOptions.GraphicsUnit;
				Paginate(graphics);
			}
		}
		private void Paginate(Graphics graphics)
		{
			this.ResetPages();

			System.Drawing.RectangleF area = BoundableUtils.Bounds(gadgets.ToList());
			SizeF drawingAreaSize = this.chartPrintDoc.DrawingAreaSizeInInches;
			// Page counts are measured from zero, not from the area's top-left corner. Example: Y
			// 0.5, Height 9.8 and a page height of 8 give ceil(10.3 / 8) = 2 rows. If the bounds
			// end at or before zero, the count is 0 and no pages are made.
			int pagesNeededVertically = (int)Math.Ceiling((area.Y + area.Height) / drawingAreaSize.Height);
			int pagesNeededHorizontally = (int)Math.Ceiling((area.X + area.Width) / drawingAreaSize.Width);

			// paginate
			try
			{
				this.GeneratePages(pagesNeededVertically, pagesNeededHorizontally, drawingAreaSize);
			}
			catch (Exception)
			{
				// If building pages throws, the partial pages are discarded, a single page is
				// built in their place and an error box is shown.
				this.ResetPages();
				GeneratePages(1, 1, drawingAreaSize);
				MessageBox.Show(GlobalStrings.ErrorGeneratingChart, GlobalStrings.Error);
			}
			// The window title shows the resulting page count.
			this.Text = string.Format(GlobalStrings.AdvancedLayoutDialogTitle, pages.Count);
		}

		/// <summary>
		/// Builds the grid row by row, numbering pages -1, -2, -3 and so on. Each page is placed at
		/// its column and row times the drawing area size and receives every gadget. Its MiddleView
		/// origin selects which part of the chart it shows.
		/// </summary>
		private void GeneratePages(int pagesNeededVertically, int pagesNeededHorizontally, SizeF drawingAreaSize)
		{
			int pgNumber = -1;
			RectangleF page0Area = new RectangleF(0, 0, drawingAreaSize.Width, drawingAreaSize.Height);
			float totalVerticalOffset = 0;
			float previousVerticalOffset = 0;
			// pages
			//	page1	page2	page3	page4
			//	page5	page6	page7	page8
			for (int i = 0; i < pagesNeededVertically; ++i)
			{
				page0Area.X = 0;
				Page page = null;
				// Row offset is the running sum of the content heights of earlier rows, taken from
				// each row's last page. With content height 7.5, rows start at 0, 7.5, 15.
				totalVerticalOffset += previousVerticalOffset;
				for (int j = 0; j < pagesNeededHorizontally; ++j)
				{
					page = new Page(chartOptions);
					page.PageNumber = pgNumber--;
					page.Location = new PointF(drawingAreaSize.Width * (float)j, drawingAreaSize.Height * (float)i);
					page.Size = drawingAreaSize;

					previousVerticalOffset = page.MiddleView.ContentLogicalBounds.Height;
					// Column offset is content width times column index, so each page shows the
					// next horizontal slice.
					page.MiddleView.Origin = new PointF(page.MiddleView.ContentLogicalBounds.Width * (float)j, totalVerticalOffset);

					for (int u = 0; u < gadgets.Count; ++u)
					{
						IGadget g = gadgets.GetGadget(u);
						page.MiddleViewGadgets.Add(g);
					}
					pages.Add(page);
					page0Area.X += drawingAreaSize.Width;
				}
				page0Area.Y += drawingAreaSize.Height;
			}
		}

		/// <summary>
		/// Returns 1.0 per axis when no view is bound or no fit box is checked. The drawing area is
		/// widened to start at 0,0, and a 0.25 margin is added before it is converted with the
		/// chart unit. Example: a 800x600 view and 1600x800 bounds give 0.5 and 0.75. With lock
		/// aspect and both fits checked, both become 0.5. With only one fit checked, that factor is
		/// copied to the other axis. Each factor is finally raised to at least 0.1.
		/// </summary>
		protected SizeF FindZoomThatFitsPages()
		{
			SizeF zoom = new SizeF(1.0f, 1.0f);
			if (this.basicGraphChartView != null)
			{
				RectangleF bounds = this.metaChart.CalculateFullDrawingArea(this.gadgets);
				bounds.Width += bounds.X;
				bounds.Height += bounds.Y;
				bounds.X = 0;
				bounds.Y = 0;
				bounds.Width += 0.25f;
				bounds.Height += 0.25f;
				Graphics graphics = this.CreateGraphics();
				using (graphics)
				{
					graphics.PageUnit = chartOptions.GraphicsUnit;
					RectangleF viewRect = GraphicsUtils.ConvertRectangle(this.scrollster.ClientRectangle);
					bounds = GraphicsUtils.TransformRectangle(graphics, System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.Page, bounds);

					// find zoom
					if (this.checkBoxFitHorizontally.Checked)
					{
						zoom.Width = viewRect.Width / bounds.Width;
					}
					if (this.checkBoxFitVertically.Checked)
					{
						zoom.Height = viewRect.Height / bounds.Height;
					}
					if (this.checkBoxLockAspect.Checked)
					{
						if (this.checkBoxFitHorizontally.Checked && this.checkBoxFitVertically.Checked)
						{
							zoom.Width = Math.Min(zoom.Width, zoom.Height);
							zoom.Height = zoom.Width;
						}
						else
						{
							if (this.checkBoxFitHorizontally.Checked)
							{
								zoom.Height = zoom.Width;
							}
							if (this.checkBoxFitVertically.Checked)
							{
								zoom.Width = zoom.Height;
							}
						}
					}

				}
			}
			if (zoom.Width < 0.1f)
			{
				zoom.Width = 0.1f;
			}
			if (zoom.Height < 0.1f)
			{
				zoom.Height = 0.1f;
			}
			return zoom;
		}

		private void panelScrollableContainer_SizeChanged(object sender, EventArgs e)
		{
			this.scrollster.Invalidate();
			this.SetScrollsterValues();
		}

		private void GraphChartLayout_Load(object sender, EventArgs e)
		{

			if (this.basicGraphChartView != null)
			{
				// The first fit happens here rather than in the constructor, because Gadgets must
				// be set before Load.
				this.Zoom = this.FindZoomThatFitsPages();
			}
		}

		private void GraphChartLayout_Shown(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Restores the saved node state, spacing and origin, then rebuilds layout and pages. The
		/// trackbars go back to the values seeded by the Gadgets setter, the zoom is fitted again
		/// and the view scrolls to the top-left.
		/// </summary>
		private void buttonColumnReset_Click(object sender, EventArgs e)
		{
			if (this.basicGraphChartView != null)
			{
				this.basicGraphChartView.Graph.RestoreNodesState(this.graphState, this.basicGraphChartView.ChartNumber, ChartStateLevel.Level7MenuData);
				this.chartOptions.NodeSpacing = this.originalNodeSpacing;
				this.basicGraphChartView.Graph.GraphOrigin = this.originalGraphOrigin;
				this.basicGraphChartView.ChartChanged(ReloadFlag.SOFT);
				this.basicGraphChartView.PositionGenerationLabels();
				this.Paginate();
				this.trackBarVerticalSpacing.Value = trackBarInitialVerticalValue;
				this.trackBar_HorizontalSpacing.Value = trackBarInitialHorizontalValue;
				this.SetupUIForChangedChart();
			}
		}

		/// <summary>
		/// Shared final step after any layout change: fit the zoom, repaint, and scroll back to
		/// 0,0.
		/// </summary>
		private void SetupUIForChangedChart()
		{
			this.Zoom = this.FindZoomThatFitsPages();
			this.Invalidate(true);
			this.scrollster.ScrollValue = new System.Drawing.Point(0, 0);
		}
		/// <summary>
		/// The presenter fills the list with transforms sized to pageDrawableSize. Each one is
		/// applied and then disposed, in list order.
		/// </summary>
		private void buttonCenter_Click(object sender, EventArgs e)
		{
			List<ILayoutTransform> transforms = new List<ILayoutTransform>();
			this.basicGraphChartView.Presenter.GenerateCenterTransform(transforms, this.basicGraphChartView.Graph, this.pageDrawableSize);
			foreach (ILayoutTransform transform in transforms)
			{
				transform.TransformLayout();
				transform.Dispose();
			}
			transforms.Clear();
			this.basicGraphChartView.ChartChanged(ReloadFlag.SOFT);
			this.Paginate();
			this.SetupUIForChangedChart();
		}

		/// <summary>
		/// Same flow as centering, using the avoid-overlap transforms.
		/// </summary>
		private void buttonAvoidPageBreaks_Click(object sender, EventArgs e)
		{
			List<ILayoutTransform> transforms = new List<ILayoutTransform>();
			this.basicGraphChartView.Presenter.GenerateAvoidOverlapTransform(transforms, this.basicGraphChartView.Graph, this.pageDrawableSize);
			foreach (ILayoutTransform transform in transforms)
			{
				transform.TransformLayout();
				transform.Dispose();
			}
			transforms.Clear();
			this.basicGraphChartView.ChartChanged(ReloadFlag.SOFT);
			this.Paginate();
			this.SetupUIForChangedChart();
		}

		/// <summary>
		/// Wired to Click in InitializeComponent. The zoom is fitted again for the new checkbox
		/// state before the repaint. The lock-aspect and fit-vertically handlers below work the
		/// same way.
		/// </summary>
		private void checkBoxFitHorizontally_CheckedChanged(object sender, EventArgs e)
		{
			this.Zoom = this.FindZoomThatFitsPages();
			this.SetScrollsterValues();
			this.Invalidate(true);
		}

		private void checkBoxFitVertically_CheckedChanged(object sender, EventArgs e)
		{
			this.Zoom = this.FindZoomThatFitsPages();
			this.SetScrollsterValues();
			this.Invalidate(true);
		}

		private void checkBoxLockAspect_CheckedChanged(object sender, EventArgs e)
		{
			this.Zoom = this.FindZoomThatFitsPages();
			this.SetScrollsterValues();
			this.Invalidate(true);
		}

		/// <summary>
		/// Undoes all live changes to the chart. The button's DialogResult then closes the form,
		/// and FormClosed discards the pages.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			if (this.basicGraphChartView != null)
			{
				this.basicGraphChartView.Graph.RestoreNodesState(this.graphState, this.basicGraphChartView.ChartNumber, ChartStateLevel.Level7MenuData);
				this.chartOptions.NodeSpacing = this.originalNodeSpacing;
				this.basicGraphChartView.Graph.GraphOrigin = this.originalGraphOrigin;
				this.basicGraphChartView.ChartChanged(ReloadFlag.SOFT);
				this.basicGraphChartView.PositionGenerationLabels();
			}

		}

		private void trackBarVerticalSpacing_Scroll(object sender, EventArgs e)
		{
			// Example: trackbar value 150 becomes a spacing of 1.5. Only the height is changed;
			// the width is kept.
			float fVerticalSpacing = this.trackBarVerticalSpacing.Value;
			fVerticalSpacing /= 100;

			this.Cursor = Cursors.WaitCursor;
			if (this.basicGraphChartView != null)
			{
				SizeF ns = this.chartOptions.NodeSpacing;
				ns.Height = fVerticalSpacing;
				this.chartOptions.NodeSpacing = ns;
				this.ApplyNewSpacing();
			}
			this.Cursor = Cursors.Arrow;
		}

		private void trackBar_HorizontalSpacing_Scroll(object sender, EventArgs e)
		{
			float fHorizontalSpacing = this.trackBar_HorizontalSpacing.Value;
			fHorizontalSpacing /= 100;

			this.Cursor = Cursors.WaitCursor;
			if (this.basicGraphChartView != null)
			{
				SizeF ns = this.chartOptions.NodeSpacing;
				ns.Width = fHorizontalSpacing;
				this.chartOptions.NodeSpacing = ns;
				this.ApplyNewSpacing();
			}
			this.Cursor = Cursors.Arrow;
		}

		/// <summary>
		/// Lays the graph out again from scratch with the new spacing at the view's location. It
		/// then shifts the graph back so its bounding box keeps its old upper-left corner. Example:
		/// before (2, 3), after (1.5, 3.4) gives a shift of (0.5, -0.4).
		/// </summary>
		private void ApplyNewSpacing()
		{
			// get upper left corner of the graph before
			PointF upperLeftBefore = this.basicGraphChartView.Graph.BoundingRect.Location;
			// apply new positions
			List<ILayoutTransform> transforms = new List<ILayoutTransform>();
			this.basicGraphChartView.Presenter.GenerateInitialLayoutTransform(transforms, this.basicGraphChartView.Graph, this.basicGraphChartView.Location);
			foreach (ILayoutTransform transform in transforms)
			{
				transform.TransformLayout();
				transform.Dispose();
			}
			transforms.Clear();
			// get delta and move graph by the delta to put it back where it was
			RectangleF upperLeftAfter = this.basicGraphChartView.Graph.BoundingRect;
			PointF delta = new PointF(upperLeftBefore.X - upperLeftAfter.X, upperLeftBefore.Y - upperLeftAfter.Y);
			this.basicGraphChartView.Graph.Translate(delta);
			this.basicGraphChartView.ChartChanged(ReloadFlag.SOFT);
			this.basicGraphChartView.PositionGenerationLabels();
			this.Zoom = this.FindZoomThatFitsPages();
			this.Paginate();
			SetScrollsterValues();
			this.Invalidate(true);
		}

		private void GraphChartLayout_Resize(object sender, EventArgs e)
		{
			// Skipped while the constructor is still running, because chart options and gadgets
			// are not set yet.
			if (!initializing)
			{
				this.Zoom = this.FindZoomThatFitsPages();
				this.SetScrollsterValues();
				this.Invalidate(true);
			}
		}

		private void buttonHelp_Click(object sender, EventArgs e)
		{
			HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}

		/// <summary>
		/// The scroll area is the meta chart's full drawing area scaled by zoom and converted with
		/// the chart unit. If chartOptions is null, the Graphics keeps its default unit.
		/// </summary>
		private void SetScrollsterValues()
		{
			if (this.metaChart != null)
			{
				RectangleF bounds = this.metaChart.CalculateFullDrawingArea(this.gadgets);
				Matrix zoomTransform = new Matrix();
				zoomTransform.Scale(zoom.Width, zoom.Height);
				bounds = MatrixUtils.TransformRectangle(zoomTransform, bounds);
				Graphics graphics = this.scrollster.CreateGraphics();
				using (graphics)
				{
					if (chartOptions != null)
					{
						graphics.PageUnit = chartOptions.GraphicsUnit;
					}
					bounds = GraphicsUtils.TransformRectangle(graphics, System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.Page, bounds);

				}
				this.scrollster.ScrollArea(GraphicsUtils.ConvertRectangle(bounds), SCROLLBARHINT.SCROLLBARHINT_UPDATE);
			}
		}

		private void DissassociatePagesAndGadgets()
		{
			// Removes each gadget from each page. This relies on gadgets being set.
			for (int i = 0; i < gadgets.Count; ++i)
			{
				IGadget g = gadgets.GetGadget(i);
				foreach (Page page in pages)
				{
					page.MiddleViewGadgets.Remove(g);
				}
			}
		}
		void IDisposable.Dispose()
		{
			// Releases the pages before disposing the form. A call to the form's public Dispose()
			// does not reach this method.
			ResetPages();
			this.Dispose();
		}

		private void GraphChartLayout_SizeChanged(object sender, System.EventArgs e)
		{
			SetScrollsterValues();
		}

		/// <summary>
		/// Need to dissassociate from gadgetsack.  GadgetSack does not dispose its contents
		/// </summary>
		private void GraphChartLayout_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// Pages are released on any close, whether by Apply, Cancel or the window. Each graph
			// view then gets ChartChanged so it redraws with the layout left at that point.
			this.ResetPages();
			for (int i = 0; i < gadgets.Count; ++i)
			{
				BasicGraphChartView gcView = gadgets.GetGadget(i) as BasicGraphChartView;
				if (gcView != null)
				{
					gcView.ChartChanged(ReloadFlag.SOFT);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes only designer-owned components. Pages are released in FormClosed or the
			// explicit IDisposable.Dispose.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout: both spacing trackbars span 1 to 200, starting at 100, and all three
		/// fit checkboxes start checked. Apply has no click handler and closes with OK, so the
		/// graph edits made while the dialog was open remain.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphChartLayout));
			this.labelVerticalSpacing = new System.Windows.Forms.Label();
			this.trackBarVerticalSpacing = new System.Windows.Forms.TrackBar();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.groupBoxPositioning = new System.Windows.Forms.GroupBox();
			this.buttonAvoidPageBreaks = new System.Windows.Forms.Button();
			this.buttonCenter = new System.Windows.Forms.Button();
			this.buttonColumnReset = new System.Windows.Forms.Button();
			this.groupBoxZoom = new System.Windows.Forms.GroupBox();
			this.checkBoxLockAspect = new System.Windows.Forms.CheckBox();
			this.checkBoxFitHorizontally = new System.Windows.Forms.CheckBox();
			this.checkBoxFitVertically = new System.Windows.Forms.CheckBox();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.trackBar_HorizontalSpacing = new System.Windows.Forms.TrackBar();
			this.labelHorizontalSpacing = new System.Windows.Forms.Label();
			this.toolTipAdvandedLayout = new System.Windows.Forms.ToolTip(this.components);
			this.scrollster = new FTM.UI.PublishModule.Views.Controls.ChartScrollster();
			((System.ComponentModel.ISupportInitialize)(this.trackBarVerticalSpacing)).BeginInit();
			this.groupBoxPositioning.SuspendLayout();
			this.groupBoxZoom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_HorizontalSpacing)).BeginInit();
			this.SuspendLayout();
			// 
			// labelVerticalSpacing
			// 
			resources.ApplyResources(this.labelVerticalSpacing, "labelVerticalSpacing");
			this.labelVerticalSpacing.Name = "labelVerticalSpacing";
			// 
			// trackBarVerticalSpacing
			// 
			resources.ApplyResources(this.trackBarVerticalSpacing, "trackBarVerticalSpacing");
			this.trackBarVerticalSpacing.LargeChange = 20;
			this.trackBarVerticalSpacing.Maximum = 200;
			this.trackBarVerticalSpacing.Minimum = 1;
			this.trackBarVerticalSpacing.Name = "trackBarVerticalSpacing";
			this.trackBarVerticalSpacing.TickFrequency = 5;
			this.trackBarVerticalSpacing.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.toolTipAdvandedLayout.SetToolTip(this.trackBarVerticalSpacing, resources.GetString("trackBarVerticalSpacing.ToolTip"));
			this.trackBarVerticalSpacing.Value = 100;
			this.trackBarVerticalSpacing.Scroll += new System.EventHandler(this.trackBarVerticalSpacing_Scroll);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonApply
			// 
			resources.ApplyResources(this.buttonApply, "buttonApply");
			this.buttonApply.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.UseVisualStyleBackColor = true;
			// 
			// groupBoxPositioning
			// 
			resources.ApplyResources(this.groupBoxPositioning, "groupBoxPositioning");
			this.groupBoxPositioning.Controls.Add(this.buttonAvoidPageBreaks);
			this.groupBoxPositioning.Controls.Add(this.buttonCenter);
			this.groupBoxPositioning.Controls.Add(this.buttonColumnReset);
			this.groupBoxPositioning.Name = "groupBoxPositioning";
			this.groupBoxPositioning.TabStop = false;
			// 
			// buttonAvoidPageBreaks
			// 
			resources.ApplyResources(this.buttonAvoidPageBreaks, "buttonAvoidPageBreaks");
			this.buttonAvoidPageBreaks.Name = "buttonAvoidPageBreaks";
			this.toolTipAdvandedLayout.SetToolTip(this.buttonAvoidPageBreaks, resources.GetString("buttonAvoidPageBreaks.ToolTip"));
			this.buttonAvoidPageBreaks.UseVisualStyleBackColor = true;
			this.buttonAvoidPageBreaks.Click += new System.EventHandler(this.buttonAvoidPageBreaks_Click);
			// 
			// buttonCenter
			// 
			resources.ApplyResources(this.buttonCenter, "buttonCenter");
			this.buttonCenter.Name = "buttonCenter";
			this.toolTipAdvandedLayout.SetToolTip(this.buttonCenter, resources.GetString("buttonCenter.ToolTip"));
			this.buttonCenter.UseVisualStyleBackColor = true;
			this.buttonCenter.Click += new System.EventHandler(this.buttonCenter_Click);
			// 
			// buttonColumnReset
			// 
			resources.ApplyResources(this.buttonColumnReset, "buttonColumnReset");
			this.buttonColumnReset.Name = "buttonColumnReset";
			this.toolTipAdvandedLayout.SetToolTip(this.buttonColumnReset, resources.GetString("buttonColumnReset.ToolTip"));
			this.buttonColumnReset.UseVisualStyleBackColor = true;
			this.buttonColumnReset.Click += new System.EventHandler(this.buttonColumnReset_Click);
			// 
			// groupBoxZoom
			// 
			resources.ApplyResources(this.groupBoxZoom, "groupBoxZoom");
			this.groupBoxZoom.Controls.Add(this.checkBoxLockAspect);
			this.groupBoxZoom.Controls.Add(this.checkBoxFitHorizontally);
			this.groupBoxZoom.Controls.Add(this.checkBoxFitVertically);
			this.groupBoxZoom.Name = "groupBoxZoom";
			this.groupBoxZoom.TabStop = false;
			// 
			// checkBoxLockAspect
			// 
			resources.ApplyResources(this.checkBoxLockAspect, "checkBoxLockAspect");
			this.checkBoxLockAspect.Checked = true;
			this.checkBoxLockAspect.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxLockAspect.Name = "checkBoxLockAspect";
			this.toolTipAdvandedLayout.SetToolTip(this.checkBoxLockAspect, resources.GetString("checkBoxLockAspect.ToolTip"));
			this.checkBoxLockAspect.UseVisualStyleBackColor = true;
			this.checkBoxLockAspect.Click += new System.EventHandler(this.checkBoxLockAspect_CheckedChanged);
			// 
			// checkBoxFitHorizontally
			// 
			resources.ApplyResources(this.checkBoxFitHorizontally, "checkBoxFitHorizontally");
			this.checkBoxFitHorizontally.Checked = true;
			this.checkBoxFitHorizontally.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFitHorizontally.Name = "checkBoxFitHorizontally";
			this.toolTipAdvandedLayout.SetToolTip(this.checkBoxFitHorizontally, resources.GetString("checkBoxFitHorizontally.ToolTip"));
			this.checkBoxFitHorizontally.UseVisualStyleBackColor = true;
			this.checkBoxFitHorizontally.Click += new System.EventHandler(this.checkBoxFitHorizontally_CheckedChanged);
			// 
			// checkBoxFitVertically
			// 
			resources.ApplyResources(this.checkBoxFitVertically, "checkBoxFitVertically");
			this.checkBoxFitVertically.Checked = true;
			this.checkBoxFitVertically.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxFitVertically.Name = "checkBoxFitVertically";
			this.toolTipAdvandedLayout.SetToolTip(this.checkBoxFitVertically, resources.GetString("checkBoxFitVertically.ToolTip"));
			this.checkBoxFitVertically.UseVisualStyleBackColor = true;
			this.checkBoxFitVertically.Click += new System.EventHandler(this.checkBoxFitVertically_CheckedChanged);
			// 
			// trackBar_HorizontalSpacing
			// 
			resources.ApplyResources(this.trackBar_HorizontalSpacing, "trackBar_HorizontalSpacing");
			this.trackBar_HorizontalSpacing.LargeChange = 20;
			this.trackBar_HorizontalSpacing.Maximum = 200;
			this.trackBar_HorizontalSpacing.Minimum = 1;
			this.trackBar_HorizontalSpacing.Name = "trackBar_HorizontalSpacing";
			this.trackBar_HorizontalSpacing.TickFrequency = 5;
			this.trackBar_HorizontalSpacing.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.toolTipAdvandedLayout.SetToolTip(this.trackBar_HorizontalSpacing, resources.GetString("trackBar_HorizontalSpacing.ToolTip"));
			this.trackBar_HorizontalSpacing.Value = 100;
			this.trackBar_HorizontalSpacing.Scroll += new System.EventHandler(this.trackBar_HorizontalSpacing_Scroll);
			// 
			// labelHorizontalSpacing
			// 
			resources.ApplyResources(this.labelHorizontalSpacing, "labelHorizontalSpacing");
			this.labelHorizontalSpacing.Name = "labelHorizontalSpacing";
			// 
			// scrollster
			// 
			resources.ApplyResources(this.scrollster, "scrollster");
			this.scrollster.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.scrollster.HorizontalScrollMax = 100;
			this.scrollster.Name = "scrollster";
			this.scrollster.ScrollHValue = 0;
			this.scrollster.ScrollMax = new System.Drawing.Size(100, 100);
			this.scrollster.ScrollValue = new System.Drawing.Point(0, 0);
			this.scrollster.ScrollVValue = 0;
			this.scrollster.VerticalScrollMax = 100;
			// 
			// GraphChartLayout
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelHorizontalSpacing);
			this.Controls.Add(this.trackBar_HorizontalSpacing);
			this.Controls.Add(this.groupBoxPositioning);
			this.Controls.Add(this.groupBoxZoom);
			this.Controls.Add(this.labelVerticalSpacing);
			this.Controls.Add(this.trackBarVerticalSpacing);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.scrollster);
			this.DoubleBuffered = true;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.Name = "GraphChartLayout";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.GraphChartLayout_FormClosed);
			this.Load += new System.EventHandler(this.GraphChartLayout_Load);
			this.Shown += new System.EventHandler(this.GraphChartLayout_Shown);
			this.SizeChanged += new System.EventHandler(this.GraphChartLayout_SizeChanged);
			this.Resize += new System.EventHandler(this.GraphChartLayout_Resize);
			((System.ComponentModel.ISupportInitialize)(this.trackBarVerticalSpacing)).EndInit();
			this.groupBoxPositioning.ResumeLayout(false);
			this.groupBoxZoom.ResumeLayout(false);
			this.groupBoxZoom.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBar_HorizontalSpacing)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
