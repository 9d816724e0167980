/*
 * Custom WinForms renderers give the form's tool strips and main menu strip flat backgrounds in
 * configured colors, orange gradient highlights for pressed, checked or hovered items, and an
 * outline with clipped corners. ToolStripRenderer handles buttons and drop-down buttons, drawing
 * drop-down text and arrows itself. MenuStripRenderer changes only the strip named
 * "_mainMenuStrip" and leaves every other strip to the professional base renderer. Both read their
 * colors from Settings.Default at paint time, so a changed setting shows on the next repaint.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM
{
	public partial class FTMForm : Form
	{
		internal static void OnHtmlElementError(IHtmlElementErrorEventArgs err)
		{
			// Every error code except 14 is traced as an information event under the
			// Sync_LogInError id; code 14 is ignored.
			if (err.ErrorCode != 14)
			{
				Shared.Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, Shared.EventId.Sync_LogInError, "Sync.LogInError", null);
			}
		}

		/// <summary>
		/// Specialized renderer for ToolStrip buttons.
		/// </summary>
		internal class ToolStripRenderer : ToolStripProfessionalRenderer
		{
			public ToolStripRenderer()
			{
				// Gives square strip corners instead of the professional renderer's rounded ones.
				RoundedEdges = false;
			}

			protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
			{
				// Drop-down menus keep the base look; every other strip gets a flat ControlColor
				// fill over its whole client area.
				if (e.ToolStrip is ToolStripDropDownMenu)
				{
					base.OnRenderToolStripBackground(e);
				}
				else
				{
					using (Brush foundGlowBrush = new SolidBrush(Settings.Default.ControlColor))
					{
						var rect = e.ToolStrip.ClientRectangle;
						e.Graphics.FillRectangle(foundGlowBrush, rect);
					}
				}
			}

			protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
			{
				// The base border is never drawn; only the connected area, where a drop-down meets
				// its owner item, is painted in ControlColor to match the strip fill.
				using (Brush foundGlowBrush = new SolidBrush(Settings.Default.ControlColor))
				{
					e.Graphics.FillRectangle(foundGlowBrush, e.ConnectedArea);
				}
			}

			protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
			{
				var button = e.Item as ToolStripButton;
				if (button != null)
				{
					// Buttons with a non-null Tag get HighlightTextColor while pressed, checked or
					// hovered; untagged or idle buttons use ControlTextColor.
					if (button.Pressed || button.Checked)
					{
						if (button.Tag != null)
							button.ForeColor = Settings.Default.HighlightTextColor;
						else
							button.ForeColor = Settings.Default.ControlTextColor;
					}
					else if (button.Selected)
					{
						if (button.Tag != null)
							button.ForeColor = Settings.Default.HighlightTextColor;
						else
							button.ForeColor = Settings.Default.ControlTextColor;
					}
					else
					{
						button.ForeColor = Settings.Default.ControlTextColor;
					}
				}

				// Drop-down text is drawn here in bold Tahoma on one line with an ellipsis, 20
				// pixels narrower than the item to leave room for the arrow, so a 90-pixel item
				// gives the text 70. The return keeps the base renderer from drawing the text
				// again.
				if (e.Item is ToolStripDropDownButton item)
				{
					var g = e.Graphics;
					var strFormat = new StringFormat {
						Alignment = StringAlignment.Near,
						FormatFlags = StringFormatFlags.NoWrap,
						LineAlignment = StringAlignment.Center,
						Trimming = StringTrimming.EllipsisCharacter
					};

					using (var b = new SolidBrush(Settings.Default.ControlTextColor))
					{
						var bounds = new Rectangle(Point.Empty, e.Item.Size);
						bounds.Width -= 20;
						var font = new Font("Tahoma", 8.25f, FontStyle.Bold);
						g.DrawString(e.Text, font, b, bounds, strFormat);
						font.Dispose();
						return;
					}
				}
				
				base.OnRenderItemText(e);
			}

			protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
			{
				if (!(e.Item is ToolStripButton button))
				{
					base.OnRenderButtonBackground(e);
					return;
				}

				var g = e.Graphics;
				g.SmoothingMode = SmoothingMode.AntiAlias;

				var bounds = new Rectangle(Point.Empty, e.Item.Size);

				var lightColor = Settings.Default.ControlLightColor;
				var darkColor = Settings.Default.ControlColor;

				// Pressed or checked selects the dark orange pair and hovering the light pair; an
				// idle button gets the base background and no outline.
				if (button.Pressed || button.Checked)
				{
					lightColor = Settings.Default.ButtonOrangeDarkLight;
					darkColor = Settings.Default.ButtonOrangeDarkDark;
				}
				else if (button.Selected)
				{
					lightColor = Settings.Default.ButtonOrangeLightLight;
					darkColor = Settings.Default.ButtonOrangeLightDark;
				}
				else
				{
					base.OnRenderButtonBackground(e);
					return;
				}

				// For a 60x25 button the fill is (1,3,58,19); readjusting gives (0,2,59,22), and
				// the outline uses Width and Height as right and bottom coordinates, running from
				// x 0 to 59 and y 2 to 22, just outside the fill.
				bounds.Inflate(-1, -3);

				using (Brush brush = new LinearGradientBrush(bounds, lightColor, darkColor, LinearGradientMode.Vertical))
				{
					g.FillRectangle(brush, bounds);
				}

				bounds.Inflate(1, 1);
				bounds.Width -= 1;
				bounds.Height += 1;

				// Eight lines trace the outline clockwise, with 2-pixel diagonals cutting each
				// corner.
				using (var outerPen = new Pen(Settings.Default.GrayTextColor))
				{
					e.Graphics.DrawLine(outerPen, bounds.X, bounds.Y + 2, bounds.X + 2, bounds.Y);
					e.Graphics.DrawLine(outerPen, bounds.X + 2, bounds.Y, bounds.Width - 2, bounds.Y);
					e.Graphics.DrawLine(outerPen, bounds.Width - 2, bounds.Y, bounds.Width, bounds.Y + 2);
					e.Graphics.DrawLine(outerPen, bounds.Width, bounds.Y + 2, bounds.Width, bounds.Height - 2);
					e.Graphics.DrawLine(outerPen, bounds.Width, bounds.Height - 2, bounds.Width - 2, bounds.Height);
					e.Graphics.DrawLine(outerPen, bounds.Width - 2, bounds.Height, 2, bounds.Height);
					e.Graphics.DrawLine(outerPen, bounds.X + 2, bounds.Height, bounds.X, bounds.Height - 2);
					e.Graphics.DrawLine(outerPen, bounds.X, bounds.Height - 2, bounds.X, bounds.Y + 2);
				}
			}

			protected override void OnRenderArrow(ToolStripArrowRenderEventArgs e)
			{
				if (e.Item is ToolStripDropDownButton)
				{
					try
					{
						// The small arrow image supplies only the size; arrow_down is drawn scaled
						// into that rectangle.
						var arrow_dn_sm = GlobalResources.arrow_dn_sm;

						var p = e.Item.Bounds;
						// For an 80x23 item and a 7x4 image, X is 80-7-6=67 and Y is p.Y+9 after
						// integer division.
						var arrowBounds = new Rectangle
						{
							X = p.Width - arrow_dn_sm.Width - 6,
							Y = p.Y + ((p.Height - arrow_dn_sm.Height) / 2),
							Width = arrow_dn_sm.Width,
							Height = arrow_dn_sm.Height
						};

						var g = e.Graphics;
						g.SmoothingMode = SmoothingMode.None;
						g.DrawImage(GlobalResources.arrow_down, arrowBounds);
					}
					catch (ArgumentException)
					{
						// An ArgumentException while fetching or drawing the image falls back to
						// the standard arrow.
						base.OnRenderArrow(e);
					}
				}
				else
				{
					base.OnRenderArrow(e);
				}
			}

			protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
			{
				if (!(e.Item is ToolStripDropDownButton button))
				{
					base.OnRenderDropDownButtonBackground(e);
					return;
				}

				var g = e.Graphics;
				g.SmoothingMode = SmoothingMode.AntiAlias;

				var bounds = new Rectangle(Point.Empty, e.Item.Size);

				var lightColor = button.GetCurrentParent().BackColor;
				var darkColor = button.GetCurrentParent().BackColor;

				// Works like the button background, except only Pressed selects the dark pair,
				// since a drop-down button has no checked state.
				if (button.Pressed)
				{
					lightColor = Settings.Default.ButtonOrangeDarkLight;
					darkColor = Settings.Default.ButtonOrangeDarkDark;
				}
				else if (button.Selected)
				{
					lightColor = Settings.Default.ButtonOrangeLightLight;
					darkColor = Settings.Default.ButtonOrangeLightDark;
				}
				else
				{
					base.OnRenderDropDownButtonBackground(e);
					return;
				}

				// Uses the same inset, readjustment and outline geometry as the button background.
				bounds.Inflate(-1, -3);

				using (Brush brush = new LinearGradientBrush(bounds, lightColor, darkColor, LinearGradientMode.Vertical))
				{
					g.FillRectangle(brush, bounds);
				}

				bounds.Inflate(1, 1);
				bounds.Width -= 1;
				bounds.Height += 1;

				using (var outerPen = new Pen(Settings.Default.GrayTextColor))
				{
					e.Graphics.DrawLine(outerPen, bounds.X, bounds.Y + 2, bounds.X + 2, bounds.Y);
					e.Graphics.DrawLine(outerPen, bounds.X + 2, bounds.Y, bounds.Width - 2, bounds.Y);
					e.Graphics.DrawLine(outerPen, bounds.Width - 2, bounds.Y, bounds.Width, bounds.Y + 2);
					e.Graphics.DrawLine(outerPen, bounds.Width, bounds.Y + 2, bounds.Width, bounds.Height - 2);
					e.Graphics.DrawLine(outerPen, bounds.Width, bounds.Height - 2, bounds.Width - 2, bounds.Height);
					e.Graphics.DrawLine(outerPen, bounds.Width - 2, bounds.Height, 2, bounds.Height);
					e.Graphics.DrawLine(outerPen, bounds.X + 2, bounds.Height, bounds.X, bounds.Height - 2);
					e.Graphics.DrawLine(outerPen, bounds.X, bounds.Height - 2, bounds.X, bounds.Y + 2);
				}
			}
		}

		/// <summary>
		/// Specialized renderer for MenuStrip.
		/// </summary>
		internal class MenuStripRenderer : ToolStripProfessionalRenderer
		{
			public MenuStripRenderer()
			{
				RoundedEdges = false;
			}

			protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
			{
				// Only the strip named _mainMenuStrip is repainted here.
				if ("_mainMenuStrip" == e.ToolStrip.Name)
				{
					var g = e.Graphics;
					var rect1 = e.ToolStrip.ClientRectangle;
					// Both gradient ends are BackgroundPanel, so the fill is solid. A 1-pixel
					// bottom line then fades from white at the left to BackgroundPanel.
					using (Brush brush = new LinearGradientBrush(rect1, Settings.Default.BackgroundPanel, Settings.Default.BackgroundPanel, LinearGradientMode.Horizontal))
					{
						g.FillRectangle(brush, rect1);
					}
					var rect2 = new Rectangle(rect1.Left, rect1.Bottom - 1, rect1.Width, 1);
					using (Brush brush = new LinearGradientBrush(rect2, Color.White, Settings.Default.BackgroundPanel, LinearGradientMode.Horizontal))
					{
						g.FillRectangle(brush, rect2);
					}
				}
				else
				{
					base.OnRenderToolStripBackground(e);
				}
			}

			protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
			{
				if ("_mainMenuStrip" == e.ToolStrip.Name)
				{
					var mi = e.Item as ToolStripMenuItem;

					// Every state ends with ControlTextColor before the base draws the text.
					if (mi.Pressed || mi.Checked)
					{
						mi.ForeColor = Settings.Default.ControlTextColor;
					}
					else if (mi.Selected)
					{
						mi.ForeColor = Settings.Default.ControlTextColor;
					}
					else
					{
						mi.ForeColor = Settings.Default.ControlTextColor;
					}
				}

				base.OnRenderItemText(e);
			}

			protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
			{
				if ("_mainMenuStrip" == e.ToolStrip.Name)
				{
					var g = e.Graphics;
					var bounds = new Rectangle(Point.Empty, e.Item.Size);

					var lightColor = Settings.Default.ControlLightColor;
					var darkColor = Settings.Default.ControlColor;

					var mi = e.Item as ToolStripMenuItem;
					// Pressed, checked or hovered items get a diagonal orange gradient and a dark
					// border; idle ones keep the base background.
					if (mi.Pressed || mi.Checked)
					{
						lightColor = Settings.Default.ButtonOrangeDarkLight;
						darkColor = Settings.Default.ButtonOrangeDarkDark;
					}
					else if (mi.Selected)
					{
						lightColor = Settings.Default.ButtonOrangeLightLight;
						darkColor = Settings.Default.ButtonOrangeLightDark;
					}
					else
					{
						base.OnRenderMenuItemBackground(e);
						return;
					}

					using (Brush brush = new LinearGradientBrush(bounds, lightColor, darkColor, LinearGradientMode.ForwardDiagonal))
					{
						g.FillRectangle(brush, bounds);
					}

					// DrawRectangle puts its right and bottom edges at X+Width and Y+Height, so
					// shrinking by one keeps them inside the item: a 50x20 item gets edges at x 49
					// and y 19.
					bounds.Width -= 1;
					bounds.Height -= 1;
					e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, bounds);
				}
				else
				{
					base.OnRenderMenuItemBackground(e);
				}
			}
		}

		private delegate void CloseSplashscreenDelegate();
	}
}
