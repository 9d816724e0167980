using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using SysDrawing = System.Drawing;
using SysText = System.Text;
using FTM.Charting.Shared.Drawing;
using FTM.Shared.Fonts;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// This class excels in a simpler case of TextGadget. The primary extensions are that this allows the same
	/// font to be used for multiple different TextGadgets - similar to the DrawStringTextGadget. But it
	/// also knows about the drawn height of the font (not the nominal height).
	/// </summary>
	public class TexterGadget : BaseGadget
	{
		/// <summary>
		/// Stores the text together with the decomposed font attributes, the color and a copy of the
		/// string format, and places the gadget at the given bounds.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="font"></param>
		/// <param name="color"></param>
		/// <param name="stringFormat"></param>
		/// <param name="bounds"></param>
		public TexterGadget( string text, Font font, Color color, StringFormat stringFormat, RectangleF bounds )
		{
			this.text = text;
			// Store as decomposed attributes since we have to be able to serialize this eventually
			fontStyle = font.Style;
			fontSize = font.Size;
			// Only family name, size and style are kept. The caller keeps ownership of the passed
			// Font and may dispose it after this returns.
			fontFamily = FontFactory.CreateFontFamily( font.FontFamily.Name );
			this.color = color;
			// The gadget holds its own clone, so the caller may dispose theirs. The clone is
			// disposed in Dispose.
			this.stringFormat = ( StringFormat )stringFormat.Clone(  ); // Shallow copy
			GraphicsGenerator = graphicsGenerator;

			fontHeight = UnitConversionUtil.PointsToInches( font.Height );

			Bounds = bounds;
		}

		/// <summary>
		/// Ignored here - an active clip is needed on the DrawingEventArgs during Draw
		/// Turns out that we need Clipping to work for Dirty Rect stuff on midground iteration. Let's see how that goes when we do it.
		/// </summary>
		/// <param name="eventArgs"></param>
		public override void SetupClip( DrawableEventArgs eventArgs )
		{
			// Ignored here - an active clip is needed on the DrawingEventArgs during Draw
		}

		public override void TeardownClip( DrawableEventArgs eventArgs )
		{
			// Ignored here - an active clip is needed on the DrawingEventArgs during Draw
		}

		public override bool ShouldDraw( object sender, DrawableEventArgs eventArgs )
		{
			bool retVal = false;

			RectangleF dirtyRect = eventArgs.Graphics.ClipBounds;  // This should have been adjusted to match where the Layer brush was put down
			// An empty clip means draw everything. Otherwise the gadget draws only when Bounds
			// overlaps the clip by a positive area; a rectangle that merely touches an edge gives
			// an empty intersection and is skipped.
			if( dirtyRect.IsEmpty || !RectangleF.Intersect( dirtyRect, Bounds ).IsEmpty )
			{
				retVal = true;
			}

			return retVal;
		}

		public override void DrawMidground( object sender, DrawableEventArgs eventArgs )
		{
			bool brushShouldDispose = false;
			Brush brush = GenerateBrush( out brushShouldDispose );

			bool fontShouldDispose = false;
			Font font = GenerateFont( out fontShouldDispose );

			try
			{
				PointF destPoint = LogicalBounds.Location;
				eventArgs.Graphics.DrawString( text, font, brush, destPoint, stringFormat );
			}
			finally
			{
                // Cached brushes and fonts belong to the shared dictionaries and must survive.
                // Only ones created for this call are disposed.
                if (brushShouldDispose)
                {
                    brush.Dispose();
                }

                if (fontShouldDispose)
                {
                    font.Dispose();
                }
            }
			
			base.DrawMidground( sender, eventArgs );
		}

		/// <summary>
		/// Clean up the stringFormat which is not cleaned up elsewhere
		/// </summary>
		public override void Dispose()
		{
			if( stringFormat != null )
			{
				stringFormat.Dispose();
				stringFormat = null;
			}
			// The cache is only dropped here. Its fonts, like the brushes in the brush cache,
			// belong to whoever supplied the dictionaries.
			fontDictionary = null;
			base.Dispose();
		}

		public float FontHeight
		{
			get { return fontHeight;  }
		}

		/// <summary>
		/// Both dictionaries must be non-null. Entries are keyed by style and by color alone, so
		/// gadgets sharing a font dictionary must share family and size, or later ones draw with
		/// the first gadget's font.
		/// </summary>
		public void SetupFontCaches( Dictionary<FontStyle, Font> fontDictionary, Dictionary<Color, Brush> brushDictionary )
		{
			this.fontDictionary = fontDictionary;
			if( !fontDictionary.ContainsKey( fontStyle ) )
			{
				Font font = FontFactory.CreateFont( fontFamily, fontSize, fontStyle );
				fontDictionary.Add( fontStyle, font );
			}

			this.brushDictionary = brushDictionary;
			if( !brushDictionary.ContainsKey( color ) )
			{
				Brush brush = new SolidBrush( color );
				brushDictionary.Add( color, brush );
			}
		}

		public Font GenerateFont( out bool shouldDispose )
		{
			Font font = null;
			shouldDispose = false;
			// Falls back to a fresh font when no cache was set up or the cache lacks this style.
			// The caller must then dispose it, as shouldDispose reports.
			if( fontDictionary != null && fontDictionary.ContainsKey(  fontStyle ) )
			{
				font = fontDictionary[fontStyle];
			}
			else
			{
				shouldDispose = true;
				font = FontFactory.CreateFont( fontFamily, fontSize, fontStyle );
			}
			return font;
		}

		public Brush GenerateBrush( out bool shouldDispose )
		{
			Brush brush = null;
			shouldDispose = false;
			if( brushDictionary != null && brushDictionary.ContainsKey( color  ) )
			{
				brush = brushDictionary[color];
			}
			else
			{
				shouldDispose = true;
				brush = new SolidBrush( color );
			}
			return brush;
		}


		protected string text = " ";
		protected SysDrawing.Color color;
		protected System.Drawing.StringFormat stringFormat = ( StringFormat )StringFormat.GenericDefault.Clone(  ); // Copy manually - we want a shallow copy
		protected FontStyle fontStyle;
		protected float fontSize;
		protected SysDrawing.FontFamily fontFamily;
		protected float fontHeight;
		protected Dictionary<FontStyle, Font> fontDictionary = null;  // This may be set externally per draw pass to share font cache.
		protected Dictionary<Color, Brush> brushDictionary = null;  // This may be set externally per draw pass to share brush cache.
	}
}
