using System.Drawing;
using FTM.Charting.Shared.Drawing;
using FTM.Shared.Fonts;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// Draws a text note at the top-left of the gadget it mimics, and re-mimics whenever that
	/// gadget's bounds, size or location change.
	/// </summary>
	public class SimpleNoteGadget : MimicGadget
	{
		public SimpleNoteGadget( IGadget gadgetToMimic, string message ) : base( gadgetToMimic )
		{
			note = message;
		}

		public string Text
		{
			get { return note;  }
			set { note = value;  }
		}

		public override void SetupClip( DrawableEventArgs eventArgs )
		{
			// Ignore like the superclass
		}

		public override void TeardownClip( DrawableEventArgs eventArgs )
		{
			// Ignore like the superclass
		}

		public override void DrawMidground( object sender, DrawableEventArgs eventArgs )
		{
			// A font is created and disposed on every draw pass.
			Font font = FontFactory.CreateFont( "Arial", 8.0f );

			using( font ) // Causes a Dispose at the end of this block
			{
				SizeF textSize = eventArgs.Graphics.MeasureString( note, font );
				RectangleF textBounds = new RectangleF( LogicalBounds.X, LogicalBounds.Y, textSize.Width, textSize.Height );
				// A white box sized to the measured text is painted first so the note stays
				// readable over whatever lies beneath it.
				eventArgs.Graphics.DrawRectangle( null, Brushes.White, textBounds );
				eventArgs.Graphics.DrawString( note, font, Brushes.Black, new PointF( LogicalBounds.Left, LogicalBounds.Top ) );
			}

			// The base midground is drawn after the note, so anything it paints lands on top.
			base.DrawMidground( sender, eventArgs );
		}

		public override void GadgetBoundsHandler( object sender, GadgetBoundsEventArgs eventArgs )
		{
			// Do what's needed so that the user sees this adjustment
			Mimic( );
		}
		public override void GadgetSizeHandler( object sender, GadgetSizeEventArgs eventArgs )
		{
			// Do what's needed so that the user sees this adjustment
			Mimic( );
		}
		public override void GadgetLocationHandler( object sender, GadgetLocationEventArgs eventArgs )
		{
			// Do what's needed so that the user sees this adjustment
			Mimic( );
		}

		protected string note = "";
	}
}
