using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Определяет объект управления заданиями.
    /// </summary>
    public abstract class TaskManager : Manager2<TaskID, ITask, TaskData>
    {
        /// <summary>
        /// Инициализирует новый экземпляр с указанным кэшем.
        /// </summary>
        /// <param name="cache">Кэш.</param>
        public TaskManager(MyCache<ITask> cache) : base(cache)
        {
        }
    }
}
