using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// Which media errors the media errors report lists: each known error with its on/off flag.
    /// </summary>
    public class MediaErrorsToIncludeContainer : ICloneable
    {
        public Dictionary<MediaChecker.ImprobableMedia, bool> MediaErrors { get; set; } = new Dictionary<MediaChecker.ImprobableMedia, bool>();

        public IEnumerable<MediaChecker.ImprobableMedia> IncludedMediaErrors
        {
            get { return MediaErrors.Where(p => p.Value).Select(p => p.Key); }
        }

        /// <summary>
        /// Every single media error, each switched on.
        /// </summary>
        public static MediaErrorsToIncludeContainer GetAllErrorsToInclude()
        {
            var container = new MediaErrorsToIncludeContainer();
            foreach (MediaChecker.ImprobableMedia media in ErrorsToIncludeContainer.SingleFlags<MediaChecker.ImprobableMedia>(null))
                container.MediaErrors[media] = true;
            return container;
        }

        public object Clone()
        {
            return new MediaErrorsToIncludeContainer
            {
                MediaErrors = new Dictionary<MediaChecker.ImprobableMedia, bool>(MediaErrors)
            };
        }
    }
}
