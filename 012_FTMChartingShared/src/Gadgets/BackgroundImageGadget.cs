using System;
using System.Drawing;
using System.Drawing.Imaging;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Gadgets
{
    /// <summary>
    /// A page's background picture (a report's watermark): its Image already carries the
    /// metadata's opacity (Transparency, 1 opaque) over the metadata's background colour, so the
    /// page draws it as it is.
    /// </summary>
    public class BackgroundImageGadget : ImageGadget
    {
        public BackgroundImageGadget(Image masterImage, ImageGadgetMetaData metaData, String imageName)
            : base(masterImage, metaData, imageName)
        {
        }

        public override void Setup(Image masterImage, ImageGadgetMetaData metaData, String imageName)
        {
            base.Setup(masterImage, metaData, imageName);
            if (image != null)
            {
                Bitmap blended = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
                using (Graphics graphics = Graphics.FromImage(blended))
                using (ImageAttributes attributes = new ImageAttributes())
                {
                    graphics.Clear(this.metaData.BackgroundColor);
                    attributes.SetColorMatrix(GenerateColorMatrix(this.metaData.Transparency));
                    graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                }
                ManagedObjects.Remove(image);
                image.Dispose();
                image = blended;
                ManagedObjects.Add(image);
            }
        }
    }
}
