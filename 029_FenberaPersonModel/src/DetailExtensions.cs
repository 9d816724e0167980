/*
 * Lookup helpers on a list of Detail that return the first entry whose Type matches exactly, or
 * that entry's Value, giving null when nothing matches.
 */
using System.Collections.Generic;

namespace Fenbera.PersonModel
{
    public static class DetailExtensions
    {
        public static Detail Find(this List<Detail> attributes, string type)
        {
            return attributes.Find(a => a.Type == type);
        }

        public static string GetValue(this List<Detail> attributes, string type)
        {
            Detail attribute = attributes.Find(a => a.Type == type);
            return attribute == null ? null : attribute.Value;
        }
    }
}
