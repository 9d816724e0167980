using System;
using System.Windows;

using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule.Utilities;
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared.Interfaces;


namespace FTM.UI.PublishModule.ReportsWPF.Common
{
    /// <summary>
    /// One line describing what a media item is linked to: a label such as Person or Source plus
    /// the text to show.
    /// </summary>
    public class MediaDataItem
    {
        public BaseReportContext Context { get; }

        public string Label { get; internal set; }
        public string Text { get; internal set; }
        public bool SeparatorOnTop { get; internal set; }

        public Visibility TopSeparatorVisibility
        {
            get 
            {
                // Collapsed rather than Hidden, so no space is kept when there is no separator.
                return SeparatorOnTop ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        public static MediaDataItem ItemWithoutLinks(BaseReportContext ctx)
        {
            return new MediaDataItem(ctx) { Text = GlobalStrings.NotLinkedToPeopleFactsOrSources };
        }

        /// <summary>
        /// Returns null for an unrecognised owner, and for a fact whose owner is neither a person
        /// nor a relationship. The checks run in order, so an object matching several interfaces
        /// takes the first match.
        /// </summary>
        public static MediaDataItem ItemFromLinkOwner(object owner, BaseReportContext ctx)
        {
            MediaDataItem result = null;
            if (owner is IPerson)
            {
                var person = (IPerson)owner;
                var styled = new MediaDataItemStyled(ctx)
                {
                    Label = GlobalStrings.Person
                };
                FillWithName(styled.StyledText, person, ChunkType.PrimaryName, ctx);
                result = styled;
            }
            else if (owner is IRelationship)
            {
                var rel = (IRelationship)owner;
                var styled = new MediaDataItemStyled(ctx)
                {
                    Label = GlobalStrings.Relationship
                };
                bool hasPrimary = FillWithName(styled.StyledText, rel.Primary, ChunkType.RelationshipNamePrimary, ctx);
                if (rel.Secondary != null)
                {
                    // The comma is added only when a primary name was written, so a lone secondary
                    // has no leading separator.
                    if (hasPrimary)
                        styled.StyledText.AddChunk(", ", default(ChunkType));
                    FillWithName(styled.StyledText, rel.Secondary, ChunkType.RelationshipNamePrimary, ctx);
                }
                result = styled;
            }
            else if (owner is IFact)
            {
                var fact = (IFact)owner;
                var linkOwner = fact.Owner;
                if ((linkOwner != null) && (linkOwner is IPerson))
                {
                    var person = linkOwner as IPerson;
                    var styled = new MediaDataItemStyled(ctx)
                    {
                        Label = GlobalStrings.IndividualFact
                    };
                    FillWithName(styled.StyledText, person, default(ChunkType), ctx);
                    // For a private fact only the person's name is shown; its type and value are
                    // left out.
                    if (!fact.IsPrivate)
                        styled.StyledText.AddChunk(String.Format(" - {0}: {1}", fact.Type.ToString(), fact.ToString()), default(ChunkType));
                    result = styled;
                }
                else if ((linkOwner != null) && (linkOwner is IRelationship))
                {
                    var rel = linkOwner as IRelationship;
                    // Shared facts are plain text without person links, e.g. "A, B - Type: value",
                    // or just "A, B" when the fact is private.
                    var parStr = String.Empty;
                    if (rel.Primary != null)
                        parStr += rel.Primary.Name.ToString();
                    if (rel.Secondary != null)
                    {
                        if (!String.IsNullOrEmpty(parStr))
                            parStr += ", ";
                        parStr += rel.Secondary.Name.ToString();
                    }
                    var s = fact.IsPrivate ? parStr : String.Format("{0} - {1}: {2}", parStr, fact.Type.ToString(), fact.ToString());
                    result = new MediaDataItem(ctx)
                    {
                        Label = GlobalStrings.SharedFact,
                        Text = s
                    };
                }
            }
            else if (owner is ICitation)
            {
                var cit = (ICitation)owner;
                result = new MediaDataItem(ctx) {  Label = GlobalStrings.SourceCitation, Text = cit.ToString() };
            }
            else if (owner is IMasterSource)
            {
                var src = (IMasterSource)owner;
                result = new MediaDataItem(ctx) { Label = GlobalStrings.Source, Text = src.ToString() };
            }
            return result;
        }

        /// <summary>
        /// Adds the person's formatted name as a chunk that links to that person. Returns false,
        /// adding nothing, for a null person so callers can skip separators.
        /// </summary>
        private static bool FillWithName(IInlinedTextProcessor proc, IPerson person, ChunkType type, BaseReportContext ctx)
        {
            if (person == null)
                return false;

            var s = ReportUtils.FormatPersonName(person, ctx.IncludedItemLookup[FactTypeID.Name], "R");
            proc.AddChunkWithExtras(s, type, FormatExtras.ExtrasWithHyperlinkToPerson(person));

            return true;
        }

        internal MediaDataItem(BaseReportContext context)
        {
            this.Context = context;
        }
    }

    public class MediaDataItemStyled : MediaDataItem
    {
        public ReportInlinesProcessor StyledText { get; }

        internal MediaDataItemStyled(BaseReportContext context)
            : base(context)
        {
            this.StyledText = new ReportInlinesProcessor();
        }
    }
}
