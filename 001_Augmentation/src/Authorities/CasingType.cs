using System;

namespace Augmentation.Authorities
{
    //Enum which specifiesthe type of casing to use
    public enum CasingType
    {
        /// <summary>
        /// Selects which casing rules apply to a piece of text.
        /// </summary>
        Name,
        Date,
        Place,
        General,
    }
}
