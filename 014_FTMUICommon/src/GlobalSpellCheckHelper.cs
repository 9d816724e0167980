/*
 * Scans the data service's records for text that fails a NetSpell check, as work for a
 * BackgroundWorker. DoWork reads the chosen FindOptions flags and the Spelling instance from
 * FindArgs, sizes the progress total, then runs one Find*Texts method per selected category. Each
 * of these takes id-and-text tuples from an extended database manager and tests every text with
 * IsStringClean. For each failure it passes the record, fetched from the in-memory manager, to
 * OnMatchFound, and it advances progress by one per tuple. CanCheckWord decides which words skip
 * TestWord entirely.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using FTM.Data;
using FTM.Data.NextDB.Managers.Extended;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using NetSpell.SpellChecker;

namespace FTM.UI.Common {
    public class GlobalSpellCheckHelper : DBObjectFinder {
        /// <summary>
        /// Matches any character outside A-Z, so no match means the word is all capitals, e.g.
        /// "USA"; "U.S." still matches because of the dots.
        /// </summary>
        private readonly Regex _upperRegex = new Regex(@"[^A-Z]", RegexOptions.Compiled);
        private readonly Regex _digitRegex = new Regex(@"\d", RegexOptions.Compiled);
        /// <summary>
        /// Matches any non-digit, so no match means the word is digits only, e.g. "1850".
        /// </summary>
        private readonly Regex _letterRegex = new Regex(@"\D", RegexOptions.Compiled);

        public GlobalSpellCheckHelper(IDataService data)
            : base(data) {
        }

        public GlobalSpellCheckHelper(IDataService data, bool pauseOnFound)
            : base(data, pauseOnFound) {
        }

        /// <summary>
        /// e.Argument must be a FindArgs whose FindCriteria is a Spelling, or the casts throw
        /// InvalidCastException. Cancellation is checked before counting, before scanning and after
        /// every category, setting e.Cancel each time.
        /// </summary>
        public override void DoWork(object sender, DoWorkEventArgs e) {
            var worker = (BackgroundWorker)sender;
            var options = ((FindArgs)e.Argument).Options;
            var speller = (Spelling)((FindArgs)e.Argument).FindCriteria;
            if (worker.CancellationPending) {
                e.Cancel = true;
                return;
            }

            // Sources counts citations plus master sources because both are scanned under that one
            // flag; e.g. Facts|Notes with 200 facts and 50 notes gives 250.
            _total = ((options & FindOptions.Facts) > 0 ? _data.Facts.Count : 0) +
                     ((options & FindOptions.Notes) > 0 ? _data.Notes.Count : 0) +
                     ((options & FindOptions.Tasks) > 0 ? _data.Tasks.Count : 0) +
                     ((options & FindOptions.Sources) > 0 ? _data.Citations.Count + _data.MasterSources.Count : 0) +
                     ((options & FindOptions.Media) > 0 ? _data.Media.Count : 0);

            if (worker.CancellationPending) {
                e.Cancel = true;
                return;
            }

            // The service must be a DataManager, whose NextDB supplies the database managers; each
            // is cast to its extended interface to reach the spell-check queries.
            var nextDb = ((DataManager)_data).NextDB;
            if ((options & FindOptions.Facts) > 0) {
                FindFactTexts(worker, speller, _data.Facts, (IExtendedDbFactManager)nextDb.DbFactManager);
            }

            if ((options & FindOptions.Notes) > 0) {
                FindNoteTexts(worker, speller, _data.Notes, (IExtendedDbNoteManager)nextDb.DbNoteManager);
            }

            if ((options & FindOptions.Sources) > 0) {
                FindSourceTexts(worker, speller, _data.MasterSources, (IExtendedDbMasterSourceManager)nextDb.DbMasterSourceManager);
            }

            // Sources is tested twice so that master sources are scanned before citations.
            if ((options & FindOptions.Sources) > 0) {
                FindCitationTexts(worker, speller, _data.Citations, (IExtendedDbCitationManager)nextDb.DbCitationManager);
            }

            if ((options & FindOptions.Media) > 0) {
                FindMediaTexts(worker, speller, _data.Media, (IExtendedDbMediaFileManager)nextDb.DbMediaFileManager);
            }

            if ((options & FindOptions.Tasks) > 0) {
                FindTaskTexts(worker, speller, _data.Tasks, (IExtendedDbTaskManager)nextDb.DbTaskManager);
            }

            if (worker.CancellationPending) {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Item1 is the fact ID and Item2 its text; a failing text reports the fact object, not the
        /// text.
        /// </summary>
        private void FindFactTexts(BackgroundWorker bw, Spelling speller, FactManager facts, IExtendedDbFactManager factManager) {
            var factInfos = factManager.GetFactInfoForSpellCheck();
            foreach (var factInfo in factInfos) {
                if (bw.CancellationPending) {
                    OnCancel();
                }

                if (!IsStringClean(speller, factInfo.Item2)) {
                    OnMatchFound(facts.Get((FactID)factInfo.Item1));
                }

                // Progress advances once per tuple, whether or not it matched.
                UpdateProgress(1);
            }
        }

        private void FindNoteTexts(BackgroundWorker bw, Spelling speller, NoteManager notes, IExtendedDbNoteManager noteManager) {
            var noteInfos = noteManager.GetNoteInfoForSpellCheck();
            foreach (var noteInfo in noteInfos) {
                if (bw.CancellationPending) {
                    OnCancel();
                }

                // Note text goes through Utils.RtfToText first, so RTF control words are not
                // tested as words.
                if (!IsStringClean(speller, Utils.RtfToText(noteInfo.Item2, true))) {
                    OnMatchFound(notes.Get((NoteID)noteInfo.Item1));
                }

                UpdateProgress(1);
            }
        }

        private void FindSourceTexts(BackgroundWorker bw, Spelling speller, SourceManager sources, IExtendedDbMasterSourceManager masterSourceManager) {
            var masterSourceInfos = masterSourceManager.GetMasterSourceInfoForSpellCheck();
            foreach (var masterSourceInfo in masterSourceInfos) {
                if (bw.CancellationPending) {
                    OnCancel();
                }

                // Master source text is converted from RTF the same way as notes.
                if (!IsStringClean(speller, Utils.RtfToText(masterSourceInfo.Item2, true))) {
                    OnMatchFound(sources.Get((SourceID)masterSourceInfo.Item1));
                }

                UpdateProgress(1);
            }
        }

        private void FindCitationTexts(BackgroundWorker bw, Spelling speller, CitationManager citations, IExtendedDbCitationManager citationManager) {
            var citationInfos = citationManager.GetCitationInfoForSpellCheck();
            foreach (var citationInfo in citationInfos) {
                if (bw.CancellationPending) {
                    OnCancel();
                }

                // A citation fails if any of its four texts fails; || stops at the first failure,
                // and only Item4 is converted from RTF.
                if (!IsStringClean(speller, citationInfo.Item2) ||
                    !IsStringClean(speller, citationInfo.Item3) ||
                    !IsStringClean(speller, Utils.RtfToText(citationInfo.Item4, true)) ||
                    !IsStringClean(speller, citationInfo.Item5)) {
                    // Citation IDs are cast to SourceID for the lookup.
                    OnMatchFound(citations.Get((SourceID)citationInfo.Item1));
                }

                UpdateProgress(1);
            }
        }

        private void FindMediaTexts(BackgroundWorker bw, Spelling speller, MediaManager media, IExtendedDbMediaFileManager mediaFileManager) {
            var mediaInfos = mediaFileManager.GetMediaInfoForSpellCheck();
            foreach (var mediaInfo in mediaInfos) {
                if (bw.CancellationPending) {
                    OnCancel();
                }

                // A media item fails if either of its two texts fails.
                if (!IsStringClean(speller, mediaInfo.Item2) ||
                    !IsStringClean(speller, mediaInfo.Item3)) {
                    OnMatchFound(media.Get((MediaID)mediaInfo.Item1));
                }

                UpdateProgress(1);
            }
        }

        private void FindTaskTexts(BackgroundWorker bw, Spelling speller, TaskManager tasks, IExtendedDbTaskManager taskManager) {
            var taskInfos = taskManager.GetTaskInfoForSpellCheck();
            foreach (var taskInfo in taskInfos) {
                if (bw.CancellationPending) {
                    OnCancel();
                }

                if (!IsStringClean(speller, taskInfo.Item2)) {
                    OnMatchFound(tasks.Get((TaskID)taskInfo.Item1));
                }

                UpdateProgress(1);
            }
        }

        /// <summary>
        /// Null or empty text counts as clean. Split() with no arguments breaks on whitespace, so a
        /// double space yields an empty entry, which is skipped. Punctuation stays on the word, so
        /// "house," is tested as is. All stops at the first word that fails TestWord.
        /// </summary>
        private bool IsStringClean(Spelling speller, string txt) {
            if (String.IsNullOrEmpty(txt)) {
                return true;
            }

            return txt.Split().All(word => string.IsNullOrEmpty(word) || !CanCheckWord(speller, word) || speller.TestWord(word));
        }

        /// <summary>
        /// Returns false for words to skip: all-capital words when IgnoreAllCapsWords is set, words
        /// containing a digit when IgnoreWordsWithDigits is set, and all-digit words always. E.g.
        /// "Smith1" is skipped only under IgnoreWordsWithDigits, while "1850" is skipped under any
        /// settings.
        /// </summary>
        public bool CanCheckWord(Spelling speller, string word)
        {
            if (speller.IgnoreAllCapsWords && !_upperRegex.IsMatch(word))
                return false;
            if (speller.IgnoreWordsWithDigits && _digitRegex.IsMatch(word))
                return false;
            if (!_letterRegex.IsMatch(word))
                return false;

            return true;
        }
    }
}
