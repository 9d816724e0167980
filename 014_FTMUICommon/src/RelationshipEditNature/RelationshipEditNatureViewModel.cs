using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Edit › Relationship nature (FTMController.ShowEditRelationshipNatureDialog): the couples of
    /// the tree counted by their nature, and the change of every couple of one nature to another,
    /// each change one undo step.
    /// </summary>
    public class RelationshipEditNatureViewModel : IDisposable
    {
        /// <summary>The natures a couple's relationship takes (the others are a child's).</summary>
        public static readonly RelationshipNature[] CoupleNatures =
        {
            RelationshipNature.Spouse, RelationshipNature.Partner, RelationshipNature.Friend, RelationshipNature.Single,
            RelationshipNature.Private, RelationshipNature.Other, RelationshipNature.Unknown
        };

        private readonly IDataService _dataService;

        /// <summary>The window closes with this result.</summary>
        public event EventHandler<bool?> ClosingRequest;

        /// <summary>Raised after couples changed their nature.</summary>
        public event Action RelationsChanged;

        public RelationshipEditNatureViewModel(IDataService dataService)
        {
            _dataService = dataService;
            From = RelationshipNature.Unknown;
            To = RelationshipNature.Spouse;
        }

        public RelationshipNature From { get; set; }

        public RelationshipNature To { get; set; }

        private IEnumerable<IRelationship> Relationships
        {
            get
            {
                return ((DataManager)_dataService).NextDB.DbRelationshipManager.GetAllIDs()
                    .Select(id => _dataService.Relationships.Get((RelationshipID)id)).Where(r => r != null);
            }
        }

        /// <summary>How many couples have each nature (natures no couple has are left out).</summary>
        public IList<KeyValuePair<RelationshipNature, int>> Counts
        {
            get
            {
                var counts = Relationships.GroupBy(r => r.Nature).ToDictionary(g => g.Key, g => g.Count());
                return CoupleNatures.Where(counts.ContainsKey).Select(n => new KeyValuePair<RelationshipNature, int>(n, counts[n])).ToList();
            }
        }

        /// <summary>
        /// Gives every couple of nature From the nature To; returns how many changed.
        /// </summary>
        public int Change()
        {
            if (From == To)
                return 0;
            var changing = Relationships.Where(r => r.Nature == From).ToList();
            if (changing.Count == 0)
                return 0;
            using (CommandManager.Current != null ? new CommandBoundary(string.Format("{0} → {1}", From, To), CommandManager.Current) : null)
            {
                foreach (var relationship in changing)
                    relationship.Nature = To;
            }
            RelationsChanged?.Invoke();
            return changing.Count;
        }

        public void Close()
        {
            ClosingRequest?.Invoke(this, true);
        }

        public void Dispose()
        {
            ClosingRequest = null;
            RelationsChanged = null;
        }
    }
}
