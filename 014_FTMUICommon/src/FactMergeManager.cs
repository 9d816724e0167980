/*
 * Merges several facts of one type and one owner into a single fact. AddMergeFact or AddMergeFacts
 * collects facts, and each one must share the owner and type of the first fact collected.
 * ProposeResultFact folds the collected facts into one FactData using the date, place and text
 * rules, and returns null on any conflict. The caller then sets ResultFact, and MergeFacts writes
 * it onto the first fact, moves the other facts' citations, media and notes onto it, and deletes
 * those facts from the owner. The deleted facts are recorded in DeletedFacts and the surviving
 * fact in MergedFact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.Data;

namespace FTM.UI.Common
{
    public class FactMergeManager
    {
        /// <summary>
        /// Does nothing when ResultFact is null; otherwise DeletedFacts is replaced with a new list
        /// before any change is made.
        /// </summary>
        public void MergeFacts(bool isPrivate)
        {
            if(ResultFact == null)
                return;
            DeletedFacts = new List<FactData>();
            // All edits run inside the using block, so the CommandMergeDuplicateFacts object is
            // disposed when the block ends, including when an exception is thrown.
            using (new CommandMergeDuplicateFacts())
            {
                // Takes the owner of the first fact that has a non-null owner; since CanFactMerge
                // admits only facts with the same owner, this is the container all the facts are
                // deleted from.
                IFactContainer con = _factsToMerge.Where(f => f is IOwned && (f as IOwned).Owner != null).Select(f => (f as IOwned).Owner as IFactContainer).FirstOrDefault();

                // use the first fact as base fact
                IFact mainFact = _factsToMerge[0];
                if (mainFact != null)
                {
                    mainFact.Date = ResultFact.Date;
                    mainFact.Place = ResultFact.Place;
                    // ResultFact holds a Text object while the fact takes a plain string; a null
                    // Text stays null.
                    mainFact.Text = ResultFact.Text == null ? null : ResultFact.Text.Text;
                    mainFact.IsPrivate = isPrivate;

                    // merge citation, media and notes
                    HandleAttachments(mainFact);

                    MergedFact = mainFact;

                    // Every fact whose ID differs from the main fact's ID is deleted, and the
                    // value returned by Delete is kept in DeletedFacts.
                    for (int i = 0; i < _factsToMerge.Count; i++)
                    {
                        IFact f = _factsToMerge[i];
                        if (f.ID != mainFact.ID)
                        {
                            DeletedFacts.Add(con.Facts.Delete(f));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each fact other than the target, attaches its citations and media to the target and
        /// folds its notes into the target's notes.
        /// </summary>
        private void HandleAttachments(IFact fact)
        {
            foreach (IFact f in _factsToMerge)
            {
                // skip oneself
                if (f == fact)
                    continue;

                // citation
                ICitationContainer fc1 = f as ICitationContainer;
                ICitationContainer fc2 = fact as ICitationContainer;
                foreach (var cc in fc1.Citations.GetAll())
                {
                    fc2.Citations.Attach(cc);
                }

                // media
                IMediaContainer fie1 = f as IMediaContainer;
                IMediaContainer fie2 = fact as IMediaContainer;
                foreach (var cc in fie1.Media.GetAll())
                {
                    fie2.Media.Attach(cc);
                }

                // notes
                using (RichTextBoxEx rtb = new RichTextBoxEx())
                {
                    INoteContainer no1 = f as INoteContainer;
                    INoteContainer no2 = fact as INoteContainer;

                    foreach (var node in no1.Notes.GetAll())
                    {
                        // Only the target's first note is compared and appended to. Example: the
                        // target has no notes and the source has notes A and B; A is created on
                        // the target, then B is compared with A and appended to it if their texts
                        // differ.
                        INote item = no2.Notes.GetAll().FirstOrDefault();
                        if (item != null)
                        {
                            rtb.Clear();
                            string str1 = string.Empty;
                            string str2 = string.Empty;
                            // If the text is not valid RTF, setting Rtf throws and the raw text is
                            // used for the comparison.
                            try
                            {
                                rtb.Rtf = item.Text;
                                str1 = rtb.Text;
                            }
                            catch
                            {
                                str1 = item.Text;
                            }
                            rtb.Clear();
                            try
                            {
                                rtb.Rtf = node.Text;
                                str2 = rtb.Text;
                            }
                            catch
                            {
                                str2 = node.Text;
                            }

                            // string.Compare is culture-aware and case-sensitive; when the plain
                            // texts are equal, nothing is appended.
                            if (string.Compare(str1, str2) != 0)
                            {
                                item.Text = Utils.RtfAppend(item.Text, node.Text, true);
                            }
                        }
                        else
                        {
                            no2.Notes.Create(new NoteData(node));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty list accepts any fact; after that, a fact must have the same Owner reference
        /// and Type ID as the first collected fact.
        /// </summary>
        public bool CanFactMerge(IFact fact)
        {
            if (_factsToMerge.Count > 0)
            {
                IFact facttemp = _factsToMerge[0];
                if ((facttemp as IOwned).Owner != (fact as IOwned).Owner)
                {
                    return false; //"Cannot merge facts directly attached to individuals and couples with those attached to families.";
                }
                if (facttemp.Type.ID == fact.Type.ID)
                {
                    return true;
                }
            }
            else
                return true;

            return false;
        }
        public bool AddMergeFact(IFact fact)
        {
            bool res = CanFactMerge(fact);
            if (res)
            {
                _factsToMerge.Add(fact);
            }
            return res;
        }

        /// <summary>
        /// Offers every fact without stopping at the first rejection; it returns false if any fact
        /// was rejected, and the accepted facts stay collected.
        /// </summary>
        public bool AddMergeFacts(IEnumerable<IFact> facts)
        {
            bool res = true;
            foreach (var fact in facts)
            {
                if (!AddMergeFact(fact))
                    res = false;
            }
            return res; 
        }

        public IList<FactData> DeletedFacts
        {
            get;
            private set;
        }
        public IFact MergedFact
        {
            get;
            private set;
        }

        /// <summary>
        /// Fewer than two facts gives null. Otherwise a copy of the first fact absorbs each later
        /// fact in turn, and any conflict returns null so that the user can resolve it.
        /// </summary>
        public FactData ProposeResultFact()
        {
            if (_factsToMerge.Count <= 1)
                return null;

            FactData baseFact = null;
            for (int i = 0; i < _factsToMerge.Count; i++)
            {
                IFact fact = _factsToMerge[i];
                if (i == 0)
                {
                    baseFact = new FactData(fact);
                }
                else
                {
                    IDate resultDate = null;
                    IPlace resultPlace = null;
                    string resultText = string.Empty;

                    // Date, place and text are checked in that order, each only if the earlier
                    // check passed. The merged values are applied only when all three pass, so
                    // each later fact is compared against the values merged so far.
                    bool dateAllowMerge = CanDateAutoMerge(baseFact.Date, fact.Date, out resultDate);
                    // if date check pass, do place check
                    if (dateAllowMerge)
                    {
                        dateAllowMerge = CanPlaceAutoMerge(baseFact.Place, fact.Place, out resultPlace);
                    }
                    // if date and place check pass, do text check
                    if (dateAllowMerge)
                    {
                        dateAllowMerge = CanTextAutoMerge(baseFact.Text.Text, fact.Text, out resultText);
                    }

                    // auto merge facts
                    if (dateAllowMerge)
                    {
                        baseFact.Date = resultDate;
                        baseFact.Place = resultPlace;
                        baseFact.Text = new Text(resultText);
                    }
                    // time to prompt the user so he can resolve the conflicting facts
                    else
                    {
                        return null;
                    }
                }
            }

            return baseFact;
        }

        /// <summary>
        /// Public field that the caller sets, usually from ProposeResultFact or the user's choice,
        /// before calling MergeFacts.
        /// </summary>
        public FactData ResultFact;

        public bool CanDateAutoMerge(IDate expectedDate, IDate testDate, out IDate proposedDate)
        {
            // if any one date is null, we use the other one directly
            if (expectedDate == null || testDate == null)
            {
                // If both dates are null, the proposal is null and the check still passes.
                proposedDate = expectedDate == null ? testDate : expectedDate;
                return true;
            }

            if (expectedDate.Equals(testDate))
            {
                proposedDate = expectedDate;
                return true;
            }
            else
            {
                proposedDate = null;
                return false;
            }
        }

        public bool CanPlaceAutoMerge(IPlace expectedPlace, IPlace testPlace, out IPlace proposedPlace)
        {
            // if any one place is null, we use the other one directly
            if (expectedPlace == null || testPlace == null)
            {
                proposedPlace = expectedPlace == null ? testPlace : expectedPlace;
                return true;
            }

            // == on interface-typed operands compares references, so two separate place objects
            // conflict even if they describe the same place.
            if (expectedPlace == testPlace)
            {
                proposedPlace = expectedPlace;
                return true;
            }
            else
            {
                proposedPlace = null;
                return false;
            }
        }

        /// <summary>
        /// Example: "Born in Leeds" and "Leeds" merge to "Born in Leeds" because the longer text
        /// contains the shorter; Contains is ordinal and case-sensitive, so "leeds" and "Leeds"
        /// conflict.
        /// </summary>
        public bool CanTextAutoMerge(string expectedText, string testText, out string proposedText)
        {
            // if any one text is null or empty, we use the other one directly
            if (string.IsNullOrEmpty(expectedText) || string.IsNullOrEmpty(testText))
            {
                proposedText = string.IsNullOrEmpty(expectedText) ? testText : expectedText;
                return true;
            }

            if (expectedText == testText)
            {
                proposedText = expectedText;
                return true;
            }
            else if (expectedText.Contains(testText))
            {
                proposedText = expectedText;
                return true;
            }
            else if (testText.Contains(expectedText))
            {
                proposedText = testText;
                return true;
            }
            else
            {
                proposedText = null;
                return false;
            }
        }

        /// <summary>
        /// Collected facts in order of addition; index 0 is both the base for ProposeResultFact and
        /// the fact that MergeFacts keeps.
        /// </summary>
        private List<IFact> _factsToMerge = new List<IFact>();

    }
}
