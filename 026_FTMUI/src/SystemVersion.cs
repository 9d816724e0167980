/*
 * Reads the operating system version once, in a single shared instance, and derives flags for
 * Windows families from its major and minor numbers.
 */
using System;
using FTM.Shared;
using FTM.Shared.ViewModels;

namespace FTM.UI
{
    public class SystemVersion : ViewModelBase
    {
        public static SystemVersion Current { get; } = new SystemVersion();

        private Version _osVersion;

        private SystemVersion()
        {
            _osVersion = Environment.OSVersion.Version;
        }

        public bool IsWindows7 => _osVersion.Major == 6 && _osVersion.Minor == 1;

        /// <summary>
        /// The check Minor &gt;= 2 accepts both 6.2 and 6.3.
        /// </summary>
        public bool IsWindows8 => _osVersion.Major == 6 && _osVersion.Minor >= 2;

        public bool IsWindows10 => _osVersion.Major == 10;
    }
}
