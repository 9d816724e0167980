using System.Collections.Generic;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// Makes the online tree API's update requests and the records they carry.
    /// </summary>
    public static class API3RequestDataFactory
    {
        /// <summary>
        /// An update request with an empty repository list to fill.
        /// </summary>
        public static API3UpdateContainerRequest CreateRepositoryRequestObject()
        {
            return new API3UpdateContainerRequest { Container = new Container { Repositories = new List<CitationRepository>() } };
        }

        /// <summary>
        /// The online repository (collection 9002 of the tree) marked for deletion.
        /// </summary>
        public static CitationRepository TransformRepositoryObjectForDelete(string amtId, long treeId)
        {
            return new CitationRepository
            {
                Us = EntityBase.UsEnum.Delete,
                Gid = GidHelper.GenerateGID(amtId, "9002", treeId.ToString())
            };
        }
    }
}
