/*
 * Builds the rows for a notes report: for each selected person it collects person, research, fact
 * and relationship notes that pass the report's show options, formats them with the body text
 * style, and groups them into one NoteDataItem per person. GenerateData gets the people sorted and
 * filtered to the report's IDs, works on them in parallel into an array indexed by sorted
 * position, then compacts it so the sort order survives. Fact and relationship notes get a prefix
 * naming the other person, merged into RTF by GetNoteText when the note is RTF. DataSource only
 * has rows after GenerateData has run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.SortedList;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// this class will setup and evaluate local properties and produce the list that is used
    /// for databinding when the report is rendered
    /// </summary>
    public sealed class NotesReportDataProvider : IReportBindable
    {
        /// <summary>
        /// Supplies the font styles, name options, person IDs and every show flag that GenerateData
        /// and AddNotestoNoteDataItem read.
        /// </summary>
        private readonly ResearchNoteReportOptions _reportOptions;

        /// <summary>
        /// Empty until GenerateData runs, which replaces it with a new list; a read-only wrapper
        /// taken from DataSource before that still wraps the old list.
        /// </summary>
        private List<NoteDataItem> _noteDataItems;

        /// <summary>
        /// Polled at the start of each person and inside every note, fact and relationship loop;
        /// when true the parallel loop is told to break and the inner loops stop, and people
        /// already finished stay in the result.
        /// </summary>
        public bool CancelReportGeneration { get; set; }

        public NotesReportDataProvider(ResearchNoteReportOptions reportOptions)
        {
            _reportOptions = reportOptions;
            _noteDataItems = new List<NoteDataItem>();
        }

        /// <summary>
        /// The public interface to access the report data source
        /// </summary>
        public object DataSource => _noteDataItems.AsReadOnly();

        /// <summary>
        /// The concrete data source
        /// </summary>
        public List<NoteDataItem> ReportDataSource => _noteDataItems;

        /// <summary>
        /// Fills _noteDataItems with one row per person who ends up with at least one note, in the
        /// order of the sorted person list.
        /// </summary>
        public void GenerateData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            /*
             * please note -- we specifically don't include the scope as we are really generating the list based on the filtered subset interactively
             */

            TextOptions textOptions;
            // The body text key selects the body text style; if it is absent textOptions stays null and is
            // still passed to the formatting calls.
            _reportOptions.FontOptions.TextOptionsDictionary.TryGetValue((int)TextType.Report_Body, out textOptions);
            // Chosen once before the loop and shared read-only by every parallel iteration when
            // each name is formatted.
            IncludedItemOptions nameOptions = ReportUtils.GetNameOptions(_reportOptions.ItemsToIncludeOptions.IncludedItemsList);

            // The people collection must support both sorting and person management; if either
            // cast fails the method returns and _noteDataItems keeps its previous contents, an
            // empty list on a first call.
            IFtmSortedPersonProvider sortedPeopleProvider = _reportOptions.IDataService.People as IFtmSortedPersonProvider;
            IFtmPersonManager ftmPersonManager = sortedPeopleProvider as IFtmPersonManager;
            if (ftmPersonManager == null) return;

            IFtmPersonSortedList sortedPeople;
            if (FTM.Shared.Settings.Default.NameOptionsUseMarriedName) // the settings we need are in a back compat setting and it's expected that a user would have the default set and make a selection here to get the right name format
            {
                FTM.Shared.Settings.Default.NameOptionsUseMarriedName = false;
                // GetSorted is awaited synchronously through Result, so this call blocks until the
                // sorted list is ready.
                sortedPeople = sortedPeopleProvider.GetSorted().Result;
                FTM.Shared.Settings.Default.NameOptionsUseMarriedName = true;
            }
            else sortedPeople = sortedPeopleProvider.GetSorted().Result;

            // Distinct keeps each person once, so IDs 5, 5, 9 become 5, 9 and person 5 gets a
            // single row.
            List<int> items = _reportOptions.PersonIds.Distinct().ToList();

            sortedPeople.SetFilteredIds(items).Wait(); // the sort is specified as part of the report configuration

            // One slot per filtered person; each iteration writes only its own index i, so no
            // locking is needed, and people who are skipped or have no notes leave their slot
            // null.
            var tmp = new NoteDataItem[sortedPeople.Count];

            int count = sortedPeople.Count;
            // The current cleanup state is saved so the finally block can restore exactly it, even
            // if an iteration throws.
            bool cleanupDisabled = WeakEventManagerHelper.IsCleanupDisable;
            WeakEventManagerHelper.DisableCleanup(true);
            try
            {
                Utils.FtmParallelFor(0, count, (i, state) =>
                {
                    var person = sortedPeople[i];
                    if (this.CancelReportGeneration)
                    {
                        state.Break();
                    }

                    // When privatizing, a person with no Death fact is skipped entirely and gets
                    // no row.
                    if (ReportUtils.Privatize && person.Death == null)
                    {
                        return;
                    }

                    string previewName =
                        ReportUtils.FormatPersonName(person, nameOptions, "R");

                    // The "ls" text of the person is shown in parentheses after the formatted name
                    // and is also kept on its own as BirthDeath.
                    var noteDataitem = new NoteDataItem() {PersonName = String.Format("{0} ({1})", previewName, person.ToString("ls"))};

                    noteDataitem.PersonId = person.ID.ToString();

                    noteDataitem.BirthDeath = person.ToString("ls");
                    

                    // The explicit cast throws InvalidCastException if GetAll returns anything
                    // other than a List<INote>; sorting groups the notes by type before they are
                    // added.
                    List<INote> noteList = (List<INote>)((INoteContainer)person).Notes.GetAll();
                    noteList.Sort(SortByNoteType);




                    foreach (var note in noteList)
                    {
                        if (this.CancelReportGeneration)
                        {
                            break;
                        }
                        // General and Fact notes are labelled as person notes; every other type
                        // that passes the filters, including Research, gets the research label.
                        bool isPersonNote = note.Type == NoteType.General || note.Type == NoteType.Fact;

                        // Filters run in order: private notes, then person notes, then research
                        // notes; a note of any other type is only dropped when it is private.
                        if (note.IsPrivate && !_reportOptions.ShowPrivateNotes) continue;
                        if (isPersonNote && !_reportOptions.ShowPersonNotes) continue;
                        if (note.Type == NoteType.Research && !_reportOptions.ShowResearchNotes) continue;

                        // Body style is applied first and the trailing paragraph tag is stripped
                        // afterwards, the same two steps AddNotestoNoteDataItem uses.
                        string noteText = ReportUtils.ApplyReportBodyFormattingToNote(textOptions, note.Text);
                        noteText = ReportUtils.RemoveLastParagraphTag(noteText);
                        NoteInfo noteInfo = new NoteInfo
                                            {
                                                NoteType = isPersonNote ? String.Format(Resources.NoteLabel, FTM.Shared.GlobalStrings.Person) : String.Format(Resources.NoteLabel, FTM.Shared.GlobalStrings.Research.ToProper()),
                                                NoteText = noteText
                                            };

                        noteDataitem.AddNoteInfo(noteInfo);

                    }

                    // Covers the person's own facts and then the facts of each relationship, each
                    // labelled with the fact type's label followed by the fact note label.
                    if (_reportOptions.ShowFactNotes)
                    {
                        string noteLabel = String.Format(Resources.NoteLabel, Resources.Fact);
                        foreach (var fact in person.Facts.GetAll())
                        {
                            if (this.CancelReportGeneration)
                            {
                                break;
                            }
                            AddNotestoNoteDataItem((INoteContainer)fact, fact.Type.Label + " " + noteLabel, noteDataitem, textOptions, person);
                        }
                        foreach (var rel in person.GetRelationships(false))
                        {
                            if (this.CancelReportGeneration)
                            {
                                break;
                            }
                            foreach (var fact in rel.Facts.GetAll())
                            {
                                if (this.CancelReportGeneration)
                                {
                                    break;
                                }
                                AddNotestoNoteDataItem((INoteContainer)fact, fact.Type.Label + " " + noteLabel, noteDataitem, textOptions, person);
                            }
                        }
                    }



                    // Notes held on the relationship itself, as opposed to its facts, all share
                    // one label.
                    if (_reportOptions.ShowRelationshipNotes)
                    {
                        var noteLabel = String.Format(Resources.NoteLabel, FTM.Shared.GlobalStrings.Relationship);
                        foreach (var rel in person.GetRelationships(false))
                        {
                            if (this.CancelReportGeneration)
                            {
                                break;
                            }
                            AddNotestoNoteDataItem((INoteContainer)rel, noteLabel, noteDataitem, textOptions, person);
                        }
                    }

                    // Only a person with at least one collected note fills their slot; the rest
                    // stay null and are dropped when the array is compacted.
                    if (0 < noteDataitem.NoteInfos.Count)
                    {
                        tmp[i] = noteDataitem;
                    }
                });
            }
            finally
            {
                WeakEventManagerHelper.DisableCleanup(cleanupDisabled);
            }

            // flatten the array removing nulls (people without notes leave empty holes in the array)
            // Also: Parallel() is not guaranteed to act in an ordered way, so go ahead and rebuild the array into a collection to maintain order. 
            _noteDataItems = tmp.Where(a => a != null).ToList();
        }

        /// <summary>
        /// Non-null notes compare by the CompareTo of their Type, so notes of the same type end up
        /// next to each other; two nulls compare equal.
        /// </summary>
        private static int SortByNoteType(INote x, INote y)
        {
            int sort;
            if (x == null)
            {
                sort = y == null ? 0 : 1;
            }
            else
            {
                sort = y == null ? 1 : x.Type.CompareTo(y.Type);
            }
            return sort;
        }

        /// <summary>
        /// Returns an empty string when the fact or its date is null, so callers can test the
        /// result with IsNullOrEmpty.
        /// </summary>
        private static string GetFactDateString(IFact fact)
        {
            string noteFactDateString = string.Empty;
            if (fact != null && fact.Date != null)
            {
                noteFactDateString = fact.Date.ToString();
            }
            return noteFactDateString;
        }

        /// <summary>
        /// Loop through the notes of the note container and call AddNoteInfo() to add them to the item
        /// </summary>
        /// <param name="noteContainer"></param>
        /// <param name="noteType"></param>
        /// <param name="item"></param>
        /// <param name="textOptions"></param>
        /// <param name="person"></param>
        private void AddNotestoNoteDataItem(INoteContainer noteContainer, string noteType, NoteDataItem item, TextOptions textOptions, IPerson person)
        {
            // Only the private-note filter applies here; the person and research flags are checked
            // for person notes alone.
            foreach (INote note in noteContainer.Notes.GetAll()) 
            {
                if (note.IsPrivate && !_reportOptions.ShowPrivateNotes) continue;
                var noteInfo = new NoteInfo() {NoteType = noteType};
                string noteText = note.Text;
                // The prefix is added before the body style is applied, so the prefix is styled
                // together with the note text.
                if (noteContainer is IFact)
                {
                    noteText = GetFactNoteText((IFact) noteContainer, noteText, person);
                }
                else if (noteContainer is IRelationship)
                {
                    noteText = GetRelationshipNoteText((IRelationship) noteContainer, noteText, person);
                }
                noteText = ReportUtils.ApplyReportBodyFormattingToNote(textOptions, noteText);
                noteText = ReportUtils.RemoveLastParagraphTag(noteText);
                noteInfo.NoteText = noteText;
                item.AddNoteInfo(noteInfo);
            }
        }

        /// <summary>
        /// Adds "(spouse) " in front of the note when ReportUtils.GetSpouse finds the other
        /// partner; otherwise the text is left as it was.
        /// </summary>
        private string GetRelationshipNoteText(IRelationship noteContainer, string noteText, IPerson person)
        {
            string prefix = string.Empty;
            // we need to specify the right fact out of potentially many spouse facts
            IPerson spouse = ReportUtils.GetSpouse(person, noteContainer);
            if (spouse != null)
            {
                prefix = String.Format("({0}) ", spouse.ToString());
            }
            noteText = GetNoteText(prefix, noteText);
            return noteText;
        }

        /// <summary>
        /// Only shared facts get a prefix: with other person S and date D it becomes "(S - D) ",
        /// with no date "(S) ", and a non-shared fact gets none even when it has a date.
        /// </summary>
        private static string GetFactNoteText(IFact noteContainer, string noteText, IPerson person)
        {
            string prefix = string.Empty;
            string noteFactDateString = GetFactDateString(noteContainer);

            if (Utils.IsSharedFact(noteContainer))
            {
                // we need to specify the right fact out of potentially many shared marriage facts
                var spouse = Utils.GetOtherPersonFromSharedFact(person, noteContainer);
                if (spouse != null)
                {
                    prefix = spouse.ToString();
                    if (!string.IsNullOrEmpty(noteFactDateString))
                    {
                        prefix += " - ";
                    }
                }
            }
            if (!string.IsNullOrEmpty(prefix))
            {
                prefix = string.Format("({0}{1}) ", prefix, noteFactDateString);
            }
            noteText = GetNoteText(prefix, noteText);
            return noteText;
        }

        /// <summary>
        /// RTF bodies are merged by starting a RichTextBox with the plain prefix, appending the RTF
        /// body and reading the combined RTF back; plain bodies are simply concatenated. An empty
        /// prefix leaves the body as it is.
        /// </summary>
        private static string GetNoteText(string prefix, string body)
        {
            string noteText;
            if (RTFUtils.StringIsRtf(body))
            {
                using (var rtb = new RichTextBox())
                {
                    rtb.Text = prefix;
                    RTFUtils.AppendTextToRtb2(rtb, body);
                    noteText = rtb.Rtf;
                }
            }
            else
            {
                noteText = prefix + body;
            }
            return noteText;
        }

        public void SetupSavedElements()
        {

        }

        #region Nested Classes

        /// <summary>
        /// A value type, so AddNoteInfo stores a copy and later changes to the caller's variable do
        /// not reach the row.
        /// </summary>
        public struct NoteInfo
        {
            private string _noteType;
            public string NoteType
            {
                get { return _noteType; }
                set { _noteType = value; }
            }

            private string _noteText;
            public string NoteText
            {
                get { return _noteText; }
                set { _noteText = value; }
            }

            public NoteInfo(string noteType, string noteText)
            {
                _noteType = noteType;
                _noteText = noteText;
            }
        }

        /// <summary>
        /// One report row per person; notes are appended in the order GenerateData adds them:
        /// sorted person and research notes, then fact notes, then relationship notes.
        /// </summary>
        public class NoteDataItem
        {
            public string BirthDeath { get; set; }
            public string PersonName { get; set; }
            public string PersonId { get; set; }

            private readonly List<NoteInfo> _noteInfoList;

            public NoteDataItem()
            {
                BirthDeath = String.Empty;
                PersonName = String.Empty;
                PersonId = String.Empty;
                _noteInfoList = new List<NoteInfo>();
            }

            /// <summary>
            /// GenerateData reads Count on this view to decide whether the row is kept.
            /// </summary>
            public ReadOnlyCollection<NoteInfo> NoteInfos => _noteInfoList.AsReadOnly();

            public void AddNoteInfo(NoteInfo noteInfo)
            {
                _noteInfoList.Add(noteInfo);
            }
        }

        #endregion //Nested Class
    }
}
