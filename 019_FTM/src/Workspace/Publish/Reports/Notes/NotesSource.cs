/*
 * Builds the notes report content. LoadItemsSource takes a map of person IDs to persons, sorts
 * those persons, and for each one adds a header prototype followed by note prototypes that pass
 * the context's filters. A header with nothing after it is dropped again. Rows are created from
 * prototypes on demand by index. TryIndexPersons registers each header's person.
 * RenderDocumentNoTable groups each header with the note rows that follow it and writes them with
 * the notes paragraph style set up in SetupDocumentPart.
 */
using System.Collections.Generic;
using System.Threading;

using FTM.Data;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.SortedList;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.BaseWPF.Reports.Document;

using FTM.Charting.Shared.Models;

using FTM.Reports;

using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;

namespace FTM.Workspace.Publish.Reports.Notes
{
    public class NotesSource : BaseReportSource<NotesContext>
    {
        protected internal const string STYLE_NAME_NOTES = "FTM Notes Contents";
        /// <summary>
        /// Paragraph style that SetupDocumentPart defines and RenderGrouppedItems uses for the note
        /// text.
        /// </summary>
        protected internal readonly ParagraphStyleID STYLE_ID_NOTES = new ParagraphStyleID("NotesContents");

        /// <summary>
        /// Stays null until a load succeeds, and ItemsCountImpl reports 0 while it is null.
        /// </summary>
        private List<NotesItemPrototype> _prototypes;

        public NotesSource(NotesContext ctx) : base(ctx)
        {
        }

        protected override int ItemsCountImpl => _prototypes?.Count ?? 0;

        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            return _prototypes[idx].CreateItem(idx, Context);
        }

        protected override bool IsNoDataReportSupported => true;

        protected override ReportDataItem CreateNoDataReportItemImpl()
        {
            return new NoteItem(0, Context);
        }

        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            base.LoadItemsSource(src, token);

            // The source must be an IReadOnlyDictionary<int, IPerson>, or the cast throws. Only
            // its keys are used, as the ID filter below.
            var indexedPersons = (IReadOnlyDictionary<int, IPerson>)src;

            var fpm = Context.DataService.People as IFtmPersonManager;
            // When the people manager is not an IFtmPersonManager, the method returns without
            // assigning _prototypes, so it keeps its current value.
            if (fpm == null)
            {
                return;
            }

            IFtmPersonSortedList sorted;
            // The married-name option is switched off while the sorted list is fetched, so the
            // sort does not use married names. It is then set back to true. The .Result call
            // blocks until the sort finishes.
            if (FTM.Shared.Settings.Default.NameOptionsUseMarriedName)
            {
                FTM.Shared.Settings.Default.NameOptionsUseMarriedName = false;
                sorted = fpm.GetSorted().Result;
                FTM.Shared.Settings.Default.NameOptionsUseMarriedName = true;
            }
            else
            {
                sorted = fpm.GetSorted().Result;
            }

