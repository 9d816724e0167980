using System.Collections.Generic;
using System.Drawing;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// This ViewRect has a method for animating its child SML Document's lines one by one. It allows external timer or
	/// event generated method calls to set the appropriate context to only draw a line during the drawing pass.
	/// Subclass for all other targets such as note bubbles.
	/// </summary>
	public class SMLViewRect : ViewRect
	{
		public SMLViewRect()
		{
			zOrder = 0;
			ContentGadget.SetDrawer( new Drawer( ContentDrawer ) );
		}

		public SMLViewRect( SMLViewRect src ) : base( src )
		{
			// Each view gets its own SmlDocument instance, since Dispose disposes the document it
			// holds.
			smlDocument = new SmlDocument( src.SmlDocument );
			// Rebinds the content drawer to this instance so the copy draws its own document, not
			// the source's.
			ContentGadget.SetDrawer( new Drawer( ContentDrawer ) );
		}

		public SmlDocument SmlDocument
		{
			get { return smlDocument;  }
			set { smlDocument = value;  }
		}

		public override void GadgetLoaded( GadgetLoadedEventArgs eventArgs )
		{
			base.GadgetLoaded( eventArgs );
			if (smlDocument != null)
			{
				// This clears exess memory that was created in just the reading of the XML on load
				smlDocument.ClearXMLResourcesAndIntermediateObjects( );
			}
		}

		public override void Dispose( )
		{
			if( smlDocument != null )
			{
				smlDocument.Dispose( );
				smlDocument = null;
			}

			base.Dispose( );
		}

		public override void SetupDrawing( DrawableEventArgs eventArgs )
		{
			base.SetupDrawing( eventArgs );
		}

		public override void TeardownDrawing( DrawableEventArgs eventArgs )
		{
			base.TeardownDrawing( eventArgs );
		}

		public void ContentDrawer( object sender, DrawableEventArgs eventArgs )
		{
			// Default Midground draw. No clip set etc.
			base.DrawMidground( sender, eventArgs );
			// Now we actually draw the items we have animating in this view rect
			if( smlDocument != null )
			{
				// The content bounds are published under this key only for the duration of the
				// document's draw.
				eventArgs.Add( "SMLVIEWRECT_BOUNDS", ContentLogicalBounds );
				smlDocument.Draw( sender, eventArgs );
				eventArgs.Remove( "SMLVIEWRECT_BOUNDS" );
			}
		}

		public LineF[] DividerLines( )
		{
			LineF[] smlLines = null;
			if( smlDocument != null )
			{
				smlLines = smlDocument.GetDividerLines( );
				// Lines come back in document space and are transformed in place into this view's
				// space. The result is null when there is no document.
				MatrixUtils.TransformLines( this.Transform( ), smlLines );

			}

			return smlLines;
		}

		public RectangleF[] GetLinesBoundingRectangle( )
		{
			RectangleF[] resultRect = null;
			if( smlDocument != null )
			{
				resultRect = smlDocument.GetLinesBoundingRectangle( );
				MatrixUtils.TransformRectangles( this.Transform( ), resultRect );
			}

			return resultRect;
		}

		public RectangleF GetBoundingRectangleOfLine( uint lineNumber )
		{
			// Requires smlDocument to be set.
			RectangleF rect = smlDocument.GetBoundingRectangleOfLine( lineNumber );
			rect = FTM.Charting.Shared.Drawing.MatrixUtils.TransformRectangle( Transform( ), rect );
			return rect;
		}

		protected SmlDocument smlDocument = null;
	}
}
