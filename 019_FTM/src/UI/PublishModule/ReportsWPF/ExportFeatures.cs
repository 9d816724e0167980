using System;

namespace FTM.UI.PublishModule.ReportsWPF
{
    /// <summary>
    /// Bit mask of export format capabilities that chart publication or report publication can support.
    /// </summary>
    [Flags]
    
    public enum ExportFeatures
    {
        /// <summary>
        /// Values combine bitwise; for example, PDF | Image is 0x11.
        /// </summary>
        None = 0x00,
        PDF = 0x01,
        DocX = 0x02,
        HTML = 0x04,
        CSV = 0x08,
        Image = 0x10
    }
}
