using System.IO;
using FTM.Charting.Shared.Models;
using System;
namespace FTM.UI.PublishModule
{
    //usage: 
    //  (1) Store publish item to disk Sample: 
    //  PublishItemPersister.SavePublishItemToDisk(_publishItem, NameOfFileToSaveInto);
    //  (2) Restore the stored payload Sample:
    //  string payload = PublishItemPersister.RestoreFromDisk(NameOfFileToRestoreFrom);

    public static class PublishItemPersister
    {
        //
        // Summary:
        //     Saves specified publish item to disk
        //
        // Parameters:
        //   publishItem:
        //     The publish item which is to be saved to file
        //
        //   filename:
        //     The file to save the published item to.
        public static void SavePublishItemToDisk(IPersistable publishItem, string filename)
        {
            // StreamWriter creates the file or overwrites an existing one, and writes UTF-8
            // without a byte order mark.
            using (StreamWriter sw = new StreamWriter(filename))
            {
                // The payload is written as-is with no header or separator, so RestoreFromDisk
                // hands back exactly this string.
                sw.Write(publishItem.GetPersistablePayload());
            }
        }

        //
        // Summary:
        //     Restores publish item payload from a given file
        //
        // Parameters:
        //   filename:
        //     The file to restore from
        public static string RestoreFromDisk(string filename)
        {
            String ret;
            // File.OpenText reads as UTF-8, which matches the writer above; a missing file throws
            // rather than returning null.
            using (StreamReader reader = File.OpenText(filename))
            {
                // The whole file comes back as one string, so an empty file yields an empty
                // payload.
                ret = reader.ReadToEnd();
            }
            return ret;
        }
    }
}
