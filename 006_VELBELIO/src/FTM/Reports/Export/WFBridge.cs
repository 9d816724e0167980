/*
 * Converts drawing values between WPF and System.Drawing (GDI+) in both directions: geometry,
 * colours, pens, brushes, images, fonts, matrices and text formats. It also turns chart brushes
 * into WPF brushes and tests brushes for full transparency. Static methods build plain values and
 * hold no state. Instance methods register the GDI+ objects and streams they create in
 * _disposables, and they cache images and fonts, so the same input returns the same object.
 * Cleanup disposes everything registered and empties the caches. Dispose also nulls the fields, so
 * instance methods that read the caches cannot be used after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;

using WinSize = System.Windows.Size;
using WinPoint = System.Windows.Point;
using WinRect = System.Windows.Rect;
using WinPen = System.Windows.Media.Pen;
using WinBrush = System.Windows.Media.Brush;
using WinColor = System.Windows.Media.Color;

using SDBrush = System.Drawing.Brush;
using SDPen = System.Drawing.Pen;
using SDColor = System.Drawing.Color;
using SDSize = System.Drawing.SizeF;
using SDPoint = System.Drawing.PointF;
using SDRect = System.Drawing.RectangleF;
using SDImage = System.Drawing.Image;
using SDFont = System.Drawing.Font;
using SDFontStyle = System.Drawing.FontStyle;
using SDStringFormat = System.Drawing.StringFormat;
using SDStringTrimming = System.Drawing.StringTrimming;
using FTM.Reports.Interfaces;
using System.Windows.Media;

using MediaFontFamily = System.Windows.Media.FontFamily;
using FTM.Charting.Shared.Drawing;

namespace FTM.Reports.Export
{
	public class WFBridge : IDisposable
	{
		/// <summary>
		/// Holds every image, font, file stream and memory stream that the instance methods
		/// register, plus objects passed to Append. Cleanup disposes them all.
		/// </summary>
		List< IDisposable > _disposables;
		/// <summary>
		/// Keyed by the WPF source reference. Each value is also in _disposables, so it becomes
		/// unusable after Cleanup.
		/// </summary>
		Dictionary< ImageSource, System.Drawing.Image > _cachedSDImages;
		Dictionary< System.Drawing.Image, ImageSource > _cachedWPFImages;
		/// <summary>
		/// Keys come from FontKeyFromAttrs with the size scale added.
		/// </summary>
		Dictionary< string, System.Drawing.Font > _cachedFonts;
		/// <summary>
		/// Used only to scale image texture brushes: an image tile 100 units wide is drawn 75 units
		/// wide.
		/// </summary>
		double WPFSizeToUnits = 0.75;		//device-independent unit to sdunit (1/75th of an inch) conversion coefficient
		/// <summary>
		/// Converts a WPF font size to GDI+ points before sizeScale is applied, so 16 becomes 12.
		/// </summary>
		double WPFSizeToSDFontPoints = 0.75;	//device-independent unit to 1/72th of an inch conversion coefficient

		public WFBridge ()
		{
			this._disposables = new List< IDisposable > ();
			this._cachedSDImages = new Dictionary<ImageSource, System.Drawing.Image> ();
			this._cachedWPFImages = new Dictionary<System.Drawing.Image, ImageSource> ();
			this._cachedFonts = new Dictionary< string, System.Drawing.Font > ();
		}

		public void Dispose ()
		{
			this.Cleanup ();
			this._disposables = null;
			this._cachedSDImages = null;
			this._cachedWPFImages = null;
			this._cachedFonts = null;
		}

		/// <summary>
		/// Callers must be finished with every object returned by earlier instance conversions,
		/// because registered images and fonts are disposed here. The bridge can still be used
		/// afterwards.
		/// </summary>
		public void Cleanup ()
		{
			if (this._disposables != null)
			{
				foreach (var o in this._disposables)
					o?.Dispose ();
				this._disposables.Clear ();
			}
			this._cachedSDImages?.Clear ();
			this._cachedWPFImages?.Clear ();
			this._cachedFonts?.Clear ();
		}

		/// <summary>
		/// Hands ownership of obj to the bridge. After Dispose it returns false, and the caller
		/// keeps ownership.
		/// </summary>
		public bool Append (IDisposable obj)
		{
			if (this._disposables != null)
			{
				this._disposables.Add (obj);
				return true;
			}
			return false;
		}

		#region convert to sys.drawig from wpf
		public static SDPoint PointFFromPoint (WinPoint pt)
		{
			return new SDPoint ((float) pt.X, (float) pt.Y);
		}
		public static SDSize SizeFFromSize (WinSize sz)
		{
			return new SDSize ((float) sz.Width, (float) sz.Height);
		}

		public static SDRect RectFFromRect (WinRect rect)
		{
			return new SDRect ((float) rect.X, (float) rect.Y, (float) rect.Width, (float) rect.Height);
		}

		public static SDColor SDColorFromColor (WinColor col)
		{
			return SDColor.FromArgb (col.A, col.R, col.G, col.B);
		}

		/// <summary>
		/// A null pen counts as transparent, and only the pen's brush is tested.
		/// </summary>
		public static bool IsTransparent (WinPen pen)
		{
			if (pen == null)
				return true;
			return WFBridge.IsTransparent (pen.Brush);
		}
		/// <summary>
		/// Only a solid brush can count as transparent here: its alpha is a byte, so the test means
		/// A == 0. Gradient and image brushes always return false.
		/// </summary>
		public static bool IsTransparent (WinBrush brush)
		{
			if (brush == null)
				return true;
			if (brush is System.Windows.Media.SolidColorBrush)
			{
				var b = brush as System.Windows.Media.SolidColorBrush;
				return b.Color.A < 0.01;
			}
			return false;
		}

		public static bool IsTransparent (ChartBrush brush)
		{
			if (brush == null)
				return true;
			if (brush is SolidColorChartBrush)
			{
				var b = brush as SolidColorChartBrush;
				return b.Color.A < 0.01;
			}
			return false;
		}

		/// <summary>
		/// WPF and GDI+ both measure dash lengths in multiples of the pen width, so values are
		/// copied unchanged, but for zero lengths (a dot), which GDI+ rejects: they become the
		/// smallest positive length. The brush is built without a dash style, so it is never a hatch.
		/// </summary>
		public SDPen SDPenFromPen (WinPen pen, bool convertToJpg, int jpgQuality)
		{
			var ds = pen.DashStyle;
			if ((ds != null) && ((ds.Dashes?.Count ?? 0) > 0))
			{
				var sdpen = new SDPen (this.SDBrushFromBrush (pen.Brush, convertToJpg, jpgQuality), (float) pen.Thickness);
				// A zero dash from a WPF dot pattern becomes float.Epsilon. Dashes of 2 and 0 give
				// a pattern of 2 and Epsilon.
				sdpen.DashPattern = ds.Dashes.Select (d => Math.Max ((float) d, float.Epsilon)).ToArray ();
				sdpen.DashOffset = (float) ds.Offset;
				return sdpen;
			}
			return new SDPen (this.SDBrushFromBrush (pen.Brush, convertToJpg, jpgQuality), (float) pen.Thickness);
		}

		/// <summary>
		/// Passes no dash style, so a solid WPF brush always becomes a SolidBrush.
		/// </summary>
		public SDBrush SDBrushFromBrush (WinBrush br, bool convertToJpg, int jpgQuality)
		{
			return this.SDBrushFromBrush (br, null, convertToJpg, jpgQuality);
		}

		/// <summary>
		/// A solid brush with a non-empty dash style becomes a 25% hatch of its colour on a
		/// transparent background. BrushFromSDBrush turns that hatch back into a solid brush with
		/// DashStyles.Dot. Any brush that is neither solid nor image throws
		/// NotImplementedException, and that includes null.
		/// </summary>
		public SDBrush SDBrushFromBrush (WinBrush br, System.Windows.Media.DashStyle dashStyle, bool convertToJpg = false, int jpgQuality = 100)
		{
			if (br is System.Windows.Media.SolidColorBrush)
			{
				var solidBrush = br as System.Windows.Media.SolidColorBrush;
				if ((dashStyle != null) && ((dashStyle.Dashes?.Count ?? 0) > 0))
				{
					return new System.Drawing.Drawing2D.HatchBrush (
						System.Drawing.Drawing2D.HatchStyle.Percent25,
						SDColorFromColor (solidBrush.Color),
						System.Drawing.Color.Transparent
						);
				}
				else
				{
					return new System.Drawing.SolidBrush (
						SDColorFromColor (solidBrush.Color)
						);
				}
			}
			else if (br is System.Windows.Media.ImageBrush)
			{
				var imgBrush = br as System.Windows.Media.ImageBrush;
				// Only bitmap image sources can be converted. Any other image source falls through
				// to the null return.
				var source = imgBrush.ImageSource as System.Windows.Media.Imaging.BitmapSource;
				if (source != null)
				{
					var textureBrush = new System.Drawing.TextureBrush (
						this.SDImageFromImageSource (source, convertToJpg, jpgQuality)
						);
					// A pure scale matrix with no offset, so the texture tile starts at the origin
					// of the drawing space.
					textureBrush.Transform = new System.Drawing.Drawing2D.Matrix (
						(float) WPFSizeToUnits,
						0f,
						0f,
						(float) WPFSizeToUnits,
						0f,
						0f);
					return textureBrush;
				}
			}
			else
				throw new NotImplementedException ();

			return null;
		}

		/// <summary>
		/// The cache key is the source alone. A later call with different convertToJpg or
		/// jpgQuality values gets the image built by the first call.
		/// </summary>
		public SDImage SDImageFromImageSource (BitmapSource src, bool convertToJpg, int jpgQuality)
		{
			if (src == null)
				return null;
			SDImage img;
			if (!this._cachedSDImages.TryGetValue (src, out img))
			{
				//try quick image
				var bi = src as System.Windows.Media.Imaging.BitmapImage;
				// The fast path reuses the bitmap's original stream or local file without
				// re-encoding it. It is skipped when JPEG output is requested, because the
				// original bytes may be in another format.
				if (bi != null && !convertToJpg)
				{
					//try stream
					var stm = bi.StreamSource;
					if (stm != null)
						img = System.Drawing.Image.FromStream (stm);
					else
					{
						//try file
						var uri = bi.UriSource;
						if (uri != null && uri.IsFile)
						{
							// GDI+ reads an image from its stream for as long as the image lives.
							// The file stream is therefore registered rather than closed here.
							var fs = new FileStream (uri.LocalPath, FileMode.Open, FileAccess.Read);
							this._disposables.Add (fs);
							img = System.Drawing.Image.FromStream (fs);
						}
					}
				}
				// The fallback re-encodes the pixels: to PNG, which keeps alpha, or to lossy JPEG
				// at jpgQuality.
				if (img == null)
				{
					System.IO.MemoryStream stm = new System.IO.MemoryStream ();
					if (convertToJpg)
					{
						// convert image to transparent color to jpg to reduce size
						System.Windows.Media.Imaging.JpegBitmapEncoder enc = new System.Windows.Media.Imaging.JpegBitmapEncoder ();
						enc.QualityLevel = jpgQuality;
						enc.Frames.Add (System.Windows.Media.Imaging.BitmapFrame.Create (src));
						this._disposables.Add (stm);
						enc.Save (stm);
					}
					else
					{
						System.Windows.Media.Imaging.PngBitmapEncoder e = new System.Windows.Media.Imaging.PngBitmapEncoder ();
						e.Frames.Add (System.Windows.Media.Imaging.BitmapFrame.Create (src));
						this._disposables.Add (stm);
						e.Save (stm);
					}
					// Saving leaves the stream positioned at its end, so it must be rewound before
					// decoding.
					stm.Position = 0;
					img = System.Drawing.Image.FromStream (stm);
				}
				if (img != null)
				{
					// The image is registered for disposal and cached, so the next call with the
					// same source skips decoding.
					this._disposables.Add (img);
					this._cachedSDImages.Add (src, img);
				}
			}
			return img;
		}
		#endregion

		#region convert to wpf from sys.drawing
		public static System.Windows.Point PointFromPointF (SDPoint pt)
		{
			return new WinPoint (pt.X, pt.Y);
		}

		public static System.Windows.Size SizeFromSizeF (SDSize sz)
		{
			return new System.Windows.Size (sz.Width, sz.Height);
		}

		public static WinRect RectFromRectF (System.Drawing.RectangleF rect)
		{
			return new WinRect (rect.X, rect.Y, rect.Width, rect.Height);
		}

		/// <summary>
		/// Scales position and size per axis. The rect (10, 20, 30, 40) with scales 2 and 0.5 gives
		/// (20, 10, 60, 20).
		/// </summary>
		public static WinRect RectFromRectF (System.Drawing.RectangleF rect, float scaleX, float scaleY)
		{
			return new WinRect (rect.X * scaleX, rect.Y * scaleY, rect.Width * scaleX, rect.Height * scaleY);
		}

		public static WinColor ColorFromSDColor (System.Drawing.Color col)
		{
			return WinColor.FromArgb (col.A, col.R, col.G, col.B);
		}

		/// <summary>
		/// A null pen gives null. A hatch brush reports a dash style through ref, and that style is
		/// applied to the new pen. The pen's own GDI+ dash pattern is not read.
		/// </summary>
		public WinPen PenFromSDPen (System.Drawing.Pen pen)
		{
			var ds = null as System.Windows.Media.DashStyle;

			var wpfpen = pen == null ? null : new WinPen (this.BrushFromSDBrush (pen.Brush, ref ds), pen.Width);

			if ((wpfpen != null) && (ds != null))
				wpfpen.DashStyle = ds;

			return wpfpen;
		}

		public WinBrush BrushFromSDBrush (SDBrush br)
		{
			var dashStyle = null as System.Windows.Media.DashStyle;
			return this.BrushFromSDBrush (br, ref dashStyle);
		}

		/// <summary>
		/// A solid brush is copied. A hatch becomes a solid brush in its foreground colour, with
		/// Percent40, 50 or 60 reported as a dash and every other hatch as a dot. A linear gradient
		/// becomes a solid brush in its first colour. Any other type throws
		/// NotImplementedException. dashStyle is written only for hatches.
		/// </summary>
		public WinBrush BrushFromSDBrush (SDBrush br, ref System.Windows.Media.DashStyle dashStyle)
		{
			if (br == null)
				return null;
			if (br is System.Drawing.SolidBrush)
			{
				var solidBrush = br as System.Drawing.SolidBrush;
				return new System.Windows.Media.SolidColorBrush (
					ColorFromSDColor (solidBrush.Color)
					);
			}
			else if (br is System.Drawing.Drawing2D.HatchBrush)
			{
				var hatchBrush = br as System.Drawing.Drawing2D.HatchBrush;
				var fore = ColorFromSDColor (hatchBrush.ForegroundColor);
				var style = hatchBrush.HatchStyle;

				switch (style)
				{
					//dash
					case System.Drawing.Drawing2D.HatchStyle.Percent40:
					case System.Drawing.Drawing2D.HatchStyle.Percent50:
					case System.Drawing.Drawing2D.HatchStyle.Percent60:
						dashStyle = System.Windows.Media.DashStyles.Dash;
						break;
					default:
						dashStyle = System.Windows.Media.DashStyles.Dot;
						break;
				}
				return new System.Windows.Media.SolidColorBrush (fore);
			}
			else if (br is System.Drawing.Drawing2D.LinearGradientBrush)
			{
				var nativeBrush = br as System.Drawing.Drawing2D.LinearGradientBrush;
				return new System.Windows.Media.SolidColorBrush (
					ColorFromSDColor (nativeBrush.LinearColors.FirstOrDefault ())
					);
			}

			throw new NotImplementedException ();
		}

		/// <summary>
		/// Gradient points use the brush's relative 0 to 1 space. Horizontal runs from top centre
		/// to bottom centre. ForwardDiagonal, and any unlisted mode, runs from top-left to
		/// bottom-right. A null or unknown brush throws NotImplementedException.
		/// </summary>
		public WinBrush BrushFromChartBrush (ChartBrush br)
		{
			if (br is SolidColorChartBrush)
			{
				var cb = br as SolidColorChartBrush;
				return new System.Windows.Media.SolidColorBrush (
					System.Windows.Media.Color.FromArgb (cb.Color.A, cb.Color.R, cb.Color.G, cb.Color.B)
					);
			}
			else if (br is GradientChartBrush)
			{
				var cb = br as GradientChartBrush;
				var startPt = new System.Windows.Point (0, 0);
				var endPt = new System.Windows.Point (1, 1);
				switch (cb.GradientMode)
				{
					case GradientChartBrush.Mode.Horizontal:
						startPt = new System.Windows.Point (0.5, 0);
						endPt = new System.Windows.Point (0.5, 1);
						break;
					default:
					case GradientChartBrush.Mode.ForwardDiagonal:
						startPt = new System.Windows.Point (0, 0);
						endPt = new System.Windows.Point (1, 1);
						break;
				}
				return new System.Windows.Media.LinearGradientBrush (
					System.Windows.Media.Color.FromArgb (cb.StartColor.A, cb.StartColor.R, cb.StartColor.G, cb.StartColor.B),
					System.Windows.Media.Color.FromArgb (cb.EndColor.A, cb.EndColor.R, cb.EndColor.G, cb.EndColor.B),
					startPt, endPt
				);
			}
			throw new NotImplementedException ();
		}

		/// <summary>
		/// Caches by the GDI+ image reference. The image is saved as PNG bytes and loaded with
		/// OnLoad, so the pixels are decoded during EndInit. Freeze also lets other threads read
		/// the bitmap.
		/// </summary>
		public ImageSource ImageFromSDImage (SDImage image)
		{
			ImageSource source;
			if (!this._cachedWPFImages.TryGetValue (image, out source))
			{
				byte[] imgBuf;
				using (var stm = new System.IO.MemoryStream ())
				{
					image.Save (stm, System.Drawing.Imaging.ImageFormat.Png);
					imgBuf = stm.ToArray ();
				}
				// A new read-only stream over the copied bytes is needed, because the using block
				// disposes the first stream.
				var stm2 = new System.IO.MemoryStream (imgBuf, false);
				this._disposables.Add (stm2);
				var bi = new System.Windows.Media.Imaging.BitmapImage ();
				bi.BeginInit ();
				bi.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
				bi.StreamSource = stm2;
				bi.EndInit ();
				bi.Freeze (); // Important, otherwise image source is not accessible.
				source = bi;
				this._cachedWPFImages [image] = source;
			}
			return source;
		}

		/// <summary>
		/// Example: Arial, size 12.5, Normal, Bold, no decorations gives "Arial:12500:Normal:Bold:False". Size is
		/// truncated to thousandths, so sizes closer than 0.001 share one entry.
		/// </summary>
		private static string FontKeyFromAttrs (TextAttributes attrs)
		{
			return string.Format ("{0}:{1}:{2}:{3}:{4}",
				attrs.Font.FamilyNames.FirstOrDefault ().Value,
				(int) (attrs.Size * 1000),
				attrs.Style,
				attrs.Weight,
				(attrs.Decorations?.Count ?? 0) > 0
				);
		}

		public SDFont SDFontFromAttributes (TextAttributes attrs, float sizeScale)
		{
			// The scale is written with round-trip format and invariant culture, so one scale
			// always gives the same key whatever the current culture. If building the font throws,
			// null is returned and nothing is cached, so the next call tries again.
			var key = WFBridge.FontKeyFromAttrs (attrs) + ":" + sizeScale.ToString ("R", System.Globalization.CultureInfo.InvariantCulture);
			SDFont font;
			if (!this._cachedFonts.TryGetValue (key, out font))
			{
				try
				{
					var style = SDFontStyle.Regular;
					// Any style other than Normal, including oblique, maps to Italic.
					if (attrs.Style != System.Windows.FontStyles.Normal)
						style |= SDFontStyle.Italic;
					// Any decoration at all maps to Underline.
					if ((attrs.Decorations?.Count ?? 0) > 0)
						style |= SDFontStyle.Underline;

					// make font
					var fontStr = attrs.Font.Source;
					// The weight name is appended to the family, as in "Arial Bold", so that GDI+
					// can find a face named after that weight.
					if (attrs.Weight != System.Windows.FontWeights.Regular)
						fontStr += " " + attrs.Weight.ToString ();

					// A size of 16 with sizeScale 1.5 gives 16 × 0.75 × 1.5 = 18 points.
					var fontSize = sizeScale * (float) (attrs.Size * this.WPFSizeToSDFontPoints);

					// 1st time try : weight info into font string
					font = new SDFont (fontStr, fontSize, style);

					// 2nd time try : if normal fall
					if ((attrs.Weight != System.Windows.FontWeights.Normal) && !font.Name.Equals (font.OriginalFontName))
					{
						fontStr = attrs.Font.Source;
						style = style | SDFontStyle.Bold;
						font.Dispose ();
						font = new SDFont (fontStr, fontSize, style);
					}

					this._cachedFonts [key] = font;
					// Only the font that ends up cached is registered. The rejected first attempt
					// was already disposed above.
					this._disposables.Add (font);
				}
				catch
				{ }
			}
			return font;
		}

		public static System.Drawing.Drawing2D.Matrix SDMatrixFromMatrix (System.Windows.Media.Matrix m)
		{
			// Both matrix types use the same affine layout, so the six elements copy across in
			// order.
			return new System.Drawing.Drawing2D.Matrix (
				(float) m.M11, (float) m.M12,
				(float) m.M21, (float) m.M22,
				(float) m.OffsetX, (float) m.OffsetY
				);
		}

		public static SDStringFormat SDStringFormatFromAttributes (FTM.Reports.Interfaces.TextAttributes attrs)
		{
			// Cloning leaves the shared GenericDefault format unchanged, and the clone belongs to
			// the caller. Justify has no GDI+ equivalent and becomes Near. An unlisted alignment
			// or trimming value throws ArgumentException.
			var sf = (System.Drawing.StringFormat) SDStringFormat.GenericDefault.Clone ();

			switch (attrs.TextAlignment)
			{
				case System.Windows.TextAlignment.Left:
				case System.Windows.TextAlignment.Justify:
					sf.Alignment = System.Drawing.StringAlignment.Near;
					break;
				case System.Windows.TextAlignment.Center:
					sf.Alignment = System.Drawing.StringAlignment.Center;
					break;
				case System.Windows.TextAlignment.Right:
					sf.Alignment = System.Drawing.StringAlignment.Far;
					break;
				default:
					throw new ArgumentException ();
			}
			switch (attrs.TextTrimming)
			{
				case System.Windows.TextTrimming.None:
					sf.Trimming = System.Drawing.StringTrimming.None;
					break;
				case System.Windows.TextTrimming.CharacterEllipsis:
					sf.Trimming = SDStringTrimming.EllipsisCharacter;
					break;
				case System.Windows.TextTrimming.WordEllipsis:
					sf.Trimming = SDStringTrimming.EllipsisWord;
					break;
				default:
					throw new ArgumentException ();
			}
			return sf;
		}

		/// <summary>
		/// Only the Bold and Italic flags carry over, while underline and strikeout are dropped.
		/// Near alignment, and a null format, give Left. Trimming other than the two ellipsis kinds
		/// gives None. The size is the GDI+ size times sizeScale alone, so a 12-point font with
		/// scale 1 gives 12.
		/// </summary>
		public FTM.Reports.Interfaces.TextAttributes GetAttributes (SDFont font, SDBrush brush, SDStringFormat fmt, float sizeScale)
		{
			var style = System.Windows.FontStyles.Normal;
			var weight = System.Windows.FontWeights.Normal;
			if ((font.Style & SDFontStyle.Bold) != 0)
				weight = System.Windows.FontWeights.Bold;
			if ((font.Style & SDFontStyle.Italic) != 0)
				style = System.Windows.FontStyles.Italic;
			var textAlign = System.Windows.TextAlignment.Left;
			var textTrimming = System.Windows.TextTrimming.None;

			if (fmt != null)
			{
				switch (fmt.Alignment)
				{
					case System.Drawing.StringAlignment.Center:
						textAlign = System.Windows.TextAlignment.Center;
						break;
					case System.Drawing.StringAlignment.Far:
						textAlign = System.Windows.TextAlignment.Right;
						break;
				}
				switch (fmt.Trimming)
				{
					case System.Drawing.StringTrimming.EllipsisCharacter:
						textTrimming = System.Windows.TextTrimming.CharacterEllipsis;
						break;
					case System.Drawing.StringTrimming.EllipsisWord:
						textTrimming = System.Windows.TextTrimming.WordEllipsis;
						break;
				}
			}

			// The family is rebuilt from its name alone, so any other font details stay with the
			// GDI+ font.
			var fontFamily = new System.Windows.Media.FontFamily (font.FontFamily.Name);
			return new FTM.Reports.Interfaces.TextAttributes (
				this.BrushFromSDBrush (brush),
				font.Size * sizeScale,
				fontFamily,
				style,
				weight,
				FontStretches.Normal,
				textAlign,
				textTrimming
				);
		}
		#endregion
	}
}
