/*
 * Provides the hyperlink-string helpers for people and relationships and two ways to feed a
 * template into an IInlinedTextProcessor. Both template methods split on {n} placeholders. Because
 * the pattern is a capture group, the placeholders stay in the split result, and the literal
 * pieces are emitted as chunks of defaultType.
 */
using System;
using System.Text.RegularExpressions;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.PersonFormatUtilities;

public static class IFormatProcessorExtensions
{
    private static readonly Lazy<Regex> _regex = new Lazy<Regex>(() => new Regex("({\\d+})"));

    public static string GetHyperlinkExtra(this IPerson person)
    {
        // A null person or a default ID yields null, which makes the FormatExtras factories return
        // no extras.
        PersonID personID = person != null ? person.ID : default(PersonID);
        if (personID != default(PersonID))
        {
            return FormatExtras.kKeyHyperlinkPersonId + ":" + personID;
        }
        return null;
    }

    public static string GetHyperlinkExtra(this IRelationship rel)
    {
        RelationshipID relationshipID = rel != null ? rel.ID : default(RelationshipID);
        if (relationshipID != default(RelationshipID))
        {
            return FormatExtras.kKeyHyperlinkRelationshipId + ":" + relationshipID;
        }
        return null;
    }

    /// <summary>
    /// Only {0} and {1} are slots; any other {n} passes through as literal text. Slot n reads
    /// args[2n] as its text and args[2n+1] as its ChunkType. Example: "{0} and {1}" with ("A", t1,
    /// "B", t2) adds "", "A" as t1, " and ", "B" as t2, and ""; Split produces the empty ends.
    /// </summary>
    public static void AddFormat(this IInlinedTextProcessor proc, string format, ChunkType defaultType, params object[] args)
    {
        string[] array = _regex.Value.Split(format);
        foreach (string text in array)
        {
            int num = -1;
            string text2 = text;
            if (!(text2 == "{0}"))
            {
                if (text2 == "{1}")
                {
                    num = 1;
                }
            }
            else
            {
                num = 0;
            }
            if (num < 0)
            {
                proc.AddChunk(text, defaultType);
                continue;
            }
            num *= 2;
            proc.AddChunk((string)args[num], (ChunkType)args[num + 1]);
        }
    }

    /// <summary>
    /// Same split as AddFormat, but slot n runs callbacks[n], so the callback can add its own
    /// chunks at that point.
    /// </summary>
    public static void AddFormatWithCB(this IInlinedTextProcessor proc, string format, ChunkType defaultType, params Action[] callbacks)
    {
        string[] array = _regex.Value.Split(format);
        foreach (string text in array)
        {
            int num = -1;
            string text2 = text;
            if (!(text2 == "{0}"))
            {
                if (text2 == "{1}")
                {
                    num = 1;
                }
            }
            else
            {
                num = 0;
            }
            if (num < 0)
            {
                proc.AddChunk(text, defaultType);
            }
            else
            {
                callbacks[num]();
            }
        }
    }
}
