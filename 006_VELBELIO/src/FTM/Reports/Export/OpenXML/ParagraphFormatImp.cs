/*
 * Maps the report document's paragraph-format settings onto Open XML WordprocessingML. Each
 * instance wraps one of two objects, chosen by the constructor: a paragraph's own properties or a
 * style's paragraph properties. Every setter writes to the paragraph properties when they are
 * present and otherwise to the style properties. In most setters, a value replaces the matching
 * child element and null removes it. Borders and tab stops convert their units inline, while
 * spacing and indentation convert through OpenXMLUtils.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace FTM.Reports.Export.OpenXML {
    /// <summary>
    /// <see cref="FTM.BaseWPF.Reports.Document.IParagraphFormat"/>の実装クラスです。
    /// </summary>
    internal class ParagraphFormatImp : FTM.BaseWPF.Reports.Document.IParagraphFormat {
        /// <summary>
        /// パラグラフ書式を取得します。
        /// </summary>
        internal ParagraphProperties Props { get; }

        /// <summary>
        /// スタイルパラグラフ書式を取得します。
        /// </summary>
        internal StyleParagraphProperties StyleProps { get; }

        /// <summary>
        /// パラグラフ書式を指定して<see cref="ParagraphFormatImp"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="props"></param>
        internal ParagraphFormatImp(ParagraphProperties props) {
            // Leaves StyleProps null, so every setter below targets the paragraph's own
            // properties.
            this.Props = props;
        }

        /// <summary>
        /// スタイルパラグラフ書式を指定して<see cref="ParagraphFormatImp"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="props"></param>
        internal ParagraphFormatImp(StyleParagraphProperties props) {
            // Leaves Props null, so setters fall through to their style branch and
            // SetAddPageBreakBefore does nothing.
            this.StyleProps = props;
        }

        /// <summary>
        /// ページ送り属性を設定します。
        /// これにより、このパラグラフの前でページが送られます。
        /// </summary>
        internal void SetAddPageBreakBefore() {
            // Only paragraph properties receive the break, so a style-backed instance ignores this
            // call.
            if (Props != null) {
                this.Props.PageBreakBefore = new PageBreakBefore { Val = true };
            }
        }

        public void SetTextAlignment(FTM.BaseWPF.Reports.Document.HorizontalAlignment? val) {
            if (val.HasValue) {
                // Start is the fallback for any alignment value other than Left, Center or Right.
                var just = JustificationValues.Start;
                switch (val) {
                    case FTM.BaseWPF.Reports.Document.HorizontalAlignment.Left:
                        just = JustificationValues.Left;
                        break;
                    case FTM.BaseWPF.Reports.Document.HorizontalAlignment.Center:
                        just = JustificationValues.Center;
                        break;
                    case FTM.BaseWPF.Reports.Document.HorizontalAlignment.Right:
                        just = JustificationValues.Right;
                        break;
                }
                // The new element goes to only one target, because Props takes precedence over
                // StyleProps.
                var elem = new Justification { Val = just };
                if (Props != null) {
                    Props.Justification = elem;
                }
                else if (StyleProps != null) {
                    StyleProps.Justification = elem;
                }
            }
            else {
                // Null removes the element from whichever property object exists, so no explicit
                // justification is left behind.
                Props?.Justification?.Remove();
                StyleProps?.Justification?.Remove();
            }
        }

        public void SetVerticalAlignment(FTM.BaseWPF.Reports.Document.VerticalAlignment? val) {
            if (val.HasValue) {
                // Auto is kept for any value other than Top, Middle or Bottom, and Middle maps to
                // Center.
                var just = VerticalTextAlignmentValues.Auto;
                switch (val) {
                    case FTM.BaseWPF.Reports.Document.VerticalAlignment.Top:
                        just = VerticalTextAlignmentValues.Top;
                        break;
                    case FTM.BaseWPF.Reports.Document.VerticalAlignment.Middle:
                        just = VerticalTextAlignmentValues.Center;
                        break;
                    case FTM.BaseWPF.Reports.Document.VerticalAlignment.Bottom:
                        just = VerticalTextAlignmentValues.Bottom;
                        break;
                }
                var elem = new TextAlignment { Val = just };
                if (Props != null) {
                    Props.TextAlignment = elem;
                }
                else if (StyleProps != null) {
                    StyleProps.TextAlignment = elem;
                }
            }
            else {
                Props?.TextAlignment?.Remove();
                StyleProps?.TextAlignment?.Remove();
            }
        }

        public void SetBackgroundColor(string hexColor) {
            // Null input leaves shading null, and assigning that below clears any existing shading
            // instead of leaving it in place.
            Shading shading = null;
            if (hexColor != null) {
                // A Clear pattern with a fill paints the paragraph background in the given hex
                // color, which is passed through unchecked.
                shading = new Shading {
                    Fill = hexColor,
                    Val = ShadingPatternValues.Clear
                };
            }
            if (Props != null) {
                Props.Shading = shading;
            }
            else if (StyleProps != null) {
                StyleProps.Shading = shading;
            }
        }

        public void SetBorders(double? left, double? top, double? right, double? bottom) {
            // Border sizes are in eighths of a point, so 1.5 becomes 12, and Math.Round rounds
            // halves to even, so 0.3125 gives 2.5 and becomes 2. A null side gets no border
            // element. The whole ParagraphBorders replaces the previous one even when all four
            // sides are null.
            var borders = new ParagraphBorders() {
                LeftBorder = left == null ? null : new LeftBorder {
                    Size = (UInt32)Math.Round(left.Value * 8),
                    Val = BorderValues.Single
                },
                TopBorder = top == null ? null : new TopBorder {
                    Size = (UInt32)Math.Round(top.Value * 8),
                    Val = BorderValues.Single
                },
                RightBorder = right == null ? null : new RightBorder {
                    Size = (UInt32)Math.Round(right.Value * 8),
                    Val = BorderValues.Single
                },
                BottomBorder = bottom == null ? null : new BottomBorder {
                    Size = (UInt32)Math.Round(bottom.Value * 8),
                    Val = BorderValues.Single
                }
            };
            if (Props != null) {
                Props.ParagraphBorders = borders;
            }
            else if (StyleProps != null) {
                StyleProps.ParagraphBorders = borders;
            }
        }

        public void SetMargins(double? top, double? bottom) {
            // Before and After come from OpenXMLUtils.DXASizeFromDouble. A null side stays unset
            // on this fresh element, so any earlier value for that side is dropped rather than
            // kept.
            var sp = new SpacingBetweenLines() {
                Before = top.HasValue ? OpenXMLUtils.DXASizeFromDouble(top.Value) : null,
                After = bottom.HasValue ? OpenXMLUtils.DXASizeFromDouble(bottom.Value) : null
            };
            if (Props != null) {
                Props.SpacingBetweenLines = sp;
            }
            else if (StyleProps != null) {
                StyleProps.SpacingBetweenLines = sp;
            }
        }

        public void SetIndentation(double? start, double? end, double? firstLine) {
            // Start and end map to Left and Right. As with margins, the new element replaces the
            // old one, so a null argument discards that side's earlier indentation.
            var sp = new Indentation() {
                Left = start.HasValue ? OpenXMLUtils.DXASizeFromDouble(start.Value) : null,
                Right = end.HasValue ? OpenXMLUtils.DXASizeFromDouble(end.Value) : null,
                FirstLine = firstLine.HasValue ? OpenXMLUtils.DXASizeFromDouble(firstLine.Value) : null,
            };
            if (Props != null) {
                Props.Indentation = sp;
            }
            else if (StyleProps != null) {
                StyleProps.Indentation = sp;
            }
        }

        /// <summary>
        /// Calling with no arguments passes an empty array rather than null, which writes an empty
        /// Tabs element; only an explicit null removes the tabs.
        /// </summary>
        public void SetTabStops(params double [] positions) {
            if (positions != null) {
                var tabs = new Tabs();
                foreach (var pos in positions) {
                    // Each position is multiplied by 12 and rounded, so 10 becomes 120 and 2.5
                    // becomes 30. Every stop is left-aligned, and stops keep the order of the
                    // arguments.
                    var ts = new TabStop() {
                        Val = TabStopValues.Left,
                        Position = (Int32)Math.Round(pos * 12)
                    };
                    tabs.AppendChild(ts);
                }
                if (Props != null) {
                    Props.Tabs = tabs;
                }
                else if (StyleProps != null) {
                    StyleProps.Tabs = tabs;
                }
            }
            else {
                Props?.Tabs?.Remove();
                StyleProps?.Tabs?.Remove();
            }
        }

        public void SetContentsLevel(FTM.BaseWPF.Reports.Document.ContentsLevel? level) {
            if (level.HasValue) {
                // None keeps ol null, so assigning it clears the outline level. Level1 to Level3
                // map to the zero-based values 0 to 2, and any other level also gets 0.
                OutlineLevel ol = null;
                if (level != FTM.BaseWPF.Reports.Document.ContentsLevel.None) {
                    int v = 0;
                    switch (level) {
                        case FTM.BaseWPF.Reports.Document.ContentsLevel.Level1: v = 0; break;
                        case FTM.BaseWPF.Reports.Document.ContentsLevel.Level2: v = 1; break;
                        case FTM.BaseWPF.Reports.Document.ContentsLevel.Level3: v = 2; break;
                    }
                    ol = new OutlineLevel { Val = v };
                }
                if (Props != null) {
                    Props.OutlineLevel = ol;
                }
                else if (StyleProps != null) {
                    StyleProps.OutlineLevel = ol;
                }
            }
            else {
                Props?.OutlineLevel?.Remove();
                StyleProps?.OutlineLevel?.Remove();
            }
        }

        public void SetKeepWithNextParagraph(bool? doKeep) {
            if (doKeep.HasValue) {
                // False writes an explicit off element instead of removing it, so it can override
                // a value turned on elsewhere; only null removes the element.
                var kn = new KeepNext { Val = OnOffValue.FromBoolean(doKeep.GetValueOrDefault()) };
                if (Props != null) {
                    Props.KeepNext = kn;
                }
                else if (StyleProps != null) {
                    StyleProps.KeepNext = kn;
                }
            }
            else {
                Props?.KeepNext?.Remove();
                StyleProps?.KeepNext?.Remove();
            }
        }

        public void SetDontSplitLines(bool? flag) {
            if (flag.HasValue) {
                // Mirrors SetKeepWithNextParagraph but uses KeepLines, which asks that the
                // paragraph's lines not be split across pages.
                var kn = new KeepLines { Val = OnOffValue.FromBoolean(flag.GetValueOrDefault()) };
                if (Props != null) {
                    Props.KeepLines = kn;
                }
                else if (StyleProps != null) {
                    StyleProps.KeepLines = kn;
                }
            }
            else {
                Props?.KeepLines?.Remove();
                StyleProps?.KeepLines?.Remove();
            }
        }
    }
}
