using System;
using System.Drawing;
using System.Xml;

using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Fonts;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Models.ReportOptions
{
    /// <summary>
    /// Class for common report options for Legacy Genealogical style reports (Ahnentafel and Register).
    /// </summary>
    public abstract class LegacyGenealogyReportOptions : BaseReportOptions, IDisposable
    {
        /// <summary>
        /// Number of ancestor generations to include; defaults to 4 and is saved as numGenerations.
        /// No range check is made here.
        /// </summary>
        private int generations;
        private bool showPreparerInfo;
        private TextOptions textOptions;
        private Font boldFont;
        private Font italicFont;
        private Font referenceFont;
        private Color textColor;
        private bool disposed;

        /// <summary>
        /// Create a new object with default values.
        /// </summary>
        public LegacyGenealogyReportOptions()
        {
            // This instance is replaced straight away by InitReportTextOptions, which reads the
            // body section from FontOptions. It only matters if that lookup finds nothing.
            this.textOptions = new TextOptions();

            this.itemsToIncludeOptions.CitationsInclude = true;
            this.generations = 4;
            this.showPreparerInfo = false;
            // This must run after the base constructor has built FontOptions, because it reads the
            // report body section from there.
            this.InitReportTextOptions();
        }

        /// <summary>
        /// Creates a new object by copying from the given source.
        /// </summary>
        /// <param name="source">Source to copy from.</param>
        public LegacyGenealogyReportOptions(LegacyGenealogyReportOptions source)
        {
            // This routes through the virtual Set, so the derived fields, the fonts and the colour
            // come from the source. Only Set runs here; the field initialisers and the default
            // constructor body do not.
            this.Set(source);
        }

        #region Accessors

        /// <summary>
        /// Gets or sets the number of generations that the report should include.
        /// </summary>
        public int Generations
        {
            get
            {
                return this.generations;
            }

            set
            {
                lock (this.lockObject)
                {
                    this.generations = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether preparer information should be displayed on the report.
        /// </summary>
        public bool ShowPreparerInfo
        {
            get
            {
                return this.showPreparerInfo;
            }

            set
            {
                lock (this.lockObject)
                {
                    this.showPreparerInfo = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the report font options.
        /// </summary>
        /// <remarks>Setting the object causes a complete replacement of all fonts.</remarks>
        public override FontOptions FontOptions
        {
            set
            {
                lock (this.lockObject)
                {
                    // The whole font set is replaced, so the derived body fonts are rebuilt below.
                    // Without that they would keep describing the old fonts.
                    base.FontOptions = value;
                    this.InitReportTextOptions();
                }
            }
        }

        /// <summary>
        /// Derives the bold, italic and reference fonts and the colour from the report body text
        /// options. If the body section is missing, TryGetValue leaves textOptions null and the
        /// next line throws.
        /// </summary>
        private void InitReportTextOptions()
        {
            this.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out this.textOptions);

            // New Font objects are created on every call and the earlier ones are not disposed
            // here. Only the last set is released by Dispose.
            this.boldFont = FontFactory.CreateFont(this.textOptions.TextFont.FontFamily, this.textOptions.TextFont.Size, FontStyle.Bold);
            this.italicFont = FontFactory.CreateFont(this.textOptions.TextFont.FontFamily, this.textOptions.TextFont.Size, FontStyle.Italic);
            // Reference text is two thirds of the body size. For example, a 12 pt body gives an 8
            // pt reference font.
            this.referenceFont = FontFactory.CreateFont(this.textOptions.TextFont.FontFamily, this.textOptions.TextFont.Size * 2 / 3, FontStyle.Regular);
            // TextColor is treated as a known colour name. An unknown name yields a colour that is
            // not a known colour.
            this.textColor = Color.FromName(this.textOptions.TextColor);
        }

        /// <summary>
        /// Gets the report body text font options.
        /// </summary>
        public TextOptions ReportBodyTextOptions
        {
            get
            {
                return this.textOptions;
            }
        }

        /// <summary>
        /// Gets the report body text font color.
        /// </summary>
        public Color ReportBodyTextColor
        {
            get
            {
                return this.textColor;
            }
        }

        /// <summary>
        /// Gets the report body bold font.
        /// </summary>
        public Font ReportBodyBoldFont
        {
            get
            {
                return this.boldFont;
            }
        }

        /// <summary>
        /// Gets the report body italic font.
        /// </summary>
        public Font ReportBodyItalicFont
        {
            get
            {
                return this.italicFont;
            }
        }

        /// <summary>
        /// Gets the report body reference font.
        /// </summary>
        public Font ReportBodyReferenceFont
        {
            get
            {
                return this.referenceFont;
            }
        }
        #endregion

        /// <summary>
        /// Sets the report options object from the given source.
        /// </summary>
        /// <param name="source">Options to copy.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> is <c>null</c>.</exception>
        public override void Set(BaseReportOptions source)
        {
            lock (this.lockObject)
            {
                base.Set(source);

                // A source that is not LegacyGenealogyReportOptions makes o null, and the next
                // line throws NullReferenceException.
                LegacyGenealogyReportOptions o = source as LegacyGenealogyReportOptions;
                this.generations = o.Generations;
                this.showPreparerInfo = o.ShowPreparerInfo;

                // Fonts are rebuilt after base.Set, because the base copy may have replaced the
                // font options.
                this.InitReportTextOptions();
            }
        }

        /// <summary>
        /// Sets the report options object from the given source object.
        /// </summary>
        /// <param name="xml">String with xml containing options to copy.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="xml"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException">Thrown if <paramref name="xml"/> isn't valid xml.</exception>
        /// <exception cref="InvalidCastException">Thrown if <paramref name="xml"/> doesn't contain valid report options.</exception>
        public override void Set(string xml)
        {
            lock (this.lockObject)
            {
                base.Set(xml);

                XmlDocUtil util = new XmlDocUtil(xml);
                // numGenerations must be present and must be an integer. A missing node or bad
                // text throws rather than keeping the default.
                XmlNode node = util.GetXMLNode("//numGenerations");
                this.generations = int.Parse(node.InnerText);

                this.InitReportTextOptions();
            }
        }

        /// <summary>
        /// Gets the report options in XML.
        /// </summary>
        /// <returns>XML containing report options.</returns>
        public override string GetXml()
        {
            string xml;

            lock (this.lockObject)
            {
                xml = base.GetXml();
                // The element goes just before the closing ReportOptions tag, so it stays inside
                // the root element. The base XML must contain that tag, or IndexOf returns -1 and
                // Insert throws.
                xml = xml.Insert(xml.IndexOf(BaseReportOptions.reportOptionsEndTag), "<numGenerations>" + this.generations + "</numGenerations>");
            }

            return xml;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the three derived fonts are owned and released here. A second call does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this.boldFont != null)
                    {
                        this.boldFont.Dispose();
                    }

                    if (this.italicFont != null)
                    {
                        this.italicFont.Dispose();
                    }

                    if (this.referenceFont != null)
                    {
                        this.referenceFont.Dispose();
                    }
                }

                // Indicate that the instance has been disposed
                this.disposed = true;
            }
        }

        #endregion IDisposable Members
    }
}
