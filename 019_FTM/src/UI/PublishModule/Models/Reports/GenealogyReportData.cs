using System.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Class to encapsulate the data First for Individual Report
    /// and Ancestor reports.
    /// </summary>
    public class GenealogyReportData : IndexableData
    {
        public int GenerationNumber { get; set; }
        public string BirthOrderNumber { get; set; }
        public string Bio { get; set; }
        /// <summary>
        /// Virtual so derived reports can supply their own numbering; the ancestor report returns
        /// its Ahnentafel number.
        /// </summary>
        public virtual string GenealogicalNumberingSystemNumber { get; set; }
        /// <summary>
        /// Typed as object, so the shown code puts no limit on what kind of photo is stored.
        /// </summary>
        public object Photo { get; set; }
        public bool IncludePhoto { get; set; }
        public bool UsePhotoSilhouette { get; set; }
        public Size PhotoSize { get; set; }
        public ImagePosition PhotoPosition { get; set; }
    }
}
