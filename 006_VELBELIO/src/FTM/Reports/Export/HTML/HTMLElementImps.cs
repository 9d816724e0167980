/*
 * Builds the HTML elements and CSS style rules that a report renderer fills through the document
 * interfaces. Paragraph and run styles keep lazily created ParagraphImp and RunImp objects, built
 * with no stream and no part, purely to hold formatting; Write then turns that formatting into one
 * class rule. Paragraphs created on a stream collect runs and images as children and write
 * everything when disposed. Style ids become class lists through the part's
 * StylesSequenceForStyle, so paragraphs and runs with a style must be written after WritePreBody
 * has built those lists.
 */
using System;
using System.Collections.Generic;
using System.Text;

using FTM.BaseWPF.Reports.Document;

using System.IO;

namespace FTM.Reports.Export.HTML
{
    /// <summary>
    /// Writes one CSS class rule per style id. Inheritance comes from the class lists built in
    /// WritePreBody, not from the CSS itself.
    /// </summary>
    abstract internal class StyleImpBase : IStyleBase
    {
      	protected StyleImpBase (string id, string elementTag)
      	{
       		_id = id;
       		_elementTag = elementTag;
		}
		
		public void SetDefault()
		{}
		
		public void SetName (string name)
		{
			_name = name;
		}
		
		/// <summary>
		/// WritePreBody follows this base id from style to style, and a null base id ends the
		/// chain.
		/// </summary>
		protected void SetBasedOn (string styleId)
		{
			_baseId = styleId;
		}

		// Internals
		internal string Id  { get { return _id; } }
		/// <summary>
		/// This stays null until SetBasedOn runs, so a style without a base gets a class list of
		/// just its own id.
		/// </summary>
		internal string BaseId { get { return _baseId; } }
		
		/// <summary>
		/// Writes style
		/// </summary>
		internal void Write (StringBuilder sb)
		{
			// With no attributes filled, the rule is just ".id\t{ }".
			var attrs = new Dictionary <string,string>();
			FillAttributes (attrs);
			
			StringBuilder sbTmp = new StringBuilder();
			foreach (var kv in attrs)
			{
				// Each pair becomes " key:value;", e.g. " text-align:center;".
				sbTmp.AppendFormat (" {0}:{1};", kv.Key, kv.Value);
			}
			
			// Braces are doubled for the format string, e.g. ".Heading1\t{ font-weight:bold; }".
			sb.AppendFormat (".{0}\t{{{1} }}", _id, sbTmp.ToString());
		}

		/// <summary>
		/// Called once for each Write; subclasses copy the formatting they hold into attrs.
		/// </summary>
		protected abstract void FillAttributes (Dictionary<string,string> attrs);

		string _id;
		string _baseId;
		string _elementTag;
		string _name;
	}

    internal class ParagraphStyleImp : StyleImpBase, IParagraphStyle
    {
		internal ParagraphStyleImp (string id) : base (id, "p")
		{}
		
// --- IStyleBase ---
		public void SetBasedOn (ParagraphStyleID styleId)
		{
			// styleId must not be null, since its ID is read here.
			base.SetBasedOn(styleId.ID);
		}
		
// --- IParagraphStyle ---
		public IParagraphFormat ParagraphFormat { get { return _par ?? (_par = new ParagraphImp (null, null)); } }
        /// <summary>
        /// Both format holders are created on first use with no stream and no part, so they only
        /// gather attributes and never write to the output.
        /// </summary>
        public IRunFormat RunFormat { get { return _run ?? (_run = new RunImp (null, null)); } }
        
// --- StyleImpBase ---
		protected override void FillAttributes (Dictionary<string,string> attrs)
		{
			// A format that was never accessed adds nothing. Paragraph attributes are filled
			// before run attributes.
			if (_par != null)
				_par.FillStyleAttributes (attrs);
			if (_run != null)
				_run.FillStyleAttributes (attrs);
			
		}

		ParagraphImp _par;
		RunImp _run;
    }

    internal class RunStyleImp : StyleImpBase, IRunStyle
    {
		internal RunStyleImp (string id) : base (id, "span")
		{}
		
		public void SetBasedOn (RunStyleID styleId)
		{
			base.SetBasedOn (styleId.ID);
		}
		
// --- IRunStyle ---
        public IRunFormat RunFormat { get { return _run ?? (_run = new RunImp (null, null)); } }

        
// --- StyleImpBase ---
		protected override void FillAttributes (Dictionary<string,string> attrs)
		{
			if (_run != null)
				_run.FillStyleAttributes (attrs);
			
		}

		RunImp _run;
    }
    
    
    internal class ParagraphImp : BaseElementImp, IParagraph, IParagraphFormat
    {
		/// <summary>
		/// stream is null for header paragraphs and style holders; part is null only for style
		/// holders.
		/// </summary>
		internal ParagraphImp (Stream stream, HTMLDocPart part)
		{
			_stream = stream;
			_part = part;
		}

// --- BaseElementImp ---
        public override string Tag { get { return "p"; } }
		
// --- IBaseElementImp ---
 		public void Dispose()
		{
			// Writes the paragraph and its children to the construction stream, so all text and
			// formatting must be added before disposal.
			Write (_stream);
		}

// --- IParagraph ---
		public IParagraphFormat Format { get { return this; } }
		
