/*
 * Treats one fact's description text as a single find-and-spell-check match. The constructor
 * builds the owner label and dates once. WhatFound returns the text and marks matching done,
 * DoReplace writes the corrected plain text back, and WhereFound describes the fact together with
 * its owner and dates.
 */
using System;
using System.Text.RegularExpressions;

using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    class SpellCheckFactResult : FoundResult
    {
        IFact _fact;
        string _factOwnerLabel = "";
        string _factDates = "";
        public SpellCheckFactResult(IFact result) : base(result)
        {
            _fact = result;
             // A person owner gives its name plus its "ls" formatted text in brackets. A
             // relationship gives both partner names, with a lower-case unknown for a missing
             // partner, and no dates. Any other owner leaves both labels empty.
             if (((IOwned)_fact).Owner is IPerson)
            {
                IPerson P = ((IOwned)_fact).Owner as IPerson;
                _factOwnerLabel = P.Name.ToString();
                 _factDates = string.Format("({0})",P.ToString("ls"));
            }
             else if (((IOwned)_fact).Owner is IRelationship)
             {
                 IRelationship R = ((IOwned)_fact).Owner as IRelationship;
                 string primaryLabel = (R.Primary != null) ? R.Primary.Name.ToString() : FTM.Shared.GlobalStrings.Unknown.ToLower();
                 string secondaryLabel = (R.Secondary != null) ? R.Secondary.Name.ToString() : FTM.Shared.GlobalStrings.Unknown.ToLower();
                 _factOwnerLabel = string.Format(FTM.Shared.GlobalStrings.TheRelationshipOf, 
                     primaryLabel,
                     secondaryLabel);
                  _factDates = "";
             }
        }

        /// <summary>
        /// There is nothing to advance here: a fact has one field, so matching ends in WhatFound.
        /// </summary>
        public override void DoFind(bool next)
        {
        }

        public override void DoReplace(string replaceText)
        {
            _fact.Text = Utils.RtfToText(replaceText, true);
        }

        public override string WhatFound()
        {
            _doneMatching = true;
            return _fact.Text;
        }

        public override string WhereFound()
        {
            var whatFound = string.Format(FTM.Shared.GlobalStrings.FindReplaceFactWhereFound, _fact.Type.Label, "description", _factOwnerLabel, _factDates);
            return Regex.Replace(whatFound, "<(.|\\n)*?>", string.Empty);
        }
    }
}
