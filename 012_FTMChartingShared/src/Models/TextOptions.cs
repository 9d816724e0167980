/*
 * Holds the font, alignment, colour and outline settings for one category of chart or report text.
 * Each category is identified by an integer key that is either a TextType value or 1000 plus a
 * fact type ID. Property reads and writes go through lockObj. GetXML writes the fields as a small
 * TextOptions XML fragment, and Set reads that fragment back, applying only the elements it finds.
 * ToString turns the key into a display label, and static helpers map between TextAlignment and
 * System.Drawing.StringAlignment.
 */
using TaldaTor.Shared.Interfaces;
using System;
using System.Globalization;
using System.Xml;
using System.Linq;
using System.Text;
using FTM.Shared.Fonts;
using FTM.Shared.XmlUtil;
using System.Drawing;

namespace FTM.Charting.Shared.Models
{
    [Serializable]
    public class TextOptions : ICloneable
    {
        public TextOptions()
        {

        }

        /// <summary>
        /// Copies every setting, but the Font is cloned rather than shared. The new instance gets
        /// its own lockObj from the field initializer.
        /// </summary>
        public TextOptions(TextOptions src)
            : this()
        {
            key = src.key;
            textFont = (Font)src.textFont?.Clone();
            textAlignment = src.textAlignment;
            textColor = src.textColor;
            textColorARGB = src.textColorARGB;
            outline = src.outline;
        }

        #region Properties

        /// <summary>
        /// Keys below 1000 are cast to TextType. Keys of 1000 and above are read as a fact type
        /// offset, so 1005 is treated as FactTypeID 5.
        /// </summary>
        public int Key
        {
            get
            {
                int value = 0;
                lock (lockObj)
                {
                    value = key;
                }
                return value;
            }
            set
            {
                lock (lockObj)
                {
                    key = value;
                }
            }
        }

        /// <summary>
        /// Returns the stored Font object itself, not a copy, so the caller and this instance share
        /// it.
        /// </summary>
        public Font TextFont
        {
            get
            {
                Font value = null;
                lock (lockObj)
                {
                    value = textFont;
                }
                return value;
            }
            set
            {
                lock (lockObj)
                {
                    textFont = value;
                }
            }
        }

        public TextAlignment TextAlignment
        {
            get
            {
                TextAlignment value = TextAlignment.Left;
                lock (lockObj)
                {
                    value = textAlignment;
                }
                return value;
            }
            set
            {
                lock (lockObj)
                {
                    textAlignment = value;
                }
            }
        }

        /// <summary>
        /// Derived from textAlignment through ConvertTextAlignment: Left gives Near, Center gives
        /// Center and Right gives Far.
        /// </summary>
        public StringAlignment StringAlgignment
        {
            get
            {
                return ConvertTextAlignment(textAlignment);
            }
        }

        /// <summary>
        /// Holds a colour name, which defaults to "Black" from Color.Black.Name.
        /// </summary>
        public string TextColor
        {
            get
            {
                string value = "";
                lock (lockObj)
                {
                    value = textColor;
                }
                return value;
            }
            set
            {
                lock (lockObj)
                {
                    textColor = value;
                }
            }
        }

        /// <summary>
        /// An integer colour value that carries alpha. It is stored and persisted separately from
        /// TextColor, and setting one does not update the other.
        /// </summary>
        public int TextColorARGB
        {
            get
            {
                int value = 0;
                lock (lockObj)
                {
                    value = textColorARGB;
                }
                return value;
            }
            set
            {
                lock (lockObj)
                {
                    textColorARGB = value;
                }
            }
        }

        public bool Outline
        {
            get
            {
                bool value = false;
                lock (lockObj)
                {
                    value = outline;
                }
                return value;
            }
            set
            {
                lock (lockObj)
                {
                    outline = value;
                }
            }
        }

