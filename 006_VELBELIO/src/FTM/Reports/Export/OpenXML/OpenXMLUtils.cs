/*
 * Converts report sizes into the unsigned and string values that Word column and table-width
 * markup expects, rounding to whole units.
 */
using System;
using DXWord=DocumentFormat.OpenXml.Wordprocessing;

namespace FTM.Reports.Export.OpenXML {
    class OpenXMLUtils {
        /// <summary>
        /// Multiplies by 12 and rounds: 10 gives 120. Math.Round rounds halves to even, so 0.125
        /// (product 1.5) gives 2 and 0.2083 (product about 2.5) gives 2.
        /// </summary>
        internal static uint DXAUintSizeFromDouble(double size) {
            return (uint)Math.Round(size * 12);
        }
        /// <summary>
        /// Word's pct unit is fiftieths of a percent, so 25 gives 1250.
        /// </summary>
        internal static uint PercentUintSizeFromDouble(double size) {
            return (uint)Math.Round(size * 50);
        }
        internal static string DXASizeFromDouble(double size) {
            return DXAUintSizeFromDouble(size).ToString();
        }
        internal static string PercentSizeFromDouble(double size) {
            return PercentUintSizeFromDouble(size).ToString();
        }
        /// <summary>
        /// Pixel sizes become dxa widths through the ×12 conversion, and percent sizes become pct
        /// widths through ×50. Any other unit returns null, so the caller gets no width element.
        /// </summary>
        internal static DXWord.TableCellWidth GetTableCellWidth(double w, FTM.BaseWPF.Reports.Document.SizeUnit u) {
            switch (u) {
                case FTM.BaseWPF.Reports.Document.SizeUnit.Pixel:
                    DXWord.TableCellWidth pixelWidth = new DXWord.TableCellWidth();
                    pixelWidth.Type = DXWord.TableWidthUnitValues.Dxa;
                    pixelWidth.Width = DXASizeFromDouble(w);
                    return pixelWidth;
                case FTM.BaseWPF.Reports.Document.SizeUnit.Percent:
                    DXWord.TableCellWidth percentWidth = new DXWord.TableCellWidth();
                    percentWidth.Type = DXWord.TableWidthUnitValues.Pct;
                    percentWidth.Width = PercentSizeFromDouble(w);
                    return percentWidth;
            }
            return null;
        }
    }
}
