namespace FTM.Shared
{
    /// <summary>
    /// The text and look of a watermark laid over a picture (see IWatermarkOptions).
    /// </summary>
    public class WatermarkOptions : IWatermarkOptions
    {
        public string Text { get; set; }
        public int Color { get; set; }
        public int Tint { get; set; }
        public string FontFamily { get; set; }
        public int FontSize { get; set; }
        public int Spacing { get; set; }
        public int Angle { get; set; }
    }
}
