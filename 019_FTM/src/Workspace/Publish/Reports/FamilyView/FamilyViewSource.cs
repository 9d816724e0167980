/*
 * Builds the flat list of report items for the family view from the context's root person.
 * LoadItemsSource always puts a tree item at position 0 and a relationship item at position 1,
 * then appends one child item per child, followed by blank child rows. The tree item receives the
 * root person and three ancestor generations in breadth-first order. The relationship item
 * receives the couple's names, birth and death details and marriage text. The children come from
 * the couple, or from all of the root person's relationships when there is no couple.
 */
using FTM.Reports;
using FTM.Reports.Utils;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.Common;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;

namespace FTM.Workspace.Publish.Reports.FamilyView
{
    public class FamilyViewSource : BaseReportSource<FamilyViewContext>
    {
        /// <summary>
        /// Rebuilt on every load; it is null before the first load, so ItemsCountImpl reports 0
        /// until then.
        /// </summary>
        private List<BaseItem> _items;

        public FamilyViewSource(FamilyViewContext ctx)
            : base(ctx)
        {
            // Registers the header template that appears above the table of child rows.
            AddTableHeader(ChildItem.HEADER, "ChildItemHeader");
        }

        #region implementation

        protected override int ItemsCountImpl => _items?.Count ?? 0;

        /// <summary>
        /// There is no bounds check here; idx must be below ItemsCountImpl.
        /// </summary>
        protected override FTM.Reports.ReportDataItem CreateItemAtIndexImpl(int idx) => _items[idx];

        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            // Base preparation
            base.LoadItemsSource(src, token);

            // Initializing items
            _items = new List<BaseItem>();
            // Each item's index is the list count before it is added, so it matches its position:
            // tree 0, relationship 1, children from 2 on.
            TreeItem treeItem = new TreeItem(_items.Count, Context); _items.Add(treeItem);
            RelationshipItem relItem = new RelationshipItem(_items.Count, Context); _items.Add(relItem);

            // Preparing persons
            IPerson rootPerson = Context.RootPerson;
            IRelationship rootRelationship = Context.Relationship;
            // When only an ID is set, the relationship is looked up through the root person, which
            // must be non-null here.
            if (rootRelationship == null && Context.RelationshipID != RelationshipID.None)
            {
                rootRelationship = rootPerson.GetRelationship(Context.RelationshipID);
            }

            // Tree generation
            FillTreeItem(treeItem, rootPerson);

            // Relationship information
            if (rootRelationship != null)
            {
                IPerson person1 = rootRelationship.Primary;
                if (person1 != null)
                {
                    // Primary always fills the husband slot and Secondary the wife slot, whatever
                    // their recorded sex.
                    WritePerson(person1, relItem.HusbandInfo);
                }

                IPerson person2 = rootRelationship.Secondary;
                if (person2 != null)
                {
                    WritePerson(person2, relItem.WifeInfo);
                }

                // Only the preferred marriage fact is used; without one, MarriageStr is left
                // unset.
                IFact marriageFact = ((IFactContainer)rootRelationship).Facts.GetPreferred(FactTypeID.Marriage);
                if (marriageFact != null)
                {
                    relItem.MarriageStr = ((IFormattableEx)marriageFact).ToString();
                }
            }
            else
            {
                // With no relationship, the root person appears alone: in the husband slot if
                // male, otherwise in the wife slot.
                WritePerson(rootPerson, rootPerson.Sex == Sex.Male ? relItem.HusbandInfo : relItem.WifeInfo);
            }

            // Children
            WriteChildren(rootPerson, rootRelationship);
        }

        private void FillTreeItem(TreeItem treeItem, IPerson person)
        {
            // Base item
            treeItem.AddPerson(GetPersonInfo(person));

            // Parents
            IRelationship preferredParents = person.GetPreferredParents();
            // A missing parent stays as a null entry, so each ancestor keeps its fixed slot in the
            // tree.
            List<IPerson> genPersons = new List<IPerson>
            {
                preferredParents?.Primary,
                preferredParents?.Secondary
            };
            // Three further generations follow the root: 2 parents, 4 grandparents and 8
            // great-grandparents, 15 entries in all.
            FillTreeItem(treeItem, genPersons, 3);
        }

        /// <summary>
        /// Works breadth-first: it adds this generation's persons in order, collects their parents
        /// in pairs, then recurses. With 3 generations it adds 2 persons and collects 4; at 2 it
        /// adds 4 and collects 8; at 1 it adds 8 persons marked mini and collects none, which ends
        /// the recursion.
        /// </summary>
        private void FillTreeItem(TreeItem treeItem, List<IPerson> genPersons, int generations)
        {
            List<IPerson> nextGenPersons = new List<IPerson>();
            foreach (IPerson person in genPersons)
            {
                // Base item
                TreeItem.PersonInfo info = GetPersonInfo(person);
                treeItem.AddPerson(info);

                // Parents
                if (generations > 1)
                {
                    // A null person still contributes two null parents, so the slot count doubles
                    // in every generation even across gaps.
                    IRelationship preferredParents = person?.GetPreferredParents();
                    nextGenPersons.Add(preferredParents?.Primary);
                    nextGenPersons.Add(preferredParents?.Secondary);
                }
                else
                {
                    info.IsMini = true;
                }
            }

            // Next generation
            if (nextGenPersons.Count > 0)
            {
                FillTreeItem(treeItem, nextGenPersons, generations - 1);
            }
        }