		public void SetStyleId (ParagraphStyleID id)
		{
			// A null id clears the style, and the paragraph is then written without a class.
			_styleId = id?.ID;
		}
		
		public override void Write (StringBuilder sb, int indent)
		{
			// The class lists the style and its bases so inherited rules apply. The part is null
			// for style-format instances, which carry no class.
			if ((_styleId != null) && (_part != null))
				this.AddAttribute ("class", _part.StylesSequenceForStyle (_styleId));

			base.Write (sb, indent);
		}
			
		/// <summary>
		/// Plain text gets a span with no class.
		/// </summary>
		public IRunFormat AddText (string text)
		{
			return AddStyledText (text, null, false);
		}
		
		public IRunFormat AddStyledText (string text, RunStyleID styleId)
		{
			return AddStyledText (text, styleId, true);
		}
		
		protected IRunFormat AddStyledText (string text, RunStyleID id, bool withRunParams)
		{
			// Empty or null text adds nothing and returns null, so callers must allow a null
			// format.
			if (string.IsNullOrEmpty (text))
				return null;
			
			// A run gets a class list only when both a style id and a part exist; style holders
			// therefore never carry classes.
			RunImp run = new RunImp (text, (id != null && _part != null) ? _part.StylesSequenceForStyle (id.ID) : null);
			AddChild (run);
			// The returned format is the new run itself, so formatting set through it affects only
			// this span.
			return run.Format;
		}
		

// --- IParagraphFormat ---		
		public void AddTab()
		{}
		
		public void AddField (FieldType field)
		{}
		
		public void AddImage (IImageSource src, double? w, double? h)
		{
			if (src == null)
				return;
			
			// When neither size is given, the scale stays null and the image keeps its source
			// size.
			double? scale = null;
			// Width wins over height. The scale is relative to the source, e.g. w 200 on a
			// 400-wide source gives 0.5.
			if (w != null)
				scale = w / src.Width;
			else if (h != null)
				scale = h / src.Height;

			
			// With no part, or when TryAddImage declines or fails, the image is dropped silently.
			string imgPath = _part?.TryAddImage (src, scale);
			if (imgPath == null)
				return;

            // The CSS box uses the requested w and h as given, not the scaled source size.
            ImageImp im = new ImageImp (imgPath, w, h);
            AddChild (im);
		}
		
		public void AddIndexedText (string text, IndexOptions options)
		{}

		
		public void SetTextAlignment (HorizontalAlignment? align)
        {
            string key = "text-align";
            if (align != null)
            {
				// Covers any value outside the switch, which is then written as left.
				string val = "left";
                switch (align)
                {
	            case HorizontalAlignment.Left: val = "left"; break;
                case HorizontalAlignment.Center: val = "center"; break;
                case HorizontalAlignment.Right: val = "right"; break;
                }
                AddStyleAttribute (key, val);
            }
            else
            {
                // A null alignment removes an earlier text-align instead of setting one.
                RemoveStyleAttribute (key);
            }
        }
        
        
		public void SetVerticalAlignment (VerticalAlignment? align)
        {
            string key = "vertical-align";
            if (align != null)
            {
				// Any value outside the switch is written as top.
				string val = "top";
                switch (align)
                {
                case VerticalAlignment.Top: val = "top"; break;
                case VerticalAlignment.Middle: val = "middle"; break;
                case VerticalAlignment.Bottom: val = "bottom"; break;
                }
                AddStyleAttribute (key, val);
            }
            else
            {
                // A null alignment removes an earlier vertical-align.
                RemoveStyleAttribute (key);
            }
        }

		public void SetBackgroundColor (string hexColor)
        {}
        
        
		public void SetBorders (double? left, double? top, double? right, double? bottom)
        {
	   		// Borders are always black.
	   		string col = null;
      		if (col == null)
        		col = "000000";
        
	        // Each side is separate, e.g. left 1.0 gives "1.0px solid #000000" and a null side
	        // gives a null value.
	        AddStyleAttribute ("border-left", HTMLExporter.StringFromBorderParams (left, col));
	        AddStyleAttribute ("border-top", HTMLExporter.StringFromBorderParams (top, col));
	        AddStyleAttribute ("border-right", HTMLExporter.StringFromBorderParams (right, col));
	        AddStyleAttribute ("border-bottom", HTMLExporter.StringFromBorderParams (bottom, col));
        }


