/*
 * Shows a vertical tool strip of toggle buttons that act as mutually exclusive tabs, starting with
 * groups and history. A nested renderer paints the strip dark and fills each button with a
 * vertical gradient: dark orange when checked or pressed, light orange on hover, neutral
 * otherwise. Items exposes the live strip collection, so callers can add further buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.UI.MediaModule
{
	[ToolboxItem(false)]
	public class MediaCollectionStackView : UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		public MediaCollectionStackView()
		{
			InitializeComponent();

			// Set after InitializeComponent so it replaces the Professional render mode chosen by
			// the designer.
			this.stackStrip.Renderer = new StackRenderer();

			groups.Image = GlobalResources.lpane_index;
			history.Image = GlobalResources.lpane_history;
		}

		private void StackView_Load(object sender, EventArgs e)
		{
			this.AutoSize = true;
		}

		private ToolStripEx stackStrip;
		private ToolStripButton groups;
		private ToolStripButton history;

		#region Stacking related stuff
		/// <summary>
		/// The live collection: items added here are drawn by StackRenderer and are unchecked when
		/// a wired button is clicked.
		/// </summary>
		public ToolStripItemCollection Items
		{
			get
			{
				return this.stackStrip.Items;
			}
		}

		/// <summary>
		/// Radio behaviour: the sender ends up checked and every other button unchecked. Because
		/// CheckOnClick has already toggled the sender, clicking a checked button would uncheck it,
		/// and this loop re-checks it.
		/// </summary>
		private void stackButton_Click(Object sender, EventArgs e)
		{
			foreach (ToolStripItem item in this.stackStrip.Items)
			{
				// check toggle button if it is not the one selected or it is not a button
				if (item != sender && item is ToolStripButton)
				{
					((ToolStripButton)item).Checked = false;
				}
				else if (item is ToolStripButton)
				{
					((ToolStripButton)item).Checked = true;
				}
			}
		}

		/// <summary>
		/// Changes the cursor of the whole control, not of the hovered button.
		/// </summary>
		private void stackView_MouseEnter(object sender, EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.Hand;
		}

		private void stackView_MouseLeave(object sender, EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaCollectionStackView));
			this.stackStrip = new ToolStripEx();
			this.groups = new ToolStripButton();
			this.history = new ToolStripButton();
			this.stackStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// stackStrip
			// 
			this.stackStrip.CanOverflow = false;
			this.stackStrip.ClickThrough = true;
			resources.ApplyResources(this.stackStrip, "stackStrip");
			this.stackStrip.GripMargin = new Padding(0);
			this.stackStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.stackStrip.Items.AddRange(new ToolStripItem[] {
				this.groups,
				this.history});
			this.stackStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			this.stackStrip.Name = "stackStrip";
			this.stackStrip.RenderMode = ToolStripRenderMode.Professional;
			this.stackStrip.SuppressHighlighting = false;
			// 
			// groups
			// 
			this.groups.Checked = true;
			this.groups.CheckOnClick = true;
			this.groups.CheckState = CheckState.Checked;
			resources.ApplyResources(this.groups, "groups");
			this.groups.Margin = new Padding(0);
			this.groups.Name = "groups";
			this.groups.Padding = new Padding(3);
			this.groups.MouseLeave += new EventHandler(this.stackView_MouseLeave);
			this.groups.MouseEnter += new EventHandler(this.stackView_MouseEnter);
			this.groups.Click += new EventHandler(this.stackButton_Click);
			// 
			// history
			// 
			this.history.CheckOnClick = true;
			resources.ApplyResources(this.history, "history");
			this.history.Margin = new Padding(0);
			this.history.Name = "history";
			this.history.Padding = new Padding(3);
			this.history.MouseLeave += new EventHandler(this.stackView_MouseLeave);
			this.history.MouseEnter += new EventHandler(this.stackView_MouseEnter);
			this.history.Click += new EventHandler(this.stackButton_Click);
			// 
			// MediaCollectionStackView
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.stackStrip);
			this.Name = "MediaCollectionStackView";
			this.Load += new EventHandler(this.StackView_Load);
			this.stackStrip.ResumeLayout(false);
			this.stackStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Renderer
		internal class StackRenderer : ToolStripProfessionalRenderer
		{
			static Color titlebarColor = Settings.Default.ControlDarkDarkColor;

			/// <summary>
			/// Reads the color from settings on each call, so a changed setting shows up at the
			/// next paint.
			/// </summary>
			static void DrawTitleBar(Graphics g, Rectangle rect)
			{
				using (Brush b = new SolidBrush(Settings.Default.ControlDarkDarkColor))
				{
					g.FillRectangle(b, rect);
				}
			}

			public StackRenderer() : base()
			{
				this.RoundedEdges = false;
			}

			protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
			{
				using (SolidBrush brush = new SolidBrush(Settings.Default.ControlDarkDarkColor))
					e.Graphics.FillRectangle(brush, e.ToolStrip.ClientRectangle);
			}

			/// <summary>
			/// Grip and border both paint the same 7-pixel band across the top of the strip.
			/// </summary>
			protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
			{
				DrawTitleBar(e.Graphics, new Rectangle(0, 0, e.ToolStrip.Width, 7));
			}

			protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
			{
				DrawTitleBar(e.Graphics, new Rectangle(0, 0, e.ToolStrip.Width, 7));
			}

			protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
			{
				ToolStripButton button = e.Item as ToolStripButton;
				if (button == null)
				{
					base.OnRenderItemText(e);
					return;
				}
				// Every state uses ControlTextColor; the text color is set on the button before
				// the base class draws the text.
				if (button.Pressed || button.Checked)
					button.ForeColor = Settings.Default.ControlTextColor;
				else if (button.Selected)
					button.ForeColor = Settings.Default.ControlTextColor;
				else
					button.ForeColor = Settings.Default.ControlTextColor;
				base.OnRenderItemText(e);
			}

			/// <summary>
			/// Paints a vertical gradient over the item's own bounds, then dark outline lines.
			/// </summary>
			protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
			{
				Graphics g = e.Graphics;
				Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);

				Color start = Settings.Default.ControlLightColor;
				Color end = Settings.Default.ControlColor;
				ToolStripButton button = e.Item as ToolStripButton;
				if (button.Pressed || button.Checked)
				{
					start = Settings.Default.ButtonOrangeDarkLight;
					end = Settings.Default.ButtonOrangeDarkDark;
				}
				else if (button.Selected)
				{
					start = Settings.Default.ButtonOrangeLightLight;
					end = Settings.Default.ButtonOrangeLightDark;
				}

				using (Brush b =
					new System.Drawing.Drawing2D.LinearGradientBrush(
					   bounds, start, end,
					   System.Drawing.Drawing2D.LinearGradientMode.Vertical))
					g.FillRectangle(b, bounds);


				e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, bounds);
				g.DrawLine(SystemPens.ControlDarkDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Y);
				g.DrawLine(SystemPens.ControlDarkDark, bounds.X, bounds.Y, bounds.X, bounds.Height - 1);
				ToolStrip parent = button.Owner;
				// draw bottom border
				if (!(parent.GetItemAt(button.Bounds.X, button.Bounds.Bottom + 1) is ToolStripButton))
					g.DrawLine(SystemPens.ControlDarkDark, bounds.X, bounds.Height - 1, bounds.X + bounds.Width - 1, bounds.Height - 1);
			}
		}
		#endregion
	}
}
