using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TaldaTor.Shared.Data;

namespace FTM.Shared
{
    /// <summary>
    /// The colours behind the colour-coding choices: one colour per SingleColors value and one
    /// four-colour set per QuadColors value. Undefined stands for no colour.
    /// </summary>
    public static class ColorCodingColors
    {
        private static readonly Dictionary<SingleColors, Color> SingleColorTable = new Dictionary<SingleColors, Color>
        {
            { SingleColors.Red, Color.Red },
            { SingleColors.Orange, Color.Orange },
            { SingleColors.Yellow, Color.Yellow },
            { SingleColors.Green, Color.Green },
            { SingleColors.LightBlue, Color.LightBlue },
            { SingleColors.Blue, Color.Blue },
            { SingleColors.Violet, Color.Violet },
            { SingleColors.Pink, Color.Pink },
        };

        private static readonly Dictionary<QuadColors, QuadColor> QuadColorTable = new Dictionary<QuadColors, QuadColor>
        {
            { QuadColors.QuadColor1, new QuadColor(Color.Blue, Color.Green, Color.Red, Color.Yellow) },
            { QuadColors.QuadColor2, new QuadColor(Color.LightBlue, Color.Pink, Color.Orange, Color.Violet) },
            { QuadColors.QuadColor3, new QuadColor(Color.Green, Color.Blue, Color.Yellow, Color.Red) },
            { QuadColors.QuadColor4, new QuadColor(Color.FromArgb(0xA4, 0xBE, 0x55), Color.FromArgb(0x55, 0xBE, 0xA4), Color.FromArgb(0xBE, 0x55, 0xA4), Color.FromArgb(0x55, 0xA4, 0xBE)) },
        };

        public static Color GetSingleColorValue(SingleColors c)
        {
            return SingleColorTable.TryGetValue(c, out Color color) ? color : Color.Empty;
        }

        public static Color? GetSingleColorNullableValue(SingleColors c)
        {
            return SingleColorTable.TryGetValue(c, out Color color) ? color : (Color?)null;
        }

        /// <summary>
        /// Colours are matched by ARGB value; null or a colour outside the table gives Undefined.
        /// </summary>
        public static SingleColors GetSingleColor(Color? nc)
        {
            if (nc == null)
            {
                return SingleColors.Undefined;
            }
            return SingleColorTable.FirstOrDefault(kv => kv.Value.ToArgb() == nc.Value.ToArgb()).Key;
        }

        public static QuadColor? GetQuadColorValue(QuadColors c)
        {
            return QuadColorTable.TryGetValue(c, out QuadColor color) ? color : (QuadColor?)null;
        }

        public static QuadColors GetQuadColorValue(QuadColor? qc)
        {
            if (qc == null)
            {
                return QuadColors.Undefined;
            }
            return QuadColorTable.FirstOrDefault(kv => SameColors(kv.Value, qc.Value)).Key;
        }

        private static bool SameColors(QuadColor a, QuadColor b)
        {
            return a.FatherFather.ToArgb() == b.FatherFather.ToArgb() && a.FatherMother.ToArgb() == b.FatherMother.ToArgb()
                && a.MotherFather.ToArgb() == b.MotherFather.ToArgb() && a.MotherMother.ToArgb() == b.MotherMother.ToArgb();
        }
    }
}
