using System;

namespace Augmentation.Authorities.FeatureAuthority
{
    //Flags that describe a high value entry
    [Flags]
    public enum HighValueFlags : byte
    {
        /// <summary>
        /// Values are bits, so one entry can carry both flags.
        /// </summary>
        None = 0,
        Male = 1,
        Female = 2
    }
}
