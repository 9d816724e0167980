/*
 * Report data item that wraps preparer information. It is rendered with the PreparerSourceItem
 * template, belongs to no table and is marked BondToBottom.
 */
using FTM.Reports;
using FTM.UI.PublishModule.Models;

namespace FTM.Workspace.Publish.Reports;

public class PreparerSourceItem : ReportDataItem
{
    public override string DataTemplateKey => "PreparerSourceItem";
    public override string TableId => null;
    
    public PreparerInfo Info { get; }

    public PreparerSourceItem(PreparerInfo info, int id, ReportContext ctx) : base(id, ctx)
    {
        Info = info;
        BondToBottom = true;
    }
}
