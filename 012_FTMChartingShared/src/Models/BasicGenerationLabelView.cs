using System.Drawing;
using FTM.Charting.Shared.Gadgets;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The label over a generation's boxes in a chart that includes generation labels.
    /// </summary>
    public class BasicGenerationLabelView : TexterGadget
    {
        public BasicGenerationLabelView(string label, RectangleF bounds)
            : base(label, new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold, GraphicsUnit.Point), Color.Black, StringFormat.GenericTypographic, bounds)
        {
            Selectable = true;
        }
    }
}