            // The sorted list is disposed when loading ends, including when cancellation throws.
            using (sorted)
            {
                token.ThrowIfCancellationRequested();
                // Restricts the sorted list to the requested person IDs and blocks until the
                // filter is applied.
                sorted.SetFilteredIds(new List<int>(indexedPersons.Keys), FilterMode.Include).Wait();

                _prototypes = new List<NotesItemPrototype>();

                var nameOptions = ReportUtils.GetNameOptions(Context.ItemsOptions.IncludedItemsList);

                for (int i = 0; i < sorted.Count; i++)
                {
                    token.ThrowIfCancellationRequested();

                    IPerson person = sorted[i];
                    // When Privatize is on, only persons with a Death record are included. When it
                    // is off, every person is included.
                    if ((ReportUtils.Privatize && person.Death != null) || !ReportUtils.Privatize)
                    {
                        LoadNotesForPerson(person, nameOptions);
                    }
                }
            }
        }

        internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
        {
            base.SetupDocumentPart(part, callbacks);

            // The notes style is based on the default paragraph style, gets its display name, and
            // is indented by 10.
            IParagraphStyle style = part.GetParagraphStyle(STYLE_ID_NOTES);
            style.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            style.SetName(STYLE_NAME_NOTES);
            style.ParagraphFormat.SetIndentation(10);
        }

        /// <summary>
        /// Always returns true. With no prototypes loaded, no person is indexed.
        /// </summary>
        internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
        {
            if (_prototypes != null)
            {
                foreach (var proto in _prototypes)
                {
                    proto.AddIndexedPersons(brrc);
                }
            }
            return true;
        }

        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // Note rows are collected after the current header. When the next header arrives, the
            // previous group is rendered and the list is cleared. The last group is rendered only
            // if it has notes.
            PersonHeaderItem headerItem = null;
            List<NoteItem> items = new List<NoteItem>();

            for (int i = 0; i < ItemsCount; i++)
            {
                var item = CreateItemAtIndex(i);
                if (item is PersonHeaderItem personItem)
                {
                    if (headerItem != null)
                    {
                        RenderGrouppedItems(headerItem, items, renderer, renderContext);
                    }

                    headerItem = personItem;
                    // The list is reused for the next group, which works because
                    // RenderGrouppedItems has finished with it by this point.
                    items.Clear();
                }
                else if (item is NoteItem noteItem)
                {
                    items.Add(noteItem);
                }
            }
            if (items.Count > 0)
            {
                RenderGrouppedItems(headerItem, items, renderer, renderContext);
            }
        }

        private void RenderGrouppedItems(PersonHeaderItem header, IReadOnlyList<NoteItem> items, IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // The header uses the contents header style. Each note's label is written as its own
            // paragraph at contents level 3, followed by the note text in the notes style.
            header.Header.RenderToContent(renderer, STYLE_ID_CONTENTS_HEADER, this, renderContext);

            foreach (var item in items)
            {
                using (IParagraph p = renderer.AddParagraph(STYLE_ID_DEFAULT_LABEL))
                {
                    p.Format?.SetContentsLevel(ContentsLevel.Level3);
                    p.AddText(item.Label);
                }

                item.Text.RenderToContent(renderer, STYLE_ID_NOTES, this, renderContext);
            }
        }

		private void LoadNotesForPerson(IPerson person, IncludedItemOptions nameOptions)
        {
            List<INote> notes = null;

            // The header is added before knowing whether any note follows. The check at the end of
            // the method removes it again if none does.
            _prototypes.Add(new PersonHeaderPrototype(person, nameOptions));

            foreach (INote note in ((INoteContainer)person).Notes.GetAll())
            {
                // General and Biography notes count as person notes. The private test comes first,
                // so a private Research note is skipped when private notes are hidden, even if
                // research notes are shown. Types other than person and Research notes are
                // filtered only by the private flag.
                bool personNote = note.Type == NoteType.General || note.Type == NoteType.Biography;
                if ((note.IsPrivate && !Context.ShowPrivateNotes) ||
                    (personNote && !Context.ShowPersonNotes) ||
                    (note.Type == NoteType.Research && !Context.ShowResearchNotes))
                {
                    continue;
                }

                if (notes == null)
                {
                    notes = new List<INote>();
                }
                notes.Add(note);
            }

            if (notes != null)
            {
                // Sorting by NoteType value groups notes by type. List.Sort is not stable, so
                // notes of the same type may change their relative order.
                notes?.Sort(SortByNoteType);
                foreach (var note in notes)
                {
                    // General and Biography notes get the person label. Every other type, not only
                    // Research, gets the research label.
                    string noteType = note.Type == NoteType.General || note.Type == NoteType.Biography
                        ? string.Format(Resources.NoteLabel, GlobalStrings.Person)
                        : string.Format(Resources.NoteLabel, GlobalStrings.Research.ToProper());
                    NotePrototype proto = new NotePrototype(note, noteType);
                    _prototypes.Add(proto);
                }
            }

            // Relationships are fetched only when fact notes or relationship notes are needed, and
            // both blocks below share this list.
            IList<IRelationship> rels = Context.ShowFactNotes || Context.ShowRelationshipNotes ? person.GetRelationships() : null;

            if (Context.ShowFactNotes)
            {
                string noteType = string.Format(Resources.NoteLabel, Resources.Fact);
                foreach (IFact fact in person.Facts.GetAll())
                {
                    // Notes on the person's own facts come first, then notes on the facts of each
                    // of the person's relationships, all with the same fact label.
                    // AddNotesFromContainer applies only the private filter.
                    AddNotesFromContainer((INoteContainer)fact, noteType);
                }


                foreach (IRelationship rel in rels)
                {
                    foreach (IFact fact in rel.Facts.GetAll())
                    {
                        AddNotesFromContainer((INoteContainer)fact, noteType);
                    }
                }
            }

            if (Context.ShowRelationshipNotes)
            {
                string noteType = string.Format(Resources.NoteLabel, GlobalStrings.Relationship);
                foreach (IRelationship rel in rels)
                {
                    AddNotesFromContainer((INoteContainer)rel, noteType);
                }
            }

            // The list always holds at least this person's header here. If the header is still
            // last, no note was added for the person, so it is removed. For example, a person
            // whose only note is private is dropped when private notes are hidden.
            int cnt = _prototypes.Count;
            if (_prototypes[cnt - 1] is PersonHeaderPrototype)
            {
                _prototypes.RemoveAt(cnt - 1);
            }
        }

        /// <summary>
        /// Adds one prototype per note in the container, skipping private notes unless
        /// ShowPrivateNotes is set. No note-type filter is applied.
        /// </summary>
        private void AddNotesFromContainer(INoteContainer container, string noteType)
        {
            foreach (INote note in container.Notes.GetAll())
            {
                if (!note.IsPrivate || Context.ShowPrivateNotes)
                {
                    NotePrototype proto = new NotePrototype(note, noteType);
                    _prototypes.Add(proto);
                }
            }
        }

        /// <summary>
        /// Two non-null notes are ordered by their NoteType value.
        /// </summary>
        private static int SortByNoteType(INote x, INote y)
        {
            if (x != null)
            {
                return y != null ? x.Type.CompareTo(y.Type) : 1;
            }

            return y != null ? 1 : 0;
        }
    }
}
