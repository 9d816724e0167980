/*
 * Wraps the generated settings object Properties.Settings.Default in one process-wide instance,
 * Settings.Default, which derives from ApplicationSettingsBase and implements ISettings. Most
 * properties read or write a single field of the wrapped object. The colour getters are different:
 * while UseSystemColors is true, they return SystemColors values instead of the stored ones. The
 * credential and data properties are also different: they pass through SecureUtils, encrypting on
 * write and decrypting on read. The base-class members (indexer, Context, Properties, Providers,
 * PropertyValues, Save, Upgrade, Reload) forward to the wrapped object, and its PropertyChanged
 * events are raised again from this instance. Values set here reach storage through Save or
 * TrySave, which call Save on the wrapped object.
 */
namespace FTM.Shared
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Drawing;
    using System.Linq;

    using TaldaTor.Shared;
    using static TaldaTor.Shared.DateAuthority;
    using TaldaTor.Shared.Interfaces;
    using Newtonsoft.Json;
    using SharedFTMSecure;

    /// <summary>
    /// Provides access to the configuration settings, encapsulates the platform specific functionality of storing and retrieving settings
    /// </summary>
    public class Settings : ApplicationSettingsBase, ISettings
    {
        /// <summary>
        /// Internal reference of the settings.
        /// </summary>
        private Properties.Settings _settings;

        /// <summary>
        /// True when the system window background is light. Color.GetBrightness returns the HSL
        /// lightness from 0 to 1, so a white window gives 1.0 (true) and a black window gives 0.0
        /// (false). As a field initializer, it is evaluated once when the singleton is built, and
        /// it runs before the base constructor. A theme change after startup is therefore not seen.
        /// ControlLightColor, ControlDarkColor and ControlDarkDarkColor use it to pick dark-theme
        /// substitutes while UseSystemColors is on.
        /// </summary>
        private bool normalColors = SystemColors.Window.GetBrightness() > 0.1;

        /// <summary>
        /// Prevents a default instance of the <see cref="Settings"/> class from being created.
        /// </summary>
        private Settings()
        {
            // All state lives in the generated Default instance. Any other code that writes
            // Properties.Settings.Default directly changes what every property of this wrapper
            // returns, because the wrapper holds no copy of its own.
            this._settings = global::FTM.Shared.Properties.Settings.Default;
            // The subscription is made once in the constructor, and the singleton is never
            // disposed. The handler therefore stays attached for the life of the process.
            this._settings.PropertyChanged += this.OnSettingsOnPropertyChanged;
        }

        /// <summary>
        /// Called when [settings on property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnSettingsOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raises the event again through ApplicationSettingsBase.OnPropertyChanged, with this
            // wrapper as the sender. Listeners attached to Settings.Default are notified of
            // changes made through the typed setters or the indexer. The PropertyName carried in
            // the event is the wrapped object's setting name. That name can differ from the
            // wrapper's property name, for example SyncInfo rather than SyncShowChangeLog.
            this.OnPropertyChanged(this, e);
        }

        #region AppSettings

        /// <summary>
        /// Keys are the wrapped object's setting names, not this class's property names. For
        /// example, this["DisplayNonCritacalWarnings"] reaches the value behind
        /// DisplayNonCriticalWarnings, and this["SyncInfo"] reaches the value behind
        /// SyncShowChangeLog. Values passed through the indexer skip any encryption that the typed
        /// credential properties apply.
        /// </summary>
        public override object this[string propertyName]
        {
            get
            {
                return this._settings[propertyName];
            }

            set
            {
                this._settings[propertyName] = value;
            }
        }

        /// <summary>
        /// A plain pass-through to the wrapped setting of the same name. A change made here is
        /// raised through the forwarded PropertyChanged event like any other setting.
        /// </summary>
        public bool ShowFileProtectionCard
        {
            get
            {
                return this._settings.ShowFileProtectionCard;
            }

            set
            {
                this._settings.ShowFileProtectionCard = value;
            }
        }

        #endregion

        #region Settings Interface

        #region ApplicationSettingsBase

        /// <summary>
        /// Gets the context.
        /// </summary>
        public override SettingsContext Context
        {
            get
            {
                // Context, Properties, Providers and PropertyValues all return the wrapped
                // object's collections. Code using the ApplicationSettingsBase members therefore
                // sees the same properties as the typed accessors. Mono's base constructor reads
                // Context, Properties and Providers before the wrapped object is set, so it gets
                // null there.
                return this._settings?.Context;
            }
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public override SettingsPropertyCollection Properties
        {
            get
            {
                return this._settings?.Properties;
            }
        }

        /// <summary>
        /// Gets the providers.
        /// </summary>
        public override SettingsProviderCollection Providers
        {
            get
            {
                return this._settings?.Providers;
            }
        }

        /// <summary>
        /// Gets the property values.
        /// </summary>
        public override SettingsPropertyValueCollection PropertyValues
        {
            get
            {
                return this._settings.PropertyValues;
            }
        }

        /// <summary>
        /// Saves the settings to the persistant storage.
        /// </summary>
        public override void Save()
        {
            // Errors from the underlying save are swallowed. A caller of Save cannot tell whether
            // anything was written; callers that need to know must use TrySave instead.
            this.SaveImpl(true);
        }

        /// <summary>
        /// Save settings, handle exceptions if specified.
        /// </summary>
        /// <param name="handleExceptions"></param>
        private void SaveImpl(bool handleExceptions)
        {
            // The flag chooses between swallowing every exception from the wrapped Save and
            // letting it propagate. Save passes true, and TrySave passes false so that it can
            // catch the exception itself.
            if (handleExceptions)
            {
                try
                {
                    // The empty catch below discards any exception, including failures to write
                    // the user configuration, and the method returns normally.
                    this._settings.Save();
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Without the guard, any exception from the wrapped Save reaches the caller
                // unchanged. That caller is TrySave, which turns it into a false result.
                this._settings.Save();
            }
        }

        /// <summary>
        /// Save the settings, return false if there is an exception.
        /// </summary>
        public bool TrySave()
        {
            // Returns true only when the wrapped Save completed without throwing. Any exception
            // type is caught, so a false result does not say which failure occurred.
            try
            {
                this.SaveImpl(false);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Upgrades settings from an increased assembly version.
        /// </summary>
        public override void Upgrade()
        {
            // Delegates to ApplicationSettingsBase.Upgrade on the wrapped object, which copies
            // values stored by a previous application version into the current one. It is normally
            // called once, before other settings are read or saved.
            this._settings.Upgrade();
        }

        public void Reload()
        {
            // Reload on the wrapped object throws away values changed in memory since the last
            // Save and re-reads them from storage.
            this._settings.Reload();
        }
        #endregion

        /// <summary>
        /// An integer identifier passed through unchanged. No range check is made here; whatever
        /// the caller sets is stored as is.
        /// </summary>
        public int SelectedWebSearchProviderID
        {
            get { return this._settings.SelectedWebSearchProviderID; }
            set { this._settings.SelectedWebSearchProviderID = value; }
        }

        /// <summary>
        /// Read-only: the extension comes from the wrapped setting, and no setter is exposed
        /// through this class.
        /// </summary>
        public string ProjectExtension
        {
            get { return this._settings.ProjectExtension; }
        }

        public bool OpenDocumentAtLaunch
        {
            get { return this._settings.OpenDocumentAtLaunch; }
            set { this._settings.OpenDocumentAtLaunch = value; }
        }

        /// <summary>
        /// Each folder path is stored as the caller gives it. No normalisation, existence check or
        /// trailing-separator handling happens here.
        /// </summary>
        public string ProjectFolder
        {
            get { return this._settings.ProjectFolder; }
            set { this._settings.ProjectFolder = value; }
        }

        public string UserTemplateFolder
        {
            get { return this._settings.UserTemplateFolder; }
            set { this._settings.UserTemplateFolder = value; }
        }

        public string UserBackgroundsFolder
        {
            get { return this._settings.UserBackgroundsFolder; }
            set { this._settings.UserBackgroundsFolder = value; }
        }

        public string UserEmbellishmentsFolder
        {
            get { return this._settings.UserEmbellishmentsFolder; }
            set { this._settings.UserEmbellishmentsFolder = value; }
        }

        public bool IsPedigreeDefault
        {
            get { return this._settings.IsPedigreeDefault; }
            set { this._settings.IsPedigreeDefault = value; }
        }

        /// <summary>
        /// Checked on every read of the colour properties below. Changing it makes the next colour
        /// read switch between SystemColors and the stored palette, with no restart needed. The
        /// stored colours are kept intact either way.
        /// </summary>
        public bool UseSystemColors
        {
            get { return this._settings.UseSystemColors; }
            set { this._settings.UseSystemColors = value; }
        }

        public bool AutoCheckForUpdates
        {
            get { return this._settings.AutoCheckForUpdates; }
            set { this._settings.AutoCheckForUpdates = value; }
        }

        /// <summary>
        /// The scheme number is stored as a plain int. Its meaning is left to the callers that read
        /// it.
        /// </summary>
        public int ColorScheme
        {
            get { return this._settings.ColorScheme; }
            set { this._settings.ColorScheme = value; }
        }

        public bool LDSSupport
        {
            get { return this._settings.LDSSupport; }
            set { this._settings.LDSSupport = value; }
        }

        public bool ChangeSpousalRelationshipStatus
        {
            get { return this._settings.ChangeSpousalRelationshipStatus; }
            set { this._settings.ChangeSpousalRelationshipStatus = value; }
        }

        public bool DisplayFactMedia
        {
            get { return this._settings.DisplayFactMedia; }
            set { this._settings.DisplayFactMedia = value; }
        }

        public bool DisplayFactNotes
        {
            get { return this._settings.DisplayFactNotes; }
            set { this._settings.DisplayFactNotes = value; }
        }

        /// <summary>
        /// Backed by the wrapped setting DisplayNonCritacalWarnings, which is the name to use with
        /// the indexer or in PropertyChanged handlers.
        /// </summary>
        public bool DisplayNonCriticalWarnings
        {
            get { return this._settings.DisplayNonCritacalWarnings; }
            set { this._settings.DisplayNonCritacalWarnings = value; }
        }

        public bool DisplayImprobableDataWarnings
        {
            get { return this._settings.DisplayImprobableDataWarnings; }
            set { this._settings.DisplayImprobableDataWarnings = value; }
        }

        public bool DisplayUnrecognizedPlaceNameWarning
        {
            get { return this._settings.DisplayUnrecognizedPlaceNameWarning; }
            set { this._settings.DisplayUnrecognizedPlaceNameWarning = value; }
        }

        public bool DisplayInformationalStatus
        {
            get { return this._settings.DisplayInformationalStatus; }
            set { this._settings.DisplayInformationalStatus = value; }
        }

        public bool AutoSearch
        {
            get { return this._settings.AutoSearch; }
            set { this._settings.AutoSearch = value; }
        }

        public bool AutoSearchExcludeMemberTrees
        {
            get { return this._settings.AutoSearchExcludeMemberTrees; }
            set { this._settings.AutoSearchExcludeMemberTrees = value; }
        }

        public bool ShowSearchHelp
        {
            get { return this._settings.ShowSearchHelp; }
            set { this._settings.ShowSearchHelp = value; }
        }

        public bool UsePlaceAuthority
        {
            get { return this._settings.UsePlaceAuthority; }
            set { this._settings.UsePlaceAuthority = value; }
        }

        /// <summary>
        /// A boolean switch stored as is. The backup schedule itself is held in the period and
        /// Use*Backups settings further down.
        /// </summary>
        public bool AutoBackup
        {
            get { return this._settings.AutoBackup; }
            set { this._settings.AutoBackup = value; }
        }

        public bool UseMediaCaptionInsteadOfFilename
        {
            get { return this._settings.UseMediaCaptionInsteadOfFilename; }
            set { this._settings.UseMediaCaptionInsteadOfFilename = value; }
        }

        // this has the global setting value
        public bool CropImages
        {
            get { return this._settings.CropImages; }
            set { this._settings.CropImages = value; }
        }

        public bool IsFaceDetectionActive
        {
            get { return this._settings.IsFaceDetectionActive; }
            set { this._settings.IsFaceDetectionActive = value; }
        }

        public bool DisplayFastFieldsForNames
        {
            get { return this._settings.DisplayFastFieldsForNames; }
            set { this._settings.DisplayFastFieldsForNames = value; }
        }

        public bool DisplayFastFieldsForPlaces
        {
            get { return this._settings.DisplayFastFieldsForPlaces; }
            set { this._settings.DisplayFastFieldsForPlaces = value; }
        }

        /// <summary>
        /// Backed by the singular wrapped setting DisplayFastFieldsForDescription; only the public
        /// name is plural.
        /// </summary>
        public bool DisplayFastFieldsForDescriptions
        {
            get { return this._settings.DisplayFastFieldsForDescription; }
            set { this._settings.DisplayFastFieldsForDescription = value; }
        }

        public bool DisplayFastFieldsForMasterSources
        {
            get { return this._settings.DisplayFastFieldsForMasterSources; }
            set { this._settings.DisplayFastFieldsForMasterSources = value; }
        }

        /// <summary>
        /// Stores the enum value itself. The wrapped settings class must keep a setting of this
        /// enum type for the value to survive a save and reload.
        /// </summary>
        public CopyMediaFilesWarning CopyMediaFiles
        {
            get { return this._settings.CopyMediaFiles; }
            set { this._settings.CopyMediaFiles = value; }
        }

        /// <summary>
        /// Backed by the wrapped setting Auto_PopulateSmartStories, of type
        /// AutoPopulateSmartStories. The underscore appears in both the public and the stored name.
        /// </summary>
        public AutoPopulateSmartStories Auto_PopulateSmartStories
        {
            get { return this._settings.Auto_PopulateSmartStories; }
            set { this._settings.Auto_PopulateSmartStories = value; }
        }

        public bool CopyMediaFilesDefault
        {
            get { return this._settings.CopyMediaFilesDefault; }
            set { this._settings.CopyMediaFilesDefault = value; }
        }

        /// <summary>
        /// MRUOld returns the wrapped setting named MRU, while the MRU property below returns the
        /// one named MRUNew. Code using the indexer must look up "MRUNew" to reach the list
        /// returned by MRU.
        /// </summary>
        public IMRUList MRUOld
        {
            get { return this._settings.MRU; }
        }

        /// <summary>
        /// The same list object held by the wrapped settings is returned. Changes made to it are
        /// persisted by the next Save, provided the list type is serialisable by the settings
        /// provider.
        /// </summary>
        public IMRUList MRU
        {
            get
            {
                return this._settings.MRUNew;
            }
        }

        public string CurrentProject
        {
            get { return this._settings.CurrentProject; }
            set { this._settings.CurrentProject = value; }
        }

        public string LastOpenedProject
        {
            get { return this._settings.LastOpenedProject; }
            set { this._settings.LastOpenedProject = value; }
        }

        public bool WindowMaximized
        {
            get { return this._settings.WindowMaximized; }
            set { this._settings.WindowMaximized = value; }
        }

        /// <summary>
        /// The bounds are kept as a string. Parsing and formatting belong to the callers, which
        /// must agree on the format, since nothing here checks it.
        /// </summary>
        public string WindowBounds
        {
            get { return this._settings.WindowBounds; }
            set { this._settings.WindowBounds = value; }
        }

        public bool LargeFonts
        {
            get { return this._settings.LargeFonts; }
            set { this._settings.LargeFonts = value; }
        }

        /// <summary>
        /// The dialog and view sizes below are all System.Drawing.Size values passed through
        /// unchanged. A stored empty size is returned as is, for callers to treat as unset if they
        /// wish.
        /// </summary>
        public Size AddFactDialogSize
        {
            get { return this._settings.AddFactDialogSize; }
            set { this._settings.AddFactDialogSize = value; }
        }

        public Size MasterFactsViewSize
        {
            get { return this._settings.MasterFactsViewSize; }
            set { this._settings.MasterFactsViewSize = value; }
        }

        public Size MasterSourceViewSize
        {
            get { return this._settings.MasterSourceViewSize; }
            set { this._settings.MasterSourceViewSize = value; }
        }

        public Size MasterRepositoryViewSize
        {
            get { return this._settings.MasterRepositoryViewSize; }
            set { this._settings.MasterRepositoryViewSize = value; }
        }

        public Size SourceDialogSize
        {
            get { return this._settings.SourceDialogSize; }
            set { this._settings.SourceDialogSize = value; }
        }

        public Size MasterSource_Add_Size
        {
            get { return this._settings.MasterSource_Add_Size; }
            set { this._settings.MasterSource_Add_Size = value; }
        }

        public Size MasterRepository_Add_Size
        {
            get { return this._settings.MasterRepository_Add_Size; }
            set { this._settings.MasterRepository_Add_Size = value; }
        }

        public Size MediaViewerDialogSize
        {
            get { return this._settings.MediaViewerDialogSize; }
            set { this._settings.MediaViewerDialogSize = value; }
        }

        public Size PlaceAuthorityDialogSize
        {
            get { return this._settings.PlaceAuthorityDialogSize; }
            set { this._settings.PlaceAuthorityDialogSize = value; }
        }

        public Size MediaLinkToPersonPlaceDialogSize
        {
            get { return this._settings.MediaLinkToPersonPlaceDialogSize; }
            set { this._settings.MediaLinkToPersonPlaceDialogSize = value; }
        }

        public Size SourceLinkToPersonPlaceDialogSize
        {
            get { return this._settings.SourceLinkToPersonPlaceDialogSize; }
            set { this._settings.SourceLinkToPersonPlaceDialogSize = value; }
        }

        public Size MediaUsageViewSize
        {
            get { return this._settings.MediaUsageViewSize; }
            set { this._settings.MediaUsageViewSize = value; }
        }

        public Size SourceUsageViewSize
        {
            get { return this._settings.SourceUsageViewSize; }
            set { this._settings.SourceUsageViewSize = value; }
        }

        public Size FindIndividualDialogSize
        {
            get { return this._settings.FindIndividualDialogSize; }
            set { this._settings.FindIndividualDialogSize = value; }
        }

        public Size FindPersonDialogSize
        {
            get { return this._settings.FindPersonDialogSize; }
            set { this._settings.FindPersonDialogSize = value; }
        }

        public Size StoryDialogSize
        {
            get { return this._settings.StoryDialogSize; }
            set { this._settings.StoryDialogSize = value; }
        }

        /// <summary>
        /// The splitter position is stored as a bare pixel count. A value larger than the dialog is
        /// not clamped here.
        /// </summary>
        public int StoryDialogSplitterDistance
        {
            get { return this._settings.StoryDialogSplitterDistance; }
            set { this._settings.StoryDialogSplitterDistance = value; }
        }

        public Size RepositoryUsageViewSize
        {
            get { return this._settings.RepositoryUsageViewSize; }
            set { this._settings.RepositoryUsageViewSize = value; }
        }

        public Size NotesDialogSize
        {
            get { return this._settings.NotesDialogSize; }
            set { this._settings.NotesDialogSize = value; }
        }

        public bool AssertionsListVisible
        {
            get { return this._settings.AssertionsListVisible; }
            set { this._settings.AssertionsListVisible = value; }
        }

        /// <summary>
        /// The first-run flags below are independent booleans. Setting one does not change the
        /// others, so each caller clears the flag it owns.
        /// </summary>
        public bool IsFirstRun
        {
            get { return this._settings.IsFirstRun; }
            set { this._settings.IsFirstRun = value; }
        }

        /// <summary>
        /// Stored as an int beside IsFirstRun. A caller can compare it with the running major
        /// version to repeat first-run behaviour after a major upgrade.
        /// </summary>
        public int IsFirstRunMajorVersion
        {
            get { return this._settings.IsFirstRunMajorVersion; }
            set { this._settings.IsFirstRunMajorVersion = value; }
        }

        public bool IsFirstRunEver
        {
            get { return this._settings.IsFirstRunEver; }
            set { this._settings.IsFirstRunEver = value; }
        }

        public bool IsSearchFirstRun
        {
            get { return this._settings.IsSearchFirstRun; }
            set { this._settings.IsSearchFirstRun = value; }
        }

        /// <summary>
        /// Backed by the wrapped setting IsFSAutoSearchFirstTime, with an upper-case S, which is
        /// the name to use with the indexer.
        /// </summary>
        public bool IsFsAutoSearchFirstTime
        {
            get { return this._settings.IsFSAutoSearchFirstTime; }
            set { this._settings.IsFSAutoSearchFirstTime = value; }
        }

        public bool IsFirstLoginFamilySearch
        {
            get { return this._settings.IsFirstLoginFamilySearch; }
            set { this._settings.IsFirstLoginFamilySearch = value; }
        }

        /// <summary>
        /// A flag kept only in the wrapped settings. It is not cleared automatically by Upgrade or
        /// Save.
        /// </summary>
        public bool MigrateSettingsNeeded
        {
            get { return this._settings.MigrateSettingsNeeded; }
            set { this._settings.MigrateSettingsNeeded = value; }
        }

        /// <summary>
        /// Stored as a float zoom factor. No lower or upper bound is applied, so a zero or negative
        /// value would be saved as given.
        /// </summary>
        public float NotesZoomFactor
        {
            get { return this._settings.NotesZoomFactor; }
            set { this._settings.NotesZoomFactor = value; }
        }

        public int MediaSizeInTabPanel
        {
            get { return this._settings.MediaSizeInTabPanel; }
            set { this._settings.MediaSizeInTabPanel = value; }
        }

        /// <summary>
        /// The date-related warning choices below are each backed by a differently named wrapped
        /// setting. This one keeps its own name, DateDoubleDateDecision.
        /// </summary>
        public DoubleDate DateDoubleDateDecision
        {
            get { return this._settings.DateDoubleDateDecision; }
            set { this._settings.DateDoubleDateDecision = value; }
        }

        /// <summary>
        /// Backed by WarningOneTwoDigitYear, and typed as Century.
        /// </summary>
        public Century OneTwoDigitYear
        {
            get { return this._settings.WarningOneTwoDigitYear; }
            set { this._settings.WarningOneTwoDigitYear = value; }
        }

        /// <summary>
        /// Backed by WarningTitleInName.
        /// </summary>
        public TitleInNameFactWarning TitleInNameFact
        {
            get { return this._settings.WarningTitleInName; }
            set { this._settings.WarningTitleInName = value; }
        }

        /// <summary>
        /// Backed by WarningTextInQoute; use that spelling with the indexer.
        /// </summary>
        public TextInQuotesWarning TextInQuotes
        {
            get { return this._settings.WarningTextInQoute; }
            set { this._settings.WarningTextInQoute = value; }
        }
        
        /// <summary>
        /// The format string is stored unchanged and not validated. An invalid pattern would only
        /// surface where it is used for formatting.
        /// </summary>
        public string DateOutputFormatString
        {
            get { return this._settings.DateOutputFormatString; }
            set { this._settings.DateOutputFormatString = value; }
        }

        /// <summary>
        /// The update-check values below are stored as given. UpdateAvailable and UpdateRequired
        /// are separate flags, and neither is derived from the version strings.
        /// </summary>
        public bool UpdateAvailable
        {
            get { return this._settings.UpdateAvailable; }
            set { this._settings.UpdateAvailable = value; }
        }

        public bool UpdateRequired
        {
            get { return this._settings.UpdateRequired; }
            set { this._settings.UpdateRequired = value; }
        }

        public string SkipVersion
        {
            get { return this._settings.SkipVersion; }
            set { this._settings.SkipVersion = value; }
        }

        public string UpdateVersion
        {
            get { return this._settings.UpdateVersion; }
            set { this._settings.UpdateVersion = value; }
        }

        public string UpdateToVersion
        {
            get { return this._settings.UpdateToVersion; }
            set { this._settings.UpdateToVersion = value; }
        }

        public string UpdateDescription
        {
            get { return this._settings.UpdateDescription; }
            set { this._settings.UpdateDescription = value; }
        }

        /// <summary>
        /// Stored as the DateTime the caller provides. Its Kind is not adjusted here, so callers
        /// comparing it against the current time need to agree on local versus UTC.
        /// </summary>
        public DateTime UpdateNextDateCheck
        {
            get { return this._settings.UpdateNextDateCheck; }
            set { this._settings.UpdateNextDateCheck = value; }
        }

        /// <summary>
        /// An int paired with the ExcludedCountry string below. The two are stored separately, and
        /// nothing here keeps them consistent.
        /// </summary>
        public int ExcludeSelectedCountryFromPA
        {
            get { return this._settings.ExcludeSelectedCountryFromPA; }
            set { this._settings.ExcludeSelectedCountryFromPA = value; }
        }

        public string ExcludedCountry
        {
            get { return this._settings.ExcludedCountry; }
            set { this._settings.ExcludedCountry = value; }
        }

        /// <summary>
        /// Getter only: this colour can't be overridden through this class, but the stored value is
        /// still returned whenever UseSystemColors is false.
        /// </summary>
        public Color ActiveBorderColor
        {
            get { return this.UseSystemColors ? SystemColors.ActiveBorder : this._settings.ActiveBorderColor; }
        }

        public Color AppWorkspaceColor
        {
            get { return this.UseSystemColors ? SystemColors.AppWorkspace : this._settings.AppWorkspaceColor; }
        }

        /// <summary>
        /// The setter always writes the stored colour, even while UseSystemColors is true. In that
        /// state the getter keeps returning SystemColors.ButtonFace until UseSystemColors is
        /// cleared.
        /// </summary>
        public Color ButtonFaceColor
        {
            get { return this.UseSystemColors ? SystemColors.ButtonFace : this._settings.ButtonFaceColor; }
            set { this._settings.ButtonFaceColor = value; }
        }

        public Color ButtonShadowColor
        {
            get { return this.UseSystemColors ? SystemColors.ButtonShadow : this._settings.ButtonShadowColor; }
            set { this._settings.ButtonShadowColor = value; }
        }

        /// <summary>
        /// While UseSystemColors is true this returns SystemColors.GrayText, the same value
        /// GrayTextColor returns in that mode.
        /// </summary>
        public Color ControlTextSoft
        {
            get
            {
                return this.UseSystemColors ? SystemColors.GrayText : this._settings.ControlTextSoft;
            }

            set
            {
                this._settings.ControlTextSoft = value;
            }
        }

        public Color ControlTextAlert
        {
            get
            {
                return this.UseSystemColors ? this._settings.ControlTextAlert : this._settings.ControlTextAlert;
            }

            set
            {
                this._settings.ControlTextAlert = value;
            }
        }

        /// <summary>
        /// In system-colour mode on a dark window background (normalColors false),
        /// SystemColors.ControlLight is replaced by Color.Black. For example, with a black window,
        /// GetBrightness is 0, the field is false, and the getter returns black. With a stored
        /// palette, the stored colour is returned regardless of brightness.
        /// </summary>
        public Color ControlLightColor
        {
            get
            {
                if (this.UseSystemColors)
                {
                    return this.normalColors ? SystemColors.ControlLight : Color.Black;
                }

                return this._settings.ControlLightColor;
            }

            set
            {
                this._settings.ControlLightColor = value;
            }
        }

        /// <summary>
        /// The tree colours below are fixed RGB values. They are not stored and do not react to
        /// UseSystemColors or to the window brightness.
        /// </summary>
        public Color TreeWorkspaceBackground
        {
            get
            {
                return Color.FromArgb(236, 237, 233);
            }
        }

        public Color TreePersonHoverBackgroundWhite
        {
            get
            {
                return Color.White;
            }
        }

        public Color TreePersonHoverHints
        {
            get
            {
                return Color.FromArgb(244, 244, 244);
            }
        }

        public Color TreePersonHoverBackground
        {
            get
            {
                return Color.FromArgb(122, 122, 113);
            }
        }

        /// <summary>
        /// A setter is present, so the stored highlight colour can be changed. It only shows when
        /// UseSystemColors is false.
        /// </summary>
        public Color HighlightColor
        {
            get { return this.UseSystemColors ? SystemColors.Highlight : this._settings.HighlightColor; }
            set { this._settings.HighlightColor = value; }
        }

        public Color HighlightTextColor
        {
            get { return this.UseSystemColors ? SystemColors.HighlightText : this._settings.HighlightTextColor; }
        }

        public Color ControlLightLightColor
        {
            get { return this.UseSystemColors ? SystemColors.ControlLightLight : this._settings.ControlLightLightColor; }
            set { this._settings.ControlLightLightColor = value; }
        }

        public Color ControlTextColor
        {
            get { return this.UseSystemColors ? SystemColors.ControlText : this._settings.ControlTextColor; }
            set { this._settings.ControlTextColor = value; }
        }

        public Color MenuColor
        {
            get { return this.UseSystemColors ? SystemColors.Menu : this._settings.MenuColor; }
        }

        public Color MenuBarColor
        {
            get { return this.UseSystemColors ? SystemColors.MenuBar : this._settings.MenuBarColor; }
        }

        public Color MenuTextColor
        {
            get { return this.UseSystemColors ? SystemColors.MenuText : this._settings.MenuTextColor; }
        }

        public Color MenuHighlightColor
        {
            get { return this.UseSystemColors ? SystemColors.MenuHighlight : this._settings.MenuHighlightColor; }
        }

        public Color ScrollBarColor
        {
            get { return this.UseSystemColors ? SystemColors.ScrollBar : this._settings.ScrollBarColor; }
        }

        /// <summary>
        /// Getter only. With UseSystemColors on it follows SystemColors.Window, the same system
        /// value used to compute normalColors.
        /// </summary>
        public Color WindowColor
        {
            get { return this.UseSystemColors ? SystemColors.Window : this._settings.WindowColor; }
        }

        public Color ControlColor
        {
            get
            {
                return this.UseSystemColors ? SystemColors.Control : this._settings.ControlColor;
            }

            set
            {
                this._settings.ControlColor = value;
            }
        }

        /// <summary>
        /// Not affected by UseSystemColors: the stored colour is always returned.
        /// </summary>
        public Color WalkthroughHintColor
        {
            get
            {
                return this._settings.WalkthroughHintColor;
            }

            set
            {
                this._settings.WalkthroughHintColor = value;
            }
        }

        /// <summary>
        /// On a dark window background in system-colour mode, ControlDark is replaced by a fixed
        /// mid grey, and ControlDarkDark below by a darker one. This keeps the two shades apart
        /// when the system palette is dark.
        /// </summary>
        public Color ControlDarkColor
        {
            get
            {
                if (this.UseSystemColors)
                {
                    return this.normalColors ? SystemColors.ControlDark : Color.FromArgb(96, 96, 96);
                }

                return this._settings.ControlDarkColor;
            }

            set
            {
                this._settings.ControlDarkColor = value;
            }
        }

        /// <summary>
        /// Follows the same branching as ControlDarkColor. The dark-theme substitute here is darker
        /// than ControlDarkColor's, so the two still differ.
        /// </summary>
        public Color ControlDarkDarkColor
        {
            get
            {
                if (this.UseSystemColors)
                {
                    return this.normalColors ? SystemColors.ControlDarkDark : Color.FromArgb(64, 64, 64);
                }

                return this._settings.ControlDarkDarkColor;
            }

            set
            {
                this._settings.ControlDarkDarkColor = value;
            }
        }

        public Color GrayTextColor
        {
            get
            {
                return this.UseSystemColors ? SystemColors.GrayText : this._settings.GrayTextColor;
            }

            set
            {
                this._settings.GrayTextColor = value;
            }
        }

        /// <summary>
        /// In system-colour mode both GrayTextColor and GrayTextColorDark return
        /// SystemColors.GrayText. Only the stored palette keeps them as two distinct colours.
        /// </summary>
        public Color GrayTextColorDark
        {
            get
            {
                return this.UseSystemColors ? SystemColors.GrayText : this._settings.GrayTextColorDark;
            }

            set
            {
                this._settings.GrayTextColorDark = value;
            }
        }

        public Color WindowTextColor
        {
            get { return this.UseSystemColors ? SystemColors.WindowText : this._settings.WindowTextColor; }
        }

        public Color ButtonHighlightColor
        {
            get { return this.UseSystemColors ? SystemColors.ButtonHighlight : this._settings.ButtonHighlightColor; }
        }

        /// <summary>
        /// The getter-only colours from here to WpfButtonOrangeDark always return the stored value,
        /// whatever UseSystemColors says. They can't be set through this class.
        /// </summary>
        public Color TextControlBorder
        {
            get { return this._settings.TextControlBorder; }
        }

        public Color ButtonOrangeDarkDark
        {
            get { return this._settings.ButtonOrangeDarkDark; }
        }

        public Color ButtonOrangeDarkLight
        {
            get { return this._settings.ButtonOrangeDarkLight; }
        }

        public Color ButtonOrangeLightDark
        {
            get { return this._settings.ButtonOrangeLightDark; }
        }

        public Color ButtonOrangeLightLight
        {
            get { return this._settings.ButtonOrangeLightLight; }
        }

        public Color TabDarkOrangeBorder
        {
            get { return this._settings.TabDarkOrangeBorder; }
        }

        /// <summary>
        /// With UseSystemColors on, this returns SystemColors.AppWorkspace, the same value
        /// AppWorkspaceColor returns in that mode.
        /// </summary>
        public Color BackgroundPanel
        {
            get
            {
                if (this.UseSystemColors)
                {
                    return SystemColors.AppWorkspace;
                }

                return this._settings.BackgroundPanel;
            }

            set
            {
                this._settings.BackgroundPanel = value;
            }
        }

        public Color MenuGradientDark
        {
            get { return this._settings.MenuGradientDark; }
        }

        public Color WpfButtonOrangeLight
        {
            get { return this._settings.WpfButtonOrangeLight; }
        }

        public Color WpfButtonOrangeDark
        {
            get { return this._settings.WpfButtonOrangeDark; }
        }

        /// <summary>
        /// Decryption is tried in two steps on the same stored Fs_UN value. The first step uses
        /// useMachineIndependentKey true. If that gives null or an empty string, a second attempt
        /// uses useMachineIndependentKey false, and its result is returned as is. The setter only
        /// ever writes with the machine-independent key, so a value that currently decrypts only in
        /// the second step is stored in the first form once it is set again.
        /// </summary>
        public string FsUN
        {
            get
            {
                // A null or empty result here is what sends the getter on to the second key mode
                // below. An empty stored credential therefore also reaches the second attempt.
                string decrypted = SecureUtils.UnPrivatizeSMK(this._settings.Fs_UN, useMachineIndependentKey: true, onlyUseDes: false);

                if (!string.IsNullOrEmpty(decrypted))
                {
                    return decrypted;
                }

                return SecureUtils.UnPrivatizeSMK(this._settings.Fs_UN, useMachineIndependentKey: false, onlyUseDes: false);
            }

            set
            {
                // Each write re-encrypts with useMachineIndependentKey true. The Save call that
                // persists it is left to the caller.
                this._settings.Fs_UN = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// Works the same way as FsUN, on the Fs_PD setting: first the machine-independent key,
        /// then the other key mode if the first gives null or empty. Writes always use the
        /// machine-independent key.
        /// </summary>
        public string FsPD
        {
            get
            {
                string decrypted = SecureUtils.UnPrivatizeSMK(this._settings.Fs_PD, useMachineIndependentKey: true, onlyUseDes: false);

                if (!string.IsNullOrEmpty(decrypted))
                {
                    return decrypted;
                }

                return SecureUtils.UnPrivatizeSMK(this._settings.Fs_PD, useMachineIndependentKey: false, onlyUseDes: false);
            }

            set
            {
                this._settings.Fs_PD = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// A plain flag stored next to the encrypted values. Setting it to false does not clear
        /// FsUN or FsPD.
        /// </summary>
        public bool FsStoreCredentials
        {
            get
            {
                return this._settings.FS_StoreCredentials;
            }

            set
            {
                this._settings.FS_StoreCredentials = value;
            }
        }

        /// <summary>
        /// Reads fall through three stored forms in order. First comes AncUN, decrypted with
        /// SecureUtils.UnPrivatize. Next comes Anc_UN with useMachineIndependentKey true, and last
        /// Anc_UN with useMachineIndependentKey false. The first non-empty result wins, so a
        /// non-empty value in AncUN hides anything stored in Anc_UN.
        /// </summary>
        public string AncUN
        {
            get
            {
                string decrypted = SecureUtils.UnPrivatize(this._settings.AncUN);

                if (!string.IsNullOrEmpty(decrypted))
                {
                    return decrypted;
                }

                // Only reached when the AncUN step gave null or an empty string.
                string decryptedSmk = SecureUtils.UnPrivatizeSMK(this._settings.Anc_UN, useMachineIndependentKey: true, onlyUseDes: false);

                if (!string.IsNullOrEmpty(decryptedSmk))
                {
                    return decryptedSmk;
                }
                
                // The last step's result is returned even when it is empty. Callers see an empty
                // or null string when none of the three forms decrypts to anything.
                return SecureUtils.UnPrivatizeSMK(this._settings.Anc_UN, useMachineIndependentKey: false, onlyUseDes: false);
            }

            set
            {
                // AncUN is blanked before Anc_UN is written. The older field, checked first by the
                // getter, then holds no credential, and the value lives only in the SMK-encrypted
                // Anc_UN form.
                this._settings.AncUN = string.Empty;
                this._settings.Anc_UN = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// Follows the same three-step read and two-field write as AncUN, using AncPD and Anc_PD.
        /// </summary>
        public string AncPD
        {
            get
            {
                string decrypted = SecureUtils.UnPrivatize(this._settings.AncPD);

                if (!string.IsNullOrEmpty(decrypted))
                {
                    return decrypted;
                }

                string decryptedSmk = SecureUtils.UnPrivatizeSMK(this._settings.Anc_PD, useMachineIndependentKey: true, onlyUseDes: false);

                if (!string.IsNullOrEmpty(decryptedSmk))
                {
                    return decryptedSmk;
                }

                return SecureUtils.UnPrivatizeSMK(this._settings.Anc_PD, useMachineIndependentKey: false, onlyUseDes: false);
            }

            set
            {
                // Blanks the older AncPD field, so the getter's later steps read the value written
                // to Anc_PD on the next line.
                this._settings.AncPD = string.Empty;
                this._settings.Anc_PD = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// A plain flag. Changing it does not clear AncUN or AncPD.
        /// </summary>
        public bool AncStoreCredentials
        {
            get
            {
                return this._settings.Anc_StoreCredentials;
            }

            set
            {
                this._settings.Anc_StoreCredentials = value;
            }
        }

        public bool ShowAboutTVWebView
        {
            get
            {
                return this._settings.ShowAboutTVWebView;
            }

            set
            {
                this._settings.ShowAboutTVWebView = value;
            }
        }

        /// <summary>
        /// Backed by the wrapped setting TreeVaultStoreCredentional, under the same spelling.
        /// </summary>
        public bool TreeVaultStoreCredentional
        {
            get
            {
                return this._settings.TreeVaultStoreCredentional;
            }

            set
            {
                this._settings.TreeVaultStoreCredentional = value;
            }
        }

        /// <summary>
        /// The list is stored as one encrypted string, encrypted with useMachineIndependentKey
        /// false, unlike most encrypted settings in this class. Each get decrypts, splits and
        /// returns a new List, so adding to the returned list changes nothing stored until the list
        /// is assigned back.
        /// </summary>
        public List<string> TrafficList
        {
            get
            {
                // Decrypted with the same key mode the setter uses. There is no fallback to the
                // other mode here, unlike FsUN.
                string s = SecureUtils.UnPrivatizeSMK(this._settings.TrafficListExtended2, useMachineIndependentKey: false, onlyUseDes: false);
                // Splits on the two-character separator and drops empty pieces. For example,
                // "a||b" gives ["a","b"]. A list saved as ["a","","b"] is joined as "a||||b" and
                // comes back as ["a","b"]. An element containing "||" comes back as two elements.
                return s.Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            set
            {
                // A null assignment is ignored and the previously stored list is kept. To clear
                // the list, assign an empty list, which is joined to an empty string before
                // encryption.
                if (value == null)
                {
                    return;
                }

                // The separator must match the one used by the getter's Split. Changing either one
                // alone would make previously stored lists come back as a single element.
                string ss = string.Join("||", value);
                this._settings.TrafficListExtended2 = SecureUtils.PrivatizeSMK(ss, useMachineIndependentKey: false, onlyUseDes: false);
            }
        }

        public bool SyncTimerSwitch
        {
            get
            {
                return this._settings.SyncTimerSwitch;
            }

            set
            {
                this._settings.SyncTimerSwitch = value;
            }
        }

        /// <summary>
        /// Encrypt data for registry
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        internal string SaveDataForRegistry(string s)
        {
            // Null or empty input is returned as string.Empty without encryption. Only non-empty
            // text goes through PrivatizeSMK, with the machine-independent key. The method does
            // not touch the wrapped settings; the caller stores the result wherever it needs to.
            if (!string.IsNullOrEmpty(s))
            {
                return SecureUtils.PrivatizeSMK(s, useMachineIndependentKey: true, onlyUseDes: false);
            }

            return string.Empty; 
        }

        /// <summary>
        /// Decrypt data from registry
        /// </summary>
        /// <param name="s"></param>
        /// <param name="catchExceptions">If true and decrypt exception is thrown, returns string.Empty</param>
        /// <returns></returns>
        internal string LoadDataFromRegistry(string s, bool catchExceptions = false)
        {
            // Null or empty input returns string.Empty without calling UnPrivatizeSMK. Non-empty
            // input is decrypted with the machine-independent key, the counterpart of
            // SaveDataForRegistry.
            try
            {
                if (!string.IsNullOrEmpty(s))
                {
                    return SecureUtils.UnPrivatizeSMK(s, useMachineIndependentKey: true, onlyUseDes: false);
                }
            }
            catch
            {
                // With catchExceptions false, the default, any decryption exception is rethrown
                // unchanged. With true it is swallowed, and the method falls through to return
                // string.Empty, so an empty result can mean either empty input or a failed
                // decryption.
                if (!catchExceptions)
                {
                    throw;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Just get the stored string without decrypting.
        /// </summary>
        public string GetOriginalSCldUN() { return this._settings.SCld_UN; } 

        /// <summary>
        /// Unlike FsUN there is no fallback key mode: SCld_UN is decrypted with the
        /// machine-independent key only. GetOriginalSCldUN returns the same stored text without
        /// decrypting it.
        /// </summary>
        public string SCldUN
        {
            get
            {
                return SecureUtils.UnPrivatizeSMK(this._settings.SCld_UN, useMachineIndependentKey: true, onlyUseDes: false);
            }

            set
            {
                this._settings.SCld_UN = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// The SCld values from here to SCldClientSecr each follow the same single-key pattern:
        /// write with PrivatizeSMK and read with UnPrivatizeSMK, both with useMachineIndependentKey
        /// true, and no fallback.
        /// </summary>
        public string SCldUI
        {
            get
            {
                return SecureUtils.UnPrivatizeSMK(this._settings.SCld_UI, useMachineIndependentKey: true, onlyUseDes: false);
            }

            set
            {
                this._settings.SCld_UI = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        public string SCldPD
        {
            get
            {
                return SecureUtils.UnPrivatizeSMK(this._settings.SCld_PD, useMachineIndependentKey: true, onlyUseDes: false);
            }

            set
            {
                this._settings.SCld_PD = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        public string SCldClientId
        {
            get
            {
                return SecureUtils.UnPrivatizeSMK(this._settings.SCld_ClientId, useMachineIndependentKey: true, onlyUseDes: false);
            }

            set
            {
                this._settings.SCld_ClientId = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// The wrapped setting name is SCld_ClientSecr; indexer access to it returns the encrypted
        /// text, not the decrypted value.
        /// </summary>
        public string SCldClientSecr
        {
            get
            {
                return SecureUtils.UnPrivatizeSMK(this._settings.SCld_ClientSecr, useMachineIndependentKey: true, onlyUseDes: false);
            }

            set
            {
                this._settings.SCld_ClientSecr = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// this one is stored as a cleartext
        /// </summary>
        public string SCldStgClS
        {
            get
            {
                return this._settings.SCld_StgClS;
            }

            set
            {
                this._settings.SCld_StgClS = value;
            }
        }

        public string SCldPrdClS
        {
            get
            {
                return this._settings.SCld_PrdClS;
            }

            set
            {
                this._settings.SCld_PrdClS = value;
            }
        }

        /// <summary>
        /// SGglDt uses useMachineIndependentKey true, while SGglClId and SGglClS below use false.
        /// Each getter must use the same mode as its setter for the stored text to decrypt.
        /// </summary>
        public string SGglDt
        {
            get
            {
                return SecureUtils.UnPrivatizeSMK(this._settings.SGglDt, useMachineIndependentKey: true, onlyUseDes: false);
            }

            set
            {
                this._settings.SGglDt = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// Both directions use useMachineIndependentKey false, matching the setter below.
        /// </summary>
        public string SGglClId
        {
            get
            {
                return SecureUtils.UnPrivatizeSMK(this._settings.SGglClId, useMachineIndependentKey: false, onlyUseDes: false);
            }

            set
            {
                this._settings.SGglClId = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: false, onlyUseDes: false);
            }
        }

        /// <summary>
        /// Follows the same key mode as SGglClId, and like it has no fallback attempt.
        /// </summary>
        public string SGglClS
        {
            get
            {
                return SecureUtils.UnPrivatizeSMK(this._settings.SGglClS, useMachineIndependentKey: false, onlyUseDes: false);
            }

            set
            {
                this._settings.SGglClS = SecureUtils.PrivatizeSMK(value, useMachineIndependentKey: false, onlyUseDes: false);
            }
        }

        /// <summary>
        /// The four name-option flags below are independent booleans. Nothing here stops any
        /// combination of them from being set.
        /// </summary>
        public bool NameOptionsUseAKAAdditionalEntry
        {
            get
            {
                return this._settings.NameOptionsUseAKAAdditionalEntry;
            }

            set
            {
                this._settings.NameOptionsUseAKAAdditionalEntry = value;
            }
        }

        public bool NameOptionsUseAKA
        {
            get
            {
                return this._settings.NameOptionsUseAKA;
            }

            set
            {
                this._settings.NameOptionsUseAKA = value;
            }
        }

        public bool NameOptionsUseMarriedName
        {
            get
            {
                return this._settings.NameOptionsUseMarriedName;
            }

            set
            {
                this._settings.NameOptionsUseMarriedName = value;
            }
        }

        public bool NameOptionsUseTitle
        {
            get
            {
                return this._settings.NameOptionsUseTitle;
            }

            set
            {
                this._settings.NameOptionsUseTitle = value;
            }
        }

        public bool DownloadFirstRun
        {
            get
            {
                return this._settings.DownloadFirstRun;
            }

            set
            {
                this._settings.DownloadFirstRun = value;
            }
        }

        /// <summary>
        /// The type is the enum nested in FileDownloader, and the value is stored directly.
        /// </summary>
        public FileDownloader.DownloadConnectionSpeed DownloadConnectionSpeed
        {
            get
            {
                return this._settings.DownloadConnectionSpeed;
            }

            set
            {
                this._settings.DownloadConnectionSpeed = value;
            }
        }

        /// <summary>
        /// The merge default is kept as a bare int. Its meaning is left to the code that reads it.
        /// </summary>
        public int MergeDefault
        {
            get
            {
                return this._settings.MergeDefault;
            }

            set
            {
                this._settings.MergeDefault = value;
            }
        }

        /// <summary>
        /// The automatic numbering settings come in two parallel groups, person and union. Each
        /// group has an enabled flag, an int option and a string value, all stored independently.
        /// </summary>
        public bool AutoRINPersonEnabled
        {
            get
            {
                return this._settings.AutoRINPersonEnabled;
            }

            set
            {
                this._settings.AutoRINPersonEnabled = value;
            }
        }

        public int AutoRINPersonOption
        {
            get
            {
                return this._settings.AutoRINPersonOption;
            }

            set
            {
                this._settings.AutoRINPersonOption = value;
            }
        }

        public string AutoRINPersonValue
        {
            get
            {
                return this._settings.AutoRINPersonValue;
            }

            set
            {
                this._settings.AutoRINPersonValue = value;
            }
        }

        public bool AutoRINUnionEnabled
        {
            get
            {
                return this._settings.AutoRINUnionEnabled;
            }

            set
            {
                this._settings.AutoRINUnionEnabled = value;
            }
        }

        public int AutoRINUnionOption
        {
            get
            {
                return this._settings.AutoRINUnionOption;
            }

            set
            {
                this._settings.AutoRINUnionOption = value;
            }
        }

        public string AutoRINUnionValue
        {
            get
            {
                return this._settings.AutoRINUnionValue;
            }

            set
            {
                this._settings.AutoRINUnionValue = value;
            }
        }

        public string PublishPrinterDriver
        {
            get
            {
                return this._settings.PublishPrinterDriver;
            }

            set
            {
                this._settings.PublishPrinterDriver = value;
            }
        }

        /// <summary>
        /// Panel open/closed states are stored as plain flags. They are written only when the
        /// caller sets them and persisted on the next Save.
        /// </summary>
        public bool IsFamilyPanelOpen
        {
            get
            {
                return this._settings.IsFamilyPanelOpen;
            }

            set
            {
                this._settings.IsFamilyPanelOpen = value;
            }
        }

        public bool IsPeopleIndexOpen
        {
            get
            {
                return this._settings.IsPeopleIndexOpen;
            }

            set
            {
                this._settings.IsPeopleIndexOpen = value;
            }
        }

        public bool ShowBlendedFamilies
        {
            get
            {
                return this._settings.ShowBlendedFamilies;
            }

            set
            {
                this._settings.ShowBlendedFamilies = value;
            }
        }

        /// <summary>
        /// FamilyPanelPanelSize and FamilyPanelEnlargedPanelSize are separate ints. Neither is
        /// checked against the other.
        /// </summary>
        public int FamilyPanelPanelSize
        {
            get
            {
                return this._settings.FamilyPanelPanelSize;
            }

            set
            {
                this._settings.FamilyPanelPanelSize = value;
            }
        }

        public int FamilyPanelEnlargedPanelSize
        {
            get
            {
                return this._settings.FamilyPanelEnlargedPanelSize;
            }

            set
            {
                this._settings.FamilyPanelEnlargedPanelSize = value;
            }
        }

        public bool SyncAuto
        {
            get
            {
                return this._settings.SyncAuto;
            }

            set
            {
                this._settings.SyncAuto = value;
            }
        }

        /// <summary>
        /// Backed by the wrapped setting SyncInfo; that is the name that appears in PropertyChanged
        /// events and is used with the indexer.
        /// </summary>
        public bool SyncShowChangeLog
        {
            get
            {
                return this._settings.SyncInfo;
            }

            set
            {
                this._settings.SyncInfo = value;
            }
        }

        /// <summary>
        /// A counter stored as an int. Increments and comparisons are left to callers, and no upper
        /// bound is applied here.
        /// </summary>
        public int SyncShowFinalWarningDialogCount
        {
            get
            {
                return this._settings.SyncShowFinalWarningDialogCount;
            }

            set
            {
                this._settings.SyncShowFinalWarningDialogCount = value;
            }
        }

        public bool SyncCanDownloadVeldaniaCitationMedia
        {
            get
            {
                return this._settings.SyncCanDownloadVeldaniaCitationMedia;
            }

            set
            {
                this._settings.SyncCanDownloadVeldaniaCitationMedia = value;
            }
        }

        /// <summary>
        /// Derived, with no stored value of its own: true only when SyncValidate equals
        /// SyncValidateState.IsValid, and false for every other state.
        /// </summary>
        public bool SyncIsValid
        {
            get
            {
                return this._settings.SyncValidate == SyncValidateState.IsValid;
            }
        }

        /// <summary>
        /// Setting this also changes what SyncIsValid returns, since both read the same wrapped
        /// SyncValidate setting.
        /// </summary>
        public SyncValidateState SyncValidateState
        {
            get
            {
                return this._settings.SyncValidate;
            }

            set
            {
                this._settings.SyncValidate = value;
            }
        }

        public SyncValidateErrorType SyncValidateError
        {
            get
            {
                return this._settings.SyncValidateError;
            }

            set
            {
                this._settings.SyncValidateError = value;
            }
        }

        /// <summary>
        /// Backed by SyncNeedsToBeRestored, with a capital T, in the wrapped settings.
        /// </summary>
        public bool SyncNeedstoBeRestored
        {
            get
            {
                return this._settings.SyncNeedsToBeRestored;
            }

            set
            {
                this._settings.SyncNeedsToBeRestored = value;
            }
        }

        public string SyncNotAvailableMessage
        {
            get
            {
                return this._settings.SyncNotAvailableMessage;
            }

            set
            {
                this._settings.SyncNotAvailableMessage = value;
            }
        }
        
        public bool SyncDoFullIncrementalSync
        {
            get
            {
                return this._settings.SyncDoFullIncrementalSync;
            }

            set
            {
                this._settings.SyncDoFullIncrementalSync = value;
            }
        }

        public bool SyncDownloadVeldaniaCitationMedia
        {
            get
            {
                return this._settings.SyncDownloadVeldaniaCitationMedia;
            }

            set
            {
                this._settings.SyncDownloadVeldaniaCitationMedia = value;
            }
        }

        public bool AcceptedTerms
        {
            get
            {
                return this._settings.AcceptedTerms;
            }

            set
            {
                this._settings.AcceptedTerms = value;
            }
        }
        
        /// <summary>
        /// Stored as an int length. A zero or negative value is not rejected here.
        /// </summary>
        public int PersonMruLength
        {
            get
            {
                return this._settings.PersonMruLength;
            }

            set
            {
                this._settings.PersonMruLength = value;
            }
        }

        public bool UsePlaceHierarchy
        {
            get
            {
                return this._settings.UsePlaceHierarchy;
            }

            set
            {
                this._settings.UsePlaceHierarchy = value;
            }
        }

        public bool ShowPlacesIndirect
        {
            get
            {
                return this._settings.ShowPlacesIndirect;
            }

            set
            {
                this._settings.ShowPlacesIndirect = value;
            }
        }

        /// <summary>
        /// The language settings are stored as integer locale identifiers. Turning them into a
        /// CultureInfo, and handling an invalid identifier, is left to callers.
        /// </summary>
        public int LanguageLCID
        {
            get
            {
                return this._settings.LanguageLCID;
            }

            set
            {
                this._settings.LanguageLCID = value;
            }
        }

        public int LanguageUILCID
        {
            get
            {
                return this._settings.LanguageUILCID;
            }

            set
            {
                this._settings.LanguageUILCID = value;
            }
        }

        /// <summary>
        /// #FTM-2297
        /// </summary>
        public long GuidanceSettingShown
        {
            // Held as a long. What its bits or value mean is decided by callers; this property
            // only passes the value through.
            get
            {
                return this._settings.GuidanceSettingShown;
            }

            set
            {
                this._settings.GuidanceSettingShown = value;
            }
        }

        public bool SortChildrenWithoutPrompt
        {
            get 
            {
                return this._settings.SortChildrenWithoutPrompt;
            }

            set 
            {
                this._settings.SortChildrenWithoutPrompt = value;
            }
        }

        public bool ShowBackupWarningDialog
        {
            get
            {
                return this._settings.ShowBackupWarningDialog;
            }

            set 
            {
                this._settings.ShowBackupWarningDialog = value;
            }
        }

        public bool ShowSendInvitationEmailLivingPeopleInformationWarning
        {
            get
            {
                return this._settings.ShowSendInvitationEmailLivingPeopleInformationWarning;
            }

            set
            {
                this._settings.ShowSendInvitationEmailLivingPeopleInformationWarning = value;
            }
        }

        /// <summary>
        /// FTM-4402
        /// </summary>
        public bool ShowPersonFamilySearchMatchDialog
        {
            get
            {
                return this._settings.ShowPersonFamilySearchMatchDialog;
            }

            set
            {
                this._settings.ShowPersonFamilySearchMatchDialog = value;
            }
        }

        /// <summary>
        /// FTM-4660
        /// </summary>
        public bool UserFoldersCreated
        {
            get
            {
                return this._settings.UserFoldersCreated;
            }

            set
            {
                this._settings.UserFoldersCreated = value;
            }
        }

        public bool ShowFamilySearchPossibleMatches
        {
            get { return this._settings.ShowFamilySearchPossibleMatches; }
            set { this._settings.ShowFamilySearchPossibleMatches = value; }
        }

        // FTM-3619
        public bool ShowSolrerioPossibleMatches
        {
            get { return false; }
            set { this._settings.ShowSolrerioPossibleMatches = value; }
        }

        /// <summary>
        /// FTM-3568
        /// </summary>
        public DateTime AssessTime
        {
            // Stored as given, with no conversion of DateTime.Kind.
            get
            {
                return this._settings.AssessTime;
            }

            set
            {
                this._settings.AssessTime = value;
            }
        }

        /// <summary>
        /// FTM-4052
        /// </summary>
        public string DefaultExportLocation
        {
            get
            {
                return this._settings.DefaultExportLocation;
            }

            set
            {
                this._settings.DefaultExportLocation = value;
            }
        }

        /// <summary>
        /// FTM-3656
        /// </summary>
        public bool DontShowFileAssociationDialog
        {
            get
            {
                return this._settings.DontShowFileAssociationDialog;
            }

            set
            {
                this._settings.DontShowFileAssociationDialog = value;
            }
        }

        public bool ShowSyncWeatherBadge
        {
            get
            {
                return this._settings.ShowSyncWeatherBadge;
            }

            set
            {
                this._settings.ShowSyncWeatherBadge = value;
            }
        }

        /// <summary>
        /// #FTM-3991
        /// </summary>
        public bool ShowPersonTab
        {
            get
            {
                return this._settings.ShowPersonTab;
            }

            set
            {
                this._settings.ShowPersonTab = value;
            }
        }

        /// <summary>
        /// The help window rectangle is stored as a System.Drawing.Rectangle. Nothing here checks
        /// that it lies on a visible screen.
        /// </summary>
        public Rectangle HelpWindowRect
        {
            get
            {
                return this._settings.HelpWindowRect;
            }

            set
            {
                this._settings.HelpWindowRect = value;
            }
        }

        /// <summary>
        /// Typed as object. Whatever is assigned must be serialisable by the settings provider to
        /// survive a save and reload.
        /// </summary>
        public object LastShownTopic
        {
            get
            {
                return this._settings.LastShownTopic;
            }
            set
            {
                this._settings.LastShownTopic = value;
            }
        }

        /// <summary>
        /// FTM-5204
        /// </summary>
        public bool TreeVaultEnabled
        {
            get
            {
                return this._settings.TreeVaultEnabled;
            }
            set
            {
                this._settings.TreeVaultEnabled = value;
            }
        }

        /// <summary>
        /// FTM-4478
        /// </summary>
        public bool ConvertToMixedCase
        {
            get
            {
                return this._settings.ConvertToMixedCase;
            }

            set
            {
                this._settings.ConvertToMixedCase = value;
            }
        }

        /// <summary>
        /// FTM-3692
        /// </summary>
        public bool UseChromium
        {
            get
            {
                return this._settings.UseChromium;
            }

            set
            {
                this._settings.UseChromium = value;
            }
        }

        // FTM-4683
        public int DefaultWS
        {
            // DefaultWS and LastUsedWS are independent ints. Setting one does not update the
            // other.
            get
            {
                return this._settings.DefaultWS;
            }

            set
            {
                this._settings.DefaultWS = value;
            }
        }

        public int LastUsedWS
        {
            get
            {
                return this._settings.LastUsedWS;
            }
            set
            {
                this._settings.LastUsedWS = value;
            }
        }

        public bool ShowFilterNotSaveDialog
        {
            get
            {
                return this._settings.ShowFilterNotSaveDialog;
            }
            set
            {
                this._settings.ShowFilterNotSaveDialog = value;
            }
        }

        /// <summary>
        /// New VM audio player's volume
        /// </summary>
        public double AlphaPlayerVolume 
        { 
            // The volume is stored as a double without clamping, so range checks belong to the
            // player that reads it.
            get 
            { 
                return this._settings.AlphaPlayerVolume; 
            } 
            set 
            { 
                this._settings.AlphaPlayerVolume = value; 
            } 
        }

        public bool DoNotAlertAboutMissingTVLinkedTree
        {
            get
            {
                return this._settings.DoNotAlertAboutMissingTVLinkedTree;
            }

            set
            {
                this._settings.DoNotAlertAboutMissingTVLinkedTree = value;
            }
        }

        // FTM-4977
        // FTM-5108
        public bool ShowStickyNotes
        {
            get
            {
                // SFTM-269
                return true;
            }

            set
            {
                this._settings.ShowStickyNotes = value;
            }
        }

        // FTM-5229
        public bool DoNotShowCompanionGuideOffer
        {
            get
            {
                return this._settings.DoNotShowCompanionGuideOffer;
            }

            set
            {
                this._settings.DoNotShowCompanionGuideOffer = value;
            }
        }

        // FTM-5786
        public bool ConnectWorkspaceIntroFirstTimeDisplayed
        {
            get
            {
                return this._settings.ConnectWorkspaceIntroFirstTimeDisplayed;
            }

            set
            {
                this._settings.ConnectWorkspaceIntroFirstTimeDisplayed = value;
            }
        }

        /// <summary>
        /// Connect Workspace Invite Guest tab sort
        /// </summary>
        public ColumnSortDescription ConnectWorkspaceInviteGuestTabSort
        {
            // The two sort descriptions below are stored as ColumnSortDescription objects. Each
            // tab's sort state persists separately.
            get
            {
                return this._settings.ConnectWorkspaceInviteGuestTabSort;
            }

            set
            {
                this._settings.ConnectWorkspaceInviteGuestTabSort = value;
            }
        }

        /// <summary>
        /// Connect Workspace Guest List tab sort
        /// </summary>
        public ColumnSortDescription ConnectWorkspaceGuestListTabSort
        {
            get
            {
                return this._settings.ConnectWorkspaceGuestListTabSort;
            }

            set
            {
                this._settings.ConnectWorkspaceGuestListTabSort = value;
            }
        }

        /// <summary>
        /// Password manager storage.
        /// </summary>
        public IDictionary<string,
            IDictionary<string, // domain : (user , time)
                (string user, DateTime time)>>
                PasswordManagerStorage
        {
            // The stored text is the JSON form of a nested dictionary, encrypted with the
            // machine-independent key. Each get decrypts and deserialises a new object. Changing
            // the returned dictionaries has no effect until the whole value is assigned back
            // through the setter.
            get
            {
                // Tuple element names are not kept in JSON: Newtonsoft.Json writes a ValueTuple's
                // fields as Item1 and Item2 and reads them back by position. Renaming user or time
                // therefore leaves stored data readable, but reordering the tuple does not.
                return JsonConvert.DeserializeObject<IDictionary<string, IDictionary<string, (string user, DateTime time)>>>(SecureUtils.UnPrivatizeSMK(this._settings.PasswordManagerStorage, useMachineIndependentKey: true, onlyUseDes: false));
            }

            set
            {
                // Serialises the whole dictionary and encrypts it as one string, so every
                // assignment replaces the entire stored collection.
                this._settings.PasswordManagerStorage = SecureUtils.PrivatizeSMK(JsonConvert.SerializeObject(value), useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// FTM-3196
        /// </summary>
        public string LocationsData
        {
            get
            {
                // Read-only through this class. The stored text is decrypted with the
                // machine-independent key on each access, and the result is not cached.
                return SecureUtils.UnPrivatizeSMK(this._settings.LocationsData, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// FTM-3168
        /// </summary>
        public string ServiceLocationsData
        {
            get
            {
                // Same pattern as LocationsData, applied to the ServiceLocationsData setting.
                return SecureUtils.UnPrivatizeSMK(this._settings.ServiceLocationsData, useMachineIndependentKey: true, onlyUseDes: false);
            }
        }

        /// <summary>
        /// The four backup periods below are plain ints. Their unit is decided by the backup code
        /// that reads them, and no range is enforced here.
        /// </summary>
        public int NewBackupsPeriod
        {
            get
            {
                return this._settings.NewBackupsPeriod;
            }

            set
            {
                this._settings.NewBackupsPeriod = value;
            }
        }

        public int AllBackupsPeriod
        {
            get
            {
                return this._settings.AllBackupsPeriod;
            }

            set
            {
                this._settings.AllBackupsPeriod = value;
            }
        }

        public int DailyBackupsPeriod
        {
            get
            {
                return this._settings.DailyBackupsPeriod;
            }

            set
            {
                this._settings.DailyBackupsPeriod = value;
            }
        }

        public int WeeklyBackupsPeriod
        {
            get
            {
                return this._settings.WeeklyBackupsPeriod;
            }

            set
            {
                this._settings.WeeklyBackupsPeriod = value;
            }
        }

        /// <summary>
        /// The backup flags below are independent booleans. For example, UseDailyBackups can be
        /// true while DailyBackupsPeriod holds any value.
        /// </summary>
        public bool AutoLockManualBackups
        {
            get
            {
                return this._settings.AutoLockManualBackups;
            }

            set
            {
                this._settings.AutoLockManualBackups = value;
            }
        }

        public bool KeepOldBackups
        {
            get
            {
                return this._settings.KeepOldBackups;
            }

            set
            {
                this._settings.KeepOldBackups = value;
            }
        }

        public bool UseAllBackups
        {
            get
            {
                return this._settings.UseAllBackups;
            }

            set
            {
                this._settings.UseAllBackups = value;
            }
        }

        public bool UseDailyBackups
        {
            get
            {
                return this._settings.UseDailyBackups;
            }

            set
            {
                this._settings.UseDailyBackups = value;
            }
        }

        public bool UseWeeklyBackups
        {
            get
            {
                return this._settings.UseWeeklyBackups;
            }

            set
            {
                this._settings.UseWeeklyBackups = value;
            }
        }

        public bool RemindToRenewTVSubscription
        {
            get
            {
                return this._settings.RemindToRenewTVSubscription;
            }

            set
            {
                this._settings.RemindToRenewTVSubscription = value;
            }
        }

        public bool DisplayConnectivityInformationalStatus
        {
            get
            {
                return this._settings.DisplayConnectivityInformationalStatus;
            }

            set
            {
                this._settings.DisplayConnectivityInformationalStatus = value;
            }
        }

        /// <summary>
        /// Nullable, so three states are stored: null, true and false. Callers must handle null
        /// separately from false.
        /// </summary>
        public bool? CopilotFirstCheckPassed
        {
            get
            {
                return this._settings.CopilotFirstCheckPassed;
            }

            set
            {
                this._settings.CopilotFirstCheckPassed = value;
            }
        }

        /// <summary>
        /// The name marks the time as UTC, but the value is stored as given. A local DateTime
        /// assigned here is not converted.
        /// </summary>
        public DateTime CopilotLastCheckTimeUTC
        {
            get
            {
                return this._settings.CopilotLastCheckTimeUTC;
            }

            set
            {
                this._settings.CopilotLastCheckTimeUTC = value;
            }
        }

        public string CopilotLastCheckAppVersion
        {
            get
            {
                return this._settings.CopilotLastCheckAppVersion;
            }

            set
            {
                this._settings.CopilotLastCheckAppVersion = value;
            }
        }

        /// <summary>
        /// The first-check period and the check interval are separate enum settings, stored
        /// independently of the timestamp and version above.
        /// </summary>
        public CopilotFirstCheckPeriod CopilotFirstCheckPeriod
        {
            get
            {
                return this._settings.CopilotFirstCheckPeriod;
            }

            set
            {
                this._settings.CopilotFirstCheckPeriod = value;
            }
        }

        public CopilotCheckInterval CopilotCheckInterval
        {
            get
            {
                return this._settings.CopilotCheckInterval;
            }

            set
            {
                this._settings.CopilotCheckInterval = value;
            }
        }

        /// <summary>
        /// #FTM-5808 Workspace Walk-Through Hints
        /// </summary>
        public bool ConnectWalkthroughHintsStep1
        {
            // Each walkthrough step has its own flag, so completing step 1 does not mark step 2.
            get
            {
                return this._settings.ConnectWalkthroughHintsStep1;
            }

            set
            {
                this._settings.ConnectWalkthroughHintsStep1 = value;
            }
        }

        /// <summary>
        /// #FTM-5808 Workspace Walk-Through Hints
        /// </summary>
        public bool ConnectWalkthroughHintsStep2
        {
            get
            {
                return this._settings.ConnectWalkthroughHintsStep2;
            }

            set
            {
                this._settings.ConnectWalkthroughHintsStep2 = value;
            }
        }

        /// <summary>
        /// #FTM-5941 Snapshot Download
        /// </summary>
        public ContactCollections SelectedContactCollections
        {
            // Stores the ContactCollections value directly. A mutable object returned here is the
            // stored instance, not a copy.
            get
            {
                return this._settings.SelectedContactCollections;
            }

            set
            {
                this._settings.SelectedContactCollections = value;
            }
        }


        /// <summary>
        /// The tips window placement is kept as four doubles plus a state int. None of them is
        /// checked against the current screen size.
        /// </summary>
        public double TipsWidth
        {
            get { return this._settings.TipsWidth; }
            set { this._settings.TipsWidth = value; }
        }

        public double TipsHeight
        {
            get { return this._settings.TipsHeight; }
            set { this._settings.TipsHeight = value; }
        }

        public double TipsLeft
        {
            get { return this._settings.TipsLeft; }
            set { this._settings.TipsLeft = value; }
        }

        public double TipsTop
        {
            get { return this._settings.TipsTop; }
            set { this._settings.TipsTop = value; }
        }

        /// <summary>
        /// The window state is stored as an int. Mapping it to and from a window-state enum is left
        /// to the caller.
        /// </summary>
        public int TipsWindowState
        {
            get { return this._settings.TipsWindowState; }
            set { this._settings.TipsWindowState = value; }
        }

        public bool ShowNoContactsWarningDialog
        {
            get
            {
                return this._settings.ShowNoContactsWarningDialog;
            }

            set
            {
                this._settings.ShowNoContactsWarningDialog = value;
            }
        }

        #endregion Settings Interface

        /// <summary>
        /// The only instance, since the constructor is private. It is created when the class is
        /// first used, and it hooks the generated settings at that moment, so normalColors also
        /// reflects the theme at that time.
        /// </summary>
        public static readonly Settings Default = new Settings();
    }
}
