/*
 * Contract that reports which kinds of data changed (persons, sources, master sources, media,
 * notes) and whether a given person, source or media id changed.
 */
namespace FTM.UI.PublishModule
{
    public interface IReportDataChangeWatcher
    {
        bool IsEmpty { get; }
        bool HasNewPerson { get; }
        bool HasChangedPerson { get; }
        bool HasNewSource { get; }
        bool HasChangedMasterSource { get; }
        bool HasChangedSource { get; }
        bool HasNewMedia { get; }
        bool HasChangedMedia { get; }
        bool HasChangedNote { get; }
        bool DidPersonChanged(int personId);
        bool DidSourceChanged(int sourceId);
        bool DidMediaChanged(int mediaId);
    }
    
}
