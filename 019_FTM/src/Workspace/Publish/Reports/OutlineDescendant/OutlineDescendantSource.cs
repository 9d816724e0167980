/*
 * Builds the outline descendant rows by walking the root person's descendant tree depth-first.
 * Each person is followed by a spouse row when spouses are included, and then, relationship by
 * relationship, by the children's subtrees. When the context names a DescendantID, a set of
 * allowed people is built from a map that GetDescendants fills. The walk then outputs only that
 * chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;

using Microsoft.Win32;

using FTM.BaseWPF.Reports.Document;
using FTM.Charting;
using FTM.Data.Kinship;
using FTM.Reports;
using FTM.UI.PublishModule.ReportsWPF.Common;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.OutlineDescendant {

    public class OutlineDescendantSource : OutlineCommonSource<OutlineDescendantContext> {
        /// <summary>
        /// Null means no filter. Otherwise only people in this set are added, and a person outside
        /// it hides their whole subtree.
        /// </summary>
        private HashSet<PersonID> _allowedPeople;

        public OutlineDescendantSource(OutlineDescendantContext ctx, IDataService dataService) : base(ctx, dataService) {
        }

        protected override void LoadItemsSource(object src, System.Threading.CancellationToken token) {
            base.LoadItemsSource(src, token);
            var rp = Context.RootPerson;
            // A map is handed to GetDescendants only when a DescendantID is set, so the unfiltered
            // report never builds one.
            Dictionary<PersonID, PersonID> childMap = null;
            if(Context.DescendantID != null) {
                childMap = new Dictionary<PersonID, PersonID>();
            }
            var dsc = TreeDescendants.GetDescendants(rp, Context.NumGenerations, childMap);
            _allowedPeople = null;
            if(childMap != null) {
                _allowedPeople = new HashSet<PersonID>();
                PersonID id = Context.DescendantID;
                // Follows the map from DescendantID until a key is missing or maps to null; for
                // entries D→C, C→B, B→A the set becomes {D, C, B, A}. If the top person returned
                // by GetDescendants is not in the set, nothing is added.
                while(id != null) {
                    _allowedPeople.Add(id);
                    if(!childMap.TryGetValue(id, out id)) {
                        break;
                    }
                }
            }
            AddDescendants(dsc);
        }

        private void AddDescendants(IDescendantsInfo info) {
            // Spouse rows reuse the person's own generation number instead of the next one.
            if(_allowedPeople != null && !_allowedPeople.Contains(info.Person.ID)) {
                return;
            }
            AddProto(new OutlineItemPrototype(info.Person, info.Generation));
            if(info.Relationships != null) {
                foreach(var item in info.Relationships) {
                    if(Context.IncludeSpouses && item.Spouse != null) {
                        AddProto(new OutlineSpouseItemPrototype(item.Spouse, info.Generation, item.Relationship));
                    }
                    if(item.Children != null) {
                        foreach(var ch in item.Children) {
                            AddDescendants(ch);
                        }
                    }
                }
            }
        }
    }
}
