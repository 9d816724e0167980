using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.FamilyGroup
{
    /// <summary>
    /// The items of a family group sheet: the family picture, the couple (the report's person and
    /// the chosen spouse, or the preferred one) with their facts, the couple's children with
    /// theirs (in birth order when asked), blank rows for extra children, and the notes.
    /// </summary>
    public class FamilyGroupSource : BaseReportSource<FamilyGroupContext>
    {
        private List<ReportDataItem> _items;

        public FamilyGroupSource(FamilyGroupContext ctx) : base(ctx)
        {
        }

        protected override int ItemsCountImpl => _items?.Count ?? 0;

        protected override ReportDataItem CreateItemAtIndexImpl(int idx) => _items[idx];

        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            base.LoadItemsSource(src, token);
            _items = new List<ReportDataItem>();

            IPerson person = Context.RootPerson;
            if (person == null)
                return;
            IPerson spouse = Context.Spouse;
            IRelationship rel = spouse != null ? SpouseUtil.FindRelationshipBetweenCouple(person, spouse) : person.GetPreferredRelationship();
            if (spouse == null && rel != null)
                spouse = Equals(rel.Primary, person) ? rel.Secondary : rel.Primary;

            if (Context.FamilyPicture != null)
                _items.Add(new PictureItem(_items.Count, Context) { ImageInfo = Context.GetImageInfo(Context.FamilyPicture) });

            IncludedItemOptions nameOptions = ReportUtils.GetNameOptions(Context.ItemsOptions.IncludedItemsList);
            var notes = new List<NoteInfo>();

            // The husband comes first; a couple of one sex keeps the report's person first.
            IPerson first = person, second = spouse;
            if (spouse != null && person.Sex == Sex.Female && spouse.Sex != Sex.Female)
            {
                first = spouse;
                second = person;
            }
            foreach (IPerson partner in new[] { first, second })
            {
                if (partner == null)
                    continue;
                token.ThrowIfCancellationRequested();
                string title = partner.Sex == Sex.Female ? GlobalStrings.Wife : GlobalStrings.Husband;
                var item = new SpouseItem(title, _items.Count, Context);
                item.Name.AddChunkWithExtras(ReportUtils.FormatPersonName(partner, nameOptions), PersonFormatUtilities.ChunkType.PrimaryName, PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(partner));
                AddFacts(item, partner, rel);
                if (Context.IncludeThumbnails)
                    item.ImageInfo = Context.GetPersonPhotoInfo(partner, Context.UseSilhouettes);
                _items.Add(item);
                CollectNotes(partner, notes, nameOptions);
            }

            List<IChild> children = rel?.GetChildren(true)?.Where(c => c?.Person != null).ToList() ?? new List<IChild>();
            if (Context.UseChronologicalOrder)
                children = children.OrderBy(c => c.Person.Birth?.Date?.ToString("yyyyMMdd") ?? "99999999").ToList();
            int childIdx = 0;
            foreach (IChild child in children)
            {
                token.ThrowIfCancellationRequested();
                IPerson p = child.Person;
                string gender = p.Sex == Sex.Male ? "M" : p.Sex == Sex.Female ? "F" : "U";
                var item = new ChildItem(childIdx++, gender, null, _items.Count, Context);
                var nameInfo = new FamilyGroupItem.FactInfo(p) { Label = GlobalStrings.Name };
                nameInfo.Text.AddChunkWithExtras(ReportUtils.FormatPersonName(p, nameOptions), PersonFormatUtilities.ChunkType.PersonName, PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(p));
                item.AddFactInfo(nameInfo);
                AddFacts(item, p, null);
                if (Context.IncludeThumbnails)
                    item.ImageInfo = Context.GetPersonPhotoInfo(p, Context.UseSilhouettes);
                _items.Add(item);
                CollectNotes(p, notes, nameOptions);
            }
            for (int i = 0; i < Context.ExtraChildren; i++)
                _items.Add(new ChildItem(childIdx++, string.Empty, null, _items.Count, Context));

            foreach (NoteInfo note in notes)
                _items.Add(new NoteItem(note, note.Header, _items.Count, Context));
        }

        /// <summary>
        /// The person's facts (without the preferred name, which the item shows), each with its
        /// label and text; a spouse also gets the couple's shared facts.
        /// </summary>
        private void AddFacts(FamilyGroupItem item, IPerson person, IRelationship rel)
        {
            var facts = ReportUtils.GetFactListForFactContainer(person, Context.ItemsOptions, Context.DataService, rel);
            foreach (IFact fact in facts)
            {
                if (fact?.Type == null || ReportUtils.FactIsPreferredNameFact(person, fact))
                    continue;
                FactFormatInfo ffi = (FactFormatInfo)fact.Formatter.Clone();
                if (Context.ItemsOptions.FactsUseShortPlaceName)
                    ffi.PlaceFormat = "DN";
                if (!Context.IncludedItemLookup.TryGetValue(fact.Type.ID, out IncludedItemOptions options))
                    options = new IncludedItemOptions();
                var info = new FamilyGroupItem.FactInfo(fact)
                {
                    Label = ReportUtils.GetFormattedFactLabel(fact, options, Context.ItemsOptions.FactsUseShortPlaceName)
                };
                info.Text.AddChunk(ReportUtils.FormatFactWithoutLabel(fact, options, ffi), PersonFormatUtilities.ChunkType.Plain);
                if (Context.ItemsOptions.CitationsInclude)
                {
                    Citations.AddCitationsForFact(fact);
                    info.Text.AddChunk(Citations.GetCitationString(fact), PersonFormatUtilities.ChunkType.Citation);
                }
                item.AddFactInfo(info);
            }
        }

        /// <summary>
        /// The person's notes, headed by the person's name, when person notes are included.
        /// </summary>
        private void CollectNotes(IPerson person, List<NoteInfo> notes, IncludedItemOptions nameOptions)
        {
            if (!Context.ItemsOptions.NotesPersonInclude)
                return;
            foreach (INote note in ((INoteContainer)person).Notes.GetAll())
            {
                if (note == null || string.IsNullOrEmpty(note.Text))
                    continue;
                var info = new NoteInfo
                {
                    Type = FGSNoteType.Person,
                    TypeText = GlobalStrings.Notes,
                    Header = ReportUtils.FormatPersonName(person, nameOptions)
                };
                info.Contents.AddChunk(Utils.FastRtfToText(note.Text), PersonFormatUtilities.ChunkType.NoteText);
                notes.Add(info);
            }
        }
    }
}
