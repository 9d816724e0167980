/*
 * Holds one media file that caused an error during export: the media record, the exception raised
 * and the path involved, all supplied to the constructor.
 */
using System;
using FTM.Data.DB;

namespace FTM.Export
{
    public class FileProblem
    {
        public int MediaID { get; private set; }
        public Exception Exception { get; private set; }
        public string Path { get; private set; }
        public IDbMediaFile MediaFile { get; set; }

        public FileProblem(IDbMediaFile media, Exception ex, string path)
        {
            Exception = ex;
            Path = path;
            MediaFile = media;
        }
    }
}
