/*
 * Defines the history commands for creating, deleting and editing a task. Each passes a fixed
 * resource string and CommandManager.Current to CommandBoundary and does nothing else.
 */
using FTM.Shared.Commands;

namespace FTM.Data.Commands.Tasks
{
    public class CommandCreateTask : CommandBoundary
    {
        public CommandCreateTask()
            : base( FTM.Data.Properties.Resources.TaskAddCommandString, CommandManager.Current )
        {
        }
    }

    public class CommandDeleteTask : CommandBoundary
    {
        public CommandDeleteTask()
            : base( FTM.Data.Properties.Resources.TaskRemoveCommandString, CommandManager.Current )
        {
        }
    }

    public class CommandEditTask : CommandBoundary
    {
        public CommandEditTask()
            : base( FTM.Data.Properties.Resources.TaskEditCommandString, CommandManager.Current )
        {
        }
    }
}
