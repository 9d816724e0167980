using System;

namespace Augmentation.Authorities.PlaceAuthority
{
    //Flags to specify where a place record is displayed
    [Flags]
    public enum PlaceDisplayFlags : byte
    {
        /// <summary>
        /// Bit flags, so one place can be shown in several places at once.
        /// </summary>
        None = 0,
        DisplayOnCommunity = 1,
        DisplayOnSite = 2,
        DisplayOnCardCatalog = 4,
    }
}
