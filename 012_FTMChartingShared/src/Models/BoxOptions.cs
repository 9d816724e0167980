using System;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// How a chart box is drawn. Colours are option strings (hex RRGGBB or a colour name; empty
    /// draws no fill, border or shadow).
    /// </summary>
    public class BoxOptions : ICloneable
    {
        public string FillColor { get; set; } = string.Empty;
        public string BorderColor { get; set; } = string.Empty;
        public string ShadowColor { get; set; } = string.Empty;
        public bool Transparent { get; set; }
        public bool RoundedCorners { get; set; }
        public bool DoubleLine { get; set; }
        public bool ThreeDimensional { get; set; }
        public bool Shade { get; set; }
        public bool VerticalTransparentGradient { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
