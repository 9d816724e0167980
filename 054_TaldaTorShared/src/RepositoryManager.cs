using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public abstract class RepositoryManager : Manager2<RepositoryID, IRepository, RepositoryData>
    {
        public RepositoryManager(MyCache<IRepository> cache) : base(cache)
        {
        }
    }
}
