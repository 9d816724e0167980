using System.Collections.Generic;
using System.Linq;
using FTM.Sync.Data;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// Gives a project's photo crops the local ids of their persons once the persons are mapped
    /// (a crop is keyed by its person's online id).
    /// </summary>
    public class SyncCropRectMappingManager
    {
        private readonly ILookup<string, CropRect> _cropsByPersonAmtId;

        public SyncCropRectMappingManager(Project project)
        {
            _cropsByPersonAmtId = (project?.CropRects ?? new List<CropRect>()).Where(c => c != null && !string.IsNullOrEmpty(c.AmtId)).ToLookup(c => c.AmtId);
        }

        public void MapPersonFieldsToCropFields(Person person)
        {
            if (person == null || string.IsNullOrEmpty(person.AmtId))
            {
                return;
            }
            foreach (var crop in _cropsByPersonAmtId[person.AmtId])
            {
                crop.Id = person.Id;
                crop.ClientId = person.ClientId;
            }
        }
    }
}
