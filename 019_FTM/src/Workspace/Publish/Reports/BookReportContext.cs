/*
 * Report context for a book or preview that carries the book indexer. SetIndexer assigns the
 * indexer after construction, so BookIndexer stays null until it is called.
 */
using FTM.UI.PublishModule.ReportWPF.UI;
#nullable enable

namespace FTM.Workspace.Publish.Reports;

/// <summary>
/// Represents a book/preview.
/// </summary>
public class BookReportContext : BaseReportContext
{
    public IBookIndexer BookIndexer { get; private set; }

    protected BookReportContext(TaldaTor.Shared.Interfaces.IDataService ds) : base(ds)
    {
    }

    internal virtual void SetIndexer(IBookIndexer indexer)
    {
        BookIndexer = indexer;
    }

    protected override void Cleanup()
    {
        base.Cleanup();
    }
}