        #endregion
        #region Overrides
        /// <summary>
        /// Returns "?" unless the key maps to a label. A key of 1000 or more needs a current data
        /// service and a fact type that the service knows. A smaller key needs one of the TextType
        /// values listed below.
        /// </summary>
        public override string ToString()
        {
            string s = "?";
            if (key >= 1000)
            {
                if (DataServiceManager.DataService != null)
                {
                    // Removes the 1000 offset, so key 1002 looks up FactTypeID 2 and uses that
                    // fact type's own ToString.
                    FactTypeID id = (FactTypeID)(key - 1000);
                    IFactType factType = DataServiceManager.DataService.FactTypes.Get(id);
                    if (factType != null)
                        s = factType.ToString();
                }
            }
            else
            {
                // Each listed TextType takes its matching GlobalStrings entry, and any value that
                // is not listed keeps "?".
                switch ((TextType)key)
                {
                    case TextType.Names:
                        s = FTM.Shared.GlobalStrings.TextTypeNames;
                        break;
                    case TextType.Facts:
                        s = FTM.Shared.GlobalStrings.TextTypeFacts;
                        break;
                    case TextType.Chart_Title:
                        s = FTM.Shared.GlobalStrings.TextTypeChartTitle;
                        break;
                    case TextType.Chart_Footer:
                        s = FTM.Shared.GlobalStrings.TextTypeChartFooter;
                        break;
                    case TextType.Footnote:
                        s = FTM.Shared.GlobalStrings.TextTypeFootnote;
                        break;
                    case TextType.Notes_and_Sources:
                        s = FTM.Shared.GlobalStrings.TextTypeNotesAndSources;
                        break;
                    case TextType.Generation_Labels:
                        s = FTM.Shared.GlobalStrings.TextTypeGenerationLabels;
                        break;
                    case TextType.Chart_Text:
                        s = FTM.Shared.GlobalStrings.TextTypeChartText;
                        break;
                    case TextType.Picture_Captions:
                        s = FTM.Shared.GlobalStrings.TextTypePictureCaptions;
                        break;
                    case TextType.Other_Captions:
                        s = FTM.Shared.GlobalStrings.TextTypeOtherCaptions;
                        break;
                    case TextType.Report_Title:
                        s = FTM.Shared.GlobalStrings.TextTypeReportTitle;
                        break;
                    case TextType.Report_Headers:
                        s = FTM.Shared.GlobalStrings.TextTypeReportHeaders;
                        break;
                    case TextType.Report_BodyLabel:
                        s = FTM.Shared.GlobalStrings.TextTypeReportBodyLabel;
                        break;
                    case TextType.Report_Body:
                        s = FTM.Shared.GlobalStrings.TextTypeReportBody;
                        break;
                    case TextType.Report_Timeline_Individual:
                        s = FTM.Shared.GlobalStrings.TextTypeReportTimelineIndividual;
                        break;
                    case TextType.Report_Timeline_Family:
                        s = FTM.Shared.GlobalStrings.TextTypeReportTimelineFamily;
                        break;
                    case TextType.Report_Timeline_Historical:
                        s = FTM.Shared.GlobalStrings.TextTypeReportTimelineHistorical;
                        break;
                    case TextType.Report_Sources:
                        s = FTM.Shared.GlobalStrings.TextTypeReportSources;
                        break;
                    case TextType.Report_Footer:
                        s = FTM.Shared.GlobalStrings.TextTypeReportFooter;
                        break;
                    case TextType.Preparer_Info:
                        s = FTM.Shared.GlobalStrings.TextTypePreparerInfo;
                        break;
                    case TextType.Life_Span:
                        s = FTM.Shared.GlobalStrings.LifeSpan;
                        break;
                    case TextType.LDS_Ordinance_Status:
                        s = FTM.Shared.GlobalStrings.LDSOrdinanceStatus;
                        break;
                }
            }
            return s;

        }

        /// <summary>
        /// Makes a shallow copy under lockObj. Unlike the copy constructor, this clone shares both
        /// the Font object and the lockObj instance with the source.
        /// </summary>
        public object Clone()
        {
            object clone = null;
            lock (lockObj)
            {
                clone = MemberwiseClone();
            }
            return clone;
        }
        #endregion
        #region Static methods

        /// <summary>
        /// Only FactTypeID.Name maps to TextType.Names. Every other fact type, including unknown
        /// ones, maps to TextType.Facts.
        /// </summary>
        public static TextType Convert(FactTypeID factTypeId)
        {
            TextType textType = TextType.Facts;
            switch (factTypeId)
            {
                case FactTypeID.Name:
                    textType = TextType.Names;
                    break;
                default:
                    textType = TextType.Facts;
                    break;
            }
            return textType;
        }