        public void SetMargins (double? top, double? bottom)
        {
	        // Values go out as px with no unit conversion, e.g. 6 gives "6.0px".
	        AddStyleAttribute ("margin-top", HTMLExporter.StringFromSize (top));
	        AddStyleAttribute ("margin-bottom", HTMLExporter.StringFromSize (bottom));
        }
        
        
        public void SetIndentation (double? start, double? end, double? firstLine)
        {
	        // start maps to margin-left, end to margin-right and firstLine to text-indent.
	        AddStyleAttribute ("margin-left", HTMLExporter.StringFromSize (start));
	        AddStyleAttribute ("margin-right", HTMLExporter.StringFromSize (end));
        	AddStyleAttribute ("text-indent", HTMLExporter.StringFromSize (firstLine));
        }
        
        
		public void SetTabStops (params double[] positions)
        {}
        
        
		public void SetContentsLevel (ContentsLevel? level)
		{}
		
		
        public void SetKeepWithNextParagraph (bool? doKeep)
        {
        }
        
        
        public void SetDontSplitLines (bool? flag)
        {
        }
        
// --- private ---
		HTMLDocPart _part;
		/// <summary>
		/// Null for header paragraphs and style holders; Dispose writes to it.
		/// </summary>
		Stream _stream;
		
		/// <summary>
		/// Holds the raw id; it becomes a class list only at Write time.
		/// </summary>
		string _styleId;
    }
    

    internal class RunImp : BaseElementImp, IRunFormat
    {
		internal RunImp (string text, string classStr)
		{
			// Null text leaves the body null.
			this.Body = (string)text?.Clone();
			// A null or empty class list adds no class attribute.
			if (!string.IsNullOrEmpty (classStr))
				this.AddAttribute ("class", classStr);
		}

// --- BaseElementImp ---
        public override string Tag { get { return "span"; } }
        
// --- IRunFormat --- 
		public IRunFormat Format { get { return this; } }
			
		public void SetFontName (string name)										{ AddStyleAttribute ("font-family", name); }
		/// <summary>
		/// Sizes are converted from points, e.g. 12 gives "16.0px"; null stays null.
		/// </summary>
		public void SetFontSize (double? points)									{ AddStyleAttribute ("font-size", _fontSize = HTMLExporter.StringFromSize (points * HTMLExporter.FontSizeScale)); }
		/// <summary>
		/// The colour is hex without '#', e.g. "FF0000" gives "#FF0000"; null passes null.
		/// </summary>
		public void SetFontColor (string hexColor)									{ AddStyleAttribute ("color", hexColor == null ? null : "#" + hexColor); }
		/// <summary>
		/// These setters use three states: true sets the feature, false writes the explicit reset
		/// value so it overrides a style, and null passes null.
		/// </summary>
		public void SetBold (bool? flag)											{ AddStyleAttribute ("font-weight", flag == true ? "bold" : (flag == null ? null : "normal")); }
		public void SetItalic (bool? flag)											{ AddStyleAttribute ("font-style", flag == true ? "italic" : (flag == null ? null : "normal")); }
		public void SetUnderline (bool? flag)										{ AddStyleAttribute ("text-decoration", flag == true ? "underline" : (flag == null ? null : "none")); }
		public void SetSmallCaps (bool? flag)										{ AddStyleAttribute ("font-variant", flag == true ? "small-caps" : (flag == null ? null : "normal")); }
		public void SetFontPosition (FontPosition? pos)
		{
			// Any position other than super or sub, such as baseline, writes "normal" and keeps
			// the stored font size.
			string vAlignValue = "normal";
			bool hasScripts = false;
			if (pos != null)
			{
				switch (pos.Value)
				{
				case FontPosition.Superscript:
					vAlignValue = "super";
					hasScripts = true;
					break;
				case FontPosition.Subscript:
					vAlignValue = "sub";
					hasScripts = true;
					break;
				}
			}

			// A null position passes null for vertical-align.
			AddStyleAttribute ("vertical-align", pos == null ? null : vAlignValue);
			// Super- and subscript shrink the text to 70% using the same font-size key that
			// SetFontSize writes. Any other position restores the size set by SetFontSize.
			AddStyleAttribute ("font-size", hasScripts ? "70%" : _fontSize);
		}

		/// <summary>
		/// Holds the last converted size from SetFontSize so SetFontPosition can restore it. It is
		/// null until SetFontSize runs.
		/// </summary>
		string _fontSize;
    }
    
    
    internal class ImageImp : BaseElementImp
    {

		/// <summary>
		/// imgPath must not be null; ParagraphImp only builds an image after TryAddImage returns a
		/// path.
		/// </summary>
		public ImageImp (string imgPath, double? w, double? h)
		{
			// Backslashes become slashes and spaces become %20 so a file path works as a URL; the
			// result is then encoded for the attribute.
			AddAttribute ("src", System.Web.HttpUtility.HtmlEncode (imgPath.Replace ("\\", "/").Replace (" ", "%20")));
			AddAttribute ("alt", "image");

			// A null width or height gives a null value, so only the given dimensions are
			// constrained.
			AddStyleAttribute ("width", HTMLExporter.StringFromSize (w));
			AddStyleAttribute ("height", HTMLExporter.StringFromSize (h));

			// Keeps the aspect ratio inside the given box without enlarging the image.
			AddStyleAttribute ("object-fit", "scale-down");			
		}

// --- BaseElementImp ---
        public override string Tag { get { return "img"; } }
          
		protected internal override bool AllowStrayEndTag { get { return false; } }
   }
}
