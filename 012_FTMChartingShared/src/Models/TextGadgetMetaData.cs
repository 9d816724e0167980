using System.Drawing;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// A saved text box of a chart: its text and where it stands.
    /// </summary>
    public class TextGadgetMetaData
    {
        public string Text { get; set; }

        public RectangleF Bounds { get; set; }
    }
}
