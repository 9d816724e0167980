/*
 * Declares a callback signature that receives a text and a count.
 */
using System;

namespace Augmentation.Authorities.PlaceAuthority
{
    #region Index builder
    public delegate void PlaceAuthorityIndexBuilderDelegate(string text, int count);
    #endregion
}
