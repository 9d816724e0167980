// Stand-in for the Itenso RTF parser (Itenso.Rtf.Support.RtfParserTool): reads RTF text into a
// tree of groups, control words (with their numbers) and text; \'hh escapes are read as text in
// code page 1252 and control symbols such as \~ and \- as control words.
using System;
using System.Text;

namespace Itenso.Rtf.Support
{
    public static class RtfParserTool
    {
        private static readonly Encoding Ansi = Encoding.GetEncoding(1252);

        public static IRtfGroup Parse(string rtfText)
        {
            if (rtfText == null)
                throw new ArgumentNullException(nameof(rtfText));
            var stack = new System.Collections.Generic.Stack<RtfGroup>();
            RtfGroup root = null, current = null;
            StringBuilder text = new StringBuilder();
            Action flush = () =>
            {
                if (text.Length > 0 && current != null) current.Contents.Add(new RtfText(text.ToString()));
                text.Clear();
            };
            int i = 0;
            while (i < rtfText.Length)
            {
                char c = rtfText[i];
                if (c == '{')
                {
                    flush();
                    var g = new RtfGroup();
                    if (current != null) { current.Contents.Add(g); stack.Push(current); }
                    else root = g;
                    current = g;
                    i++;
                }
                else if (c == '}')
                {
                    flush();
                    current = stack.Count > 0 ? stack.Pop() : current;
                    i++;
                }
                else if (c == '\\' && i + 1 < rtfText.Length)
                {
                    char n = rtfText[i + 1];
                    if (char.IsLetter(n))
                    {
                        flush();
                        int s = i + 1;
                        i = s;
                        while (i < rtfText.Length && char.IsLetter(rtfText[i])) i++;
                        string name = rtfText.Substring(s, i - s);
                        int? value = null;
                        int ns = i;
                        if (i < rtfText.Length && (rtfText[i] == '-' || char.IsDigit(rtfText[i])))
                        {
                            i++;
                            while (i < rtfText.Length && char.IsDigit(rtfText[i])) i++;
                            value = int.Parse(rtfText.Substring(ns, i - ns));
                        }
                        if (i < rtfText.Length && rtfText[i] == ' ') i++;
                        current?.Contents.Add(new RtfTag(name, value));
                    }
                    else if (n == '\'' && i + 3 < rtfText.Length)
                    {
                        text.Append(Ansi.GetString(new[] { Convert.ToByte(rtfText.Substring(i + 2, 2), 16) }));
                        i += 4;
                    }
                    else if (n == '\\' || n == '{' || n == '}')
                    {
                        text.Append(n);
                        i += 2;
                    }
                    else if (n == '\r' || n == '\n')
                    {
                        flush();
                        current?.Contents.Add(new RtfTag("par", null));
                        i += 2;
                    }
                    else
                    {
                        flush();
                        current?.Contents.Add(new RtfTag(n.ToString(), null));
                        i += 2;
                    }
                }
                else
                {
                    if (c != '\r' && c != '\n') text.Append(c);
                    i++;
                }
            }
            flush();
            if (root == null)
                throw new FormatException("not an RTF document");
            return root;
        }
    }
}
