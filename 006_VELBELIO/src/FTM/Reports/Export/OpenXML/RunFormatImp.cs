/*
 * Applies character formatting from the report model to Open XML, either on a single run
 * (RunProperties) or on a style definition (StyleRunProperties). Each constructor fills only one
 * of the two holders, and every setter writes to whichever one is present, doing nothing if
 * neither is. Passing null to a setter removes the matching element instead of writing a value.
 */
using FTM.BaseWPF.Reports.Document;
using System;
using D = DocumentFormat.OpenXml.Drawing;
using W = DocumentFormat.OpenXml.Wordprocessing;
using M = DocumentFormat.OpenXml.Math;

namespace FTM.Reports.Export.OpenXML
{
    class RunFormatImp : IRunFormat
    {
        /// <summary>
        /// Set only by the first constructor, and null when the wrapper targets a style.
        /// </summary>
        internal W.RunProperties Props { get; }
        internal W.StyleRunProperties StyleProps { get; }

        internal RunFormatImp(W.RunProperties props)
        {
            Props = props;
        }

        internal RunFormatImp(W.StyleRunProperties props)
        {
            StyleProps = props;
        }

        public void SetFontName(string name)
        {
            // Only the Ascii and HighAnsi font slots are filled, so the East Asian and
            // complex-script fonts stay unset.
            var props = name == null ? null : new W.RunFonts() { HighAnsi = name, Ascii = name };
            if (Props != null)
                Props.RunFonts = props;
            else if (StyleProps != null)
                StyleProps.RunFonts = props;
        }

        public void SetFontSize(double? points)
        {
            // Open XML stores font size in half-points, so the value is doubled and rounded: 10.5
            // pt becomes "21" and 11 pt becomes "22".
            var props = points == null ? null : new W.FontSize() { Val = Math.Round(points.Value * 2).ToString() };
            if (Props != null)
                Props.FontSize = props;
            else if (StyleProps != null)
                StyleProps.FontSize = props;
        }

        public void SetFontColor(string hexColor)
        {
            var props = hexColor == null ? null : new W.Color() { Val = hexColor };
            if (Props != null)
                Props.Color = props;
            else if (StyleProps != null)
                StyleProps.Color = props;
        }

        public void SetBold(bool? flag)
        {
            if (Props != null)
            {
                // The complex-script variant gets the same value so that bold covers both kinds of
                // script.
                Props.Bold = flag == null ? null : new W.Bold() { Val = flag };
                Props.BoldComplexScript = flag == null ? null : new W.BoldComplexScript() { Val = flag };
            }
            else if (StyleProps != null)
            {
                StyleProps.Bold = flag == null ? null : new W.Bold() { Val = flag };
                StyleProps.BoldComplexScript = flag == null ? null : new W.BoldComplexScript() { Val = flag };
            }
        }

        public void SetItalic(bool? flag)
        {
            if (Props != null)
            {
                Props.Italic = flag == null ? null : new W.Italic() { Val = flag };
                Props.ItalicComplexScript = flag == null ? null : new W.ItalicComplexScript() { Val = flag };
            }
            else if (StyleProps != null)
            {
                StyleProps.Italic = flag == null ? null : new W.Italic() { Val = flag };
                StyleProps.ItalicComplexScript = flag == null ? null : new W.ItalicComplexScript() { Val = flag };
            }
        }

        public void SetUnderline(bool? flag)
        {
            if (Props != null)
            {
                // true maps to a single underline and false to an explicit none, which differs
                // from null, where the element is dropped.
                Props.Underline = flag == null ? null : new W.Underline() { Val = flag.Value ? W.UnderlineValues.Single : W.UnderlineValues.None };
            }
            else if (StyleProps != null)
            {
                StyleProps.Underline = flag == null ? null : new W.Underline() { Val = flag.Value ? W.UnderlineValues.Single : W.UnderlineValues.None };
            }
        }

        public void SetSmallCaps(bool? flag)
        {
            if (Props != null)
            {
                Props.SmallCaps = flag == null ? null : new W.SmallCaps() { Val = flag };
            }
            else if (StyleProps != null)
            {
                StyleProps.SmallCaps = flag == null ? null : new W.SmallCaps() { Val = flag };
            }
        }

        public void SetFontPosition(FontPosition? pos)
        {
            // Baseline is the fallback for any non-null position other than Subscript or
            // Superscript. A null position still clears the element below.
            var fp = W.VerticalPositionValues.Baseline;
            if (pos != null)
            {
                if (pos.Value == FontPosition.Subscript)
                    fp = W.VerticalPositionValues.Subscript;
                else if (pos.Value == FontPosition.Superscript)
                    fp = W.VerticalPositionValues.Superscript;
            }

            var props = pos == null ? null : new W.VerticalTextAlignment() { Val = fp };
            if (Props != null)
                Props.VerticalTextAlignment = props;
            else if (StyleProps != null)
                StyleProps.VerticalTextAlignment = props;
        }
    }
}
