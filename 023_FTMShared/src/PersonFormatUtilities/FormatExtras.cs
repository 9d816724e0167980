/*
 * Holds optional extras for a text chunk as a string-keyed dictionary; the one key used here holds
 * a hyperlink string "person_id:<id>" or "relationship_id:<id>". The factory methods build that
 * string through the GetHyperlinkExtra extensions and return null when there is nothing to link.
 * The parse methods and TryGetPersonId turn such a string back into an ID.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.PersonFormatUtilities;

public class FormatExtras : Dictionary<string, object>
{
    public static readonly string kKeyHyperlink = "hyperlink";
    public static readonly string kKeyHyperlinkPersonId = "person_id";
    public static readonly string kKeyHyperlinkRelationshipId = "relationship_id";

    private static string kKeyHyperlinkPersonIdPrefix = kKeyHyperlinkPersonId + ":";
    private static string kKeyHyperlinkRelationshipIdPrefix = kKeyHyperlinkRelationshipId + ":";

    public static FormatExtras ExtrasWithHyperlinkToPerson(IPerson person)
    {
        string hyperlinkExtra = person?.GetHyperlinkExtra();
        if (hyperlinkExtra == null)
        {
            return null;
        }
        return new FormatExtras
        {
            { kKeyHyperlink, hyperlinkExtra }
        };
    }

    public static FormatExtras ExtrasWithHyperlinkToRelationship(IRelationship rel)
    {
        string hyperlinkExtra = rel?.GetHyperlinkExtra();
        if (hyperlinkExtra == null)
        {
            return null;
        }
        return new FormatExtras
        {
            { kKeyHyperlink, hyperlinkExtra }
        };
    }

    /// <summary>
    /// Example: "person_id:42" gives 42. A null string, a different prefix or a tail that is not an
    /// integer gives null.
    /// </summary>
    public static PersonID? PersonIdFromHyperlink(string uri)
    {
        if (uri?.StartsWith(kKeyHyperlinkPersonIdPrefix) == true && int.TryParse(uri.Substring(kKeyHyperlinkPersonIdPrefix.Length), out var result))
        {
            return (PersonID)result;
        }
        return null;
    }

    public static RelationshipID? RelationshipIdFromHyperlink(string uri)
    {
        if (uri?.StartsWith(kKeyHyperlinkRelationshipIdPrefix) == true && int.TryParse(uri.Substring(kKeyHyperlinkRelationshipIdPrefix.Length), out var result))
        {
            return (RelationshipID)result;
        }
        return null;
    }

    /// <summary>
    /// Sets personId to 0 and returns false when there is no hyperlink entry, or when it is not a
    /// person link.
    /// </summary>
    public bool TryGetPersonId(out int personId)
    {
        if (TryGetValue(kKeyHyperlink, out var value))
        {
            int? num = (int?)PersonIdFromHyperlink(value as string);
            if (num.HasValue)
            {
                personId = num.Value;
                return true;
            }
        }
        personId = 0;
        return false;
    }
}
