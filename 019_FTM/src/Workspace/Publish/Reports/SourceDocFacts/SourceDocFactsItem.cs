/*
 * One entry of the documented-facts report: a citation, optionally preceded by its fact's label
 * and text, and optionally followed by a star rating and notes. The visibility properties let the
 * data template collapse the fact, rating and notes parts when they are absent. TableId ties the
 * item to its person's table header. The separator is shown when the item is the last one in its
 * table.
 */
using System;
using System.Windows;

using FTM.Shared;
using FTM.Reports;
using FTM.UI.PublishModule.ReportsWPF.Common;

namespace FTM.Workspace.Publish.Reports.SourceDocFacts
{
    public class SourceDocFactsItem : ReportDataItemGeneric<SourceDocFactsContext>
    {
        /// <summary>
        /// This is null for later citations of a fact that an earlier item already shows, so
        /// FactLabel and FactText return null and the fact part is collapsed.
        /// </summary>
        SourceFactItem _factItem;
        string _headerId;

        public override string DataTemplateKey { get => "SourceDocFactsItem"; }
        public override string TableId { get => _headerId; }

        public string CitationString { get; set; }
        
        public string CitationIndex { get; set; }

        public string FactLabel { get => _factItem?.Label; }

        public string FactText { get => _factItem?.Text; }
        public Visibility FactVisibility { get => (_factItem == null) ? Visibility.Collapsed : Visibility.Visible; }
        public bool HasFactInfo { get => _factItem != null ; }

        /// <summary>
        /// The filled and empty star glyphs that SetRating combines into Rating.
        /// </summary>
        const char RatingStar = '\ue735';
        const char RatingEmptyStar = '\ue734';
        /// <summary>
        /// Rating always holds exactly this many glyphs, whatever the score.
        /// </summary>
        const int RationStarMaxCount = 4;
        public string RatingLabel { get => "Rating:"; }
        public string Rating { get; private set; }
        public string RatingString { get; private set; }

        /// <summary>
        /// Rating stays null until SetRating runs, so the rating part is hidden for citations that
        /// have no evidence score.
        /// </summary>
        public Visibility RatingVisibility { get => string.IsNullOrWhiteSpace(Rating) ? Visibility.Collapsed : Visibility.Visible; }

        public string NotesLabel { get => GlobalStrings.Notes + ":"; }
        public ParagraphWithInlines Notes { get; private set; }
        public Visibility NotesVisibility { get => (Notes == null || Notes.IsEmpty) ? Visibility.Collapsed : Visibility.Visible; }

        public SourceDocFactsItem(
            SourceFactItem factItem, string headerId,
            bool isLastInTable,
            int idx, SourceDocFactsContext ctx)
            : base(idx, ctx)
        {
            this._factItem = factItem;
            this._headerId = headerId;
            this.DisplaySeparator = isLastInTable;
            // Notes starts as an empty paragraph rather than null, so the prototype can append
            // notes directly. The zero-data constructor leaves it null, which NotesVisibility
            // handles.
            this.Notes = new ParagraphWithInlines();
        }

        #region For Zero Data
        private SourceDocFactsItem(int idx, SourceDocFactsContext ctx) : base(idx, ctx) {
        }

        public static ReportDataItem CreateItemWithoutData(int idx, SourceDocFactsContext ctx)
        {
            return new SourceDocFactsItem(idx, ctx);
        }
        #endregion

        /// <summary>
        /// Fills the first score glyphs and leaves the rest empty. A score of 2 gives two filled
        /// stars and then two empty ones. A score of 0 or less gives all empty stars, and 4 or more
        /// gives all filled.
        /// </summary>
        public void SetRating(int score, string ratingStr)
        {
            var text = new char[RationStarMaxCount];
            for (int i=0; i< text.Length; i++)
            {
                text[i] =  ( i < score) ? RatingStar : RatingEmptyStar;
            }
            this.Rating = new String(text);
            this.RatingString = ratingStr;
        }
    }
}