        private TreeItem.PersonInfo GetPersonInfo(IPerson person)
        {
            // An empty info keeps the slot occupied for an unknown ancestor.
            if (person == null) return new TreeItem.PersonInfo();
            return new TreeItem.PersonInfo
            {
                Context = Context,
                ImageInfo = Context.GetPersonPhotoInfo(person, true),
                Name = ((IFormattableEx)person.Name)?.ToString(),
                NameTag = FormatExtras.ExtrasWithHyperlinkToPerson(person),
                Lifespan = ((IFormattableEx)person).ToString("ls"),
            };
        }

        private void WritePerson(IPerson person, RelationshipItem.PersonInfo info)
        {
            info.Name = ((IFormattableEx)person.Name)?.ToString();
            info.NameTag = FormatExtras.ExtrasWithHyperlinkToPerson(person);
            // Each field becomes null when the fact, its date or its place is missing.
            info.BirthDate = ((IFormattableEx)person.Birth?.Date)?.ToString();
            info.BirthPlace = ((IFormattableEx)person.Birth?.Place)?.ToString();
            info.DeathDate = ((IFormattableEx)person.Death?.Date)?.ToString();
            info.DeathPlace = ((IFormattableEx)person.Death?.Place)?.ToString();
        }

        private void WriteChildren(IPerson person, IRelationship relationship)
        {
            // Maps each child's ID to how the child relates to the couple; a later assignment for
            // the same ID replaces the earlier one.
            Dictionary<PersonID, ChildItem.BlendedKind> kinds = new Dictionary<PersonID, ChildItem.BlendedKind>();
            List<IPerson> children = new List<IPerson>();

            if (relationship != null)
            {
                foreach (var c in relationship.GetChildren(true))
                {
                    children.Add(c.Person);
                    kinds[c.Person.ID] = ChildItem.BlendedKind.Couple;
                }

                if (Context.ShowBlendedFamilies)
                {
                    // Husband blended children
                    if (relationship.Primary != null)
                    {
                        foreach (IRelationship husbRel in relationship.Primary.GetRelationships(false))
                        {
                            // The shared relationship is skipped so that the couple's own children
                            // are not listed again as his or hers.
                            if (husbRel.ID != relationship.ID)
                            {
                                foreach (var c in husbRel.GetChildren(true))
                                {
                                    children.Add(c.Person);
                                    kinds[c.Person.ID] = ChildItem.BlendedKind.His;
                                }
                            }
                        }
                    }

                    // Wife blended children
                    if (relationship.Secondary != null)
                    {
                        foreach (IRelationship wifeRel in relationship.Secondary.GetRelationships(false))
                        {
                            if (wifeRel.ID != relationship.ID)
                            {
                                foreach (var c in wifeRel.GetChildren(true))
                                {
                                    children.Add(c.Person);
                                    kinds[c.Person.ID] = ChildItem.BlendedKind.Her;
                                }
                            }
                        }
                    }

                    // Sorting by date of birth
                    DateComparer comparer = new DateComparer();
                    // Sorting by birth date happens only in the blended case; otherwise children
                    // keep the order in which relationships and children were enumerated.
                    children.Sort((i1, i2) => comparer.Compare(i1.Birth?.Date, i2.Birth?.Date));
                }
            }
            else
            {
                // With no couple, every child gets the same kind from the root person's sex: His
                // if male, Her otherwise.
                ChildItem.BlendedKind kind = person.Sex == Sex.Male ? ChildItem.BlendedKind.His : ChildItem.BlendedKind.Her;
                foreach (IRelationship rel in person.GetRelationships(false))
                {
                    foreach (var c in rel.GetChildren(true))
                    {
                        children.Add(c.Person);
                        kinds[c.Person.ID] = kind;
                    }
                }
            }

            // Children items
            foreach (IPerson child in children)
            {
                // Every listed child was given an entry in kinds when added, so this lookup finds
                // one.
                WriteChild(child, kinds[child.ID]);
            }

            // Extra children items
            for (int i = 0; i < Context.ExtraChildren; ++i)
            {
                WriteChild(null, ChildItem.BlendedKind.Couple);
            }
        }

        private void WriteChild(IPerson person, ChildItem.BlendedKind kind)
        {
            if (person == null)
            {
                // A null person gives a row with only its kind set and every text field left
                // empty.
                _items.Add(new ChildItem(_items.Count, Context) { Kind = kind });
                return;
            }

            ChildItem item = new ChildItem(_items.Count, Context)
            {
                Kind = kind,
                Name = ((IFormattableEx)person.Name)?.ToString(),
                NameTag = FormatExtras.ExtrasWithHyperlinkToPerson(person),
                SexLetter = SexFormatInfo.Format("A", person.Sex),
                BirthStr = GetFactStr(person.Birth),
                DeathStr = GetFactStr(person.Death),
            };
            _items.Add(item);
        }

        private static string GetFactStr(IFact fact)
        {
            if (fact == null) return null;
            string date = ((IFormattableEx)fact.Date)?.ToString();
            string place = ((IFormattableEx)fact.Place)?.ToString();
            if (date != null && place != null)
                return date + "\n" + place;
            // Returns date and place on two lines when both exist, otherwise whichever exists, or
            // null when neither does. For example, date "1900" with no place gives just "1900".
            return date ?? place;
        }

        #endregion
    }
}
