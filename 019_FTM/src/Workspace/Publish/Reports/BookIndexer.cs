/*
 * Builds a book's person index from the charts and reports the book contains. Each generated
 * publication is recorded as a ReportLayoutResult, which holds its page count and the pages on
 * which each person appears; the Will/Did generate callbacks first clear that slot and then refill
 * it, always under a lock on _results. IndexToList walks the book's items in order, shifts each
 * publication's pages by the pages that come before it, merges the entries per person, attaches
 * unique names and sorts the list. The indexer also keeps one table-of-contents prototype per body
 * item, whose page numbers are set through UpdateTOC.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Charting.Shared.Indexers;
using FTM.UI.PublishModule.Models.Books;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Reports;
using FTM.Workspace.Publish.Reports.TOC;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Views.Person;
using FTM.Reports;
using FTM.Shared;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports;

/// <summary>
/// Thrown by IndexToList when a non-preliminary book item has no recorded layout result yet.
/// </summary>
public class BookIndexNotReadyException : Exception;

public class BookIndexer : IBookIndexer
{
    /// <summary>
    /// Encapsulates an entry in an index
    /// </summary>
    private class ReportLayoutResult
    {
        public PublicationID PublicationID { get; }

        public int PagesCount { get; }
        
        /// <summary>
        /// Holds the pages within this one publication for each person, before any book offset is
        /// applied.
        /// </summary>
        private Dictionary<PersonID, PersonIndexEntry> _entries = new();

        internal ReportLayoutResult(PublicationID pubId, int pagesCount)
        {
            PublicationID = pubId;
            PagesCount = pagesCount;
        }

        /// <summary>
        /// Creates the person's entry the first time the person is seen and adds pageIndex on every
        /// call, so a person on several pages collects several numbers.
        /// </summary>
        internal void AddPerson(PersonID id, int pageIndex)
        {
            if (!_entries.TryGetValue(id, out var entry))
            {
                entry = new PersonIndexEntry();
                _entries.Add(id, entry);
            }
            entry.AddPageNumber(pageIndex);
        }
        
        /// <summary>
        /// Enumerates all the persons indexed in a chart and puts them into the given dictionary
        /// </summary>
        internal void ExportAllPersons(PersonIndexStrings? indexStrings, Dictionary<PersonID, PersonIndexEntry> allPersons, int startPage)
        {
            foreach (var kvp in _entries)
            {
                var personId = kvp.Key;
                if (!allPersons.TryGetValue(personId, out var aggregate))
                {
                    aggregate = new PersonIndexEntry();
                    allPersons.Add(personId, aggregate);
                }
                
                // Merges this publication's pages into the book-wide entry for the person, passing
                // startPage, the book page offset computed by IndexToList.
                aggregate.Append(kvp.Value, startPage);
            
                // Registers the id so that BuildUniqueNames can later produce a name for it; this
                // is skipped when indexStrings is null.
                indexStrings?.AddPersonWithId(personId);
            }
        }
    }
    
    public bool HasToC { get; private set; }
    
    public IEnumerable<TOCItemPrototype> ToC => _toC;

    /// <summary>
    /// Holds one result per publication; it is written by the generate callbacks and read by
    /// IndexToList, always under lock(_results).
    /// </summary>
    private readonly Dictionary<PublicationID, ReportLayoutResult> _results = new();
    
    /// <summary>
    /// True when the indexer is built from a fixed helper; IndexToList then uses that helper
    /// instead of rebuilding one from the provider's current book.
    /// </summary>
    private readonly bool _isTemporal;
    private FtmBookHelper? _helper;
    private readonly IPersistableBookProvider? _provider;
    private readonly TaldaTor.Shared.Interfaces.IDataService _ds; 

    public IPersistableBookProvider? BookProvider => _provider;
    
    /// <summary>
    /// Provider-backed indexer: the helper is built from the provider's book when one exists, and
    /// the ToC prototypes are built only when that book has a table of contents.
    /// </summary>
    internal BookIndexer(IPersistableBookProvider? provider, TaldaTor.Shared.Interfaces.IDataService ds)
    {
        _isTemporal = false;
        _provider = provider;
        _helper = _provider?.PersistableBook == null ? null : new FtmBookHelper(_provider.PersistableBook, ds);
        _ds = ds;
        HasToC = _helper?.TableOfContents != null;
        if (HasToC)
        {
            CreateDefaultToC();
        }
    }

    /// <summary>
    /// Temporal indexer: there is no provider, so BookProvider is null, no change events are
    /// subscribed, and IndexToList starts page numbering at offset 0.
    /// </summary>
    internal BookIndexer(FtmBookHelper helper, TaldaTor.Shared.Interfaces.IDataService ds)
    {
        _isTemporal = true;
        _helper = helper;
        _ds = ds;
        HasToC = _helper?.TableOfContents != null;
        if (HasToC)
        {
            CreateDefaultToC();
        }
    }
    
    /// <summary>
    /// Creates one prototype per body item, in body order, plus a lookup by publication id for
    /// UpdateTOC; with no helper or no body items both are empty. If a publication id repeats, the
    /// lookup keeps the last prototype while the list keeps both.
    /// </summary>
    private void CreateDefaultToC()
    {
        var result = new List<TOCItemPrototype>();
        var dict = new Dictionary<PublicationID, TOCItemPrototype>();
        if (_helper?.BookBodyItems != null)
        {
            foreach (var item in _helper.BookBodyItems)
            {
                var simulated =
                    new TOCItemPrototype(item.PublicationID, item.ItemProperties.ItemName, item.ItemProperties.ItemBeginsChapter);
                result.Add(simulated);
                dict[simulated.PubId] = simulated;
            }
        }

        _toC = result;
        _tocIndex = dict;
    }
    
    #region TOC Index

    private List<TOCItemPrototype> _toC;

    private Dictionary<PublicationID, TOCItemPrototype>? _tocIndex;

    /// <summary>
    /// True as soon as any prototype is ready; false when no ToC was built.
    /// </summary>
    public bool IsTOCReady => _toC?.Any(item => item.IsReady) ?? false;
    
    public void UpdateTOC(PublicationID pubId, int pageNum)
    {
        // Unknown publication ids are ignored.
        if (_tocIndex == null || !_tocIndex.TryGetValue(pubId, out var item))
        {
            return;
        }

        item.SetPageNum(pageNum);
    }

    #endregion

    /// <summary>
    /// Each call adds the handler once more, so every call should be balanced by WasDeactivated.
    /// </summary>
    internal void WasActivated()
    {
        if (_provider != null)
        {
            _provider.PersistableBookChanged += OnPersistableBookChanged;
        }
    }

    internal void WasDeactivated()
    {
        if (_provider != null)
        {
            _provider.PersistableBookChanged -= OnPersistableBookChanged;
        }
    }

    #region Other Index

    /// <summary>
    /// Prepare for receiving the results for a report
    /// </summary>
    public void ReportWillGenerate(IReportWrapper wrp)
    {
        // Drops the previous result so that a stale page count or index is not used while the
        // report is regenerated.
        lock (_results)
        {
            _results.Remove(wrp.PublicationID);
        }
    }

    public void ReportDidGenerate(IReportWrapper wrp)
    {
        // Only ReportWrapper instances marked Indexable are indexed; for any other wrapper no
        // result is recorded after ReportWillGenerate cleared it.
        if (wrp is not ReportWrapper reportWrp)
        {
            return;
        }
        
        if (reportWrp.Indexable)
        {
            IndexAllPersons(reportWrp);
        }
    }

    public void ReportWillGenerate(PublicationID pubId)
    {
        lock (_results)
        {
            _results.Remove(pubId);
        }
    }

    /// <summary>
    /// Records only the page count, so this publication shifts the page numbers of later items but
    /// adds no persons.
    /// </summary>
    public void ReportDidGenerate(PublicationID pubId, int pagesCount)
    {
        var result = new ReportLayoutResult(pubId, pagesCount);
        lock (_results)
        {
            _results[pubId] = result;
        }
    }

    public void ReportWillGenerate(TextItemReport rep)
    {
        lock (_results)
        {
            _results.Remove(rep.PublicationID);
        }
    }

    /// <summary>
    /// Records only the page count, taken from the text report's pages, and adds no persons.
    /// </summary>
    public void ReportDidGenerate(TextItemReport rep)
    {
        var pubId = rep.PublicationID;
        var result = new ReportLayoutResult(pubId, rep.Pages.Count);
        lock (_results)
        {
            _results[pubId] = result;
        }
    }

    /// <summary>
    /// Prepare for receiving the results for a chart
    /// </summary>
    public void ChartWillGenerate(MetaChart metaChart)
    {
        lock (_results)
        {
            _results.Remove(metaChart.ChartOptions.PublicationID);
        }
    }

    /// <summary>
    /// Index a chart
    /// </summary>
    public void ChartDidGenerate(MetaChart metaChart)
    {
        IndexAllPersons(metaChart);
    }

    /// <summary>
    /// Rebuilds the helper and the ToC for the new book; page results gathered so far stay in
    /// _results.
    /// </summary>
    private void OnPersistableBookChanged(IPersistableBookProvider sender)
    {
        _helper = _provider?.PersistableBook == null ? null : new FtmBookHelper(_provider.PersistableBook, _ds);
        HasToC = _helper?.TableOfContents != null;
        CreateDefaultToC();
    }
    
    public void SetPublications(IReadOnlyList<Tuple<PublicationID, string>> pubs)
    {
        
    }
    
    /// <summary>
    /// Enumerates all persons in the given chart and puts them to an index
    /// </summary>
    private void IndexAllPersons(MetaChart metaChart)
    {
        if (metaChart == null)
        {
            return;
        }

        var allPersonViews = metaChart.FindAllPersonViews();
        if (allPersonViews == null)
        {
            return;
        }
        
        var pageCount = metaChart.Tome.Count;
        
        
        var pubId = metaChart.ChartOptions.PublicationID;
        // Charts without a publication id are not indexed.
        if (pubId == (PublicationID)0)
        {
            return;
        }

        var result = new ReportLayoutResult(pubId,  pageCount);
        
        lock (_results)
        {
            _results[pubId] = result;
            foreach (var personView in allPersonViews)
            {
                // Person views not placed on any page are skipped, as are views with no person or
                // with person id 0.
                var page = metaChart.FindPageWithGadget(personView);
                if (page != null)
                {
                    var id = personView.Person?.ID ?? (PersonID)0;
                    if (id != (PersonID)0)
                    {
                        // Charts use the page's own PageNumber, whereas reports convert a
                        // zero-based PageIndex.
                        result.AddPerson(id, page.PageNumber);
                    }
                }
            }            
        }
    }

    /// <summary>
    /// Enumerates all persons in the given chart and puts them to an index
    /// </summary>
    private void IndexAllPersons(ReportWrapper reportWrp)
    {
        ReportPaginator paginator = reportWrp.Paginator;
        var pubId = reportWrp.PublicationID;
        if (pubId == (PublicationID)0)
        {
            return;
        }

        var result = new ReportLayoutResult(pubId,  paginator.PagesCount);
        lock (_results)
        {
            _results[pubId] = result;
            // Build the keyword to handle
            var linkBase = PersonFormatUtilities.FormatExtras.kKeyHyperlinkPersonId + ":";

            // Iterate all the pages
            var pagesCount = paginator.PagesCount;
            for (var i = 0; i < pagesCount; i++)
            {
                PageLayout layout = paginator.PageAtIndex(i);
                var links = layout.GetHyperlinks(paginator.Layouts);

                foreach (var link in links)
                {
                    // Links with a different prefix or a non-integer suffix are skipped.
                    if (link.StartsWith(linkBase) && int.TryParse(link.Substring(linkBase.Length), out var id))
                    {
                        // PageIndex is zero-based, so the first page is recorded as 1.
                        result.AddPerson((PersonID)id, layout.PageIndex + 1);
                    }
                }
            }
        }
    }
    #endregion
    
    #region Index To List

    /// <summary>
    /// Creates the final list of data needed for multi index export
    /// </summary>
    public IEnumerable<PersonIndexEntry>? IndexToList(string personNameFormatInfo = "LFM")
    {
        // A provider-backed indexer rebuilds the helper from the current book on every call; the
        // method returns null when there is no book.
        var helper = _isTemporal ? _helper : (_provider?.PersistableBook == null ? null : new FtmBookHelper(_provider.PersistableBook, _ds));
        if (helper == null) return null;
        var names = new PersonIndexStrings(_ds);
        var allPersons = new Dictionary<PersonID, PersonIndexEntry>();
        lock (_results)
        {
            // This is the offset before the first item's pages. For example, StartingPageNumber 5
            // gives 4, and a first item of 3 pages moves the offset to 7 for the next item.
            var currentPageOffset = BookProvider?.PersistableBook?.BookProperties is { } bookProperties
                ? bookProperties.StartingPageNumber - 1
                : 0;

            foreach (var item in helper.EnumerateAllItems(false))
            {
                var pubId = item.PublicationID;
                // Preliminary items are neither indexed nor counted in the offset.
                if (item.IsPreliminary)
                {
                    continue;
                }
                // One missing result aborts the whole list, even when every other item is ready.
                if (!_results.TryGetValue(pubId, out var layoutResult))
                {
                    //This means this index wasn't generated yet.
                    throw new BookIndexNotReadyException();
                }

                layoutResult.ExportAllPersons(names, allPersons, currentPageOffset);
                currentPageOffset += layoutResult.PagesCount;
            }
        }

        //Name assignments
        var result = new List<PersonIndexEntry>();

        // Persons who get no name from BuildUniqueNames are left out of the result.
        var usedNames = names.BuildUniqueNames(personNameFormatInfo);
        foreach (var kvp in allPersons)
        {
            var id = kvp.Key;
            string? str = null;
            if (usedNames.TryGetValue(id, out str))
            {
                var entry = kvp.Value;
                entry.PersonName = str;
                result.Add(entry);
            }
        }

        //Alphabetize
        result.Sort((x, y) => x.PersonName.CompareTo(y.PersonName));
        
        // The entries are sorted by name with string.CompareTo, which is culture-sensitive.
        return result;
    }
    #endregion
    
}
