using System.IO;
using FTM.Sync.Data;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The extra data file of the tree being synced (null while none is open): a zip beside the
    /// tree holding, per online project, the data the sync keeps between runs.
    /// </summary>
    public class FtmDataZip
    {
        private readonly string _fileName;

        public FtmDataZip(string fileName)
        {
            _fileName = fileName;
        }

        public static FtmDataZip Instance { get; set; }

        public ExtraData ExtraData { get; set; }

        /// <summary>
        /// Writes the project's extra data into the file (entry named after the project id),
        /// encrypted when a password is given.
        /// </summary>
        public void WriteZip(string projectId, ExtraData extraData, string password)
        {
            using (var zip = new ZipOutputStream(File.Create(_fileName)))
            {
                zip.Password = password;
                zip.PutNextEntry(new ZipEntry(projectId + ".json"));
                var bytes = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(extraData));
                zip.Write(bytes, 0, bytes.Length);
                zip.CloseEntry();
            }
        }

        /// <summary>
        /// Closes the open extra data file.
        /// </summary>
        public static void Close()
        {
            Instance = null;
        }
    }
}
