/*
 * Exposes the task manager of an item; the data store implements this.
 */
namespace TaldaTor.Shared.Interfaces
{
    public interface ITaskContainer
    {
        TaskManager Tasks { get; }
    }
}
