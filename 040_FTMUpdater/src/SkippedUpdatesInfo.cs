/*
 * Keeps the ids of updates the user chose to skip and stores them as XML, so that
 * UpdaterUtils.UpdateSkippedByUser can pass over them on later checks. Ids are compared
 * upper-cased, so "abc" and "ABC" count as one entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FTMUpdater
{
    [XmlType("skipversioninfo")]
    public class SkippedUpdatesInfo
    {
        [XmlArray("skippedidlist")]
        public List<string> SkippedIdList { get; set; } = new List<string>();

        // default ctor
        public SkippedUpdatesInfo()
        {
        }

        public static SkippedUpdatesInfo DeserializeOrCreate(string filePath)
        {
            // Any failure, such as a missing file or malformed XML, yields an empty list rather
            // than an exception.
            try
            {
                using (var stream = System.IO.File.OpenRead(filePath))
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SkippedUpdatesInfo));
                    return (SkippedUpdatesInfo)serializer.Deserialize(stream);
                }
            }
            catch
            {
                return new SkippedUpdatesInfo();
            }
        }

        public void Serialize(string filePath)
        {
            // Write failures are swallowed and are not reported to the caller.
            try
            {
                using (var stream = System.IO.File.Create(filePath))
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(SkippedUpdatesInfo));
                    serializer.Serialize(stream, this);
                }
            }
            catch
            {
            }
        }

        public void AddToSkipList(UpdateInfo update)
        {
            var upperCaseId = update?.Id.ToUpperInvariant();

            if (SkippedIdList == null)
            {
                SkippedIdList = new List<string> { upperCaseId };
                return;
            }

            // Prevents duplicates: an id already present in any letter case is not added again.
            if (!ContainsInSkipList(upperCaseId))
            {
                SkippedIdList.Add(upperCaseId);
            }
        }

        public bool ContainsInSkipList(UpdateInfo update)
        {
            var upperCaseId = update?.Id.ToUpperInvariant();
            return ContainsInSkipList(upperCaseId);
        }

        bool ContainsInSkipList(string id)
        {
            // List entries are upper-cased on each comparison, so entries stored in lower case by
            // another writer still match.
            return ((SkippedIdList != null) && SkippedIdList.Any(idFromList => id == idFromList.ToUpperInvariant()));
        }
    }
}
