using FTM.Shared.GlobalCachingProvider;
using FTM.Shared.Instrumentation;
using System.Linq.Expressions;
using System.Web;

namespace FTM.Shared.FileDownloader
{
    /// <summary>
    /// Represents connection type to define lowest and higest range for 
    /// segments size. Property SpeedRange of instances that implement 
    /// IDownlaod interface have value of this enum
    /// </summary>
    public enum DownloadConnectionSpeed
    {
        /// <summary>
        /// Up to 240 bytes per second
        /// </summary>
        Dialup,

        /// <summary>
        /// Up to 21.600 bytes per second
        /// </summary>
        ISDN,

        /// <summary>
        /// Up to 1.152.000 bytes per second
        /// </summary>
        DSL,

        /// <summary>
        /// Up to 2.880.000 bytes per second
        /// </summary>
        Cable,

        /// <summary>
        /// Up to 12.000.000 bytes per second
        /// </summary>
        Corporate
    }
}
