/*
 * Holds the media album report's options and decides whether data edits require a rebuild. Each
 * option setter ignores a value equal to the current one; any real change calls InvalidateItems,
 * which drops the built items. CheckDataChangesImpl takes a change watcher and answers true in
 * three cases: the base context reports a change, a relative that matters for the current report
 * type changed, or any media changed.
 */
using FTM.Reports;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.MediaAlbum
{
    /// <summary>
    /// Album options. Settings that change which media appear call InvalidateItems. Date and
    /// description also call InvalidateItems, since items read them when created.
    /// </summary>
    public class MediaAlbumContext : BaseReportContext
    {
        /// <summary>
        /// These are backing fields. Write them only through the properties, because a direct write
        /// skips InvalidateItems.
        /// </summary>
        PhotoAlbumReportType _reportType;
        RelationshipID _selectedRelationshipId;
        int _photosPerRow;
        bool _usePersonPhotos;
        bool _includePrivateMedia;
        bool _includeMediaDate;
        bool _includeMediaDescription;

        public PhotoAlbumReportType ReportType
        {
            get { return _reportType; }
            set
            {
                if (_reportType == value) return;
                _reportType = value;
                InvalidateItems();
            }
        }

        public RelationshipID SelectedRelationshipId
        {
            get { return _selectedRelationshipId; }
            set
            {
                if (_selectedRelationshipId == value) return;
                _selectedRelationshipId = value;
                InvalidateItems();
            }
        }

        public int PhotosPerRow
        {
            get { return _photosPerRow; }
            set
            {
                if (_photosPerRow == value) return;
                _photosPerRow = value;
                InvalidateItems();
            }
        }

        public bool UsePersonPhotos
        {
            get { return _usePersonPhotos; }
            set
            {
                if (_usePersonPhotos == value) return;
                _usePersonPhotos = value;
                InvalidateItems();
            }
        }

        public bool IncludePrivateMedia
        {
            get { return _includePrivateMedia; }
            set
            {
                if (_includePrivateMedia == value) return;
                _includePrivateMedia = value;
                InvalidateItems();
            }
        }

        public bool IncludeMediaDate
        {
            get { return _includeMediaDate; }
            set
            {
                if (_includeMediaDate == value) return;
                _includeMediaDate = value;
                InvalidateItems();
            }
        }

        public bool IncludeMediaDescription
        {
            get { return _includeMediaDescription; }
            set
            {
                if (_includeMediaDescription == value) return;
                _includeMediaDescription = value;
                InvalidateItems();
            }
        }

        public MediaAlbumContext(IDataService ds) 
            : base(ds) 
        {
        }

        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
        {
            // A base change wins at once, and no further checks run.
            if (base.CheckDataChangesImpl(dcw)) return true;
            var root = RootPerson;
            // With no root person only the base check counts, so a media change alone returns
            // false here.
            if (root == null) return false;
            // Skips the relative lookups when neither persons nor media changed.
            if ((!dcw.HasChangedPerson) && (!dcw.HasChangedMedia)) return false;
            // Combined checks root.Spouse and both preferred parents. Other types check only
            // the spouse in the selected relationship.
            if (ReportType == PhotoAlbumReportType.Combined)
            {
                // Check spouse
                if ((root.Spouse != null) && (dcw.DidPersonChanged(root.Spouse.ID))) return true;
                // Check parents
                var rel = root.GetPreferredParents();
                // The null-conditional covers a root with no preferred parent relationship; either
                // parent may also be null on its own.
                if ((rel?.Primary != null) && (dcw.DidPersonChanged(rel.Primary.ID))) return true;
                if ((rel?.Secondary != null) && (dcw.DidPersonChanged(rel.Secondary.ID))) return true;
            }
            else
            {
                // Spouses
                var rel = root.GetRelationship(SelectedRelationshipId);
                // An ID that matches no relationship of the root skips the spouse check and falls
                // through to the media check.
                if (rel != null)
                {
                    var spouse = ReportUtils.GetSpouse(root, rel);
                    if ((spouse != null) && (dcw.DidPersonChanged(spouse.ID))) return true;
                }
            }
            // No checked relative changed, so a change to any other person yields false, and only
            // a media change yields true.
            return dcw.HasChangedMedia;
        }
    }
}
