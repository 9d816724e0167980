/*
 * Builds an ancestor outline report. It gets the ancestors of the root person up to the chosen
 * number of generations. When a target ancestor is set, it keeps only the people on the chain that
 * parentMap links to that ancestor. It then walks the ancestor tree depth-first, adding a
 * prototype for each person, and optionally for that person's spouses and their children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FTM.Data.Kinship;

using FTM.Shared;

using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.ReportsWPF.Common;

using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.OutlineAncestor
{
    public class OutlineAncestorSource : OutlineCommonSource<OutlineAncestorContext>
    {
        private HashSet<PersonID> _allowedPeople;

        public OutlineAncestorSource(OutlineAncestorContext ctx, IDataService dataService) : base(ctx, dataService)
        {
        }

        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            base.LoadItemsSource(src, token);

            IPerson startPerson = Context.RootPerson;

            // parentMap is created only when a target ancestor is set, and its presence is what
            // turns on the line filter below.
            Dictionary<PersonID, PersonID> parentMap = null;
            if (Context.AncestorID != null)
            {
                parentMap = new Dictionary<PersonID, PersonID>();
            }

            AncestorInfo info = TreeAncestors.GetAncestors(startPerson, Context.NumGenerations, parentMap);

            _allowedPeople = null;
            if (parentMap != null)
            {
                _allowedPeople = new HashSet<PersonID>();
                // Follows parentMap from the target ancestor and adds each ID until an ID has no
                // entry. For example, with A mapped to B and B mapped to R, starting at A gives
                // {A, B, R}.
                PersonID pid = Context.AncestorID;
                while (pid != null)
                {
                    _allowedPeople.Add(pid);
                    if (!parentMap.TryGetValue(pid, out pid))
                    {
                        break;
                    }
                }
            }
            AddAncestors(info);
        }

        private void AddAncestors(AncestorInfo info)
        {
            // A person outside the allowed set is skipped together with the whole branch above
            // them, because the recursion to their parents never happens. If the root is not in
            // the set, nothing is added.
            if (_allowedPeople != null && !_allowedPeople.Contains(info.Person.ID))
            {
                return;
            }

            // Each person is added before their spouses, children and parents, so the outline is
            // depth-first, with the father's branch before the mother's.
            AddProto(new OutlineItemPrototype(info.Person, info.Generation));

            if (Context.IncludeSpouses)
            {
                IPerson pers = info.Person;

                // The cast to FtmPerson throws for any other IPerson implementation.
                List<IRelationship> rels = ((FTM.Data.FtmPerson)pers).GetSortedRelationships();
                foreach (IRelationship rel in rels)
                {
                    IPerson spouse = ReportUtils.GetSpouse(pers, rel);

                    if (spouse != null)
                    {
                        AddProto(new OutlineSpouseItemPrototype(spouse, info.Generation, rel));
                    }

                    // Children are only reached inside the spouses block, so IncludeChildren has
                    // no effect unless IncludeSpouses is also set. A relationship whose spouse is
                    // null still contributes its children.
                    if (Context.IncludeChildren)
                    {
                        IList<IChild> children = rel.GetChildren(true);

                        if (children != null)
                        {
                            foreach (IChild child in children)
                            {
                                // Children are placed one level above the person's generation
                                // value.
                                AddProto(new OutlineChildItemPrototype(child.Person, info.Generation + 1));
                            }
                        }
                    }
                }
            }

            if (info.Parents != null)
            {
                foreach (AncestorParentsInfo parentsInfo in info.Parents)
                {
                    if (parentsInfo.Father != null)
                    {
                        AddAncestors(parentsInfo.Father);
                    }
                    if (parentsInfo.Mother != null)
                    {
                        AddAncestors(parentsInfo.Mother);
                    }
                }
            }
        }
    }
}
