/*
 * Wraps notes, tasks and media items as FoundResult objects for spell checking. Each one supplies
 * the text to check through WhatFound, a location line with angle-bracket tags stripped through
 * WhereFound, and a write-back path through DoReplace. The inherited _doneMatching flag tells the
 * caller an item has no more text to offer. Note and task results set it on their first WhatFound
 * call, while the media result steps from caption to description on each DoFind call.
 */
using System;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.UI.Common {
    internal class SpellCheckNoteResult : FoundResult {
        INote _result;
        string _notetype = "";
        string _noteOwnerString = "";

        /// <summary>
        /// The owner is tested in a fixed order: person, fact, relationship, citation, master
        /// source, media. If none matches, both description strings stay empty.
        /// </summary>
        public SpellCheckNoteResult(INote result) : base(result) {
            _result = result;
            // get note owner description for this note
            if (((IOwned)_result).Owner is IPerson) {
                _notetype = GlobalStrings.PersonInSentence;
                // A research note on a person takes the research label in place of the person
                // label.
                if ( _result.Type == NoteType.Research ) {
                   _notetype = GlobalStrings.Research; 
                }
                _noteOwnerString = getPersonNoteOwnerString( ((IOwned)_result).Owner as IPerson );
            }
            else if (((IOwned)_result).Owner is IFact) {
                IFact f = ((IOwned)_result).Owner as IFact;
                _notetype = string.Format(GlobalStrings.X_fact,f.Type.Label);
                // For a fact, the owner string comes from the fact's own owner; any owner other
                // than a person or relationship leaves it empty.
                if (((IOwned)f).Owner is IPerson) {
                    _noteOwnerString = getPersonNoteOwnerString(((IOwned)f).Owner as IPerson);
                }
                else if (((IOwned)f).Owner is IRelationship) {
                    _noteOwnerString = getRelationshipNoteOwnerString(((IOwned)f).Owner as IRelationship);
                }
            }
            else if (((IOwned)_result).Owner is IRelationship) {
                IRelationship r = ((IOwned)_result).Owner as IRelationship;
                _notetype = GlobalStrings.RelationshipInSentence;
                _noteOwnerString = getRelationshipNoteOwnerString(r);
            }
            else if (((IOwned)_result).Owner is ICitation) {
                ICitation c = ((IOwned)_result).Owner as ICitation;
                _notetype = GlobalStrings.SourceCitationInSentence;
                _noteOwnerString = c.ToString() ;
            }
            else if (((IOwned)_result).Owner is IMasterSource) {
                IMasterSource s = ((IOwned)_result).Owner as IMasterSource;
                _notetype = GlobalStrings.SourceTitleTitleInSentence;
                _noteOwnerString = s.ToString();
            }
            else if (((IOwned)_result).Owner is IMedia) {
                IMedia m = ((IOwned)_result).Owner as IMedia;
                _notetype = GlobalStrings.MediaLabelInSentence;
                _noteOwnerString = m.ToString();
            }
        }
        string getRelationshipNoteOwnerString( IRelationship r ) {
            // A missing partner on either side is shown as the lower-cased unknown label.
            string val1 = r.Primary !=null ? r.Primary.Name.ToString() : GlobalStrings.Unknown.ToLower(); 
            string val2 = r.Secondary != null ? r.Secondary.Name.ToString() : GlobalStrings.Unknown.ToLower(); 
            return string.Format(GlobalStrings.TheRelationshipOf, val1, val2 );
        }
        string getPersonNoteOwnerString(IPerson p) {
            // Gives the name followed by the person's "ls" formatted string in parentheses.
            return String.Format("{0} ({1})",p.Name.ToString(),p.ToString("ls")); 
        }
        public override void DoFind(Boolean next) {
        }
        public override void DoReplace(string replaceText) {
            // Stores the replacement as given, with no RTF conversion, unlike the task and media
            // results.
            _result.Text = replaceText;
        }
        public override string WhatFound() {
            // Marking done here means a note is checked in a single pass.
            _doneMatching = true;
            return Utils.RtfToText(_result.Text, false);
        }
        public override string WhereFound() {
            // The non-greedy pattern removes each tag, even one that spans a newline, so
            // "<b>Note</b>" becomes "Note".
            return System.Text.RegularExpressions.Regex.Replace(String.Format(GlobalStrings.FoundInTheNoteFor,_notetype, _noteOwnerString),"<(.|\\n)*?>",string.Empty);
        }
    }

    internal class SpellCheckTaskResult : FoundResult {
        ITask _result;

        public SpellCheckTaskResult(ITask result)
            : base(result) {
            _result = result;
        }

        public override void DoFind(Boolean next) {
        }

        public override void DoReplace(string replaceText) {
            // Converts the replacement with the flag set to true, while note descriptions use
            // false.
            _result.Text = Utils.RtfToText( replaceText, true);
        }
        public override string WhatFound() {
            _doneMatching = true;
            // Returns the stored task text unchanged.
            return _result.Text;
        }
        public override string WhereFound() {
            return System.Text.RegularExpressions.Regex.Replace(String.Format(GlobalStrings.FindReplaceTaskWhereFound, _result.Text), "<(.|\\n)*?>", string.Empty);
        }
    }

    internal class SpellCheckMediaResult : FoundResult {

        /// <summary>
        /// Gives the order in which a media item's fields are visited; Done means no field is left.
        /// </summary>
        enum FieldSwitch {
            Caption,
            Description,
            Done
        }

        IMedia _result;
        /// <summary>
        /// Stays empty while the caption is current and is set to the description label once DoFind
        /// moves on.
        /// </summary>
        string _fieldFoundIn = "";
        FieldSwitch fieldSwitch = FieldSwitch.Caption;

        public SpellCheckMediaResult(IMedia result)
            : base(result) {
            _result = result;
        }
        /// <summary>
        /// Trace from Caption: the first call moves to Description, and the second sets done. After
        /// that, the guard means further calls change nothing.
        /// </summary>
        public override void DoFind(Boolean next) {
            if (!_doneMatching) {
                switch (fieldSwitch) {
                    case FieldSwitch.Caption:
                        _fieldFoundIn = GlobalStrings.Description;
                        fieldSwitch = FieldSwitch.Description;
                        break;
                    case FieldSwitch.Description:
                        _doneMatching = true;
                        fieldSwitch = FieldSwitch.Done;
                        break;
                    case FieldSwitch.Done:
                        _doneMatching = true;
                        break;
                }
            }
        }
        public override void DoReplace(string replaceText) {
            // In the Done state no field is written.
            switch (fieldSwitch) {
                case FieldSwitch.Caption:
                    _result.Caption = Utils.RtfToText(replaceText, true);
                    break;
                case FieldSwitch.Description:
                    _result.Description = Utils.RtfToText(replaceText, false);
                    break;
            }
        }
        public override string WhatFound() {
            string result = "";
            // In the Done state this returns an empty string.
            switch (fieldSwitch) {
                case FieldSwitch.Caption:
                    result = _result.Caption;
                    break;
                case FieldSwitch.Description:
                    result = _result.Description;
                    break;
            }
            return result;
        }
        public override string WhereFound() {
            return System.Text.RegularExpressions.Regex.Replace(String.Format(GlobalStrings.FindReplaceMediaWhereFound, _fieldFoundIn, _result.Caption), "<(.|\\n)*?>", string.Empty);
        }
    }

}
