using System;
using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Gadgets
{
    /// <summary>
    /// A picture the user puts on a chart (moved, sized, lined up and layered like the chart's
    /// other gadgets).
    /// </summary>
    public class ChartImageGadget : ImageGadget
    {
        public ChartImageGadget(Image masterImage, ImageGadgetMetaData metaData, String imageName)
            : base(masterImage, metaData, imageName)
        {
            Selectable = true;
            UserMoveable = true;
            UserSizeable = true;
        }
    }
}
