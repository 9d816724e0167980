using System;
using System.Drawing;
using System.Security;
using System.Security.Policy;
using System.Windows.Forms;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Utilities;

namespace FTM.UI.PublishModule.Views.Controls
{
	/// <summary>
	/// Chart canvas (OriginControl) with a vertical and a horizontal scroll bar. The position is
	/// kept in scrollValue and sent to subscribers through ScrollsterEvent whenever either bar's
	/// value changes.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class Scrollster : UserControl
	{
        // The scroll value within the scroll range...
        protected Point scrollValue;

        // cause the scroll bars to scroll while the mouse is down
        protected Timer whileMouseDownTimer, mouseHoverTimer;

        // listen to the action timers for mouse up, hover, click...
        protected ActionListener scrollActionListener;

        #region Windows Form Designer Private Stuff

        private System.ComponentModel.IContainer components;
        private HScrollBar hScrollBar;
        private VScrollBar vScrollBar;
        protected OriginControl originControl;

        #endregion

        /// <summary>
        /// The event to handle scroll events
        /// </summary>
        /// <param name="sender">The scrollster</param> 
        /// <param name="scrollsterEvent">A Scrollster Event</param> 
        protected event ScrollsterScrollEventHandler ScrollsterEvent;

        /// <summary>
        /// Empty constructor
        /// </summary>
        public Scrollster()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Must follow InitializeComponent, which creates the controls it touches. It is
			// virtual and called from this constructor, so an override runs before the derived
			// class's own constructor body.
			SetupOriginControl();

            //Init the timers
            whileMouseDownTimer = new Timer();
            // Intervals are in milliseconds.
            whileMouseDownTimer.Interval = 30;

            mouseHoverTimer = new Timer();
            mouseHoverTimer.Interval = 320;


			// add the scroll handler...
			this.MouseWheel += new MouseEventHandler(mouseWheel); 
		}

		protected virtual void SetupOriginControl()
		{
			// Replaces the fixed color that the designer code assigns.
			originControl.BackColor = FTM.Shared.Settings.Default.ControlColor;

			// Tab order is canvas, then vertical bar, then horizontal bar.
			originControl.TabIndex = 0;
			originControl.TabStop = true;

			vScrollBar.TabIndex = 1;
			vScrollBar.TabStop = true;

			hScrollBar.TabIndex = 2;
			hScrollBar.TabStop = true;
		}


		#region Properties

		/// <summary>
		/// Gets the canvas
		/// </summary>
		public virtual OriginControl OriginControl
		{
			get { return originControl; }
		}

		public virtual ActionListener ScrollActionListener
		{
			get { return scrollActionListener; }
		}

		#endregion


		#region Event Handling

		private void mouseWheel(object sender, MouseEventArgs e)
		{
            // Delta comes in multiples of 120 per wheel notch. One notch with 3 lines per notch
            // gives 120 * 3 / 120 = 3, so the bar moves 3 * SmallChange = 15 at the default
            // SmallChange of 5. Multiplying before dividing keeps small deltas from rounding to
            // zero: 40 * 3 / 120 = 1. A positive delta lowers the value.
            int mouseWheelClicks = (e.Delta* SystemInformation.MouseWheelScrollLines / 120);
            int newValue, step, maximum;
            // Holding Ctrl turns the wheel into horizontal scrolling.
            if ((ModifierKeys & Keys.Control) == Keys.Control)
			{
                newValue = hScrollBar.Value - (hScrollBar.SmallChange * mouseWheelClicks);
                newValue = Math.Max(newValue, hScrollBar.Minimum);
                // Caps the value at Maximum - LargeChange, the end of travel used throughout this
                // class. The cap is floored at 0 for content smaller than the view. Assigning
                // Value then raises ValueChanged, which fires OnScroll.
                maximum = Math.Max(0, hScrollBar.Maximum - hScrollBar.LargeChange);
                newValue = Math.Min(newValue, maximum);
                hScrollBar.Value = newValue;
            }
			else
			{
                newValue = vScrollBar.Value - (vScrollBar.SmallChange * mouseWheelClicks);
                newValue = Math.Max(newValue, vScrollBar.Minimum);
                maximum = Math.Max(0, vScrollBar.Maximum - vScrollBar.LargeChange);
                newValue = Math.Min(newValue, maximum);
                vScrollBar.Value = newValue;
			}
		}

