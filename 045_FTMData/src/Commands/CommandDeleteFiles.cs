/*
 * Sends each listed file to the shell's recycle step and restores each one on undo, working on the
 * files in parallel.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using FTM.Shared;
using FTM.Shared.Commands;

namespace FTM.Data.Commands
{
    public class CommandDeleteFiles : FTMCommand
    {
        List<String> fileList;
        public CommandDeleteFiles(List<String> fileList)
        {
            this.fileList = fileList;
        }

        protected override void DoExecute()
        {
            // No order between files is kept, and undo restores every listed file whatever
            // happened to it on execute.
            Parallel.ForEach(fileList, (file) => FTM.Shared.ShellUtils.Recycle(file));
        }

        protected override void DoUnexecute()
        {
            Parallel.ForEach(fileList, (file) => FTM.Shared.ShellUtils.Restore(file));
        }
    }
}
