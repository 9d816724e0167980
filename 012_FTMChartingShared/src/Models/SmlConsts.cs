namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// Short element and attribute codes for the style-and-markup XML. The XPath selectors at the
    /// end are built from these, so renaming a code changes what they select.
    /// </summary>
    public static class SmlConsts
    {
        /// <summary>
        /// SML - Style and Markup Language - form of XML
        /// </summary>
        public const string SML = "SML";

        /// <summary>
        /// F - Font
        /// </summary>
        public const string FONT = "F";

        /// <summary>
        /// FS - Font Style
        /// </summary>
        public const string FONTSTYLE = "FS";

        /// <summary>
        /// FD - description for Font
        /// </summary>
        public const string FONTDESC = "FD";

        /// <summary>
        /// FSD - description for FontStyle
        /// </summary>
        public const string FONTSTYLEDESC = "FSD";

        /// <summary>
        /// P - Pen
        /// </summary>
        public const string PEN = "P";

        /// <summary>
        /// PD - Pen Description
        /// </summary>
        public const string PENDESC = "PD";

        /// <summary>
        /// B - Brush
        /// </summary>
        public const string BRUSH = "B";

        /// <summary>
        /// BD - Brush Description
        /// </summary>
        public const string BRUSHDESC = "BD";

        /// <summary>
        /// TA - Text Alignment
        /// </summary>
        public const string TEXTALIGNMENT = "TA";

        /// <summary>
        /// TF - Text Format
        /// </summary>
        public const string TEXTFORMAT = "TF";
        
        /// <summary>
        /// L - Line
        /// </summary>
        public const string LINE = "L";

        /// <summary>
        /// T - Text
        /// </summary>
        public const string TEXT = "T";

        /// <summary>
        /// TAD - Text Alignment Description
        /// </summary>
        public const string TEXTALIGNMENTDESC = "TAD";

        /// <summary>
        /// TFD - Text Format Description
        /// </summary>
        public const string TEXTFORMATDESC = "TFD";

        /// <summary>
        /// D - Divider
        /// </summary>
        public const string DIVIDER = "D";

        /// <summary>
        /// BL - Blank Line
        /// </summary>
        public const string BLANKLINE = "BL";

        /// <summary>
        /// OP - Operator
        /// </summary>
        public const string OP = "OP";

        /// <summary>
        /// n - name
        /// </summary>
        public const string name = "n";

        /// <summary>
        /// f - family
        /// </summary>
        public const string family = "f";

        /// <summary>
        /// st - style
        /// </summary>
        public const string style = "st";

        /// <summary>
        /// o - outline
        /// </summary>
        public const string outline = "o";

        /// <summary>
        /// s - size
        /// </summary>
        public const string size = "s";

        /// <summary>
        /// c - color
        /// </summary>
        public const string color = "c";
        
        /// <summary>
        /// c2 colorARGB - color with alpha info
        /// </summary>
        public const string colorARGB = "c2";

        /// <summary>
        /// h - height
        /// </summary>
        public const string height = "h";
        
        /// <summary>
        /// w - width
        /// </summary>
        public const string width = "w";

        /// <summary>
        /// a - alignment
        /// </summary>
        public const string alignment = "a";
        
        /// <summary>
        /// fm - format
        /// </summary>
        public const string format = "fm";

        /// <summary>
        /// dc - draw_if_clipped
        /// </summary>
        public const string draw_if_clipped = "dc";

        /// <summary>
        /// pu - push
        /// </summary>
        public const string push = "pu";

        /// <summary>
        /// po - pop
        /// </summary>
        public const string pop = "po";
        

        /// <summary>
        /// DT - type default
        /// </summary>
        public const string Default = "DT";

        /// <summary>
        /// Selector for SML Descriptions
        /// </summary>
        public static readonly string descriptionSelect = string.Format("/{0}/{1} | /{0}/{2} | /{0}/{3} | /{0}/{4} | /{0}/{5} | /{0}/{6} ", SML, FONTDESC, FONTSTYLEDESC, PENDESC, BRUSHDESC,
            TEXTALIGNMENTDESC, TEXTFORMATDESC);

        /// <summary>
        /// SML selector for select all
        /// </summary>
        public static readonly string smlSelectAll = string.Format("/{0}/*", SML);
    }
}
