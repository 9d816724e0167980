/*
 * Builds GID strings by joining parts with colons, and splits GID values and monikers back into
 * their parts on the same separator. Each parser returns empty strings instead of throwing when
 * the input lacks a colon or has too few parts. Callers must therefore treat an empty result as
 * "not present".
 */
namespace Sync.BRATAVO
{
    using System;
    using System.Linq;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// Helpers for building and parsing GIDs and monikers
    /// </summary>
    public class GidHelper
    {
        /// <summary>
        /// Joins the three parts with colons. For example, ("123", "1030", "45") gives
        /// "123:1030:45", the shape that GetIdentifier, GetCollection and GetGroup read back.
        /// </summary>
        public static Gid GenerateGID(string identifier, string collection, string group)
        {
            return new Gid(string.Format("{0}:{1}:{2}", identifier, collection, group));
        }

        /// <summary>
        /// Concatenates with no separator, so ("p", "7") gives "p7"; unless an input itself holds a
        /// colon, the Get* parsers here return empty for such a value.
        /// </summary>
        public static Gid GenerateGID(string identifier, string treeID)
        {
            return new Gid(string.Format("{0}{1}", identifier, treeID));
        }

        public static Gid GenerateTreeGID(long treeID)
        {
            // The identifier part is empty, so tree 42 gives ":1030:42". For it, GetIdentifier
            // returns "", GetCollection "1030" and GetGroup "42".
            return GenerateGID("", "1030", treeID.ToString());
        }

        public static string GetIdentifier(Gid gid)
        {
            if (gid == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(gid.V) || (gid.V.Contains(":") == false))
            {
                return string.Empty;
            }

            var gidValues = gid.V.Split(':');
            if (gidValues != null && gidValues.Length >= 2)
            {
                return gidValues[0];
            }

            return string.Empty;
        }

        /// <summary>
        /// Unlike GetIdentifier, this does not check gid for null, so callers must pass one.
        /// </summary>
        public static string GetCollection(Gid gid)
        {
            if (string.IsNullOrEmpty(gid.V) || (gid.V.Contains(":") == false))
            {
                return string.Empty;
            }

            var gidValues = gid.V.Split(':');
            if (gidValues != null && gidValues.Length >= 2)
            {
                return gidValues[1];
            }

            return string.Empty;
        }

        public static string GetGroup(Gid gid)
        {
            if (string.IsNullOrEmpty(gid.V) || (gid.V.Contains(":") == false))
            {
                return string.Empty;
            }

            var gidValues = gid.V.Split(':');
            // Only exactly three parts count: "a:b" and "a:b:c:d" both give an empty string.
            if (gidValues == null || gidValues.Length != 3)
            {
                return string.Empty;
            }

            return gidValues[2];
        }

        public static MemberTreeGid GenerateMemberTreeGID(Gid gid)
        {
            return new MemberTreeGid(gid.V);
        }

        public static void ParseRecordMoniker(string recordMoniker, out string recordId, out string collectionId, out string groupId)
        {
            // All outputs are set first so that every path assigns them; a moniker without a colon
            // leaves all three empty.
            recordId = string.Empty;
            collectionId = string.Empty;
            groupId = string.Empty;

            // parsing
            if (!string.IsNullOrEmpty(recordMoniker) && recordMoniker.Contains(":"))
            {
                var monikerValues = recordMoniker.Split(':');
                if (monikerValues != null && monikerValues.Length >= 2)
                {
                    recordId = monikerValues[0];
                    collectionId = monikerValues[1];
                    // "r:c" leaves groupId empty, and parts after the third, as in "r:c:g:x", are
                    // ignored.
                    if (monikerValues.Length > 2)
                    {
                        groupId = monikerValues[2];
                    }
                }
            }
        }

        public static int GetRecordMonikerPartsCount(string recordMoniker)
        {
            if (!string.IsNullOrEmpty(recordMoniker))
            {
                if (recordMoniker.Contains(":"))
                {
                    // Split keeps empty parts, so "a::b" counts 3 and ":" counts 2.
                    return recordMoniker.Split(':').Length;
                }

                return 1;
            }

            return 0;
        }

        public static void ParseHintMatchMoniker(string hintMatchMoniker, out string recordId, out string collectionId)
        {
            recordId = string.Empty;
            collectionId = string.Empty;

            // parsing
            if (!string.IsNullOrEmpty(hintMatchMoniker) && hintMatchMoniker.Contains(":"))
            {
                var monikerValues = hintMatchMoniker.Split(':');
                if (monikerValues != null && monikerValues.Length >= 2)
                {
                    recordId = monikerValues[0];
                    collectionId = monikerValues[1];
                }
            }
        }
    }
}
