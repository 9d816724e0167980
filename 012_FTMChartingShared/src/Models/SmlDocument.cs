using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.XPath;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Models
{
	/// <summary>
	/// A text block written in SML (see SmlConsts): font (FD), brush (BD), alignment (TAD) and
	/// format (TFD) descriptions, then lines (L) that pick them by name (F, B, TA, TF) and hold
	/// text (T), dividers (D) and blank lines (BL). Compile lays the lines out in a width,
	/// wrapping words, and keeps that layout; the XML can then be cleared to save memory while
	/// the layout still draws.
	/// </summary>
	public class SmlDocument : IDisposable
	{
		private const string NoWrap = "NoWrap";

		private class CompiledLine
		{
			public string Text;
			public Font Font;
			public Color Color;
			public RectangleF Bounds;
		}

		private string xml;
		private XPathDocument xPathDoc;
		private readonly List<CompiledLine> lines = new List<CompiledLine>();
		private readonly List<LineF> dividers = new List<LineF>();
		private readonly List<Font> fonts = new List<Font>();
		private SizeF size;
		private SizeF textSize;
		private SizeF textRubberSize;

		public SmlDocument( string smlXml )
		{
			xml = smlXml;
			xPathDoc = new XPathDocument( new StringReader( smlXml ) );
		}

		/// <summary>
		/// A copy with its own fonts; it keeps the source's XML (if not cleared) and layout.
		/// </summary>
		public SmlDocument( SmlDocument src )
		{
			xml = src.xml;
			xPathDoc = src.xPathDoc;
			size = src.size;
			textSize = src.textSize;
			textRubberSize = src.textRubberSize;
			dividers.AddRange( src.dividers );
			Dictionary<Font, Font> copies = new Dictionary<Font, Font>();
			foreach( CompiledLine line in src.lines )
			{
				Font font;
				if( !copies.TryGetValue( line.Font, out font ) )
				{
					font = (Font)line.Font.Clone();
					copies.Add( line.Font, font );
					fonts.Add( font );
				}
				lines.Add( new CompiledLine { Text = line.Text, Font = font, Color = line.Color, Bounds = line.Bounds } );
			}
		}

		/// <summary>
		/// The parsed SML; null once cleared.
		/// </summary>
		public XPathDocument XPathDoc
		{
			get { return xPathDoc; }
		}

		/// <summary>
		/// The size the document was compiled to (a dimension left open takes the text's).
		/// </summary>
		public SizeF Size
		{
			get { return size; }
		}

		/// <summary>
		/// The size the laid-out text takes.
		/// </summary>
		public SizeF TextSize
		{
			get { return textSize; }
		}

		/// <summary>
		/// The size the text would take with no line wrapped.
		/// </summary>
		public SizeF TextRubberSize
		{
			get { return textRubberSize; }
		}

		/// <summary>
		/// Lays the lines out in bounds' size, wrapping at its width (unless a line's format is
		/// NoWrap); positions are kept relative to the document's top left, where the view draws
		/// it. Without XML (cleared) the last layout stays.
		/// </summary>
		public void Compile( Graphics graphics, RectangleF bounds )
		{
			if( xPathDoc == null )
			{
				return;
			}
			ClearLayout();

			XPathNavigator root = xPathDoc.CreateNavigator().SelectSingleNode( "/" + SmlConsts.SML );
			if( root == null )
			{
				return;
			}
			Dictionary<string, Font> fontDescs = new Dictionary<string, Font>();
			Dictionary<string, Color> brushDescs = new Dictionary<string, Color>();
			Dictionary<string, StringAlignment> alignDescs = new Dictionary<string, StringAlignment>();
			Dictionary<string, string> formatDescs = new Dictionary<string, string>();
			foreach( XPathNavigator desc in root.Select( SmlConsts.smlSelectAll ) )
			{
				string name = desc.GetAttribute( SmlConsts.name, "" );
				switch( desc.LocalName )
				{
					case SmlConsts.FONTDESC:
						Font font = new Font( desc.GetAttribute( SmlConsts.family, "" ), ParseFloat( desc.GetAttribute( SmlConsts.size, "" ), 10 ),
							ParseEnum( desc.GetAttribute( SmlConsts.style, "" ), FontStyle.Regular ), GraphicsUnit.Point );
						fonts.Add( font );
						fontDescs[name] = font;
						break;
					case SmlConsts.BRUSHDESC:
						brushDescs[name] = GraphicsUtils.GenerateColor( desc.GetAttribute( SmlConsts.color, "" ), Color.Black );
						break;
					case SmlConsts.TEXTALIGNMENTDESC:
						alignDescs[name] = ParseEnum( desc.GetAttribute( SmlConsts.alignment, "" ), StringAlignment.Near );
						break;
					case SmlConsts.TEXTFORMATDESC:
						formatDescs[name] = desc.GetAttribute( SmlConsts.format, "" );
						break;
				}
			}
			if( fontDescs.Count == 0 )
			{
				Font font = new Font( FontFamily.GenericSansSerif, 10, GraphicsUnit.Point );
				fonts.Add( font );
				fontDescs[string.Empty] = font;
			}

			// The current font, brush, alignment and format carry on from line to line.
			Font currentFont = null;
			foreach( Font f in fontDescs.Values ) { currentFont = f; break; }
			Color currentColor = Color.Black;
			StringAlignment currentAlignment = StringAlignment.Near;
			string currentFormat = string.Empty;
			bool openWidth = bounds.Width >= float.MaxValue / 2;
			float y = 0;
			float widest = 0, rubberWidest = 0, rubberHeight = 0;
			List<CompiledLine> placed = new List<CompiledLine>();
			List<StringAlignment> placedAlignment = new List<StringAlignment>();

			foreach( XPathNavigator element in root.Select( SmlConsts.smlSelectAll ) )
			{
				switch( element.LocalName )
				{
					case SmlConsts.LINE:
						string text = string.Empty;
						foreach( XPathNavigator part in element.SelectChildren( XPathNodeType.Element ) )
						{
							string name = part.GetAttribute( SmlConsts.name, "" );
							switch( part.LocalName )
							{
								case SmlConsts.FONT: fontDescs.TryGetValue( name, out Font f ); currentFont = f ?? currentFont; break;
								case SmlConsts.BRUSH: if( brushDescs.ContainsKey( name ) ) currentColor = brushDescs[name]; break;
								case SmlConsts.TEXTALIGNMENT: if( alignDescs.ContainsKey( name ) ) currentAlignment = alignDescs[name]; break;
								case SmlConsts.TEXTFORMAT: formatDescs.TryGetValue( name, out currentFormat ); currentFormat = currentFormat ?? string.Empty; break;
								case SmlConsts.TEXT: text += part.Value; break;
							}
						}
						SizeF whole = Measure( graphics, text, currentFont );
						rubberWidest = Math.Max( rubberWidest, whole.Width );
						rubberHeight += whole.Height;
						List<string> rows = openWidth || currentFormat == NoWrap
							? new List<string> { text }
							: Wrap( graphics, text, currentFont, bounds.Width );
						foreach( string row in rows )
						{
							SizeF rowSize = Measure( graphics, row, currentFont );
							placed.Add( new CompiledLine { Text = row, Font = currentFont, Color = currentColor,
								Bounds = new RectangleF( 0, y, rowSize.Width, rowSize.Height ) } );
							placedAlignment.Add( currentAlignment );
							widest = Math.Max( widest, rowSize.Width );
							y += rowSize.Height;
						}
						break;
					case SmlConsts.BLANKLINE:
						float blank = currentFont.GetHeight( graphics );
						y += blank;
						rubberHeight += blank;
						break;
					case SmlConsts.DIVIDER:
						float gap = currentFont.GetHeight( graphics ) / 4;
						dividers.Add( new LineF( new PointF( 0, y + gap ), new PointF( 0, y + gap ) ) );
						y += 2 * gap;
						rubberHeight += 2 * gap;
						break;
				}
			}

			float layoutWidth = openWidth ? widest : bounds.Width;
			for( int i = 0; i < placed.Count; i++ )
			{
				CompiledLine line = placed[i];
				float free = layoutWidth - line.Bounds.Width;
				if( placedAlignment[i] == StringAlignment.Center )
					line.Bounds.X += free / 2;
				else if( placedAlignment[i] == StringAlignment.Far )
					line.Bounds.X += free;
				lines.Add( line );
			}
			for( int i = 0; i < dividers.Count; i++ )
			{
				dividers[i] = new LineF( dividers[i].A, new PointF( layoutWidth, dividers[i].B.Y ) );
			}
			textSize = new SizeF( widest, y );
			textRubberSize = new SizeF( rubberWidest, rubberHeight );
			size = new SizeF( openWidth ? widest : bounds.Width, bounds.Height >= float.MaxValue / 2 ? textSize.Height : bounds.Height );
		}

		/// <summary>
		/// Draws the laid-out lines and dividers offset by the content bounds the view publishes
		/// (SMLVIEWRECT_BOUNDS), or at the layout's own place.
		/// </summary>
		public void Draw( object sender, DrawableEventArgs eventArgs )
		{
			PointF origin = PointF.Empty;
			if( eventArgs.ContainsKey( "SMLVIEWRECT_BOUNDS" ) )
			{
				origin = ( (RectangleF)eventArgs["SMLVIEWRECT_BOUNDS"] ).Location;
			}
			foreach( CompiledLine line in lines )
			{
				using( Brush brush = new SolidBrush( line.Color ) )
				{
					eventArgs.Graphics.DrawString( line.Text, line.Font, brush, new PointF( origin.X + line.Bounds.X, origin.Y + line.Bounds.Y ) );
				}
			}
			if( dividers.Count > 0 )
			{
				using( Pen pen = new Pen( Color.Black, 1.0f / 72.0f ) )
				{
					foreach( LineF divider in dividers )
					{
						eventArgs.Graphics.DrawLine( pen, origin.X + divider.A.X, origin.Y + divider.A.Y, origin.X + divider.B.X, origin.Y + divider.B.Y );
					}
				}
			}
		}

		public LineF[] GetDividerLines()
		{
			return dividers.ToArray();
		}

		/// <summary>
		/// The bounds of each laid-out line, top to bottom.
		/// </summary>
		public RectangleF[] GetLinesBoundingRectangle()
		{
			RectangleF[] result = new RectangleF[lines.Count];
			for( int i = 0; i < lines.Count; i++ )
			{
				result[i] = lines[i].Bounds;
			}
			return result;
		}

		public RectangleF GetBoundingRectangleOfLine( uint lineNumber )
		{
			return lines[(int)lineNumber].Bounds;
		}

		/// <summary>
		/// Drops the XML and what was read from it; the compiled layout stays and still draws.
		/// </summary>
		public void ClearXMLResourcesAndIntermediateObjects()
		{
			xPathDoc = null;
			xml = null;
		}

		public void Dispose()
		{
			ClearLayout();
			ClearXMLResourcesAndIntermediateObjects();
		}

		private void ClearLayout()
		{
			lines.Clear();
			dividers.Clear();
			foreach( Font font in fonts )
			{
				font.Dispose();
			}
			fonts.Clear();
		}

		/// <summary>
		/// Breaks text into rows no wider than width, at spaces; a single word wider than width
		/// keeps a row of its own.
		/// </summary>
		private static List<string> Wrap( Graphics graphics, string text, Font font, float width )
		{
			List<string> rows = new List<string>();
			string row = string.Empty;
			foreach( string word in text.Split( ' ' ) )
			{
				string candidate = row.Length == 0 ? word : row + " " + word;
				if( row.Length > 0 && Measure( graphics, candidate, font ).Width > width )
				{
					rows.Add( row );
					row = word;
				}
				else
				{
					row = candidate;
				}
			}
			rows.Add( row );
			return rows;
		}

		/// <summary>
		/// The size of text in the page unit, measured in device pixels and converted here (some
		/// GDI+ implementations measure in pixels whatever the page unit).
		/// </summary>
		internal static SizeF Measure( Graphics graphics, string text, Font font )
		{
			GraphicsUnit unit = graphics.PageUnit;
			float scale = graphics.PageScale;
			graphics.PageUnit = GraphicsUnit.Pixel;
			graphics.PageScale = 1;
			SizeF pixels = graphics.MeasureString( text, font );
			graphics.PageUnit = unit;
			graphics.PageScale = scale;
			return new SizeF( PixelsToPage( pixels.Width, graphics.DpiX, unit, scale ), PixelsToPage( pixels.Height, graphics.DpiY, unit, scale ) );
		}

		private static float PixelsToPage( float pixels, float dpi, GraphicsUnit unit, float scale )
		{
			float inches = pixels / dpi;
			float value;
			switch( unit )
			{
				case GraphicsUnit.Inch: value = inches; break;
				case GraphicsUnit.Point: value = inches * 72; break;
				case GraphicsUnit.Millimeter: value = inches * 25.4f; break;
				case GraphicsUnit.Document: value = inches * 300; break;
				default: value = pixels; break;
			}
			return value / scale;
		}

		private static float ParseFloat( string value, float fallback )
		{
			float result;
			return float.TryParse( value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result ) ? result : fallback;
		}

		private static TEnum ParseEnum<TEnum>( string value, TEnum fallback ) where TEnum : struct
		{
			TEnum result;
			return Enum.TryParse( value, true, out result ) ? result : fallback;
		}
	}
}
