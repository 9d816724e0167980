using System;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;
using FTM.Shared.XmlUtil;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// What an image gadget saves: the image file, how it is placed and framed, its opacity
    /// (1 opaque, 0 invisible), background colour, bounds and z-order. GettInnerXML writes an
    /// ImageGadgetMetaData element (chart settings read .../ImageGadgetMetaData/FileName); Set reads
    /// it back from that element or from an element holding it.
    /// </summary>
    public class ImageGadgetMetaData
    {
        public String FileName { get; set; } = String.Empty;
        public LayoutPosition LayoutPosition { get; set; } = LayoutPosition.STRETCH;
        public ImageGadgetBorder Border { get; set; } = ImageGadgetBorder.NONE;
        public float Transparency { get; set; } = 1f;
        public Color BackgroundColor { get; set; } = Color.Transparent;
        public RectangleF Bounds { get; set; } = RectangleF.Empty;
        public int ZOrder { get; set; }

        public void Set(ImageGadgetMetaData source)
        {
            FileName = source.FileName;
            LayoutPosition = source.LayoutPosition;
            Border = source.Border;
            Transparency = source.Transparency;
            BackgroundColor = source.BackgroundColor;
            Bounds = source.Bounds;
            ZOrder = source.ZOrder;
        }

        public void Set(String xml)
        {
            XmlDocUtil docUtil = new XmlDocUtil(xml);
            XmlNode node = docUtil.GetXMLNode("//ImageGadgetMetaData");
            if (node != null)
            {
                Set(node);
            }
        }

        public void Set(XmlNode node)
        {
            if (node.Name != "ImageGadgetMetaData")
            {
                node = node.SelectSingleNode(".//ImageGadgetMetaData");
                if (node == null)
                {
                    return;
                }
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                String value = XmlDocUtil.DecodeXML(child.InnerText);
                switch (child.Name)
                {
                    case "FileName":
                        FileName = value;
                        break;
                    case "LayoutPosition":
                        LayoutPosition = (LayoutPosition)Enum.Parse(typeof(LayoutPosition), value);
                        break;
                    case "Border":
                        Border = (ImageGadgetBorder)Enum.Parse(typeof(ImageGadgetBorder), value);
                        break;
                    case "Transparency":
                        Transparency = Convert.ToSingle(value, CultureInfo.InvariantCulture);
                        break;
                    case "BackgroundColor":
                        BackgroundColor = Color.FromArgb(Convert.ToInt32(value, CultureInfo.InvariantCulture));
                        break;
                    case "Bounds":
                        String[] parts = value.Split(',');
                        Bounds = new RectangleF(Convert.ToSingle(parts[0], CultureInfo.InvariantCulture), Convert.ToSingle(parts[1], CultureInfo.InvariantCulture),
                            Convert.ToSingle(parts[2], CultureInfo.InvariantCulture), Convert.ToSingle(parts[3], CultureInfo.InvariantCulture));
                        break;
                    case "ZOrder":
                        ZOrder = Convert.ToInt32(value, CultureInfo.InvariantCulture);
                        break;
                }
            }
        }

        public String GettInnerXML()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<ImageGadgetMetaData>");
            builder.AppendFormat("<FileName>{0}</FileName>", XmlDocUtil.EncodeXML(FileName));
            builder.AppendFormat("<LayoutPosition>{0}</LayoutPosition>", LayoutPosition);
            builder.AppendFormat("<Border>{0}</Border>", Border);
            builder.AppendFormat(CultureInfo.InvariantCulture, "<Transparency>{0}</Transparency>", Transparency);
            builder.AppendFormat(CultureInfo.InvariantCulture, "<BackgroundColor>{0}</BackgroundColor>", BackgroundColor.ToArgb());
            builder.AppendFormat(CultureInfo.InvariantCulture, "<Bounds>{0},{1},{2},{3}</Bounds>", Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height);
            builder.AppendFormat(CultureInfo.InvariantCulture, "<ZOrder>{0}</ZOrder>", ZOrder);
            builder.Append("</ImageGadgetMetaData>");
            return builder.ToString();
        }
    }
}
