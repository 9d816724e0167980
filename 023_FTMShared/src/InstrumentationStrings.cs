/*
 * Assigns every instrumentation event name a numeric sub-source code and supports lookups in both
 * directions. The static constructor passes seventeen enumerator methods, each paired with an
 * EventId group, to FillSubSourceMap. FillSubSourceMap numbers each group's names one after
 * another, starting at 100 times that group's EventId value. The reversed map is then derived from
 * the finished forward map, and SubSourceToPlace reads it to turn a code back into a name.
 * InstrumentationTraceSource is a separate TraceSource subclass with an on/off flag and a helper
 * that appends key=value pairs to an event name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace FTM.Shared
{
    /// <summary>
    /// Holds the event-name constants and the two code maps built from them. The maps are filled
    /// once, in the static constructor, and are exposed only through read-only views.
    /// </summary>
    public static class InstrumentationStrings
    {
        /// <summary>
        /// Runs once, before the first access to a static member other than a const. Const fields
        /// are inlined at compile time, so reading one does not trigger this constructor. The
        /// forward map must be complete before the reversal loop runs, because the reversed map is
        /// derived entirely from it.
        /// </summary>
        static InstrumentationStrings()
        {
            // Uses the default ordinal string comparer, so names that differ only in letter case
            // count as different keys.
            _subSourceMap = new Dictionary<string, int>();
            // Each call fills its own block of codes, so the order of these calls changes nothing
            // unless the same string is yielded by two groups. In that case the later call
            // overwrites the earlier entry, because FillSubSourceMap uses the indexer, which
            // replaces an existing key instead of throwing.
            FillSubSourceMap(EnumeratePlan(), EventId.Plan, _subSourceMap);
            FillSubSourceMap(EnumeratePeople(), EventId.People, _subSourceMap);
            FillSubSourceMap(EnumeratePlaces(), EventId.Places, _subSourceMap);
            FillSubSourceMap(EnumerateMedia(), EventId.Media, _subSourceMap);
            FillSubSourceMap(EnumerateSources(), EventId.Sources, _subSourceMap);
            FillSubSourceMap(EnumerateSync(), EventId.Sync, _subSourceMap);
            FillSubSourceMap(EnumeratePublish(), EventId.Publish, _subSourceMap);
            FillSubSourceMap(EnumerateWebSearch(), EventId.WebSearch, _subSourceMap);
            FillSubSourceMap(EnumerateGeneral(), EventId.General, _subSourceMap);
            FillSubSourceMap(EnumerateFacts(), EventId.Facts, _subSourceMap);
            FillSubSourceMap(EnumerateFSHint(), EventId.FSHint, _subSourceMap);
            FillSubSourceMap(EnumerateTVSync(), EventId.TVSync, _subSourceMap);
            FillSubSourceMap(EnumerateApp(), EventId.App, _subSourceMap);
            FillSubSourceMap(EnumerateFamily(), EventId.FamilySearch, _subSourceMap);
            FillSubSourceMap(EnumerateSettings(), EventId.Settings, _subSourceMap);
            FillSubSourceMap(EnumerateDynamicFilter(), EventId.Filters, _subSourceMap);
            FillSubSourceMap(EnumerateRelationship(), EventId.Relationship, _subSourceMap);

            // Built only after all seventeen fills, so it sees each name's final code.
            _subSourceMapReversed = new Dictionary<int, string>();
            // A code that appeared twice would keep whichever name came last in enumeration.
            // Blocks stay apart as long as each group has at most 100 names and the EventId values
            // differ; the largest group here, People, has 31.
            foreach (KeyValuePair<string, int> pair in _subSourceMap)
            {
                //Inverting _subSourceMap, going from code to event name
                _subSourceMapReversed[pair.Value] = pair.Key;
            }
        }

        /// <summary>
        /// Yield order fixes each name's offset within the App block: AppLaunch gets +0 and
        /// AppStartInstrumentation gets +17. Inserting a name in the middle renumbers every name
        /// after it, so existing codes stay stable only if new names are appended at the end.
        /// </summary>
        private static IEnumerable<string> EnumerateApp()
        {
            yield return AppLaunch;
            yield return AppShutdown;
            yield return AppCrash;
            yield return AppException;
            yield return AppTreeOpened;
            yield return AppTreeClosed;
            yield return AppNewFile;
            yield return AppMerge;
            yield return AppMergeLaunch;
            yield return AppImportFile;
            yield return AppExportFile;
            yield return AppDownloadVeldania;
            yield return AppBackup;
            yield return AppAutoBackup;
            yield return AppRestore;
            yield return AppFileSourceFailed;
            yield return AppStopInstrumentation;
            yield return AppStartInstrumentation;
        }

        /// <summary>
        /// Holds a single name, so PlanNav's code is exactly 100 times the value of EventId.Plan.
        /// </summary>
        private static IEnumerable<string> EnumeratePlan()
        {
            yield return PlanNav;
        }

        /// <summary>
        /// The largest group, with 31 names at offsets 0 through 30, well inside the 100-code
        /// block.
        /// </summary>
        private static IEnumerable<string> EnumeratePeople()
        {
            yield return PeopleNavCollection;
            yield return PeopleNavPedigree;
            yield return PeopleNavFamily;
            yield return PeopleNavPersonDetails;
            yield return PeopleAddPerson;
            yield return PeopleDeletePerson;
            yield return PeopleAddPersonNote;
            yield return PeopleAddPersonResearchNote;
            yield return PeopleAddFactNote;
            yield return PeopleAddRelationshipNote;
            yield return PeopleEditPersonNote;
            yield return PeopleEditPersonResearchNote;
            yield return PeopleEditFactNote;
            yield return PeopleEditRelationshipNote;
            yield return PeopleAddFact;
            yield return PeopleEditFactDate;
            yield return PeopleEditFactPlace;
            yield return PeopleEditFactDescription;
            yield return PeopleDeleteFact;
            yield return PeopleFindDuplicates;
            yield return PeopleFindExactDuplicates;
            yield return PeopleFindIndividual;
            yield return PeopleAttach;
            yield return PeopleDetach;
            yield return PeopleAddBookmark;
            yield return PeopleDeleteBookmark;
            yield return PeopleIndexOfIndividuals;
            yield return PeopleSetSpouseOrder;
            yield return PeoplePersonMerge;
            yield return PeopleRelationshipCalculator;
            yield return PeopleDetailsAddView;
        }

        /// <summary>
        /// Registered under EventId.FamilySearch. The last entry is a format template, and the map
        /// stores its raw text, placeholders included.
        /// </summary>
        private static IEnumerable<string> EnumerateFamily()
        {
            yield return FamilySearchConnectPerson;
            yield return FamilySearchAddPerson;
            yield return FamilySearchDisconnectPerson;
            yield return FamilySearchViewPersonDetails;
            yield return FamilySearchViewPersonOrdinances;
            yield return FamilySearchAddRelatives;
            yield return FamilySearchComparePersonDetails;
            yield return FamilySearchUpdateOrdinances;
            yield return FamilySearchDownloadTree;
        }

        /// <summary>
        /// Eleven names, at offsets 0 through 10 of the EventId.Places block.
        /// </summary>
        private static IEnumerable<string> EnumeratePlaces()
        {
            yield return PlacesNav;
            yield return PlacesEditPlace;
            yield return PlacesDeletePlace;
            yield return PlacesResolvePlaceName;
            yield return PlacesChangePlaceName;
            yield return PlacesIgnorePlaceWarning;
            yield return PlacesMoveToDescription;
            yield return PlacesReplaceWithOtherPlaceName;
            yield return PlacesResolveAllPlaceNames;
            yield return PlacesAddPlaceNote;
            yield return PlacesEditPlaceNote;
        }

        /// <summary>
        /// Twenty-two names, at offsets 0 through 21. Inserting a name in the middle shifts the
        /// codes of everything after it.
        /// </summary>
        private static IEnumerable<string> EnumerateMedia()
        {
            yield return MediaNavCollection;
            yield return MediaNavDetail;
            yield return MediaAdd;
            yield return MediaEdit;
            yield return MediaDelete;
            yield return MediaNewSmartStory;
            yield return MediaScan;
            yield return MediaCreateSlideShow;
            yield return MediaOpen;
            yield return MediaViewDetails;
            yield return MediaRename;
            yield return MediaCategorize;
            yield return MediaMarkPrivate;
            yield return MediaLinkToPerson;
            yield return MediaLinkToSource;
            yield return MediaLinkToCitation;
            yield return MediaFindMissing;
            yield return MediaPrint;
            yield return MediaThumbSize;
            yield return MediaAddNote;
            yield return MediaEditNote;
            yield return MediaEditWatermark;
        }

        /// <summary>
        /// Sixteen names. The first constant is named with "Sources" and the rest with "Source",
        /// but all of them land in the EventId.Sources block.
        /// </summary>
        private static IEnumerable<string> EnumerateSources()
        {
            yield return SourcesNav;
            yield return SourceAddSource;
            yield return SourceEditSource;
            yield return SourceDeleteSource;
            yield return SourceAddCitation;
            yield return SourceEditCitation;
            yield return SourceDeleteCitation;
            yield return SourceManageSources;
            yield return SourceManageRepositories;
            yield return SourceReplaceSource;
            yield return SourceReplaceCitation;
            yield return SourceCopyCitation;
            yield return SourceLinkCitationToPerson;
            yield return SourceAddNote;
            yield return SourceEditNote;
            yield return SourceRateCitation;
        }

        /// <summary>
        /// Eighteen names, at offsets 0 through 17 of the EventId.Sync block.
        /// </summary>
        private static IEnumerable<string> EnumerateSync()
        {
            yield return SyncBulkUpStart;
            yield return SyncBulkUpDetails;
            yield return SyncBulkUpSuccess;
            yield return SyncBulkDownStart;
            yield return SyncBulkDownDetails;
            yield return SyncBulkDownSuccess;
            yield return SyncIncrementalStart;
            yield return SyncIncrementalDetails;
            yield return SyncIncrementalSuccess;
            yield return SyncIncrementalChangeLog;
            yield return SyncIncrementalConflictResolution;
            yield return SyncMediaUpload;
            yield return SyncMediaDownload;
            yield return SyncUserCancelled;
            yield return SyncErrorOccurred;
            yield return SyncLoggedIn;
            yield return SyncLogInError;
            yield return SyncLoggedOut;
        }

        /// <summary>
        /// Seven names, five of which are format templates with placeholders. The map key is the
        /// template text itself, so a string produced by substituting values into the template has
        /// no entry in either map.
        /// </summary>
        private static IEnumerable<string> EnumeratePublish()
        {
            yield return PublishNavCollection;
            yield return PublishNavDetail;
            yield return PublishCreate;
            yield return PublishCreateBook;
            yield return PublishPrint;
            yield return PublishExport;
            yield return PublishShare;
        }

        /// <summary>
        /// Seventeen names, at offsets 0 through 16 of the EventId.WebSearch block.
        /// </summary>
        private static IEnumerable<string> EnumerateWebSearch()
        {
            yield return WebSearchNav;
            yield return WebSearchIgnoreResult;
            yield return WebSearchEnableWebClipping;
            yield return WebSearchCreatePageArchive;
            yield return WebSearchMerge;
            yield return WebSearchMergeEditCitation;
            yield return WebSearchViewHints;
            yield return WebSearchVeiledRecordLoaded;
            yield return WebSearchRecordLoaded;
            yield return WebSearchFenberaRecordFetchSuccess;
            yield return WebSearchFenberaRecordFetchErrorOccurred;
            yield return WebSearchFamilySearchRecordFetchSuccess;
            yield return WebSearchFamilySearchRecordFetchErrorOccurred;
            yield return WebSearchFenberaSearchStarted;
            yield return WebSearchFenberaHintsRequested;
            yield return WebSearchFamilySearchSearchStarted;
            yield return WebSearchFamilySearchHintsRequested;
        }

        /// <summary>
        /// Eighteen names, at offsets 0 through 17 of the EventId.General block.
        /// </summary>
        private static IEnumerable<string> EnumerateGeneral()
        {
            yield return GeneralFindReplace;
            yield return GeneralManageFacts;
            yield return GeneralManageHistoricalEvents;
            yield return GeneralDateCalculator;
            yield return GeneralSoundexCalculator;
            yield return GeneralGlobalSpellCheck;
            yield return GeneralConvertNames;
            yield return GeneralCompactFile;
            yield return GeneralPlugins;
            yield return GeneralOptions;
            yield return GeneralFtmHelp;
            yield return GeneralOnlineHelp;
            yield return GeneralTrainingTutorials;
            yield return GeneralCompanionGuide;
            yield return GeneralRegister;
            yield return GeneralActivateSub;
            yield return GeneralCheckForUpdate;
            yield return GeneralAbout;
        }

        /// <summary>
        /// Four names. FactEditDate's text starts with "Fact." rather than "Facts.", yet it is
        /// still coded in the EventId.Facts block, because this method decides the grouping, not
        /// the text prefix.
        /// </summary>
        private static IEnumerable<string> EnumerateFacts()
        {
            yield return FactsAdd;
            yield return FactsCreateNew;
            yield return FactsDelete;
            yield return FactEditDate;
        }

        /// <summary>
        /// Three names, at offsets 0 through 2 of the EventId.Settings block.
        /// </summary>
        private static IEnumerable<string> EnumerateSettings()
        {
            yield return SettingsShowLDSInformation;
            yield return SettingsUseLargeFonts;
            yield return SettingsSearchOnlineAutomatically;
        }

        /// <summary>
        /// Six names, at offsets 0 through 5 of the EventId.FSHint block.
        /// </summary>
        private static IEnumerable<string> EnumerateFSHint()
        {
            yield return FSHintSuccess;
            yield return FSHintFailure;
            yield return FSHintThrottling;
            yield return FSHintLoggedIn;
            yield return FSHintLogInError;
            yield return FSHintLoggedOut;
        }

        /// <summary>
        /// Twelve names, at offsets 0 through 11 of the EventId.TVSync block.
        /// </summary>
        private static IEnumerable<string> EnumerateTVSync()
        {
            yield return TVSyncAntennaCreateSuccess;
            yield return TVSyncAntennaRestoreSuccess;
            yield return TVSyncSyncSuccess;
            yield return TVSyncErrorOccurred;
            yield return TVSyncGuestInvited;
            yield return TVSyncAlbumWALKPhotoImported;
            yield return TVSyncLoggedIn;
            yield return TVSyncLogInError;
            yield return TVSyncAntennaCreateRequested;
            yield return TVSyncGuestInviteError;
            yield return TVSyncAlbumWALKPhotoImportError;
            yield return TVSyncLoggedOut;
        }

        /// <summary>
        /// Registered under EventId.Filters. Its single name gets code 100 times that enum value.
        /// </summary>
        private static IEnumerable<string> EnumerateDynamicFilter()
        {
            yield return DynamicFilterCreateNew;
        }

        /// <summary>
        /// A single name, registered under EventId.Relationship at offset 0.
        /// </summary>
        private static IEnumerable<string> EnumerateRelationship()
        {
            yield return RelationshipEditNature;
        }

        /// <summary>
        /// Declared as an extension method, though the constructor calls it in ordinary static
        /// form. Each string receives the current code, and the counter then moves up by one. For
        /// example, a group whose EventId casts to 4 and that yields three names gets 400, 401 and
        /// 402. An empty sequence adds nothing. Nothing enforces the block size, so a 101st name
        /// would take the next group's first code.
        /// </summary>
        private static void FillSubSourceMap(this IEnumerable<string> strings, EventId source, Dictionary<string, int> map)
        {
            // The width of each group's code block. Group n owns codes 100*n through 100*n+99.
            const int MaxEvents = 100;
            // Computed in int, so the block start depends only on the numeric value behind the
            // EventId member.
            int start = MaxEvents * (int)source;
            foreach (string str in strings)
            {
                map[str] = start++;
            }
        }

        /// <summary>
        /// Returns the event name for a code, or null when the code is unknown. The result depends
        /// only on subSource; eventId takes no part in the lookup. The long is cast to int first,
        /// and in the default unchecked context a value outside the int range keeps only its low 32
        /// bits.
        /// </summary>
        public static string SubSourceToPlace(EventId eventId, long subSource)
        {
            string instrumentationString;
            // TryGetValue reports a miss instead of throwing KeyNotFoundException, which lets an
            // unknown code fall through to the null return.
            if (_subSourceMapReversed.TryGetValue((int)subSource, out instrumentationString))
            {
                return instrumentationString;
            }

            // Callers must be ready for null whenever a code was never assigned, for example an
            // offset past the end of its group.
            return null;
        }


        #region App

        /// <summary>
        /// The string values, not the constant names, are the map keys and the text that gets
        /// emitted. Const values are copied into calling assemblies at compile time, so changing
        /// one takes effect elsewhere only after those callers are rebuilt.
        /// </summary>
        public const string AppLaunch = "App.Launch";
        public const string AppShutdown = "App.Shutdown";
        public const string AppCrash = "App.Crash";
        public const string AppException = "App.Exception";
        public const string AppTreeOpened = "App.TreeOpened";
        public const string AppTreeClosed = "App.TreeClosed";
        public const string AppNewFile = "App.NewFile";
        public const string AppMerge = "App.Merge";
        public const string AppMergeLaunch = "App.MergeLaunch";
        public const string AppImportFile = "App.ImportFile";
        public const string AppExportFile = "App.ExportFile";
        public const string AppDownloadVeldania = "App.DownloadVeldania";
        public const string AppBackup = "App.Backup";
        public const string AppAutoBackup = "App.AutoBackup";
        public const string AppRestore = "App.Restore";
        public const string AppFileSourceFailed = "App.FileSourceFailed";
        public const string AppStopInstrumentation = "App.StopInstrumentation";
        public const string AppStartInstrumentation = "App.StartInstrumentation";
        #endregion

        #region Plan

        /// <summary>
        /// Plan's only name, yielded by EnumeratePlan.
        /// </summary>
        public const string PlanNav = "Plan.Nav";

        #endregion

        #region People

        /// <summary>
        /// Listed in the same order EnumeratePeople yields them, so each one's position here
        /// matches its code offset.
        /// </summary>
        public const string PeopleNavCollection = "People.NavCollection";
        public const string PeopleNavPedigree = "People.NavPedigree";
        public const string PeopleNavFamily = "People.NavFamily";
        public const string PeopleNavPersonDetails = "People.NavPersonDetails";
        public const string PeopleAddPerson = "People.AddPerson";
        public const string PeopleDeletePerson = "People.DeletePerson";

        public const string PeopleAddPersonNote = "People.AddPersonNote";
        public const string PeopleAddPersonResearchNote = "People.AddPersonResearchNote";
        public const string PeopleAddFactNote = "People.AddFactNote";
        public const string PeopleAddRelationshipNote = "People.AddRelationshipNote";

        public const string PeopleEditPersonNote = "People.EditPersonNote";
        public const string PeopleEditPersonResearchNote = "People.EditPersonResearchNote";
        public const string PeopleEditFactNote = "People.EditFactNote";
        public const string PeopleEditRelationshipNote = "People.EditRelationshipNote";

        public const string PeopleAddFact = "People.AddFact";
        public const string PeopleEditFactDate = "People.EditFactDate";
        public const string PeopleEditFactPlace = "People.EditFactPlace";
        public const string PeopleEditFactDescription = "People.EditFactDescription";
        public const string PeopleDeleteFact = "People.DeleteFact";

        public const string PeopleFindDuplicates = "People.FindDuplicates";
        public const string PeopleFindExactDuplicates = "People.FindExactDuplicates";
        public const string PeopleFindIndividual = "People.FindIndividual";

        public const string PeopleAttach = "People.Attach";
        public const string PeopleDetach = "People.Detach";

        public const string PeopleAddBookmark = "People.AddBookmark";
        public const string PeopleDeleteBookmark = "People.DeleteBookmark";

        public const string PeopleIndexOfIndividuals = "People.IndexOfIndividuals";
        public const string PeopleSetSpouseOrder = "People.SetSpouseOrder";
        public const string PeoplePersonMerge = "People.PersonMerge";
        public const string PeopleRelationshipCalculator = "People.RelationshipCalculator";

        /// <summary>
        /// Its text has three dot-separated parts, unlike the rest of the group. It is stored and
        /// mapped exactly as written.
        /// </summary>
        public const string PeopleDetailsAddView = "People.DetailsController.AddViews";
        #endregion

        #region FamilySearch
        /// <summary>
        /// Unlike the other groups, these values have no dot after the group prefix. The map keys
        /// are exactly these strings.
        /// </summary>
        public const string FamilySearchConnectPerson = "FamilySearchConnectPerson";
        public const string FamilySearchAddPerson = "FamilySearchAddPerson";
        public const string FamilySearchDisconnectPerson = "FamilySearchDisconnectPerson";

        public const string FamilySearchViewPersonDetails = "FamilySearchViewPersonDetails";
        public const string FamilySearchViewPersonOrdinances = "FamilySearchViewPersonOrdinances";
        public const string FamilySearchAddRelatives = "FamilySearchAddRelatives";
        public const string FamilySearchComparePersonDetails = "FamilySearchComparePersonDetails";
        public const string FamilySearchUpdateOrdinances = "FamilySearchUpdateOrdinances";
        /// <summary>
        /// A template with placeholders {0} and {1}. Only this unformatted text resolves to a code
        /// through the maps.
        /// </summary>
        public const string FamilySearchDownloadTree = "FamilySearchDownloadTree.{0}_{1}";
        #endregion

        #region Places

        /// <summary>
        /// Listed in the same order EnumeratePlaces yields them, which fixes each name's code
        /// offset.
        /// </summary>
        public const string PlacesNav = "Places.Nav";
        public const string PlacesEditPlace = "Places.EditPlace";
        public const string PlacesDeletePlace = "Places.DeletePlace";

        public const string PlacesResolvePlaceName = "Places.ResolvePlaceName";
        public const string PlacesChangePlaceName = "Places.ChangePlaceName";
        public const string PlacesIgnorePlaceWarning = "Places.IgnorePlaceWarning";
        public const string PlacesMoveToDescription = "Places.MoveToDescription";
        public const string PlacesReplaceWithOtherPlaceName = "Places.ReplaceWithOtherPlaceName";
        public const string PlacesResolveAllPlaceNames = "Places.ResolveAllPlaceNames";

        public const string PlacesAddPlaceNote = "Places.AddPlaceNote";
        public const string PlacesEditPlaceNote = "Places.EditPlaceNote";

        #endregion

        #region Media

        /// <summary>
        /// Listed in the same order EnumerateMedia yields them, which fixes each name's code
        /// offset.
        /// </summary>
        public const string MediaNavCollection = "Media.NavCollection";
        public const string MediaNavDetail = "Media.NavDetail";
        public const string MediaAdd = "Media.Add";
        public const string MediaEdit = "Media.Edit";
        public const string MediaDelete = "Media.Delete";
        public const string MediaNewSmartStory = "Media.NewSmartStory";
        public const string MediaScan = "Media.Scan";
        public const string MediaCreateSlideShow = "Media.CreateSlideShow";

        public const string MediaOpen = "Media.Open";
        public const string MediaViewDetails = "Media.ViewDetails";
        public const string MediaRename = "Media.Rename";
        public const string MediaCategorize = "Media.Categorize";
        public const string MediaMarkPrivate = "Media.MarkPrivate";
        public const string MediaLinkToPerson = "Media.LinkToPerson";
        public const string MediaLinkToSource = "Media.LinkToSource";
        public const string MediaLinkToCitation = "Media.LinkToCitation";
        public const string MediaFindMissing = "Media.FindMissing";

        public const string MediaPrint = "Media.Print";
        public const string MediaThumbSize = "Media.ThumbSize";
        /// <summary>
        /// The stored text reads "AddMediaNote" although the constant is MediaAddNote. Lookups use
        /// the text.
        /// </summary>
        public const string MediaAddNote = "Media.AddMediaNote";
        public const string MediaEditNote = "Media.EditMediaNote";

        public const string MediaEditWatermark = "Media.EditMediaWatermark";

        #endregion

        #region Sources

        /// <summary>
        /// Listed in the same order EnumerateSources yields them, which fixes each name's code
        /// offset.
        /// </summary>
        public const string SourcesNav = "Sources.Nav";
        public const string SourceAddSource = "Sources.AddSource";
        public const string SourceEditSource = "Sources.EditSource";
        public const string SourceDeleteSource = "Sources.DeleteSource";
        public const string SourceAddCitation = "Sources.AddCitation";
        public const string SourceEditCitation = "Sources.EditCitation";
        public const string SourceDeleteCitation = "Sources.DeleteCitation";
        public const string SourceManageSources = "Sources.ManageSources";
        public const string SourceManageRepositories = "Sources.ManageRepositories";
        public const string SourceReplaceSource = "Sources.ReplaceSource";
        public const string SourceReplaceCitation = "Sources.ReplaceCitation";
        public const string SourceCopyCitation = "Sources.CopyCitation";
        public const string SourceLinkCitationToPerson = "Sources.LinkCitationToPerson";
        public const string SourceAddNote = "Sources.AddSourceNote";
        public const string SourceEditNote = "Sources.EditSourceNote";
        public const string SourceRateCitation = "Sources.RateCitation";

        #endregion

        #region Sync

        /// <summary>
        /// Listed in the same order EnumerateSync yields them, which fixes each name's code offset.
        /// </summary>
        public const string SyncBulkUpStart = "Sync.BulkUpStart";
        public const string SyncBulkUpDetails = "Sync.BulkUpDetails";
        public const string SyncBulkUpSuccess = "Sync.BulkUpSuccess";
        public const string SyncBulkDownStart = "Sync.BulkDownStart";
        public const string SyncBulkDownDetails = "Sync.BulkDownDetails";
        public const string SyncBulkDownSuccess = "Sync.BulkDownSuccess";
        public const string SyncIncrementalStart = "Sync.IncrementalStart";
        public const string SyncIncrementalDetails = "Sync.IncrementalDetails";
        public const string SyncIncrementalSuccess = "Sync.IncrementalSuccess";
        public const string SyncIncrementalChangeLog = "Sync.IncrementalChangeLog";
        public const string SyncIncrementalConflictResolution = "Sync.IncrementalConflictResolution";
        public const string SyncMediaUpload = "Sync.MediaUpload";
        public const string SyncMediaDownload = "Sync.MediaDownload";
        /// <summary>
        /// The emitted text ends in "UserCancel", not in the constant's own name. Map lookups must
        /// use this value.
        /// </summary>
        public const string SyncUserCancelled = "Sync.UserCancel";
        public const string SyncErrorOccurred = "Sync.ErrorOccurred";
        public const string SyncLoggedIn = "Sync.LoggedIn";
        public const string SyncLogInError = "Sync.LogInError";
        public const string SyncLoggedOut = "Sync.LoggedOut";

        #endregion

        #region Publish

        public const string PublishNavCollection = "Publish.NavCollection";
        public const string PublishNavDetail = "Publish.NavDetail";
        /// <summary>
        /// Like the other Publish templates, this needs {0} and {1} filled in before use. Export
        /// and Share take a third placeholder, {2}.
        /// </summary>
        public const string PublishCreate = "Publish.{0}_{1}.Create";
        public const string PublishCreateBook = "Publish.{0}_{1}.CreateBook";
        public const string PublishPrint = "Publish.{0}_{1}.Print";
        public const string PublishExport = "Publish.{0}_{1}.Export{2}";
        public const string PublishShare = "Publish.{0}_{1}.Share{2}";
        #endregion

        #region WebSearch

        /// <summary>
        /// Listed in the same order EnumerateWebSearch yields them, which fixes each name's code
        /// offset.
        /// </summary>
        public const string WebSearchNav = "WebSearch.Nav";
        public const string WebSearchIgnoreResult = "WebSearch.IgnoreResult";
        public const string WebSearchEnableWebClipping = "WebSearch.EnableWebClipping";
        public const string WebSearchCreatePageArchive = "WebSearch.CreatePageArchive";
        public const string WebSearchMerge = "WebSearch.Merge";
        public const string WebSearchMergeEditCitation = "WebSearch.MergeEditCitation";
        public const string WebSearchViewHints = "WebSearch.ViewHints";
        public const string WebSearchVeiledRecordLoaded = "WebSearch.VeiledRecordLoaded";
        public const string WebSearchRecordLoaded = "WebSearch.RecordLoaded";
        public const string WebSearchFenberaRecordFetchSuccess = "WebSearch.FenberaRecordFetchSuccess";
        public const string WebSearchFenberaRecordFetchErrorOccurred = "WebSearch.FenberaRecordFetchErrorOccurred";
        public const string WebSearchFamilySearchRecordFetchSuccess = "WebSearch.FamilySearchRecordFetchSuccess";
        public const string WebSearchFamilySearchRecordFetchErrorOccurred = "WebSearch.FamilySearchRecordFetchErrorOccurred";
        public const string WebSearchFenberaSearchStarted = "WebSearch.FenberaSearchStarted";
        public const string WebSearchFenberaHintsRequested = "WebSearch.FenberaHintsRequested";
        public const string WebSearchFamilySearchSearchStarted = "WebSearch.FamilySearchSearchStarted";
        public const string WebSearchFamilySearchHintsRequested = "WebSearch.FamilySearchHintsRequested";
        #endregion

        #region General

        /// <summary>
        /// Listed in the same order EnumerateGeneral yields them, which fixes each name's code
        /// offset.
        /// </summary>
        public const string GeneralFindReplace = "General.FindReplace";
        public const string GeneralManageFacts = "General.ManageFacts";
        public const string GeneralManageHistoricalEvents = "General.ManageHistoricalEvents";
        public const string GeneralDateCalculator = "General.DateCalculator";
        public const string GeneralSoundexCalculator = "General.SoundexCalculator";
        public const string GeneralGlobalSpellCheck = "General.GlobalSpellCheck";
        public const string GeneralConvertNames = "General.ConvertNames";
        public const string GeneralCompactFile = "General.CompactFile";
        public const string GeneralPlugins = "General.Plugins";
        public const string GeneralOptions = "General.Options";
        public const string GeneralFtmHelp = "General.FtmHelp";
        public const string GeneralOnlineHelp = "General.OnlineHelp";
        public const string GeneralTrainingTutorials = "General.TrainingTutorials";
        public const string GeneralCompanionGuide = "General.CompanionGuide";
        public const string GeneralRegister = "General.Register";
        public const string GeneralActivateSub = "General.ActivateSub";
        public const string GeneralCheckForUpdate = "General.CheckForUpdate";
        public const string GeneralAbout = "General.About";
        #endregion

        /// <summary>
        /// These four sit outside any region but are still coded under EventId.Facts through
        /// EnumerateFacts.
        /// </summary>
        public const string FactsAdd = "Facts.Add";
        public const string FactsCreateNew = "Facts.New";
        public const string FactsDelete = "Facts.Delete";
        public const string FactEditDate = "Fact.EditDate";

        #region Settings

        /// <summary>
        /// Yielded by EnumerateSettings in this order, at offsets 0 through 2.
        /// </summary>
        public const string SettingsShowLDSInformation = "Settings.ShowLDSInformation";
        public const string SettingsUseLargeFonts = "Settings.UseLargeFonts";
        public const string SettingsSearchOnlineAutomatically = "Settings.SearchOnlineAutomatically";

        #endregion

        #region FSHint
        /// <summary>
        /// Yielded by EnumerateFSHint in this order, at offsets 0 through 5.
        /// </summary>
        public const string FSHintSuccess = "FSHint.Success";
        public const string FSHintFailure = "FSHint.Failure";
        public const string FSHintThrottling = "FSHint.Throttling";

        public const string FSHintLoggedIn = "FSHint.LoggedIn";
        public const string FSHintLogInError = "FSHint.LogInError";
        public const string FSHintLoggedOut = "FSHint.LoggedOut";

        #endregion

        #region TVSync

        /// <summary>
        /// Yielded by EnumerateTVSync in this order, at offsets 0 through 11.
        /// </summary>
        public const string TVSyncAntennaCreateSuccess = "TVSync.AntennaCreateSuccess";
        public const string TVSyncAntennaRestoreSuccess = "TVSync.AntennaRestoreSuccess";
        public const string TVSyncSyncSuccess = "TVSync.SyncSuccess";
        public const string TVSyncErrorOccurred = "TVSync.ErrorOccurred";
        public const string TVSyncGuestInvited = "TVSync.GuestInvited";
        public const string TVSyncAlbumWALKPhotoImported = "TVSync.AlbumWALKPhotoImported";
        public const string TVSyncLoggedIn = "TVSync.LoggedIn";
        public const string TVSyncLogInError = "TVSync.LogInError";
        public const string TVSyncAntennaCreateRequested = "TVSync.AntennaCreateRequested";
        public const string TVSyncGuestInviteError = "TVSync.GuestInviteError";
        public const string TVSyncAlbumWALKPhotoImportError = "TVSync.AlbumWALKPhotoImportError";
        public const string TVSyncLoggedOut = "TVSync.LoggedOut";

        #endregion

        #region DynamicFilter

        /// <summary>
        /// The stored text does not follow the constant's name. The map key is this literal,
        /// exactly as written.
        /// </summary>
        public const string DynamicFilterCreateNew = "Filtrs.Add";

        #endregion

        #region Relationship

        /// <summary>
        /// Yielded by EnumerateRelationship, the only name in its group.
        /// </summary>
        public const string RelationshipEditNature = "Relationship.EditNature";

        #endregion

        /// <summary>
        /// Reading this property triggers the static constructor, so the map is always fully built
        /// by the time a caller sees it. The read-only interface wraps the same dictionary instance
        /// the constructor filled.
        /// </summary>
        public static IReadOnlyDictionary<string, int> SubSourceMap => _subSourceMap;

        /// <summary>
        /// Gives a name for a code. SubSourceToPlace reads the same dictionary.
        /// </summary>
        public static IReadOnlyDictionary<int, string> SubSourceMapReversed => _subSourceMapReversed;

        /// <summary>
        /// Both fields are assigned only in the static constructor and are not modified afterwards
        /// in this class.
        /// </summary>
        private static Dictionary<string, int> _subSourceMap;
        private static Dictionary<int, string> _subSourceMapReversed;
    }

    /// <summary>
    /// Extends TraceSource with an instrumentation flag and a builder for event strings that carry
    /// key=value pairs.
    /// </summary>
    public class InstrumentationTraceSource : System.Diagnostics.TraceSource
    {
        /// <summary>
        /// A plain auto-property. After construction it changes only when a caller sets it.
        /// </summary>
        public bool InstrumentationOn
        {
            get;
            set;
        }

        /// <summary>
        /// Both constructors hand their arguments to TraceSource first and then call ReadRegistry,
        /// so the flag is set after base construction completes.
        /// </summary>
        public InstrumentationTraceSource(string name) : base(name) { ReadRegistry(); }
        public InstrumentationTraceSource(string name, System.Diagnostics.SourceLevels defaultLevel) : base(name, defaultLevel) { ReadRegistry(); }


        /// <summary>
        /// Only sets the flag to false, so every new instance starts with instrumentation off until
        /// a caller sets InstrumentationOn.
        /// </summary>
        private void ReadRegistry()
        {
            InstrumentationOn = false;
        }


        /// <summary>
        /// Builds "name?k1=v1&amp;k2=v2&amp;", with a trailing ampersand. For example,
        /// "Sync.ErrorOccurred" with one pair whose key is "code" and value "5" becomes
        /// "Sync.ErrorOccurred?code=5&amp;". Pairs appear in dictionary enumeration order, and keys
        /// and values are written as given.
        /// </summary>
        public string CreateKeyValueEventString(string eventName, Dictionary<string, string> keyValues)
        {
            // A null or empty name is returned unchanged even when pairs are supplied, and a name
            // with no pairs comes back without a "?".
            if (String.IsNullOrEmpty(eventName) || keyValues == null || keyValues.Count == 0)
            {
                return eventName;
            }

            // The "?" separates the event name from the pair list that follows.
            StringBuilder sb = new StringBuilder(eventName + "?");
            foreach (var kvp in keyValues)
            {
                // AppendFormat writes a null value as empty text, so a pair whose value is null
                // produces "key=&".
                sb.AppendFormat("{0}={1}&", kvp.Key, kvp.Value);
            }
            return sb.ToString();
        }

    }
}
