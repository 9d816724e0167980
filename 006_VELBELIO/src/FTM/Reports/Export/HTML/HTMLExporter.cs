/*
 * Writes a rendered report document to a single HTML file. WriteToFile opens the target file and
 * builds one HTMLDocPart that records page setup, styles and headers. It then passes an
 * HTMLExporter to the renderer as its content provider; every part request returns that same
 * HTMLDocPart, and every content renderer hands the shared file stream to the paragraphs and
 * tables it creates. The head (title, CSS and headers) is written after SetupDocumentParts and
 * before RenderDocument, so styles and headers must be registered during setup. Images are either
 * embedded as base64 data URIs or copied into a sibling "files" folder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using FTM.BaseWPF.Reports.Document;
using System.IO;
using System.Linq;

namespace FTM.Reports.Export.HTML
{
	public class HTMLExporter : IContentRendererProvider
	{
        public class Options
        {
            public string Path { get; set;}
            public string Title { get; set;}
            /// <summary>
            /// If specified then images will be embedded into the same html file.
            /// </summary>
            public bool EmbedImages {get; set;}
	    }
	
		/// <summary>
		/// Returns true once the whole document has been written and the file closed. An
		/// IOException during opening, setup or rendering makes it return false and leaves whatever
		/// was already written in the file. Other exception types propagate to the caller.
		/// </summary>
		public static bool WriteToFile(Options options, IDocumentRenderer renderer, IDocumentRenderContext context)
		{
			try
			{
				using (System.IO.FileStream f = System.IO.File.Open (options.Path,
					System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write))
				{
					// OpenOrCreate does not truncate an existing file, so the length is reset
					// first; otherwise a shorter report would keep the tail of an older one.
					f.SetLength(0);
					// Write all document parts
					HTMLDocPart htmlPart = new HTMLDocPart (options, f);
					HTMLExporter fc = new HTMLExporter (f, htmlPart);
					// The factory always yields the same HTMLDocPart, so every part the renderer
					// sets up shares one set of styles, headers and page settings.
					DocumentPartsContainer cont = new DocumentPartsContainer(()=>(htmlPart));
					DocumentPartsInfo info = renderer.SetupDocumentParts(cont);
					// Must run after SetupDocumentParts, because it reads the styles, page size,
					// margins and headers recorded during setup to build the head and the opening
					// div.
					htmlPart.WritePreBody();
					try
					{
						renderer.RenderDocument(fc, info, context);
					}
					finally
					{
						// Sits in finally so the div, body and html elements are closed even when
						// rendering throws; the exception still leaves this method.
						htmlPart.WritePostBody();
					}
				}
				
				return true;
			}
			catch (System.IO.IOException)
			{}
			
			return false;
		}
		
		
		internal HTMLExporter (System.IO.Stream stream, HTMLDocPart part)
		{
			_stream = stream;
			_part = part;
		}
		
// IContentRendererProvider =============================================================
		
		public IDocumentPart CreateNewPart()
		{
			// HTML output has one continuous part, so every request returns the part created in
			// WriteToFile.
			return _part;
		}
		
		
		public IDocumentContentRenderer DetachContentRenderer(DocumentPartID partId, IDocumentRenderContext renderContext)
		{
			// partId and renderContext are ignored; each call returns a new renderer bound to the
			// same stream and part.
			return new ContentRenderer (_stream, _part);
		}
		
// --- private -------------------------------------------------------------
		internal class ContentRenderer : IDocumentContentRenderer
		{
			internal ContentRenderer (System.IO.Stream stream, HTMLDocPart part)
			{
				_stream = stream;
				_part = part;
			}
		
			/// <summary>
			/// Nothing to release: the renderer does not own the stream, which WriteToFile closes.
			/// </summary>
			public void Dispose()
			{
				
			}
			
			public IParagraph AddParagraph()
			{
				return new ParagraphImp (_stream, _part);
			}
	
			public ITable AddTable (int numCols)
			{
				return new TableImp (_stream, numCols, _part);	
			}
			
			/// <summary>
			/// Automatic indexes and page breaks have no HTML output and are ignored.
			/// </summary>
			public void AddAutoIndex()
			{}
			
			public void AddPageBreak()
			{}
			
			Stream _stream;
			HTMLDocPart _part;
		}
		
		internal static string SizeStr = "px";
		/// <summary>
		/// Page size and margins are multiplied by this to get pixels, so an input of 1 becomes
		/// "96.0px".
		/// </summary>
		internal static double DPI = 96;
		/// <summary>
		/// Ratio of 96 pixels to 72 points, about 1.333, so 12 points correspond to 16 pixels.
		/// </summary>
		internal static double FontSizeScale = 96.0 / 72;

		/// <summary>
		/// Null means no value, so callers can skip the attribute. Otherwise the value gets one
		/// decimal in invariant culture, so CSS always sees a dot, e.g. 12.34 gives "12.3px".
		/// </summary>
		internal static string StringFromSize (double? sz)
		{
			if (!sz.HasValue)
				return null;
      
			return sz.Value.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + SizeStr;
		}
		
		/// <summary>
		/// Points take the pixel suffix without conversion; any other unit is written as a
		/// percentage, e.g. 50 gives "50.0%".
		/// </summary>
		internal static string StringFromSize (double sz, SizeUnit unit)
		{
			return sz.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + (unit == SizeUnit.Points ? SizeStr : "%");
		}

		/// <summary>
		/// Builds a CSS border shorthand, e.g. thickness 1 and color "FF0000" give "1.0px solid
		/// #FF0000"; the color is expected without a leading hash. A null thickness gives null,
		/// meaning no border.
		/// </summary>
		internal static string StringFromBorderParams (double? thick, string color)
		{
			if (!thick.HasValue)
				return null;
      
			return string.Format ("{0} solid #{1}", StringFromSize(thick), color);
		}
		
	    Stream _stream;
	    HTMLDocPart _part;
	}

	
	/// <summary>
	/// Holds what the document head needs: page width and margins, style definitions and their
	/// inheritance chains, headers, and the image cache. It also writes the opening and closing
	/// HTML around the rendered body.
	/// </summary>
	internal class HTMLDocPart : DocumentPartBase
	{
		/// <summary>
		/// Width of the main div in pixels, e.g. a page width of 8.5 gives 816, and margins of 1
		/// and 1 subtract 192, leaving 624.
		/// </summary>
		internal double ContentWidth  { get { return _bodyWidth - _hMargins; } }
		
        /// <summary>
        /// Splits the output path into folder and base name, which locate the sibling folder for
        /// image files.
        /// </summary>
        internal HTMLDocPart (HTMLExporter.Options options, Stream stream) : base (1)
        {
			_stream = stream;
			_options = options;
			
			string path = options.Path;
			_folderPath = System.IO.Path.GetDirectoryName (path);
			_fileName = System.IO.Path.GetFileNameWithoutExtension (path);
			
			_styles = new Dictionary <string, StyleImpBase>();
      	}
      	
      	
      	/// <summary>
      	/// Lazily builds "&lt;name&gt; files" next to the HTML file, e.g. report.html gives "report
      	/// files", and creates the folder on first use. The path is cached before the directory is
      	/// created, so it is still returned if creation throws an IOException.
      	/// </summary>
      	string FilesPath()
      	{
			if (_filesPath == null)
			{
				try
				{
			      	_filesPath = System.IO.Path.Combine (_folderPath, _fileName + " files");
			      	if (!System.IO.Directory.Exists (_filesPath))
						System.IO.Directory.CreateDirectory (_filesPath);
				}
				catch (System.IO.IOException)
				{}
			}
      		
      		return _filesPath;
      	}
      	
      	
		protected override IParagraphStyle CreateParagraphStyle (ParagraphStyleID id)
		{
			ParagraphStyleImp res = new ParagraphStyleImp (id.ID);
			// Keyed by ID, so a later style with the same ID replaces the earlier one; this map
			// feeds both the CSS rules and the class hierarchy strings.
			_styles [id.ID] = res;
			return res;
		}
		
		protected override IRunStyle CreateRunStyle (RunStyleID id)
		{
			RunStyleImp res = new RunStyleImp (id.ID);
			_styles [id.ID] = res;
			return res;
		}
		
		/// <summary>
		/// Returns a style's space-separated class list, itself first and then its bases. It is
		/// only valid after WritePreBody has built the map, and an unknown ID throws
		/// KeyNotFoundException.
		/// </summary>
		internal string StylesSequenceForStyle (string id)
		{
			return _styleHierarchies [id];
		}
		
// --- SetupPart -------------------------------------------------------
		public override IHeader CreateHeader (HeaderFooterType type)
		{
			// Headers of every type are collected and written at the top of the body in creation
			// order.
			HeaderImp res = new HeaderImp (this);
			if (_headers == null)
				_headers = new List<HeaderImp>();
			_headers.Add (res);
			return res;
		}
		
		public override IFooter CreateFooter (HeaderFooterType type)
		{
			return new FooterImp (this);
		}
		
		public override void SetColumns (short count, double spacing)
		{}
		
		public override void SetPageSize (double w, double h)
		{
			// Only the width matters for HTML; the height is ignored.
			_bodyWidth = w * HTMLExporter.DPI;
		}
		
		public override void SetPageMargins (double left, double top, double right, double bottom)
		{
			// Kept in pixels for ContentWidth; the two strings become margin-left and margin-right
			// of the main div. Top and bottom margins are ignored.
			_hMargins = (left + right) * HTMLExporter.DPI;
			_bodyLeftMargStr = HTMLExporter.StringFromSize (left * HTMLExporter.DPI);
			_bodyRightMargStr = HTMLExporter.StringFromSize (right * HTMLExporter.DPI);
		}
		
		public override void SetHeaderFooterMargins (double? header, double? footer)
		{}
		
		internal void WritePreBody()
		{
			// Compute style sequences
			List<string> tmpStyleList = new List<string>();
			// Follows BaseId links from each style up to the root and joins the IDs, e.g. style
			// "b" based on "a" gives "b a", so an element with that class list also picks up its
			// base rules. Every BaseId must name a registered style, and each chain must end in
			// null.
			foreach (var kv in _styles)
			{
				tmpStyleList.Clear();
				
				string baseId = kv.Key;
				while (baseId != null)
				{
					tmpStyleList.Add (baseId);
					baseId = _styles[baseId].BaseId;
				}
				
				if (_styleHierarchies == null)
					_styleHierarchies = new Dictionary<string, string>();
				_styleHierarchies [kv.Key] = string.Join (" ", tmpStyleList);
			}
			
			using (var pad = new BaseElementImp.StreamDump (_stream))
			{
				StringBuilder sb = pad.Builder;
				
				sb.Append ("<!DOCTYPE html>\n");
				sb.Append ("<html>\n");
				sb.Append ("<head>\n");
				
				sb.Append ("<meta HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=utf-8\"/>\n");
				sb.AppendFormat ("<title>{0}</title>\n", BuildTitleString());

				sb.AppendFormat ("<style>\n{0}</style>\n", BuildStyleString());

				sb.Append ("</head>");
				
				sb.Append ("<body>\n");
				// The main div opened here is closed by WritePostBody; its width and margins come
				// from the div.main rule built in BuildStyleString.
				sb.Append ("<div class=\"main\">\n");
				
				if (_headers != null)
				{
					// Write Headers
					foreach (var h in _headers)
						h.Write (sb);
				}

			}
		}
		
		internal void WritePostBody()
		{
			using (var pad = new BaseElementImp.StreamDump (_stream))
			{
				StringBuilder sb = pad.Builder;
				sb.Append ("\n</div>\n");
				sb.Append ("</body>\n");
				sb.Append ("</html>");
			}
		}

		/// <summary>
		/// Returns the src value for an image, or null when the source has no ID, is not an icon
		/// resource, or export fails with an IOException. Results are cached by image ID, so each
		/// image is processed once, and a later request with another scale gets the first result.
		/// Embedded images become PNG data URIs; otherwise the bytes go to imgN.png in the files
		/// folder and a relative path is returned.
		/// </summary>
		internal string TryAddImage (IImageSource src, double? scale)
		{
			string imgId = src?.ID;
			if (imgId == null)
				return null;
			if (src.Type != ImageType.IconResource)
				return null;
			
			if (_imageIds == null)
				_imageIds = new Dictionary<string, string>();
			
			string res;
			if (!_imageIds.TryGetValue (imgId, out res))
			{
				// N is the number of images cached so far, giving img0, img1 and so on; a failed
				// image is not cached, so the next image reuses its number.
				string imgIdNum = "img" + _imageIds.Count.ToString ();
				try
				{
					using (var icon = src.GetImageData())
					{
						if (_options.EmbedImages)
						{
							// With a scale, the image is decoded, scaled by the same factor on
							// both axes and re-encoded as PNG, e.g. scale 0.5 turns 32x32 into
							// 16x16.
							if (scale != null)
							{
				            	BitmapImage bi = new BitmapImage();
				            	bi.BeginInit();
				            	bi.StreamSource = icon;
				            	bi.EndInit();

					            TransformedBitmap scaled = new TransformedBitmap(bi, new System.Windows.Media.ScaleTransform(scale.Value, scale.Value));

				            	BitmapFrame bf = BitmapFrame.Create(scaled);
								PngBitmapEncoder enc = new PngBitmapEncoder ();
								enc.Frames.Add (bf);

								using (var m = new MemoryStream())
								{
									enc.Save (m);
									res = "data:image/png;base64," + System.Convert.ToBase64String (m.ToArray());
								}
							}
							else
							{
								// Without a scale, the raw bytes are copied unchanged into the
								// data URI.
								using (var icon2 = new MemoryStream())
								{
									icon.CopyTo (icon2);
									res = "data:image/png;base64," + System.Convert.ToBase64String (icon2.ToArray());
								}
							}
						}
						else
						{
							string fileName = imgIdNum + ".png";
					      	using (System.IO.FileStream ifs = System.IO.File.Open (
						      	System.IO.Path.Combine (FilesPath(), fileName),
						      	System.IO.FileMode.OpenOrCreate))
					      	{
						      	// Truncates a file left over from an earlier export before
						      	// copying.
						      	ifs.SetLength (0);
			    		  		// Rewinds the source so the whole image is copied from its first
			    		  		// byte.
			    		  		icon.Seek (0, System.IO.SeekOrigin.Begin);
								icon.CopyTo(ifs);
					      	}
								
							// A relative path such as "report files\img0.png", so the browser
							// resolves it against the HTML file's own folder.
							res = System.IO.Path.Combine (System.IO.Path.GetFileName (FilesPath()), fileName);
						}

						// Cached only after the image was written successfully.
						_imageIds [imgId] = res;
					}
				 }
				catch (System.IO.IOException)
				{}
			}
      		
      		return res;
		}
		
		/// <summary>
		/// HTML-encodes the title so characters such as &lt; and &amp; show as text; a null title
		/// gives a fixed placeholder.
		/// </summary>
		string BuildTitleString()
		{
			string title = _options?.Title;
			if (title == null)
			{
				return "Untitled Report";
			}
			return System.Web.HttpUtility.HtmlEncode(title);
		}
		
		/// <summary>
		/// Builds the CSS: a div.main rule only when a width or margin is known, fixed table and
		/// cell rules, then one rule per registered style. Header cells stick to the top of the
		/// viewport while a long table scrolls.
		/// </summary>
		string BuildStyleString()
		{
			StringBuilder sb = new StringBuilder();
			
			string mainDivsStileAttr = "";
			
			// _bodyWidth starts at 400, so without SetPageSize the width is 400 minus the margins.
			if (_bodyWidth > 0)
			{
				mainDivsStileAttr += string.Format (" width:{0}; min-width:{0};",
					HTMLExporter.StringFromSize (ContentWidth));
			}
				
			if (_bodyLeftMargStr != null)
				mainDivsStileAttr += string.Format (" margin-left:{0};",
					_bodyLeftMargStr);
			if (_bodyRightMargStr != null)
				mainDivsStileAttr += string.Format (" margin-right:{0};",
					_bodyRightMargStr);
			
			if (mainDivsStileAttr.Length > 0)
				sb.Append ("\tdiv.main {" + mainDivsStileAttr + "}\n");

			sb.Append ("\ttable { border-spacing:0px; border-collapse:collapse; }\n");			
			sb.Append ("\ttd p { margin-top:0px; margin-bottom:0px; }\n");
			sb.Append ("\ttd, th { padding-left:1px; padding-right:1px; padding-top:1px; padding-bottom:1px; vertical-align:top; }\n");

			sb.Append ("\tth { position:sticky; top:0; background:white; box-shadow:0 2px 2px -1px rgba(0, 0, 0, 0.3)}\n");

			foreach (var kv in _styles)
			{
				sb.Append ("\t");
				kv.Value.Write (sb);
				sb.Append ("\n");
			}

			return sb.ToString();
		}
			
		HTMLExporter.Options _options;
		string _folderPath;
		string _fileName;
		
		string _filesPath;
		Dictionary <string, StyleImpBase> _styles;
		Dictionary <string, string> _styleHierarchies;
		List <HeaderImp> _headers;
		
		Dictionary <string, string> _imageIds;

		string _bodyLeftMargStr;
		string _bodyRightMargStr;
		
		/// <summary>
		/// Default page width in pixels when SetPageSize is never called.
		/// </summary>
		double _bodyWidth = 400;
		double _hMargins;
		
	    Stream _stream;
	}
}
