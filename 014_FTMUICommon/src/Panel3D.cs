/*
 * Paints a panel with a square or clipped-corner outline, a solid or vertical gradient fill, and a
 * shaded band along its right and bottom edges. Everything is drawn into an offscreen bitmap first
 * and then copied to the screen in one call. Each paint also resets the control's Region to the
 * outline shape, so with Draw3D on the corner pixels are cut from the window. Property setters
 * invalidate, and OnResize paints at once through CreateGraphics.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;

namespace FTM.UI.Common
{
	/// <summary>
	/// Summary description for Panel3D.
	/// </summary>
	[ToolboxItem(false)]
	public class Panel3D : Panel
	{
		private bool _draw3D = true;
		private bool _gradientFill;
		private int _width3D = 4;
		private Color _gradientBegin=FTM.Shared.Settings.Default.ControlLightColor;
		private Color _gradientEnd=FTM.Shared.Settings.Default.ControlColor;

		public Panel3D()
		{
			// UserPaint together with AllPaintingInWmPaint sends all drawing through OnPaint with
			// no separate background erase, and ResizeRedraw repaints on every size change.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);
			this.SetStyle(ControlStyles.ResizeRedraw,true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor,true);
			this.SetStyle(ControlStyles.UserPaint,true);
			this.BackColor=FTM.Shared.Settings.Default.ControlLightColor;
		}

		[Category("_Border")]
		[DefaultValue(true)]
		public bool Draw3D 
		{
			get{ return _draw3D;}
			set{
				_draw3D=value;
				Invalidate();
			}
		}

		[Category("_Border")]
		[DefaultValue(4)]
		public int Width3D 
		{
			get{ return _width3D;}
			set{_width3D=value;
				Invalidate();
			}
		}		

		[Category("_Background"), DefaultValue(false)]
		public bool GradientFill
		{
			get{ return _gradientFill;}
			set{
				_gradientFill=value;
				Invalidate();
			} 
		}

		[Category("_Background")]
		public Color GradientBegin
		{
			get{ return _gradientBegin;}
			set{
				_gradientBegin=value;
				Invalidate();
			}
		}

		[Category("_Background")]
		public Color GradientEnd
		{
			get{ return _gradientEnd;}
			set{
				_gradientEnd=value;
				Invalidate();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			try
			{
				// Paints immediately during a resize, and any exception is swallowed so a failed
				// paint cannot break the resize.
				using(Graphics graphics = this.CreateGraphics())
				{
					Paint3D(graphics);
				}
			}
			catch(Exception)
			{
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				Paint3D(e.Graphics);
			}
			catch(Exception)
			{
				// If custom painting throws, standard Panel painting is used as a fallback.
				base.OnPaint(e);
			}
		}

		private void Paint3D(Graphics gScreen)
		{
			// Bitmap throws on a zero width or height, so an empty control skips painting.
			if(this.Width>0&&this.Height>0)
			{
				Bitmap bitmap=new Bitmap(this.Width,this.Height);
				Graphics gOffscreen=Graphics.FromImage(bitmap);
				gOffscreen.SmoothingMode=SmoothingMode.AntiAlias;

				if(this.ClientRectangle.Width==0||this.ClientRectangle.Height==0) return;

				try
				{
					Rectangle rectangle=this.ClientRectangle;

					GraphicsPath path=new GraphicsPath();
					this.BuildRegionPath(rectangle,path);
					// The region comes from the full client rectangle before the shrink below, so
					// its right and bottom edges lie one past the last pixel.
					this.Region=new Region(path);

					// Shrinking by one keeps the fill and outline inside the pixel grid; for a
					// 100x50 client the outline's right edge is at x=99 and its bottom at y=49.
					rectangle.Width--;
					rectangle.Height--;

					this.BuildRegionPath(rectangle,path);

					Brush backgroundBrush;
					if(this.GradientFill)
						backgroundBrush=new LinearGradientBrush(rectangle,this._gradientBegin,this._gradientEnd,LinearGradientMode.Vertical);
					else
						backgroundBrush=new SolidBrush(this.BackColor);

					gOffscreen.FillPath(backgroundBrush,path);

					if(this._draw3D)
					{
						// Whatever the names suggest, the topLeft/bottomLeft pair is a vertical
						// line Width3D pixels in from the right edge, and the topRight/bottomRight
						// pair is a horizontal line Width3D pixels up from the bottom. Each pass
						// moves the vertical line one pixel right and the horizontal line one
						// pixel down, and both grow longer at their ends.
						Point topLeft=new Point(rectangle.Width-this._width3D,this._width3D+1);
						Point bottomLeft=new Point(topLeft.X,rectangle.Height-this._width3D);

						Point topRight=new Point(this._width3D+1,rectangle.Height-this._width3D);
						Point bottomRight=new Point(rectangle.Width-this._width3D,rectangle.Height-this._width3D);

						Color color=BackColor;

						// With Width3D 4, four lines are drawn on each side: the first uses
						// BackColor and each later one moves a quarter of the gap further toward
						// ControlDarkColor. A Width3D of zero or less draws no lines, so
						// ChangeColor is never called with zero changes.
						for(int i=0;i<_width3D;i++)
						{
							using(Pen pen=new Pen(color))
							{
								gOffscreen.DrawLine(pen,topLeft,bottomLeft);
								topLeft.X++;topLeft.Y--;
								bottomLeft.X++;bottomLeft.Y++;

								gOffscreen.DrawLine(pen,topRight,bottomRight);
								topRight.X--;topRight.Y++;
								bottomRight.X++;bottomRight.Y++;
							}//using pen
							color=ChangeColor(color,this.BackColor,FTM.Shared.Settings.Default.ControlDarkColor,_width3D);
					    }
					}

					Pen borderPen=new Pen(FTM.Shared.Settings.Default.GrayTextColor);
					gOffscreen.DrawPath(borderPen,path);

					gScreen.DrawImage(bitmap,0,0);
					if(borderPen!=null)
						borderPen.Dispose();
					if(backgroundBrush!=null)
						backgroundBrush.Dispose();
					if(path!=null)
						path.Dispose();
					if(gOffscreen!=null)
						gOffscreen.Dispose();
					if(bitmap!=null)
						bitmap.Dispose();
				}
				catch(Exception)
				{
					throw;
				}
			}//if(this.Width>0&&this.Height>0)
		}

		/// <summary>
		/// Uses rc.Width and rc.Height as the right and bottom coordinates, so it matches the
		/// rectangle only when the rectangle starts at the origin, as ClientRectangle does. With
		/// Draw3D each corner is cut by a two-pixel diagonal.
		/// </summary>
		protected void BuildRegionPath(Rectangle rc,GraphicsPath path)
		{
			path.Reset();
			if(this._draw3D)
			{
				path.AddLine(rc.X,rc.Y+2,rc.X+2,rc.Y);
				path.AddLine(rc.Width-2,rc.Y,rc.Width,rc.Y+2);
				path.AddLine(rc.Width,rc.Height-2,rc.Width-2,rc.Height);
				path.AddLine(rc.X+2,rc.Height,rc.X,rc.Height-2);

			}
			else
			{
				path.AddLine(rc.X,rc.Y,rc.Width,rc.Y);
				path.AddLine(rc.Width,rc.Y,rc.Width,rc.Height);
				path.AddLine(rc.Width,rc.Height,rc.X,rc.Height);
				path.AddLine(rc.X,rc.Height,rc.X,rc.Y);

			}
			path.CloseFigure();
		}
		
		/// <summary>
		/// Moves each RGB channel of color by one changes-th of the gap between color1 and color2,
		/// in the direction from color1 toward color2, using integer division. With red 200 in
		/// color1, 100 in color2 and changes 4, the step is 25, so a red of 200 becomes 175. A
		/// channel pushed outside 0..255 makes Color.FromArgb throw.
		/// </summary>
		private static Color ChangeColor(Color color,Color color1,Color color2,int changes)
		{
			int b;
    		int red=color.R;
    		int green=color.G;
    		int blue=color.B;
    		
    		int red1b=color1.R;
    		int green1b=color1.G;
    		int blue1b=color1.B;
    	
    	    int red2e=color2.R;
    	    int green2e=color2.G;
    	    int blue2e=color2.B;
    		if(red1b>red2e)
    			red=red-((red1b-red2e)/changes);
    		else
    			red=red+((red2e-red1b)/changes);
    		
   		    if(green1b>green2e)
   		    	green=green-((green1b-green2e)/changes);
   		    else
   		    	green=green+((green2e-green1b)/changes);
   		    	
	   	    if(blue1b>blue2e)
	   	    	blue=blue-((blue1b-blue2e)/changes);
	   	    else
	   	    	blue=blue+((blue2e-blue1b)/changes);
	   	    
    		b=Color.FromArgb(red,green,blue).ToArgb();
    		return Color.FromArgb(b);
		}
	}
}
