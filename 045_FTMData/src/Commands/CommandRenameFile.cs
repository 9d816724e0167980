/*
 * Moves a file from one path to another and moves it back on undo, skipping either move when its
 * source path is gone.
 */
using FTM.Shared;
using FTM.Shared.Commands;

namespace FTM.Data.Commands
{
    public class CommandRenameFile : FTMCommand
    {
        private readonly string _old;
        private readonly string _new;

        public CommandRenameFile(string src, string dest)
        {
            _old = src;
            _new = dest;
        }

        protected override void DoExecute()
        {
            // Don't blow up if we're renaming a file that doesn't exist
            if (FileUtils.Exists(_old))
                FileUtils.Move(_old, _new);
        }

        protected override void DoUnexecute()
        {
            // Undo runs only if the renamed file is still at the new path; otherwise nothing
            // happens and no error is raised.
            if (FileUtils.Exists(_new))
                FileUtils.Move(_new, _old);
        }
    }
}