        #endregion
        #region Methods

        /// <summary>
        /// Sets the item properties from the corresponding xml
        /// </summary>
        public void Set(XmlDocUtil xmlDocUtil)
        {
            // Holds the lock for the whole load, so property readers see either the old settings
            // or the new ones. The Key setter below takes the same lock again, which a Monitor
            // allows on the thread that already owns it.
            lock (lockObj)
            {
                // If there is no TextOptions node, every setting stays unchanged. Likewise, each
                // element below is applied only when it is present.
                System.Xml.XmlNode xmlElement = xmlDocUtil.GetXMLNode("//TextOptions");
                if (xmlElement != null)
                {
                    System.Xml.XPath.XPathNavigator xpNavigator = xmlElement.CreateNavigator();
                    if (xpNavigator != null)
                    {
                        //Text Type
                        System.Xml.XPath.XPathNavigator result = xpNavigator.SelectSingleNode("//textType");
                        if (result != null)
                        {
                            try
                            {
                                // GetXML writes the key as an invariant-culture integer, and this
                                // parse reads it back. Any other text falls into the catch, which
                                // parses it as a TextType name.
                                this.Key = (int)System.Convert.ToInt32((XmlDocUtil.DecodeXML(result.Value)), CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                // Text that is neither an integer nor a TextType name makes
                                // Enum.Parse throw, and the exception propagates out of Set.
                                TextType t = (TextType)Enum.Parse(typeof(TextType), XmlDocUtil.DecodeXML(result.Value));
                                this.Key = (int)t;

                            }
                        }

                        //Text Font
                        result = xpNavigator.SelectSingleNode("//textFont");
                        if (result != null)
                        {
                            // The font defaults are Arial, size 12 and Regular, used for whichever
                            // of fontfamily, fontsize or fontstyle is absent. A family name that
                            // the font factory cannot create also falls back to Arial.
                            FontFamily family = FontFactory.CreateFontFamily("Arial");
                            System.Xml.XPath.XPathNavigator fontFamily = result.SelectSingleNode("//fontfamily");
                            if (fontFamily != null)
                            {
                                try
                                {
                                    family = FontFactory.CreateFontFamily(XmlDocUtil.DecodeXML(fontFamily.Value));
                                }
                                catch
                                {
                                    family = FontFactory.CreateFontFamily("Arial");
                                }
                            }

                            float size = 12;
                            fontFamily = result.SelectSingleNode("//fontsize");
                            // The size is parsed as an invariant-culture decimal and narrowed to
                            // float, so "10.5" gives 10.5f.
                            if (fontFamily != null)
                                size = (float)System.Convert.ToDecimal(XmlDocUtil.DecodeXML(fontFamily.Value), CultureInfo.InvariantCulture);

                            FontStyle fontStyle = FontStyle.Regular;
                            fontFamily = result.SelectSingleNode("//fontstyle");
                            // FontStyle is a flags enum, so text such as "Bold, Italic" (the form
                            // Font.Style.ToString produces) parses back into the combined flags.
                            if (fontFamily != null)
                                fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), XmlDocUtil.DecodeXML(fontFamily.Value));

                            // The new font replaces textFont only when a textFont element exists.
                            // Without that element, the current font is kept.
                            this.textFont = FontFactory.CreateFont(family, size, fontStyle);
                        }

                        //Text Alignment
                        result = xpNavigator.SelectSingleNode("//textAllignment");
                        // The element name uses the spelling textAllignment, which must match the
                        // name GetXML writes.
                        if (result != null)
                            textAlignment = (TextAlignment)Enum.Parse(typeof(TextAlignment), XmlDocUtil.DecodeXML(result.Value));

                        //Text Color
                        result = xpNavigator.SelectSingleNode("//textColor");
                        // The colour name is taken as given, with no check that it names a known
                        // colour.
                        if (result != null)
                            textColor = (string)XmlDocUtil.DecodeXML(result.Value);

                        result = xpNavigator.SelectSingleNode("//textColorARGB");
                        if (result != null)
                            textColorARGB = System.Convert.ToInt32(XmlDocUtil.DecodeXML(result.Value));

                        //Outline
                        result = xpNavigator.SelectSingleNode("//outline");
                        // Convert.ToBoolean accepts "True" or "False" in any letter case, which
                        // matches the bool text GetXML writes.
                        if (result != null)
                            this.outline = System.Convert.ToBoolean(XmlDocUtil.DecodeXML(result.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Returns item properties as xml for saving off into persisted storage
        /// </summary>
        public string GetXML()
        {
            // Builds the fragment by string concatenation and passes each value through EncodeXML.
            // The element names written here are the ones Set looks for.
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<TextOptions>");

            lock (lockObj)
            {
                // The key is always written as a number, never as a TextType name, so Set reads it
                // back through its integer path.
                sb.AppendFormat("<textType>{0}</textType>", XmlDocUtil.EncodeXML(key.ToString(CultureInfo.InvariantCulture)));

                //Text Font
                if (textFont != null)
                {
                    // The font element is written only when a font is set, so a later Set from
                    // this XML keeps whatever font the target already has.
                    sb.Append("<textFont>");
                    sb.AppendFormat("<fontfamily>{0}</fontfamily>", XmlDocUtil.EncodeXML(textFont.FontFamily.Name));
                    sb.AppendFormat("<fontsize>{0}</fontsize>", XmlDocUtil.EncodeXML(textFont.Size.ToString(CultureInfo.InvariantCulture)));
                    sb.AppendFormat("<fontstyle>{0}</fontstyle>", XmlDocUtil.EncodeXML(textFont.Style.ToString()));
                    sb.Append("</textFont>");
                }

                //Text Alignment
                sb.AppendFormat("<textAllignment>{0}</textAllignment>", XmlDocUtil.EncodeXML(textAlignment.ToString()));

                //Text Color
                sb.AppendFormat("<textColor>{0}</textColor>", XmlDocUtil.EncodeXML(textColor.ToString()));

                // Both colour forms are saved, because Set restores each one independently.
                sb.AppendFormat("<textColorARGB>{0}</textColorARGB>",
                    XmlDocUtil.EncodeXML(textColorARGB.ToString(CultureInfo.InvariantCulture)));

                //Outline
                sb.AppendFormat("<outline>{0}</outline>", XmlDocUtil.EncodeXML(outline.ToString(CultureInfo.InvariantCulture)));
            }
            sb.Append("</TextOptions>");
            return sb.ToString();

        }

        /// <summary>
        /// Converts TextAlignment into System StringAlignment
        /// </summary>
        public static StringAlignment ConvertTextAlignment(TextAlignment alignment)
        {
            // Any TextAlignment other than Left, Center or Right falls back to Near.
            StringAlignment align = StringAlignment.Near;
            switch (alignment)
            {
                case TextAlignment.Center:
                    align = StringAlignment.Center;
                    break;
                case TextAlignment.Left:
                    align = StringAlignment.Near;
                    break;
                case TextAlignment.Right:
                    align = StringAlignment.Far;
                    break;
            }
            return align;

        }

        /// <summary>
        /// Converts a System StringAlignment into TextAlignment
        /// </summary>
        public static TextAlignment ConvertStringAlignment(StringAlignment alignment)
        {
            // Any StringAlignment value that is not listed keeps the Left default.
            TextAlignment align = TextAlignment.Left;
            switch (alignment)
            {
                case StringAlignment.Center:
                    align = TextAlignment.Center;
                    break;
                case StringAlignment.Near:
                    align = TextAlignment.Left;
                    break;
                case StringAlignment.Far:
                    align = TextAlignment.Right;
                    break;
            }
            return align;

        }

        #endregion
        #region Data

        protected int key;
        protected Font textFont;
        protected string textColor = Color.Black.Name.ToString();
        protected TextAlignment textAlignment;
        protected int textColorARGB;
        protected bool outline;
        /// <summary>
        /// Guards every property read and write, as well as the bodies of Clone, Set and GetXML.
        /// </summary>
        protected object lockObj = new object();
        #endregion
    }
}
