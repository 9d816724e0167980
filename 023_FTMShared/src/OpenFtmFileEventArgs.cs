/*
 * Event data that passes the path to open and the skip-exclusive-access flag to the base class as
 * one tuple, and keeps the relink path separately.
 */
using System;

namespace FTM.Shared
{
    public class OpenFtmFileEventArgs : EventArgs<Tuple<string, bool>>
    {
        public string FilePathToRelink { get; private set; }

        public OpenFtmFileEventArgs(string filePathToOpen, bool dontCheckExclusiveAccess, string filePathToRelink)
            : base(new Tuple<string, bool>(filePathToOpen, dontCheckExclusiveAccess))
        {
            this.FilePathToRelink = filePathToRelink;
        }
    }
}
