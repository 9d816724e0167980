using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared.Fonts;

namespace FTM.Charting.Shared.Drawing.Text {
	/// <summary>
	/// This class is used to create fonts from a string
	/// </summary>
	public class SimpleFontFactory {
		public string alias;
		public string family;

		/// <summary>
		/// Constructor
		/// </summary>
		public SimpleFontFactory(string alias, string family) {
			this.alias = alias;
			this.family = family;
		}

		/// <summary>
		/// This method creates the font using the values we have specified in the class
		/// </summary>
		public Font CreateFont(SimpleFontStyle style){
			// The short style is cast to FontStyle flags, so values combine: Bold 1, Italic 2,
			// Underline 4, Strikeout 8. The outline setting is not passed here.
			return FontFactory.CreateFont(family, style.size, (FontStyle)style.style);
		}
	} // End SimpleFontFactory


	/// <summary>
	/// This class holds the size, style and outline setting of a font
	/// </summary>
	public class SimpleFontStyle {
		/// <summary>
		/// style holds FontStyle bit values. outline is kept beside the font rather than in it.
		/// </summary>
		public float size;
		public short style;
		public bool outline;

		/// <summary>
		/// Constructor
		/// </summary>
		public SimpleFontStyle(float size, short style):
			this(size, style, false){
		}

		public SimpleFontStyle(float size, short style, bool outline){
			this.size = size;
			this.style = style;
			this.outline = outline;
		}
	} // End SimpleFontStyle


	/// <summary>
	/// Summary description for SimpleTextAlignment.
	/// </summary>
	public class SimpleTextAlignment {
		protected StringAlignment alignment;
		protected string alias;


		public SimpleTextAlignment(string alignment, string alias) {
			// Enum.Parse is case-sensitive and accepts only Near, Center, Far or a number.
			// Anything else throws ArgumentException, and null throws ArgumentNullException. Use
			// ConvertTextAlignment for "Left" and "Right".
			this.alignment = (StringAlignment) Enum.Parse(typeof(StringAlignment), alignment);
			this.alias = alias;
		}

		public SimpleTextAlignment(StringAlignment alignment, string alias) {
			this.alignment = alignment;
			this.alias = alias;

		}

		public StringAlignment CreateAlignment() {
			return this.alignment;
		}

		public string Alias {
			get {
				return this.alias;
			}
		}

		/// <summary>
		/// Converts from a SimpleText.TextAlignment string to a 
		/// System.Drawing.StringAlignment type.
		/// @param alignment look up legal values within the Line.Text class.
		/// </summary>
		public static StringAlignment ConvertTextAlignment(string alignment) {
			// Matching ignores case. Any unlisted string falls back to Near, and null throws at
			// ToUpper.
			StringAlignment sa = StringAlignment.Near;
			switch(alignment.ToUpper()) {
				case "CENTER":
					sa = StringAlignment.Center;
					break;
				case "LEFT":
					sa = StringAlignment.Near;
					break;
				case "RIGHT":
					sa = StringAlignment.Far;
					break;
				case "NEAR":
					sa = StringAlignment.Near;
					break;
				case "FAR":
					sa = StringAlignment.Far;
					break;
			}

			return sa;
		}
	} // End SimpleTextAlignment


	/// <summary>
	/// Summary description for SimpleTextFormat.
	/// </summary>
	public class SimpleTextFormat {
		protected StringFormatFlags format;
		protected string alias;

		public SimpleTextFormat(string format, string alias) {
			// Comma-separated flag names such as "NoWrap, NoClip" are combined with OR. Names are
			// case-sensitive.
			this.format = (StringFormatFlags) Enum.Parse(typeof(StringFormatFlags), format);
			this.alias = alias;
		}

		public SimpleTextFormat(StringFormatFlags formatFlags, string alias) {
			this.format = formatFlags;
			this.alias = alias;
		}

		public StringFormatFlags CreateFormatFlags() {
			return this.format;
		}

		public string Alias {
			get {
				return this.alias;
			}
		}

	} // End SimpleTextFormat

}