		/// <summary>
		/// Updates the canvas view relative to the scroller position.
		/// </summary>
		/// <param name="sender">The vertical scroll bar</param>
		/// <param name="e"></param>
		private void vScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
            // Only Y changes here; X keeps its last value. The args receive a copy of the whole
            // point.
            scrollValue.Y = vScrollBar.Value;
		    var args = new ScrollsterEventArgs(scrollValue);

			OnScroll(args);
		}


		/// <summary>
		/// Updates the canvas view relative to the scroller position.
		/// </summary>
		/// <param name="sender">The horizontal scroll bar</param>
		/// <param name="e"></param>
		private void hScrollBar_ValueChanged(object sender, System.EventArgs e)
		{
            scrollValue.X = hScrollBar.Value;
		    var args = new ScrollsterEventArgs(scrollValue);

			OnScroll(args);
		}

		/// <summary>
		/// Fires when a drawing panel is scrolled 
		/// </summary>
		/// <param name="args">A Scrollster Event</param> 
		protected virtual void OnScroll(ScrollsterEventArgs args)
		{ 		
			// With no subscribers there is no delegate, so nothing is raised.
			if (ScrollsterEvent != null)
				ScrollsterEvent(this, args); 
		}


		/// <summary>
		/// Sets the function to be executed when the drawing panel is scrolled 
		/// </summary>
		/// <param name="eventHandler">The function to execute</param>
		public void AddScrollsterEventHandler(ScrollsterScrollEventHandler eventHandler)
		{
			ScrollsterEvent += eventHandler;
		}

		/// <summary>
		/// Removes the function to be executed when the drawing panel is scrolled 
		/// </summary>
		/// <param name="eventHandler">The function to remove</param>
		public void RemoveScrollsterEventHandler(ScrollsterScrollEventHandler eventHandler)
		{
			ScrollsterEvent -= eventHandler;
		}

		#endregion


		#region Scroll value properties

		public int HorizontalScrollMax
		{
			get { return hScrollBar.Maximum; }
			set { hScrollBar.Maximum = value; }
		}

		public int VerticalScrollMax
		{
			get { return vScrollBar.Maximum; }
			set { vScrollBar.Maximum = value; }
		}

		/// <summary>
		/// Gets and sets the max scroller values
		/// </summary>
		public System.Drawing.Size ScrollMax
		{
			get { return new System.Drawing.Size(hScrollBar.Maximum, vScrollBar.Maximum); }
			set 
			{
				hScrollBar.Maximum = value.Width;
				vScrollBar.Maximum = value.Height;
			}
		}

		/// <summary>
		/// Gets and sets the current scroll value.  Overrides the max bounds if the setting is larger...
		/// </summary>
        public Point ScrollValue
		{
			get	{ return scrollValue; }
			// Values below Minimum are clamped, but values above Maximum raise Maximum instead, so
			// assigning Value stays in range. Unlike the wheel, this can place the value past
			// Maximum - LargeChange.
			set
			{ 
				// firstly, do we want this if below the current minimum???  yes, if we are forcing it. Set appropriately...
				if (value.X < hScrollBar.Minimum)
					value.X = hScrollBar.Minimum;
				if (value.Y < vScrollBar.Minimum)
					value.Y = vScrollBar.Minimum;

				scrollValue = value;

				// Next, is it beyond the max???  No, do we wish to override the max, if yes set auto???
				if (value.X > hScrollBar.Maximum)
					hScrollBar.Maximum = value.X;
				if (value.Y > vScrollBar.Maximum)
					vScrollBar.Maximum = value.Y;
				// Setting Value raises ValueChanged, so OnScroll fires once for each bar whose
				// value actually changes.
				hScrollBar.Value = scrollValue.X;
				vScrollBar.Value = scrollValue.Y;
			}
		}


		/// <summary>
		/// Same rule as ScrollValue for one axis: clamp at Minimum, widen Maximum above it.
		/// </summary>
		public int ScrollHValue
		{
			get { return ScrollValue.X; }
			set
			{
				if (value < hScrollBar.Minimum)
					value = hScrollBar.Minimum;
				if (value > hScrollBar.Maximum)
					hScrollBar.Maximum = value;
				scrollValue.X = value;
				hScrollBar.Value = scrollValue.X;
			}
		}

		public int ScrollVValue
		{
			get { return ScrollValue.Y; }
			set
			{
				if (value < vScrollBar.Minimum)
					value = vScrollBar.Minimum;
				if (value > vScrollBar.Maximum)
					vScrollBar.Maximum = value;
				scrollValue.Y = value;
				vScrollBar.Value = scrollValue.Y;
			}
		}


		/// <summary>
		/// Returns the small change setting of the horizontal scroll bar
		/// </summary>
        public int HScrollSmallChange => hScrollBar.SmallChange;

        /// <summary>
		/// Returns the large change setting of the horizontal scroll bar
		/// </summary>
        public int HScrollLargeChange => hScrollBar.LargeChange;

        /// <summary>
		/// Returns the small change setting of the vertical scroll bar
		/// </summary>
        public int VScrollSmallChange => vScrollBar.SmallChange;

        /// <summary>
		/// Returns the large change setting of the vertical scroll bar
		/// </summary>
        public int VScrollLargeChange => vScrollBar.LargeChange;

        #endregion


        #region Canvas and transformation methods

        /// <summary>
		/// Bounds the scroll value to the possible scroll range.
		/// </summary>
		/// <param name="value">The point to test</param>
		/// <returns>The point innoculated</returns>
		public Point ForceFitValue(System.Drawing.Point value)
		{
			// Bounds each axis to Minimum through Maximum - LargeChange. With Maximum 500 and
			// LargeChange 50, X = 480 becomes 450. The bars themselves are not touched.
			value.X = Math.Max(value.X, hScrollBar.Minimum);
			value.X = Math.Min(value.X, hScrollBar.Maximum - hScrollBar.LargeChange);
			value.Y = Math.Max(value.Y, vScrollBar.Minimum);
			value.Y = Math.Min(value.Y, vScrollBar.Maximum - vScrollBar.LargeChange);

			return value;
		}

		/// <summary>
		/// Scrolls to an area of the given rectangle proportionately to the previous scroll model.
		/// </summary>
		/// <param name="area">The area to scroll to</param>
		/// <param name="hint">The hint constant</param>
		/// <see cref="SCROLLBARHINT"/>
		/// 
		public void ScrollArea(System.Drawing.Rectangle area, SCROLLBARHINT hint)
		{
			// firstly, capture the current visible extents page (the old canvas works???) and the edges
			System.Drawing.Rectangle cur = originControl.ClientRectangle;
			// Limits and ratios are taken before the extents change, so RECALCULATE can restore
			// the same relative position.
			int curHLimit = Math.Max(0, hScrollBar.Maximum - hScrollBar.LargeChange);
			int curVLimit = Math.Max(0, vScrollBar.Maximum - vScrollBar.LargeChange);

			// second, calculate the current proportional position of each scroll bar relative to the limits.
			float hratio = (curHLimit != 0) ? (float)hScrollBar.Value / (float)curHLimit : 0f;
			// A zero limit (content no larger than the view) gives ratio 0 and avoids division by
			// zero.
			float vratio = (curVLimit != 0) ? (float)vScrollBar.Value / (float)curVLimit : 0f;

			// now, Change the scroll bars' extents to fit the new area...
			vScrollBar.Maximum = area.Height;
			vScrollBar.LargeChange = cur.Height;
			hScrollBar.Maximum = area.Width;
			hScrollBar.LargeChange = cur.Width;

			// calculate the new edges
			curHLimit = Math.Max(0, hScrollBar.Maximum - hScrollBar.LargeChange);
			curVLimit = Math.Max(0, vScrollBar.Maximum - vScrollBar.LargeChange);

			// switch on the function hint's constant
			switch (hint)
			{
				// Keeps the absolute position, pulled back only as far as the new limit.
				case SCROLLBARHINT.SCROLLBARHINT_FORWARD: // Forward from a known position
				case SCROLLBARHINT.SCROLLBARHINT_BACKWARD:
					hScrollBar.Value = Math.Min(hScrollBar.Value, curHLimit);
					vScrollBar.Value = Math.Min(vScrollBar.Value, curVLimit);
					break;
				// Restores the proportional position. Ratio 0.5 (value 225 of limit 450) with a
				// new width of 1000 and a view of 200 gives limit 800, so the value becomes 400.
				case SCROLLBARHINT.SCROLLBARHINT_RECALCULATE: // const 2
					hScrollBar.Value = (int)Math.Round(hratio * curHLimit);
					vScrollBar.Value = (int)Math.Round(vratio * curVLimit);
					break;
				// Extents change, but the values are left as they are.
				case SCROLLBARHINT.SCROLLBARHINT_UPDATE:
				default:
					break;
			}
		}

        /// <summary>
        /// Gets the visible portion of the canvas.  To be used to transform the datasource???
        /// </summary>
        public System.Drawing.Rectangle Canvas => originControl.ClientRectangle;



		/// <summary>
		/// Gets the rectangle relative to the canvas
		/// </summary>
		/// <param name="rectangle">The rectangle in absolute coordinates</param>
		/// <returns>The rectangle in canvas coordinates</returns>
		public virtual System.Drawing.Rectangle RectangleToCanvas(System.Drawing.Rectangle rectangle) 
		{ 
			return originControl.RectangleToClient(rectangle);
		}

		/// <summary>
		/// Gets the point relative to the canvas
		/// </summary>
		/// <param name="point">The point in absolute coordinates</param>
		/// <returns>The point in canvas coordinates</returns>
		public virtual System.Drawing.Point PointToCanvas(System.Drawing.Point point)
		{
			return originControl.PointToClient(point);
		}



		/// <summary>
		/// Creates the transformation matrix using the scroller values
		/// </summary>
		/// <returns>The transformation matrix</returns>
		public virtual System.Drawing.Drawing2D.Matrix CreateTransform()
		{
			System.Drawing.Drawing2D.Matrix mat = new System.Drawing.Drawing2D.Matrix(); // scrolling... 
			// move the origin...
            mat.Translate(scrollValue.X, scrollValue.Y);
            return mat;
		}

		#endregion


		/// <summary>
		/// Allows the user to specify when to start the action while the mouse is held down on the scrollsbar.
		/// </summary>
        public Timer WhileMouseDownTimer => whileMouseDownTimer;


        /// <summary>
		/// Allows the user to specify when to start showing a tip while the mouse is being held on the scrollsbar.
		/// </summary>
        public Timer MouseHoverTimer => mouseHoverTimer;

        public virtual void ActionListener(System.Object sender, System.EventArgs ea)
		{
		}

		// extra stuff to automatically update the scrollers when the control is resized
		private void Scrollster_SizeChanged(object sender, System.EventArgs e)
		{
				// The canvas fills the control except for one bar's thickness on the right and
				// bottom, and the bars run along those edges.
				int vwidth = this.Size.Width - vScrollBar.Width;
				int vheight = this.Size.Height - hScrollBar.Height;

				originControl.Location = new Point(0,0);
				originControl.Size = new Size(vwidth, vheight);

				hScrollBar.Width = vwidth;
				vScrollBar.Height = vheight;
            
				System.Drawing.Point pos = new System.Drawing.Point(0, vheight);
				hScrollBar.Location = pos;
				pos = new System.Drawing.Point(vwidth, 0);
				vScrollBar.Location = pos;
		} // Scrollster_SizeChanged


		#region Windows Form Designer generated code...
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Scrollster));
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.originControl = new OriginControl();
			this.SuspendLayout();
			// 
			// hScrollBar
			// 
			resources.ApplyResources(this.hScrollBar, "hScrollBar");
			this.hScrollBar.LargeChange = 50;
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.SmallChange = 5;
			this.hScrollBar.TabStop = true;
			this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
			// 
			// vScrollBar
			// 
			resources.ApplyResources(this.vScrollBar, "vScrollBar");
			this.vScrollBar.LargeChange = 50;
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.SmallChange = 5;
			this.vScrollBar.TabStop = true;
			this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
			// 
			// originControl
			// 
			resources.ApplyResources(this.originControl, "originControl");
			this.originControl.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
			this.originControl.ChartOptions = null;
			this.originControl.ChartPrintDocument = null;
			this.originControl.MetaChart = null;
			this.originControl.Name = "originControl";
			this.originControl.Origin = ((System.Drawing.PointF)(resources.GetObject("originControl.Origin")));
			this.originControl.OriginX = 0F;
			this.originControl.OriginY = 0F;
			// 
			// Scrollster
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.originControl);
			this.Controls.Add(this.vScrollBar);
			this.Controls.Add(this.hScrollBar);
			this.Name = "Scrollster";
			resources.ApplyResources(this, "$this");
			this.SizeChanged += new System.EventHandler(this.Scrollster_SizeChanged);
			this.ResumeLayout(false);

		}
		#endregion
    }
}
