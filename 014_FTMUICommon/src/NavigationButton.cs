/*
 * Draws a Button as a left or right arrow image over a solid background color taken from shared
 * settings, in place of the Button's own face and text. Mouse overrides move a private
 * PushButtonState between Normal, Hot and Pressed and then invalidate. OnPaint picks the plain or
 * hover image from that state and from NavigateToRight. The State property writes the same field
 * from outside and also forces a repaint, while separate helpers draw an arrow outline and a
 * square frame with Graphics and GraphicsPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;

namespace FTM.UI.Common
{
	/// <summary>
	/// Summary description for NavigationButton.
	/// </summary>
	/// 
	[ToolboxItem(false)]
	public class NavigationButton : Button
	{
		/// <summary>
		/// Drives the image choice in PaintBackground: Hot selects the hover images, and Normal and
		/// Pressed both select the plain ones.
		/// </summary>
		private PushButtonState _state = PushButtonState.Normal;
		/// <summary>
		/// True selects the right-pointing images and shapes, false the left-pointing ones.
		/// </summary>
		private bool _navigateToRight=true;
		private bool _emptyArrow=false;
		/// <summary>
		/// Twice the system 3D border width, computed once when the class is initialized; a border
		/// width of 2 gives 4.
		/// </summary>
		private static int BorderSize = SystemInformation.Border3DSize.Width * 2;
		/// <summary>
		/// Color of the pen PaintBackground creates; the hover color on the next line is used for
		/// both ends of the gradient brush built there.
		/// </summary>
		private Color arrowBackColor=Color.FromArgb(148,148,134);
		private Color arrowBackColorHover=Color.FromArgb(175,175,164);
		[DefaultValue(true)]
		public bool NavigateToRight
		{
			get{return _navigateToRight;}
			set{_navigateToRight=value;}
		}

		[DefaultValue(false)]
		public bool EmptyArrow
		{
			get{return _emptyArrow;}
			set{_emptyArrow=value;}
		}

		public NavigationButton()
		{
		}
		
		[DefaultValue(PushButtonState.Normal)]
		public PushButtonState State
		{
			get {return _state;}
			set {
				// Invalidating makes the new image appear on the next paint; the mouse handlers
				// write _state directly and invalidate in the same way.
				_state = value;
				this.Invalidate();
			}
		}

		#region Draw

		/// <summary>
		/// Replaces the contents of path with a triangle set one pixel inside the outline it draws
		/// with pen, both at fixed coordinates that ignore ClientSize. For the right arrow the
		/// drawn outline runs from (3,3) down to (3,19), to the tip at (11,11) and back, while the
		/// path runs (4,4), (4,18), (11,11). The left arrow mirrors this, with the flat side at
		/// x=11 and the tip at (3,11).
		/// </summary>
		private void BuildPath(Pen pen,GraphicsPath path,Graphics g)
		{
			int clientWidth = this.ClientSize.Width;
			int clientHeight = this.ClientSize.Height;
			Point firstPoint = new Point();
			Point secondPoint = new Point();
			Point thirdPoint = new Point();
			Point lastPoint = new Point();
			
		    // Resetting first stops repeated calls from appending segments to a reused path.
		    path.Reset();
			if( NavigateToRight )
			{
				firstPoint.X=3;		secondPoint.X=4;
				firstPoint.Y=3;		secondPoint.Y=4;
				thirdPoint.X=3;		lastPoint.X=4;
				thirdPoint.Y=19;	lastPoint.Y=18;
				path.AddLine(secondPoint,lastPoint);
				g.DrawLine(pen,firstPoint,thirdPoint);


				firstPoint.X=3;		secondPoint.X=4;
				firstPoint.Y=19;	secondPoint.Y=18;
				thirdPoint.X=11;	lastPoint.X=11;
				thirdPoint.Y=11;	lastPoint.Y=11;
				path.AddLine(secondPoint,lastPoint);
				g.DrawLine(pen,firstPoint,thirdPoint);
				
				firstPoint.X=11;	secondPoint.X=11;
				firstPoint.Y=11;	secondPoint.Y=11;
				thirdPoint.X=3;		lastPoint.X=4;
				thirdPoint.Y=3;		lastPoint.Y=4;
				path.AddLine(secondPoint,lastPoint);
				g.DrawLine(pen,firstPoint,thirdPoint);				
			}
			else
			{

				firstPoint.X=11;	secondPoint.X=11;
				firstPoint.Y=3;		secondPoint.Y=4;
				thirdPoint.X=11;	lastPoint.X=11;
				thirdPoint.Y=19;	lastPoint.Y=18;
				path.AddLine(secondPoint,lastPoint);
				g.DrawLine(pen,firstPoint,thirdPoint);

				firstPoint.X=11;	secondPoint.X=11;
				firstPoint.Y=19;	secondPoint.Y=18;
				thirdPoint.X=3;		lastPoint.X=4;
				thirdPoint.Y=11;	lastPoint.Y=11;
				path.AddLine(secondPoint,lastPoint);
				g.DrawLine(pen,firstPoint,thirdPoint);				
				
				firstPoint.X=3;		secondPoint.X=4;
				firstPoint.Y=11;	secondPoint.Y=11;
				thirdPoint.X=11;	lastPoint.X=11;
				thirdPoint.Y=3;		lastPoint.Y=4;
				path.AddLine(secondPoint,lastPoint);
				g.DrawLine(pen,firstPoint,thirdPoint);
				
			}	
		
		}
		
		/// <summary>
		/// Draws a one-pixel frame on the outermost rows and columns of the client area and leaves
		/// the four corner pixels unset, which gives clipped corners. With a 24x24 client,
		/// clientWidth is 23, so the top edge runs from (1,0) to (22,0) and the right edge sits at
		/// x=23.
		/// </summary>
		private void DrawSquare(Pen pen,Graphics g)
		{
			// Subtracting one is needed because the right and bottom pixels sit at Width-1 and
			// Height-1.
			int clientWidth = this.ClientSize.Width-1;
			int clientHeight = this.ClientSize.Height-1;
			Point firstPoint = new Point();
			Point secondPoint = new Point();
			
			firstPoint.X=1;			secondPoint.X=clientWidth-1;
			firstPoint.Y=0;			secondPoint.Y=0;
			g.DrawLine(pen,firstPoint,secondPoint);
			
			firstPoint.X=clientWidth;	secondPoint.X=clientWidth;
			firstPoint.Y=1;				secondPoint.Y=clientHeight-1;
			g.DrawLine(pen,firstPoint,secondPoint);
			
			firstPoint.X=clientWidth-1;	secondPoint.X=1;
			firstPoint.Y=clientHeight;	secondPoint.Y=clientHeight;
			g.DrawLine(pen,firstPoint,secondPoint);
			
			firstPoint.X=0;				secondPoint.X=0;
			firstPoint.Y=clientHeight-1;secondPoint.Y=1;
			g.DrawLine(pen,firstPoint,secondPoint);
		}
		
		/// <summary>
		/// Replaces path with a closed rectangle whose right and bottom edges lie at Width and
		/// Height, one past the last pixel, so it covers the whole client area when used for a fill
		/// or a region.
		/// </summary>
		private void CreateSquarePath(GraphicsPath path)
		{
			int clientWidth = this.ClientSize.Width;
			int clientHeight = this.ClientSize.Height;
			Point firstPoint = new Point();
			Point secondPoint = new Point();
			
			path.Reset();
			firstPoint.X=0;		secondPoint.X=clientWidth;
			firstPoint.Y=0;		secondPoint.Y=0;
			path.AddLine(firstPoint.X,firstPoint.Y,secondPoint.X,secondPoint.Y);
			
			firstPoint.X=clientWidth;	secondPoint.X=clientWidth;
			firstPoint.Y=0;				secondPoint.Y=clientHeight;
			path.AddLine(firstPoint.X,firstPoint.Y,secondPoint.X,secondPoint.Y);
			
			firstPoint.X=clientWidth;	secondPoint.X=0;
			firstPoint.Y=clientHeight;	secondPoint.Y=clientHeight;
			path.AddLine(firstPoint.X,firstPoint.Y,secondPoint.X,secondPoint.Y);
			
			firstPoint.X=0;				secondPoint.X=0;
			firstPoint.Y=clientHeight;	secondPoint.Y=0;
			path.AddLine(firstPoint.X,firstPoint.Y,secondPoint.X,secondPoint.Y);
		}
		
		/// <summary>
		/// Paints the button.
		/// </summary>
		/// <param name="e">The paint event arguments.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// base.OnPaint is not called, so the standard Button face and text never appear and
			// only PaintBackground output shows.
			Graphics g = e.Graphics;
			// Background
			PaintBackground(g);			
		}

		/// <summary>
		/// Paints the background.
		/// </summary>
		/// <param name="g">Graphics</param>
		void PaintBackground(Graphics g)
		{
			Pen arrowPen=new Pen(arrowBackColor,1);
			// Every branch first fills the whole client rectangle with this settings color, so
			// each image is drawn over a fresh background on every paint.
			Brush backgroundBrush=new SolidBrush(Shared.Settings.Default.TreeWorkspaceBackground);
			Brush fillPath;
			
			// Hot draws the hover arrow with either EmptyArrow value, and any other state draws
			// the plain arrow.
			if(this._state==PushButtonState.Hot && this._emptyArrow==false)
			{
				using(GraphicsPath path=new GraphicsPath())
				{
					g.FillRectangle(backgroundBrush,this.ClientRectangle);
					fillPath=new LinearGradientBrush(this.ClientRectangle,arrowBackColorHover,arrowBackColorHover,LinearGradientMode.Vertical);
					// Images are drawn at their own size from the top-left corner and are not
					// scaled, so client area beyond the image keeps the background color and a
					// larger image is clipped.
					if(!NavigateToRight)
						g.DrawImage(FTM.Shared.GlobalResources.Left_arrow_hover,new Point(0,0));
					else
						g.DrawImage(FTM.Shared.GlobalResources.Right_arrow_hover,new Point(0,0));
				}//using path
			}
			else if(this._state==PushButtonState.Hot && this._emptyArrow==true)
			{
				using(GraphicsPath path=new GraphicsPath())
				{
					g.FillRectangle(backgroundBrush,this.ClientRectangle);
					fillPath=new LinearGradientBrush(this.ClientRectangle,arrowBackColorHover,arrowBackColorHover,LinearGradientMode.Vertical);
					if(!NavigateToRight)
						g.DrawImage(FTM.Shared.GlobalResources.Left_arrow_hover,new Point(0,0));
					else
						g.DrawImage(FTM.Shared.GlobalResources.Right_arrow_hover,new Point(0,0));
				}//using path
			}
			else if(this._state!=PushButtonState.Hot && this._emptyArrow==true)
			{
				using(GraphicsPath path=new GraphicsPath())
				{
					g.FillRectangle(backgroundBrush,this.ClientRectangle);
					fillPath=new LinearGradientBrush(this.ClientRectangle,arrowBackColorHover,arrowBackColorHover,LinearGradientMode.Vertical);
					if(!NavigateToRight)
					{
						g.DrawImage(FTM.Shared.GlobalResources.Left_arrow,new Point(0,0));
					}
					else
					{
						g.DrawImage(FTM.Shared.GlobalResources.Right_arrow,new Point(0,0));
					}
				}//using path
			}					
			else if(this._state!=PushButtonState.Hot && this._emptyArrow==false)
			{
				using(GraphicsPath path=new GraphicsPath())
				{
					g.FillRectangle(backgroundBrush,this.ClientRectangle);
					fillPath=new LinearGradientBrush(this.ClientRectangle,arrowBackColorHover,arrowBackColorHover,LinearGradientMode.Vertical);
					if(!NavigateToRight)
					{
						g.DrawImage(FTM.Shared.GlobalResources.Left_arrow,new Point(0,0));
					}
					else
					{
						g.DrawImage(FTM.Shared.GlobalResources.Right_arrow,new Point(0,0));
					}
					
					
				}//using path
			}
			else
			{
				using(GraphicsPath path=new GraphicsPath())
				{
					g.FillRectangle(backgroundBrush,this.ClientRectangle);
					fillPath=new LinearGradientBrush(this.ClientRectangle,arrowBackColorHover,arrowBackColorHover,LinearGradientMode.Vertical);
					if(!NavigateToRight)
						g.DrawImage(FTM.Shared.GlobalResources.Left_arrow,new Point(0,0));
					else
						g.DrawImage(FTM.Shared.GlobalResources.Right_arrow,new Point(0,0));
				}//using path				
			}
			fillPath.Dispose();
			backgroundBrush.Dispose();
		}
		#endregion
		#region Mouse event handling
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// Pressed is set unconditionally and then keeps MouseEnter and MouseLeave from
			// changing the state until MouseUp.
			_state = PushButtonState.Pressed;
			this.Invalidate();
		}

		/// <summary>
		/// Raises the <see cref="E:MouseEnter"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:EventArgs"/> that contains the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			
			// If the pointer is dragged out and back in while the button is held, the state stays
			// Pressed instead of switching to Hot.
			if (PushButtonState.Pressed != _state)
			{
				_state = PushButtonState.Hot;
				this.Invalidate();
			}
		}
		
	

		/// <summary>
		/// Raises the <see cref="E:MouseLeave"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:EventArgs"/> that contains the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			// Leaving while the button is held keeps Pressed, and OnMouseUp settles the final
			// state.
			if (PushButtonState.Pressed != _state)
			{
				_state = PushButtonState.Normal;
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Raises the <see cref="E:System.Windows.Forms.Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// On release the state returns to hover if the pointer is still over the button, else
			// to normal.
			_state = this.ClientRectangle.Contains(e.Location) ? PushButtonState.Hot : PushButtonState.Normal;
			// e.Location is in client coordinates, so releasing at (-5,3) after dragging off the
			// left edge gives Normal and releasing at (5,3) gives Hot; the repaint then shows the
			// matching image.
			this.Invalidate();
			
		}
		#endregion
	}
}
