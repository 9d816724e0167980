using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Commands.Tasks
{
    /// <summary>
    /// A command open around the edit of one task.
    /// </summary>
    public interface ITaskEditCommand : System.IDisposable
    {
    }
}

namespace FTM.Data.Commands.CommandCreators
{
    using FTM.Data.Commands.Tasks;

    /// <summary>
    /// Opens the task commands around changes of one task, which becomes the command's owner.
    /// </summary>
    public static class TaskCommandCreator
    {
        public static ITaskEditCommand Create<T>(ITask task) where T : CommandBoundary
        {
            return CommandCreatorHelper.Open<T>(CommandOwner.Task, (int)task.ID, false, task);
        }
    }
}
