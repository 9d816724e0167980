/*
 * Turns one relationship into display-ready values for a row of the marriage report. These are
 * both partners' IDs, reversed full names and hyperlink extras, a formatted status, and the
 * preferred marriage date. A missing partner becomes ID 0 and an empty name rather than null. The
 * static factory creates a placeholder row with every value left at its default.
 */
using FTM.Reports;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Marriage {

public class MarriageDataItem : ReportDataItem {
    public override string DataTemplateKey => "MarriageReportItem";
    public override string TableId => HEADER;
    public static readonly string HEADER = "MariageHeader";

    public PersonID PrimaryID { get; }
    public string PrimaryName { get; }
    public PersonID SecondaryID { get; }
    public string SecondaryName { get; }
    public FormatExtras PrimaryExtras { get; }
    public FormatExtras SecondaryExtras { get; }
    public string MarriageDate { get; }
    public string MarriageStatus { get; }
    public FormatExtras StatusExtras { get; }

    public MarriageDataItem(IRelationship rel, int idx, ReportContext ctx) : base(idx, ctx) {
        var primary = rel.Primary;
        var secondary = rel.Secondary;
        // Either partner may be null, and FullNameReversed may be null too; the chains fall back
        // to 0 and "", so the two name properties are never null.
        PrimaryID = primary?.ID ?? 0;
        PrimaryName = primary?.Name?.FullNameReversed ?? "";
        SecondaryID = secondary?.ID ?? 0;
        SecondaryName = secondary?.Name?.FullNameReversed ?? "";
        PrimaryExtras = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(primary);
        SecondaryExtras = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(secondary);
        StatusExtras = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToRelationship(rel);

        // The status is formatted only when both partners exist; with either side missing it stays
        // empty.
        MarriageStatus = rel.Primary != null && rel.Secondary != null ?
            RelationshipFormatInfo.Format("I", rel) : "";

        // some tweaking on marriage date
        var fact = rel.Facts.GetPreferred(FactTypeID.Marriage);
        if (fact != null) {
            if (fact.IsPrivate) {
                MarriageDate = GlobalStrings.Private;
            }
            else {
                MarriageDate = fact.Date?.ToString() ?? "";
            }
        }
    }

    /// <summary>
    /// Leaves every property at its default, with null strings and default IDs; its only caller is
    /// CreateItemWithoutData.
    /// </summary>
    private MarriageDataItem(int idx, ReportContext ctx) : base(idx, ctx) {
    }

    public static ReportDataItem CreateItemWithoutData(int idx,  ReportContext ctx) {
        return new MarriageDataItem(idx, ctx);
    }
}
} // end of namespace
