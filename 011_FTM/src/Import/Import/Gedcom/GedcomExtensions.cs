/*
 * Adds a trimmed string to a dictionary only when trimming leaves some text, overwriting any
 * existing entry for the key and reporting whether anything was stored.
 */
using System;
using System.Collections.Generic;

namespace FTM.Import.Import.Gedcom
{
    internal static class GedcomExtensions
    {
        internal static bool AddTrimmed(this Dictionary<String, String> dest, string key, string value)
        {
            var newValue = value.Trim();
            if (!string.IsNullOrEmpty(newValue))
            {
                dest[key] = newValue;
                return true;
            }

            return false;
        }
    }
}
