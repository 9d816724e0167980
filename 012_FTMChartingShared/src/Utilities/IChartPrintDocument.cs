using System.Drawing;
using System.Drawing.Printing;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// A chart's printable document: its paper, margins and orientation (sizes in inches), the
    /// print document that carries them to the printer, its page count and its settings as XML.
    /// </summary>
    public interface IChartPrintDocument
    {
        bool Landscape { get; set; }
        PrintDocument PrintDocument { get; }
        PointF PaperOriginInInches { get; }
        SizeF PaperSizeInInches { get; }
        SizeF DrawingAreaSizeInInches { get; }
        PointF HardMargin { get; set; }
        MarginsF MarginsInInches { get; }
        void SetPaperSize(PaperSize paperSize);
        PaperSize GetPaperSize();
        void SetMargins(Margins margins);
        Margins GetMargins();
        int PageCount();
        void Set(string xml);
        string GetXML();
    }
}
