using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Определяет объект управления источниками.
    /// </summary>
    public abstract class SourceManager : Manager2<SourceID, IMasterSource, MasterSourceData>
    {
        /// <summary>
        /// Инициализирует новый экземпляр с указанным кэшем.
        /// </summary>
        /// <param name="cache">Кэш.</param>
        public SourceManager(MyCache<IMasterSource> cache) : base(cache)
        {
        }
    }
}
