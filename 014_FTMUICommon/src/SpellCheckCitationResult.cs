/*
 * Walks one citation through its text fields for find and spell check, one field at a time. The
 * fieldSwitch state names the current field. DoFind advances it, WhatFound returns that field's
 * text, DoReplace writes corrected text back to it and WhereFound describes it. The order is
 * citation text, location, abbreviation and then footnote, after which the done flag is set.
 */
using System;
using System.Text.RegularExpressions;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    class SpellCheckCitationResult : FoundResult
    {
        ICitation _result;
        /// <summary>
        /// Starts at CitationText, the enum's zero value, so the first WhatFound reads the citation
        /// text without any DoFind call.
        /// </summary>
        private FieldSwitch fieldSwitch;
        /// <summary>
        /// Display name of the current field, changed in step with fieldSwitch inside DoFind.
        /// </summary>
        string _fieldFoundIn = FTM.Shared.GlobalStrings.CitationText;
        public SpellCheckCitationResult(ICitation result) : base(result)
        {
            _result = result;
        }

        public override void DoFind(bool next)
        {
                // Each call moves one step: CitationText to Location, then to Abbreviation, then
                // either to Footnote or straight to done. Once done is set, further calls change
                // nothing.
                if (_doneMatching == false)
                {
                    switch(fieldSwitch)
                    {
                        case FieldSwitch.CitationText:
                            _fieldFoundIn = FTM.Shared.GlobalStrings.CitationDetail;
                            fieldSwitch = FieldSwitch.Location;
                            break;
                        case FieldSwitch.Location:                            
                            _fieldFoundIn = FTM.Shared.GlobalStrings.ReferenceNote;
                            fieldSwitch = FieldSwitch.Abbreviation;
                            break;
                        case FieldSwitch.Abbreviation:
                            // The footnote is visited only when neither bit 1 nor bit 2 of Info is
                            // set. For example, Info 4 gives 4&2=0 and 4&1=0, so Footnote comes
                            // next, while Info 3 ends matching here.
                            if (((int)_result.Info & 2) != 2 && ((int)_result.Info & 1) != 1)
                            {
                                _fieldFoundIn = FTM.Shared.GlobalStrings.Footnote;
                                fieldSwitch = FieldSwitch.Footnote;
                            }
                            else
                            {
                                this._doneMatching = true;
                                fieldSwitch = FieldSwitch.None;
                            }
                            break;
                        case FieldSwitch.Footnote:
                            this._doneMatching = true;
                            fieldSwitch = FieldSwitch.None;
                            break;
                        default:
                            this._doneMatching = true;
                            break;
                    };
                }
        }

        public override void DoReplace(string replaceText)
        {
            // Text goes back into whichever field is current, and in the None state nothing is
            // written. Only the footnote keeps the replacement as given; WhatFound converts the
            // footnote from RTF when reading it instead.
            switch (fieldSwitch)
            {
                case FieldSwitch.Abbreviation:
                    _result.Abbreviation = Utils.RtfToText(replaceText, true) ;
                    break;
                case FieldSwitch.CitationText:
                    _result.CitationText = Utils.RtfToText(replaceText);
                    break;
                case FieldSwitch.Location:
                    _result.Location = Utils.RtfToText(replaceText);
                    break;
                case FieldSwitch.Footnote:
                    _result.Footnote = replaceText;
                    break;
               
            }
        }

        public override string WhatFound()
        {
            var answer = "";
            switch (fieldSwitch)
            {
                case FieldSwitch.CitationText:
                    answer = _result.CitationText;
                    break;
                case FieldSwitch.Location:
                    answer = _result.Location;
                    break;
                case FieldSwitch.Abbreviation:
                    answer = _result.Abbreviation;
                    break;
                case FieldSwitch.Footnote:
                    answer = Utils.RtfToText(_result.Footnote);
                    break;
            }
            return answer;
        }

        public override string WhereFound()
        {
            var whatFound = string.Format(FTM.Shared.GlobalStrings.FindReplaceCitationWhereFound, _fieldFoundIn, Utils.RtfToText(_result.ToString()));
            // Strips tags non-greedily, including across newlines, so "in <b>Notes</b>" becomes
            // "in Notes".
            return Regex.Replace(whatFound, "<(.|\\n)*?>", string.Empty);
        }

        private enum FieldSwitch
        {
            CitationText, Location, Abbreviation, Footnote, None
        }
    }
}
