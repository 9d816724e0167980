using System.Collections.Generic;
using System.Linq;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Data = FTM.Sync.Data;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// The media and crop requests.
    /// </summary>
    public partial class AP3TreesDataWriter
    {
        /// <summary>
        /// The next batch of media items whose files are online (they have an online id), attached
        /// to the tree when new, else updated, with their title, description and date. Null when
        /// the list is done.
        /// </summary>
        public API3UpdateContainerRequest CreateOrModifyMediaRequest(List<Data.Artifact> artifacts)
        {
            List<Data.Artifact> batch = NextBatch(artifacts?.Where(a => !string.IsNullOrEmpty(a.AmtId)).ToList());
            if (batch == null)
            {
                return null;
            }
            var request = new API3UpdateContainerRequest { Container = new Container { Media = new List<Media>() } };
            foreach (Data.Artifact artifact in batch)
            {
                request.Container.Media.Add(new Media
                {
                    Us = artifact.Operation == Data.OperationType.Add ? EntityBase.UsEnum.CreateNew : EntityBase.UsEnum.Update,
                    Tgid = TreeGid,
                    Mid = artifact.AmtId,
                    N = artifact.Name,
                    Desc = artifact.Description,
                    D = artifact.Date?.Value
                });
            }
            return request;
        }

        /// <summary>
        /// The requests that put each person's crop on their preferred media item (a zero-sized
        /// crop takes it off), kItemsCount crops a request. Crops of persons or media not online
        /// are left out.
        /// </summary>
        public List<API3AddMediaTagsRequest> UpdateOrCreateCrops(List<Data.CropRect> crops)
        {
            var requests = new List<API3AddMediaTagsRequest>();
            var request = new API3AddMediaTagsRequest();
            foreach (Data.CropRect crop in crops ?? new List<Data.CropRect>())
            {
                if (string.IsNullOrEmpty(crop?.AmtId) || string.IsNullOrEmpty(crop.AmtPreferredMediaId))
                {
                    continue;
                }
                var tag = new MediaTag(crop.AmtPreferredMediaId, null, new Rectangle { X = crop.X, Y = crop.Y, W = crop.Width, H = crop.Height }, null, PersonGid(crop.AmtId));
                tag.T = MediaTag.TEnum.Primary;
                request.MediaTags.Add(tag);
                if (request.MediaTags.Count == kItemsCount)
                {
                    requests.Add(request);
                    request = new API3AddMediaTagsRequest();
                }
            }
            if (request.MediaTags.Count > 0)
            {
                requests.Add(request);
            }
            return requests;
        }

        /// <summary>
        /// The request that takes a media item off the tree and off the project's persons that
        /// link it (their media pointers without it).
        /// </summary>
        public API3UpdateContainerRequest UpdatePersonMediaRemoveMedia(string mediaAmtId)
        {
            var request = new API3UpdateContainerRequest
            {
                Container = new Container
                {
                    Media = new List<Media> { new Media { Us = EntityBase.UsEnum.StopUsing, Tgid = TreeGid, Mid = mediaAmtId } },
                    Persons = new List<Person>()
                }
            };
            if (Project == null)
            {
                return request;
            }
            foreach (Data.Person person in Project.People.Where(p => !string.IsNullOrEmpty(p.AmtId)))
            {
                var artifacts = person.Artifacts ?? new List<Data.ArtifactReference>();
                if (!artifacts.Any(a => a.AmtId == mediaAmtId))
                {
                    continue;
                }
                request.Container.Persons.Add(new Person(PersonGid(person.AmtId))
                {
                    Us = EntityBase.UsEnum.Update,
                    Mp = artifacts.Where(a => a.AmtId != mediaAmtId && !string.IsNullOrEmpty(a.AmtId))
                        .Select(a => new MediaPointer { Id = a.AmtId, Tgid = TreeGid }).ToList()
                });
            }
            return request;
        }
    }
}
