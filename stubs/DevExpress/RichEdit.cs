// Stand-in for DevExpress's rich-edit document server (DevExpress.XtraRichEdit): loads RTF and
// gives it back as plain text or as WordprocessingML 2003 XML (w:wordDocument, one wx:sect of
// w:p paragraphs with w:r runs), the two forms the report code reads. The RTF is read by the
// Itenso RTF stand-in; text that is not RTF raises InvalidFormatException.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Itenso.Rtf;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Support;

namespace DevExpress.XtraRichEdit
{
    public class RichEditInvalidFormatExceptionEventArgs : EventArgs
    {
        public RichEditInvalidFormatExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public delegate void RichEditInvalidFormatExceptionEventHandler(object sender, RichEditInvalidFormatExceptionEventArgs e);

    public class RichEditDocumentServer : IDisposable
    {
        private const string W = "http://schemas.microsoft.com/office/word/2003/wordml";
        private const string WX = "http://schemas.microsoft.com/office/word/2003/auxHint";
        private const string V = "urn:schemas-microsoft-com:vml";

        private class Run
        {
            public string Text;
            public bool Tab, Break, Bold, Italic, Underline;
            public string Color, Font, PictureBase64, PictureStyle;
            public int HalfPoints;
        }

        private List<List<Run>> _paragraphs = new List<List<Run>> { new List<Run>() };

        public event RichEditInvalidFormatExceptionEventHandler InvalidFormatException;

        public string RtfText
        {
            set
            {
                _paragraphs = new List<List<Run>> { new List<Run>() };
                try
                {
                    if (value == null || !value.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal))
                        throw new FormatException("The text is not RTF.");
                    RtfInterpreterTool.Interpret(RtfParserTool.Parse(value), new Listener(this));
                }
                catch (Exception ex)
                {
                    _paragraphs = new List<List<Run>> { new List<Run>() };
                    InvalidFormatException?.Invoke(this, new RichEditInvalidFormatExceptionEventArgs(ex));
                }
            }
        }

        /// <summary>
        /// Paragraphs joined by CR LF; tabs as tab characters.
        /// </summary>
        public string Text => string.Join("\r\n", _paragraphs.Select(p => string.Concat(p.Select(r => r.Tab ? "\t" : r.Break ? "\v" : r.Text))));

        public string WordMLText
        {
            get
            {
                var doc = new XmlDocument();
                var root = doc.AppendChild(doc.CreateElement("w", "wordDocument", W));
                ((XmlElement)root).SetAttribute("xmlns:wx", WX);
                ((XmlElement)root).SetAttribute("xmlns:v", V);
                var sect = root.AppendChild(doc.CreateElement("w", "body", W)).AppendChild(doc.CreateElement("wx", "sect", WX));
                foreach (var paragraph in _paragraphs)
                {
                    var p = sect.AppendChild(doc.CreateElement("w", "p", W));
                    foreach (var run in paragraph)
                    {
                        var r = p.AppendChild(doc.CreateElement("w", "r", W));
                        var rPr = doc.CreateElement("w", "rPr", W);
                        Action<string, string, string> prop = (name, attr, value) =>
                        {
                            var e = doc.CreateElement("w", name, W);
                            e.SetAttribute(attr, W, value);
                            rPr.AppendChild(e);
                        };
                        if (run.Font != null) { prop("rFonts", "ascii", run.Font); ((XmlElement)rPr.LastChild).SetAttribute("h-ansi", W, run.Font); }
                        if (run.Bold) prop("b", "val", "on");
                        if (run.Italic) prop("i", "val", "on");
                        if (run.Underline) prop("u", "val", "single");
                        if (run.Color != null) prop("color", "val", run.Color);
                        if (run.HalfPoints > 0) prop("sz", "val", run.HalfPoints.ToString());
                        if (rPr.HasChildNodes) r.AppendChild(rPr);
                        if (run.Tab)
                            r.AppendChild(doc.CreateElement("w", "tab", W));
                        else if (run.Break)
                            r.AppendChild(doc.CreateElement("w", "br", W));
                        else if (run.PictureBase64 != null)
                        {
                            var pict = r.AppendChild(doc.CreateElement("w", "pict", W));
                            pict.AppendChild(doc.CreateElement("w", "binData", W)).InnerText = run.PictureBase64;
                            var shape = doc.CreateElement("v", "shape", V);
                            shape.SetAttribute("style", run.PictureStyle);
                            pict.AppendChild(shape);
                        }
                        else
                            r.AppendChild(doc.CreateElement("w", "t", W)).InnerText = run.Text;
                    }
                }
                return doc.OuterXml;
            }
        }

