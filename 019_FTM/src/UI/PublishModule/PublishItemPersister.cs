/*
 * Writes a persistable item's payload to a file and reads a file's whole text back as a string;
 * the two methods share no state.
 */
using System.IO;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule
{
    public static class PublishItemPersister
    {
        public static void SavePublishItemToDisk(IPersistable publishItem, string filename)
        {
            // A StreamWriter built from a path alone overwrites any existing file and writes
            // UTF-8; the using block flushes and closes it.
            using (StreamWriter sw = new StreamWriter(filename))
            {
                sw.Write(publishItem.GetPersistablePayload());
            }
        }

        /// <summary>
        /// Reads file from disk and returns its content
        /// </summary>
        /// <exception cref="FileNotFoundException">File does not exist</exception>
        public static string RestoreFromDisk(string filename)
        {
            string sPayload;
            using (StreamReader sr = File.OpenText(filename))
            {
                sPayload = sr.ReadToEnd();
            }

            return sPayload;
        }
    }
}
