/*
 * Treats a master source's comment as a single find-and-spell-check match. WhatFound returns the
 * comment and sets the done flag, and DoReplace stores the corrected text converted from RTF.
 * WhereFound reuses the citation location format, filling it with the comments label and the
 * source title.
 */
using System;
using System.Text.RegularExpressions;

using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    class SpellCheckMasterSourceResult : FoundResult
    {
        IMasterSource _result;

        public SpellCheckMasterSourceResult(IMasterSource result) : base(result)
        {
            _result = result;
        }

        public override void DoFind(bool next)
        {
        }

        public override void DoReplace(string replaceText)
        {
            _result.Comment = Utils.RtfToText(replaceText);
        }

        public override string WhatFound()
        {
            _doneMatching = true;
            return _result.Comment;
        }

        public override string WhereFound()
        {
            var whatFound = string.Format(FTM.Shared.GlobalStrings.FindReplaceCitationWhereFound, FTM.Shared.GlobalStrings.CommentsInSentence, _result.Title);
            return Regex.Replace(whatFound, "<(.|\\n)*?>", string.Empty);
        }
    }
}
