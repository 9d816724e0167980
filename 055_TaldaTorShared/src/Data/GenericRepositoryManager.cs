/*
 * Keeps repositories in a dictionary keyed by RepositoryID. Creation inflates Repository objects
 * from RepositoryData and stores them by ID. Deletion returns a RepositoryData snapshot taken
 * before removal, and lookups return null for unknown IDs.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// Summary description for GenericRepositoryManager.
    /// </summary>
    /// 
    public class GenericRepositoryManager : RepositoryManager
    {
        #region Class Members

        private Dictionary<RepositoryID, IRepository> _items = new Dictionary<RepositoryID, IRepository>();

        #endregion

        #region Constructors

        public GenericRepositoryManager() : base(null) { }

        #endregion

        #region Overridden Manager<RepositoryID,IRepository,RepositoryData> Members

        protected override IRepository InnerInflate(RepositoryID id, object data) { return new Repository(data as RepositoryData); }

        /// <summary>
        /// Returns a fresh list, so editing it leaves the stored repositories unchanged.
        /// </summary>
        protected override IList<IRepository> InnerGetAll() { return new List<IRepository>(this._items.Values); }

        protected override IRepository InnerCreate(RepositoryData data)
        {
            IRepository item = this.Inflate(data.ID, data);
            // Throws ArgumentException when a repository with this ID is already stored.
            this._items.Add(item.ID, item);
            return item;
        }

        protected override RepositoryData InnerDelete(IRepository item)
        {
            RepositoryData data = new RepositoryData(item);
            this._items.Remove(item.ID);
            return data;
        }

        public override IRepository Attach(IRepository item)
        {
            // Attaching a repository whose ID is already present throws, as in InnerCreate.
            this._items.Add(item.ID, item);
            return item;
        }

        public override IRepository Detach(IRepository item)
        {
            // Detaching a repository that is not stored leaves the dictionary unchanged.
            this._items.Remove(item.ID);
            return item;
        }

        #endregion
        #region Overridden RepositoryManager Members

        protected override IRepository InnerGet(RepositoryID id) { return this._items.ContainsKey(id) ? this._items[id] : null; }

        public override int Count { get { return this._items.Count; } }

        #endregion
    }
}
