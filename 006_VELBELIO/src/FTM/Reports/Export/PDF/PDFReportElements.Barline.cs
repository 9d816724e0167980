/*
 * Declares a contract for objects that expose their outline as a GraphicsPath.
 */
using FTM.BaseWPF.Reports.Document;
using System.Drawing.Drawing2D;

namespace FTM.Reports.Export.PDF
{
    public interface ISDPathProvider
    {
        GraphicsPath SDPath
        {
            get;
        }
    }
}
