/*
 * Restores listed files through the shell and, on undo, recycles only the ones this command
 * brought back.
 */
using System.Collections.Generic;

using FTM.Shared;
using FTM.Shared.Commands;

namespace FTM.Data.Commands
{
    public class CommandRestoreFiles : FTMCommand
    {
        readonly List<string> _fileList;
        /// <summary>
        /// Filled by execute; undo works from this list alone, so files that were already present
        /// are never recycled.
        /// </summary>
        readonly List<string> _restoredFiles;

        public CommandRestoreFiles(List<string> fileList)
        {
            _restoredFiles = new List<string>();
            _fileList = fileList;
        }

        protected override void DoExecute()
        {
            foreach (var file in _fileList)
            {
                // Files that already exist are skipped without calling Restore, and a file is
                // recorded only when Restore returns true.
                if (!FileUtils.Exists(file) && ShellUtils.Restore(file))
                    _restoredFiles.Add(file);

            }
        }

        protected override void DoUnexecute()
        {
            foreach (var file in _restoredFiles)
            {
                ShellUtils.Recycle(file);
            }
        }

        public override string ToString()
        {
            // The history text is a fixed resource string and does not name the files.
            return FTM.Shared.GlobalStrings.RestoreFiles;
        }
    }
}
