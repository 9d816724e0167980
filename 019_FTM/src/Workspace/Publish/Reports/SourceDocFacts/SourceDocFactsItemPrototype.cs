using System;
using System.Diagnostics.Eventing.Reader;
using System.Windows;

using FTM.Reports;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.ReportsWPF.Common;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceDocFacts
{
    internal class SourceDocFactsItemPrototype : SourceBasePrototype
    {
        ICitation _citation;

        internal SourceDocFactsItemPrototype(IPerson person, IFact fact, ICitation citation, PersonFormatInfo nameFormat) 
            : base(fact, person, nameFormat) {

            _citation = citation;
        }

        #region IComparable

        public override int CompareTo(object obj)
        {
            // Any other type, or null, sorts before this prototype.
            var other = obj as SourceDocFactsItemPrototype ;
            if (other == null)
                return 1;

            int cmp =  base.CompareTo(obj);
            if (cmp == 0) 
                cmp = (int)this._citation.ID - (int)other._citation.ID;

            return (cmp < 0) ? -1 : ((cmp > 0) ? 1 : 0);
        }
        #endregion

        internal override void AdjustWithPrevious(SourceBasePrototype prev)
        {
            base.AdjustWithPrevious(prev);

            int currCitIdx = 1;

            // Only a previous prototype of this type can continue a fact. Otherwise numbering
            // restarts at 1.
            if (prev is SourceDocFactsItemPrototype prevCitItem)
            {
                bool sameFact = Fact != null && Fact.Equals(prevCitItem.Fact);

                // When a new fact starts and the previous fact had exactly one citation, that
                // citation is reset to 0 so it is shown without a number. With fact A cited once
                // and then fact B, A goes from 1 to 0 and B gets 1.
                if (!sameFact && prevCitItem._citationIdx == 1) {
                    // dissociate from fact heading item
                    prevCitItem._citationIdx = 0;
                }

                // Another citation of the same fact continues the count. A, A, A gives 1, 2, 3.
                currCitIdx = sameFact ? (prevCitItem._citationIdx + 1) : 1;
            }

            this._citationIdx = currCitIdx;
        }

        // for multiple citaions
        int _citationIdx = 0;

        #region Export

        protected internal ReportDataItem CreateItem(int idx, SourceDocFactsContext ctx)
        {
            string citSrcString = null, citString = null, citRatingString = null;

            var citSrc = _citation.Master;
            // The master source title is built here, with a placeholder title when the citation
            // has no master source.
            if (citSrc != null)
            {
                citSrcString = citSrc.ToString();

                // The note about attached images follows the title after a space, or stands alone
                // when the title is empty.
                if (citSrc is IMediaContainer mc && mc.Media?.Count > 0)
                {
                    if (!String.IsNullOrEmpty(citSrcString))
                        citSrcString += " ";
                    citSrcString += GlobalStrings.SourceIncludesImages;
                }
                if (citSrc.Repository != null)
                {
                    var repoString = citSrc.Repository.ToString();
                }
            }
            else
            {
                citSrcString = GlobalStrings.NoSourceTitle;
            }
            
            if (_citation != null)
            {
                try
                {
                    // The citation text is stored as RTF and turned into plain text. If the
                    // conversion throws, the raw string is used instead.
                    citString = Utils.FastRtfToText(_citation.ToString());
                }
                catch
                {
                    citString = _citation.ToString();
                }

                // Media attached to the citation itself adds its own notice, using the same
                // spacing rule as the source title.
                if (_citation is IMediaContainer cmc && cmc.Media?.Count > 0)
                {
                    if (!String.IsNullOrEmpty(citString))
                        citString += " ";
                    citString += GlobalStrings.SourceCitationIncludesImages;
                }
            }
            else
            {
                citString = GlobalStrings.NoSourceCitationInformation;
            }

            // Citations with index 0 or 1 pass this prototype as the fact, so the item shows the
            // fact rows. Later citations pass null and add only their citation. Index 0 gives an
            // empty CitationIndex label.
            var item = new SourceDocFactsItem(this._citationIdx > 1 ? null : this, HeaderID, IsLastInTable, idx, ctx)
            {
                CitationString = citString,
                CitationIndex = _citationIdx > 0 ? $"{_citationIdx}" : ""
            };

            if (ctx.IncludeCitationRating)
            {
                // A rating is produced only for citations that implement IEvidence. Other
                // citations leave Rating unset.
                var evd = _citation as IEvidence;
                if (evd != null)
                {
                    citRatingString = String.Format(GlobalStrings.SourceRating, evd.Score, (evd.Calculated) ? GlobalStrings.CalcualtedRating : String.Empty);
                    // A justification, when present, goes on a new line under the formatted score.
                    if (!String.IsNullOrEmpty(evd.Justification))
                        citRatingString += "\r\n" + evd.Justification;
                    item.SetRating(evd.Score, citRatingString);
                }
            }
            
            if (ctx.IncludeCitationNotes && _citation is INoteContainer cnc)
            {
                // Each note's RTF text is appended to the item's Notes in the order the container
                // returns the notes.
                foreach(var currnote in cnc.Notes.GetAll())
                {
                    item.Notes.AddRTF(currnote.Text, ChunkType.NoteText);
                }
            }
            return item;
        }
        #endregion
    }
}
