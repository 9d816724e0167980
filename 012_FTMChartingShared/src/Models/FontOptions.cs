using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Xml;
using FTM.Shared.Fonts;
using FTM.Shared.XmlUtil;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The fonts of a chart or report: one TextOptions per kind of text, keyed as TextOptions keys
    /// are (a TextType below 1000, a fact type plus 1000 above). A new instance holds every
    /// TextType; reports and books remove the kinds they don't print. Persisted as a FontOptions
    /// node holding the TextOptions nodes by GetXML and read back by Set(XmlDocUtil).
    /// </summary>
    [Serializable]
    public class FontOptions : ICloneable, IDisposable
    {
        /// <summary>
        /// The parts of a printed page a font is chosen for.
        /// </summary>
        public enum ElementType
        {
            Title,
            SubTitle,
            Text,
            TextLabel,
            Sources,
            Footer,
            Preparer
        }

        private readonly object lockObj = new object();
        private Dictionary<int, TextOptions> textOptionsDictionary = new Dictionary<int, TextOptions>();

        public FontOptions()
        {
            foreach (TextType textType in Enum.GetValues(typeof(TextType)))
            {
                float size = textType == TextType.Chart_Title || textType == TextType.Report_Title ? 16.0f : 10.0f;
                FontStyle style = textType == TextType.Report_Headers || textType == TextType.Report_BodyLabel ? FontStyle.Bold : FontStyle.Regular;
                TextOptions textOptions = new TextOptions();
                textOptions.Key = (int)textType;
                textOptions.TextFont = FontFactory.CreateFont("Arial", size, style);
                textOptions.TextAlignment = textType == TextType.Chart_Title || textType == TextType.Report_Title ? TextAlignment.Center : TextAlignment.Left;
                textOptions.TextColor = "Black";
                textOptionsDictionary[(int)textType] = textOptions;
            }
        }

        public Dictionary<int, TextOptions> TextOptionsDictionary
        {
            get { lock (lockObj) { return textOptionsDictionary; } }
        }

        #region Kinds of text by use

        private static readonly TextType[] chartOnlyTypes =
        {
            TextType.Names, TextType.Facts, TextType.Chart_Title, TextType.Chart_Footer, TextType.Footnote,
            TextType.Notes_and_Sources, TextType.Generation_Labels, TextType.Chart_Text, TextType.Picture_Captions,
            TextType.Other_Captions, TextType.Life_Span, TextType.LDS_Ordinance_Status
        };

        private void Remove(params TextType[] textTypes)
        {
            lock (lockObj)
            {
                foreach (TextType textType in textTypes)
                {
                    textOptionsDictionary.Remove((int)textType);
                }
            }
        }

        /// <summary>
        /// Reports print only the Report_* kinds and the preparer's information.
        /// </summary>
        public void RemoveTextOptionsNotUsedByReports()
        {
            Remove(chartOnlyTypes);
        }

        /// <summary>
        /// Book pages (title page, contents) print a title and plain text only.
        /// </summary>
        public void RemoveTextOptionsNotUsedByBooks()
        {
            Remove(chartOnlyTypes);
            Remove(TextType.Report_Headers, TextType.Report_BodyLabel, TextType.Report_Timeline_Individual,
                TextType.Report_Timeline_Family, TextType.Report_Timeline_Historical, TextType.Report_Sources,
                TextType.Report_Footer, TextType.Preparer_Info);
        }

        public void RemoveTimelineOptionsForReports()
        {
            Remove(TextType.Report_Timeline_Individual, TextType.Report_Timeline_Family, TextType.Report_Timeline_Historical);
        }

        public void RemoveSourceOptionsForReports()
        {
            Remove(TextType.Report_Sources);
        }

        public void RemoveBodyLabelOptionsForReports()
        {
            Remove(TextType.Report_BodyLabel);
        }

        public void RemoveBodyOptionsForReports()
        {
            Remove(TextType.Report_Body);
        }

        #endregion

        #region Copying and persistence

        /// <summary>
        /// Gives each included fact a font entry of its own (keyed by its fact type), as the facts'
        /// text has it, unless it has one already.
        /// </summary>
        public void AddFactFontOptions(List<IncludedItemOptions> includedItems)
        {
            lock (lockObj)
            {
                TextOptions facts;
                if (!textOptionsDictionary.TryGetValue((int)TextType.Facts, out facts))
                {
                    return;
                }
                foreach (IncludedItemOptions item in includedItems)
                {
                    int key = item.FactTypeID;
                    if (!item.IsCustom && !textOptionsDictionary.ContainsKey(key))
                    {
                        TextOptions options = (TextOptions)facts.Clone();
                        options.Key = key;
                        textOptionsDictionary[key] = options;
                    }
                }
            }
        }

        public object Clone()
        {
            FontOptions result = new FontOptions();
            result.Set(this);
            return result;
        }

        /// <summary>
        /// Replaces the kinds of text with clones of src's.
        /// </summary>
        public void Set(FontOptions src)
        {
            if (src == null || src == this)
                return;
            lock (lockObj)
            {
                lock (src.lockObj)
                {
                    textOptionsDictionary.Clear();
                    foreach (KeyValuePair<int, TextOptions> pair in src.textOptionsDictionary)
                    {
                        textOptionsDictionary.Add(pair.Key, (TextOptions)pair.Value.Clone());
                    }
                }
            }
        }

        public string GetXML()
        {
            StringBuilder sb = new StringBuilder("<FontOptions>");
            lock (lockObj)
            {
                foreach (TextOptions textOptions in textOptionsDictionary.Values)
                {
                    sb.Append(textOptions.GetXML());
                }
            }
            sb.Append("</FontOptions>");
            return sb.ToString();
        }

        /// <summary>
        /// Reads the TextOptions nodes under the document's first FontOptions node; each replaces
        /// the kind of text with its key. A document without FontOptions changes nothing.
        /// </summary>
        public void Set(XmlDocUtil xmlDocUtil)
        {
            XmlNode root = xmlDocUtil.GetXMLNode("//FontOptions");
            if (root == null)
                return;
            lock (lockObj)
            {
                foreach (XmlNode node in root.SelectNodes("TextOptions"))
                {
                    TextOptions textOptions = new TextOptions();
                    textOptions.Set(new XmlDocUtil(node.OuterXml));
                    textOptionsDictionary[textOptions.Key] = textOptions;
                }
            }
        }

        public void Dispose()
        {
            lock (lockObj)
            {
                foreach (TextOptions textOptions in textOptionsDictionary.Values)
                {
                    textOptions.TextFont?.Dispose();
                }
            }
        }

        #endregion
    }
}