        public void Dispose() { }

        private class Listener : RtfInterpreterListenerBase
        {
            private readonly RichEditDocumentServer _server;

            public Listener(RichEditDocumentServer server) { _server = server; }

            private List<Run> Current => _server._paragraphs[_server._paragraphs.Count - 1];

            private Run Formatted(IRtfInterpreterContext context)
            {
                var f = context.CurrentTextFormat;
                var c = f?.ForegroundColor;
                return new Run
                {
                    Bold = f?.IsBold ?? false,
                    Italic = f?.IsItalic ?? false,
                    Underline = f?.IsUnderline ?? false,
                    HalfPoints = f?.FontSize ?? 0,
                    Font = string.IsNullOrEmpty(f?.Font?.Name) ? null : f.Font.Name,
                    Color = c == null ? null : $"{c.Red:X2}{c.Green:X2}{c.Blue:X2}"
                };
            }

            protected override void DoInsertText(IRtfInterpreterContext context, string text)
            {
                if (context.CurrentTextFormat?.IsHidden == true)
                    return;
                var run = Formatted(context);
                run.Text = text;
                Current.Add(run);
            }

            protected override void DoInsertSpecialChar(IRtfInterpreterContext context, RtfVisualSpecialCharKind kind)
            {
                if (kind == RtfVisualSpecialCharKind.Tab)
                {
                    var tab = Formatted(context);
                    tab.Tab = true;
                    Current.Add(tab);
                    return;
                }
                string text;
                switch (kind)
                {
                    case RtfVisualSpecialCharKind.EmDash: text = "\u2014"; break;
                    case RtfVisualSpecialCharKind.EnDash: text = "\u2013"; break;
                    case RtfVisualSpecialCharKind.Bullet: text = "\u2022"; break;
                    case RtfVisualSpecialCharKind.LeftSingleQuote: text = "\u2018"; break;
                    case RtfVisualSpecialCharKind.RightSingleQuote: text = "\u2019"; break;
                    case RtfVisualSpecialCharKind.LeftDoubleQuote: text = "\u201C"; break;
                    case RtfVisualSpecialCharKind.RightDoubleQuote: text = "\u201D"; break;
                    case RtfVisualSpecialCharKind.OptionalHyphen: text = string.Empty; break;
                    case RtfVisualSpecialCharKind.NonBreakingHyphen: text = "-"; break;
                    default: text = " "; break;
                }
                DoInsertText(context, text);
            }

            protected override void DoInsertBreak(IRtfInterpreterContext context, RtfVisualBreakKind kind)
            {
                if (kind == RtfVisualBreakKind.Line)
                    Current.Add(new Run { Break = true });
                else
                    _server._paragraphs.Add(new List<Run>());
            }

            protected override void DoInsertImage(IRtfInterpreterContext context, RtfVisualImageFormat format, int width, int height,
                int desiredWidth, int desiredHeight, int scaleWidthPercent, int scaleHeightPercent, string imageDataHex)
            {
                var bytes = new byte[(imageDataHex ?? string.Empty).Length / 2];
                for (int i = 0; i < bytes.Length; i++)
                    bytes[i] = Convert.ToByte(imageDataHex.Substring(2 * i, 2), 16);
                // Desired sizes are twips, scaled in percent; the shape style is in points.
                Current.Add(new Run
                {
                    PictureBase64 = Convert.ToBase64String(bytes),
                    PictureStyle = FormattableString.Invariant($"width:{desiredWidth * scaleWidthPercent / 100.0 / 20.0}pt;height:{desiredHeight * scaleHeightPercent / 100.0 / 20.0}pt")
                });
            }
        }
    }
}
