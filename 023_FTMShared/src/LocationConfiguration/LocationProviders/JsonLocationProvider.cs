/*
 * Serves named web addresses from JSON configuration streams, each looked up by a configuration
 * key and the active culture. Every public property and Get method ends in GetUriByKey, which asks
 * the current LocationFactory to build the Uri and may pass a callback that maps a placeholder
 * name to its value. Properties without a callback get their key from their own name through
 * CallerMemberName and are cached per culture. Properties with a callback, and methods taking
 * arguments, build a new Uri on each call. Reload parses the streams again and empties the cache,
 * and CreateLocationSet makes a second provider pinned to another culture over the same factory.
 * An exception thrown while building an address gives a fixed fallback Uri instead of reaching the
 * caller.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using TaldaTor.Shared.LocationConfiguration;
using SharedJSONLocationProviderParser;

namespace FTM.Shared.LocationConfiguration.LocationProviders
{
    /// <summary>
    /// Serves three interfaces over one parsed configuration: ILocationProvider through the address
    /// getters and Get methods, ILocationSet through CreateLocationSet, and IDisposable through
    /// Dispose. Its changing state is the factory reference, which Reload swaps with
    /// Interlocked.Exchange, and the optional pinned culture, which the CurrentCulture setter swaps
    /// the same way. Cached addresses sit in a ConcurrentDictionary. The stream factory is fixed
    /// once a constructor has run.
    /// </summary>
    public class JsonLocationProvider : ILocationProvider, ILocationSet, IDisposable
    {
        /// <summary>
        /// Cache of placeholder-free addresses, keyed by culture name and configuration key.
        /// Getters that pass a callback never use it and build their address on every read.
        /// </summary>
        private readonly ConcurrentDictionary<string, Uri> _keyToUriMap = new ConcurrentDictionary<string, Uri>();

        private static readonly Uri EmptyUri = new UriBuilder().Uri;

        /// <summary>
        /// The parsed configuration that turns a key, a culture and an optional placeholder
        /// callback into a Uri. It is not readonly because Reload replaces it. A provider made by
        /// CreateLocationSet receives the instance current at that moment, and a later swap in
        /// either provider does not reach the other.
        /// </summary>
        private LocationFactory _locationFactory;
        /// <summary>
        /// Null means the provider follows the calling thread's CultureInfo.CurrentCulture on each
        /// read. A non-null value pins every lookup, and every cache entry this provider makes, to
        /// that culture.
        /// </summary>
        private CultureInfo _culture;

        /// <summary>
        /// Kept so Reload can call it again. It is invoked anew on every load, so each call must
        /// yield streams that can still be read. Earlier streams are not reused.
        /// </summary>
        private readonly Func<IEnumerable<Stream>> _sourceStreamFactory;

        /// <summary>
        /// The culture is left null, so lookups follow whatever culture the calling thread has at
        /// the time of each read.
        /// </summary>
        public JsonLocationProvider(Func<IEnumerable<Stream>> sourceStreamFactory) :
            this(sourceStreamFactory, null)
        {
        }

        /// <summary>
        /// The stream factory is invoked and parsed here, during construction, before any getter
        /// runs. No catch surrounds CreateLocationFactory, so an exception from the stream factory
        /// or from Load propagates out of the constructor.
        /// </summary>
        public JsonLocationProvider(Func<IEnumerable<Stream>> sourceStreamFactory, CultureInfo culture) :
            this(CreateLocationFactory(sourceStreamFactory), culture)
        {
            // The chained constructor receives only the built factory, so the stream factory is
            // stored here. The chained argument is evaluated first, so parsing finishes before
            // this field is assigned.
            _sourceStreamFactory = sourceStreamFactory;
        }

        /// <summary>
        /// Sets only the factory and the culture. Each constructor that chains here also assigns
        /// _sourceStreamFactory, and Reload needs that field because it invokes the stream factory
        /// again.
        /// </summary>
        private JsonLocationProvider(LocationFactory locationFactory, CultureInfo culture)
        {
            _locationFactory = locationFactory;

            _culture = culture;
        }

        /// <summary>
        /// Used by CreateLocationSet: it takes a factory that is already loaded instead of parsing
        /// again. It also carries the stream factory along, so the new provider can run Reload on
        /// its own.
        /// </summary>
        private JsonLocationProvider(LocationFactory locationFactory, CultureInfo culture, Func<IEnumerable<Stream>> sourceStreamFactory) :
            this(locationFactory, culture)
        {
            _sourceStreamFactory = sourceStreamFactory;
        }

        /// <summary>
        /// Builds a new LocationFactory from one call of the stream factory, so the configuration
        /// is read fresh each time this runs. A null sourceStreamFactory makes Invoke throw
        /// NullReferenceException, which then surfaces from the constructor or from Reload.
        /// </summary>
        private static LocationFactory CreateLocationFactory(Func<IEnumerable<Stream>> sourceStreamFactory)
        {
            var locationFactory = new LocationFactory();
            // Every stream the factory returns goes into a single Load call. The two Boolean
            // arguments are passed as they stand on the first load and on every reload.
            locationFactory.Load(sourceStreamFactory.Invoke(), true, false);

            return locationFactory;
        }

        /// <summary>
        /// Builds the replacement factory before touching any state. If reading or parsing throws,
        /// the exception propagates and the old factory and cache stay in use. Otherwise the new
        /// factory goes in with one atomic exchange, and cached addresses built from the old
        /// configuration are dropped.
        /// </summary>
        public void Reload()
        {
            Interlocked.Exchange(ref _locationFactory, CreateLocationFactory(_sourceStreamFactory));
            // The cache may also hold EmptyUri fallbacks stored for keys that failed. Clearing it
            // gives those keys another attempt against the new configuration on their next read,
            // in every culture.
            _keyToUriMap.Clear();
        }

        /// <summary>
        /// Cached lookup for addresses that need no caller-supplied values. With no argument, the
        /// key is the calling member's name. From the FenberaURL getter under culture en-US, the
        /// key is "FenberaURL" and the cache entry is "en-US|FenberaURL". Under the invariant
        /// culture, whose Name is empty, the entry is "|FenberaURL".
        /// </summary>
        private Uri GetUriByKey([CallerMemberName] string key = null)
        {
            // A null first argument with a string key binds to the (Func, key) overload, so the
            // address is built with no placeholder callback. The result is stored under the culture
            // name and key, and later reads in that culture return the stored Uri. GetOrAdd may run
            // the value factory more than once when threads race on one key, but only one result is
            // kept and every caller receives that one.
            return _keyToUriMap.GetOrAdd(CurrentCulture.Name + "|" + key, k => GetUriByKey(null, key));
        }

        /// <summary>
        /// Uncached lookup that asks the current factory to build the address for key in
        /// CurrentCulture, handing it the placeholder callback or null. Getters that supply a
        /// callback bind here directly, because a lambda argument matches the Func parameter. Their
        /// address is therefore rebuilt on every read.
        /// </summary>
        private Uri GetUriByKey(Func<string, string> placeholderToValue, [CallerMemberName] string key = null)
        {
            // Any exception from Create is absorbed here and replaced by EmptyUri. That includes a
            // MissingPlaceholderValueException thrown by a callback, if Create lets it through.
            // For the cached overload the fallback is stored like any other result, so that key
            // keeps returning EmptyUri in that culture until Reload clears the cache.
            try
            {
                // CurrentCulture is read at call time, so a provider with no pinned culture uses
                // the calling thread's culture. _locationFactory is read once per call, so a
                // Reload running at the same moment affects only calls that read the field after
                // the swap.
                return _locationFactory.Create(key, CurrentCulture, placeholderToValue);
            }
            catch // Don't let a design decision crash the parent.
            {
                // The same static instance comes back for every failure, whatever the key, culture
                // or cause.
                return EmptyUri;
            }
        }

        /// <summary>
        /// Same lookup with the arguments in the other order. It forwards to the callback-first
        /// overload, so it also skips the cache.
        /// </summary>
        private Uri GetUriByKey(string key, Func<string, string> placeholderToValue)
        {
            return GetUriByKey(placeholderToValue, key);
        }

        /// <summary>
        /// Builds key with one placeholder answered: "platform" becomes "win". The key defaults to
        /// the caller's name, like the other overloads. The result is not cached, because the call
        /// goes through the callback overload.
        /// </summary>
        private Uri GetUriWithWinPlatformByKey([CallerMemberName] string key = null)
        {
            return GetUriByKey(placeholder =>
            {
                // A switch on a string compares ordinally and is case-sensitive, so a placeholder
                // spelled "Platform" falls through to the default case.
                switch (placeholder)
                {
                    case "platform": return "win";
                    // Any placeholder other than "platform" ends the lookup with this exception.
                    // If the exception leaves Create, the catch in GetUriByKey turns it into
                    // EmptyUri.
                    default: throw new MissingPlaceholderValueException();
                }
            }, key);
        }

        /// <summary>
        /// Falls back to the thread's culture whenever no culture is pinned, so one provider can
        /// yield different addresses on threads with different cultures. Setting a value does not
        /// clear the cache. Entries are keyed by culture name, so switching cultures selects other
        /// entries and switching back reuses the earlier ones. Assigning null restores the
        /// thread-culture behaviour.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get { return _culture ?? CultureInfo.CurrentCulture; }
            set { Interlocked.Exchange(ref _culture, value); }
        }

        #region ILocationSet

        /// <summary>
        /// Returns a second provider pinned to cultureInfo over the factory that is current now, so
        /// nothing is parsed again. The new provider starts with its own empty cache. Because the
        /// factory object is shared, calling Dispose on either provider disposes the factory the
        /// other still uses. Reload on either replaces only its own factory. A null cultureInfo
        /// gives a set that follows the thread culture.
        /// </summary>
        public ILocationSet CreateLocationSet(CultureInfo cultureInfo)
        {
            return new JsonLocationProvider(_locationFactory, cultureInfo, _sourceStreamFactory);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Disposes only the factory this provider currently holds. The cache is not cleared, so
        /// cached getters keep returning entries stored before disposal. Other reads still call
        /// Create on the disposed factory, and any exception from that call becomes EmptyUri.
        /// </summary>
        public void Dispose()
        {
            _locationFactory.Dispose();
        }

        #endregion

        #region GWConfigClient location Getters

        /// <summary>
        /// Getters of this plain form pass no arguments, so CallerMemberName supplies the property
        /// name, here "FamilyChartMastersWebPageURL", as the key, and the cached overload runs. The
        /// first read per culture builds the address and later reads return the stored Uri.
        /// Renaming such a property changes the configuration key it reads.
        /// </summary>
        public Uri FamilyChartMastersWebPageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaTreesURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Getters of this form pass a lambda, so they bind to the uncached overload, while
        /// CallerMemberName still makes the property name the key. The lambda answers only
        /// "platform" with "win". Any other placeholder in the configured address makes it throw
        /// MissingPlaceholderValueException, and the getter gets EmptyUri if that exception reaches
        /// GetUriByKey.
        /// </summary>
        public Uri TreeVaultCreateAccountURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        /// <summary>
        /// Read and cached exactly like the URL-named getters. Whether the stored address is
        /// absolute or relative comes from the configuration entry and the factory, not from this
        /// getter.
        /// </summary>
        public Uri TreeVaultSizeLimitExceededPath
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultTreeSharingURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Stage and production variants of one address are separate keys with separate cache
        /// entries. This class never chooses between them; the caller picks the property.
        /// </summary>
        public Uri TreeVaultTreeSharingStageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri AboutFamilySyncURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaOffers
        {
            get { return GetUriByKey(); }
        }

        public Uri FreeTrialURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// This getter holds its own copy of the platform-only lambda, as does each callback
        /// getter. Changing the platform value means editing every such copy, as well as
        /// GetUriWithWinPlatformByKey.
        /// </summary>
        public Uri MissingTreeTroubleshootingURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri RegistrationFamilySearchWebPageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri ReportABugURL
        {
            get { return GetUriByKey(); }
        }
        
        public Uri CopilotFeedbackURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Gets the key "TreeVaultAssistanceLearnMoreURL" from CallerMemberName. The address is
        /// rebuilt from the current factory on each read, so a Reload takes effect here without any
        /// cache clearing.
        /// </summary>
        public Uri TreeVaultAssistanceLearnMoreURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultAssistanceGuestAccessLearnMoreURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultAssistanceGuestAccessKBLearnMoreURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri FenberaForgetPasswordURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeSyncGetAssistanceSyncURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri NoInternetConnectionTroubleshootingURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri AnErrorOccurredWhileSynchronizingThisTreeURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TheInformationUsedToSyncThisTreeIsDamagedURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri MissingDataErrorWhileAnalyzingTheOnlineChangesUnfixableURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        /// <summary>
        /// Plain cached getter: after one successful or failed read in a culture, later reads in
        /// that culture return the same Uri instance until Reload runs.
        /// </summary>
        public Uri OnlineMapTermsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultAssistanceLiveChatFindSourceURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri FenberaRecentActivityURL
        {
            get { return GetUriByKey(); }
        }

        public Uri AppActivatorRegistrationHelpURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaSearchStartPage
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaPrivacyURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultAssistanceLostMediaFolderURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultSignUpPath
        {
            get { return GetUriByKey(); }
        }

        public Uri OnlineTrainingTutorialsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri PluginsOnlineInformationURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultAssistanceLiveChatSourceNotFoundURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri FenberaResetPasswordURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultRegistrationPath
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultNextOfKinURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaCommunityURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaURL
        {
            get { return GetUriByKey(); }
        }

        public Uri OnlineMapPrivacyURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeSyncBestPracticesDownloadURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri FenberaConnectActivityURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TVCompanionGuideURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TVClientOutOfDateURL
        {
            get { return GetUriByKey(); }
        }

        public Uri JewishGenSearchProviderURL
        {
            get { return GetUriByKey(); }
        }

        public Uri CompactAndBackupLinkedTreeURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeCannotBeOpenedURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Although the name ends in Win, this getter passes no callback. The platform value is not
        /// supplied here, and the result is cached like any plain getter.
        /// </summary>
        public Uri TreeCannotBeOpenedWinURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaAccountURL
        {
            get { return GetUriByKey(); }
        }

        public Uri RegistrationFSLearnMoreWebPageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri MyHeritageSearchProviderURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FamilySearchFindByIDPageURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Callback getter: the lambda answers "platform" with "win", and no Uri is cached, so
        /// every read calls Create again.
        /// </summary>
        public Uri TreeVaultAssistanceURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri GetUpdateLinkURL
        {
            get { return GetUriByKey(); }
        }

        public Uri AssessLinkURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeSyncTroubleshootingURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultAssistanceDeleteMyTreeByAccidentURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultAssistanceOtherReasonURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri FindAGraveSearchProviderURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultSupportMediaFolderBackupURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri FenberaTermsAndConditionsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultTermsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultFTMConnectURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultFTMAlbumWALKURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultFTMHistoricalWeatherURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultNextOfKinAboutURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultReportDifferenceURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultUpgradeStoragePlanPath
        {
            get { return GetUriByKey(); }
        }

        public Uri FamilySearchFindByNamePageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaSearchProviderURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaMessageBoardsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeSyncBestPracticesSyncURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri RegistrationFSForgetUsernameWebPageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultAssistanceWelcomeScreenURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultInitialUploadStartLiveChatURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri ApplicationDownloadsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeSyncBestPracticesUploadURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri FenberaMessagesURL
        {
            get { return GetUriByKey(); }
        }

        public Uri LearnMoreBetaTestDriveURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultWelcomePath
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Uses the platform callback, while TreeVaultWelcomePath above passes none and is cached.
        /// The two read different keys and follow different paths through GetUriByKey.
        /// </summary>
        public Uri TreeVaultWelcomeTreeVaultURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultAssistanceLiveChatTreeRecoveryURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri RegistrationFSForgetPasswordWebPageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultLearnMorePath
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultLearnMoreAboutUploadTreeURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri SolreRioSearchProviderURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultAssistanceMyHardDriveCrashedURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultPrivacyURL
        {
            get { return GetUriByKey(); }
        }

        public Uri LearnMoreBetaURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultHistoricalWeatherURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Stage, QA, Dev and Pentest variants of the historical weather address are five
        /// independent keys. Each must exist in the configuration under that exact name, or its
        /// getter ends in whatever Create does for an unknown key, with a thrown exception becoming
        /// EmptyUri.
        /// </summary>
        public Uri TreeVaultHistoricalWeatherStageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultHistoricalWeatherQAURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultHistoricalWeatherDevURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultHistoricalWeatherPentestURL
        {
            get { return GetUriByKey(); }
        }

        public Uri GarrivikURL
        {
            get { return GetUriByKey(); }
        }

        public Uri GarrivikPrivacyPolicyURL
        {
            get { return GetUriByKey(); }
        }

        public Uri RegistrationInfoURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Bing, Google and Yahoo entries are plain cached lookups like the rest. Any composition
        /// of domain, hostname and path into a full search address is left to callers.
        /// </summary>
        public Uri BingDomainURL
        {
            get { return GetUriByKey(); }
        }

        public Uri BingMapsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri RallaNixURL
        {
            get { return GetUriByKey(); }
        }

        public Uri RallaNixOrderURL
        {
            get { return GetUriByKey(); }
        }

        public Uri RallaNixSecureTestsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri GoogleDomainURL
        {
            get { return GetUriByKey(); }
        }

        public Uri GoogleHostnameURL
        {
            get { return GetUriByKey(); }
        }

        public Uri GoogleSearchPath
        {
            get { return GetUriByKey(); }
        }

        public Uri YahooDomainURL
        {
            get { return GetUriByKey(); }
        }

        public Uri YahooHostnameURL
        {
            get { return GetUriByKey(); }
        }

        public Uri YahooSearchURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaSyncMessageBoxHelpURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TVCompanionGuideWinURL
        {
            get { return GetUriByKey(); }
        }

        public Uri CompanionGuideWinURL
        {
            get { return GetUriByKey(); }
        }

        public Uri CompanionGuideGoToStoreURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultConnectURL
        {
            get { return GetUriByKey(); }
        }

        public Uri UpdateCenterURL
        {
            get { return GetUriByKey(); }
        }

        public Uri LiveChatURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// The key is the property name exactly as spelled, "DownlodadIE11URL", so the
        /// configuration entry must use the same spelling.
        /// </summary>
        public Uri DownlodadIE11URL
        {
            get { return GetUriByKey(); }
        }

        public Uri FamilySearchPrivacyURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FamilyTreeMakerSyncMediaInfoURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FamilyTreeMakerTrialLinkURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FenberaPrivacyStatementURL
        {
            get { return GetUriByKey(); }
        }

        public Uri OnlineTreesURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FamilyTreeMakerPluginsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FamilyTreeMakerPrivacyStatementURL
        {
            get { return GetUriByKey(); }
        }

        public Uri FamilyTreeMakerDiagnosticTestURL
        {
            get { return GetUriByKey(); }
        }

        public Uri WindowsContactsNotFoundURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// The key is the name as spelled, so this getter and TreeVaultLearnMoreAboutSubscription
        /// below read two different configuration entries. This one fills "platform" and is rebuilt
        /// on each read, while the other passes no callback and is cached.
        /// </summary>
        public Uri TreeVaultLearnMoreAboutSubscripton
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        /// <summary>
        /// Plain cached getter under the correctly spelled key. It has no platform callback, unlike
        /// the similarly named getter above it.
        /// </summary>
        public Uri TreeVaultLearnMoreAboutSubscription
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultLearnMoreAboutIncludeMedia
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultLearnMoreAboutInviteGuests
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Callback getter for the key "TreeVaultNOKCannotLoginLiveChat"; like the others it
        /// answers "platform" only.
        /// </summary>
        public Uri TreeVaultNOKCannotLoginLiveChat
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultNOKCannotLoginGetAssistance
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri TreeVaultUsingConnectURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri ConnectAndroidURL
        {
            get { return GetUriByKey(); }
        }

        public Uri ConnectAppleURL
        {
            get { return GetUriByKey(); }
        }

        public Uri GettingStartedWithTreeVaultURL
        {
            get
            {
                return GetUriByKey(placeholder =>
                {
                    switch (placeholder)
                    {
                        case "platform": return "win";
                        default: throw new MissingPlaceholderValueException();
                    }
                });
            }
        }

        public Uri AcknowledgementsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultDownloadFamousTreesURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultInviteGuestIntroDevURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultInviteGuestIntroStageURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Casing counts in keys: "Qa" here, while ResourceCenterQAURL and CopilotQAURL use "QA".
        /// Each must match its configuration entry exactly.
        /// </summary>
        public Uri TreeVaultInviteGuestIntroQaURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultInviteGuestIntroProdURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultComposeEmailWebApp
        {
            get { return GetUriByKey(); }
        }

        public Uri SyncLogGetAssistance
        {
            get { return GetUriByKey(); }
        }

        public Uri ManageRelationshipsHelp
        {
            get { return GetUriByKey(); }
        }

        public Uri ResourceCenterURL
        {
            get { return GetUriByKey(); }
        }

        public Uri ResourceCenterStageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri ResourceCenterQAURL
        {
            get { return GetUriByKey(); }
        }
        
        public Uri CopilotURL
        {
            get { return GetUriByKey(); }
        }

        public Uri CopilotStageURL
        {
            get { return GetUriByKey(); }
        }

        public Uri CopilotQAURL
        {
            get { return GetUriByKey(); }
        }

        public Uri LearnMoreConnectWSURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultVerify
        {
            get { return GetUriByKey(); }
        }

        public Uri LearnMoreConnectNoContactsURL
        {
            get { return GetUriByKey(); }
        }

        public Uri TreeVaultAssistanceDeleteReplaceAntennaURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Plain cached getter whose key keeps the Get prefix, "GetThumbnailBaseURL", because the
        /// property name has it. The Get methods further down pass literal keys without that
        /// prefix.
        /// </summary>
        public Uri GetThumbnailBaseURL
        {
            get { return GetUriByKey(); }
        }

        public Uri GetMediaBaseURL
        {
            get { return GetUriByKey(); }
        }

        public Uri CloudCGLookupURL
        {
            get { return GetUriByKey(); }
        }

        /// <summary>
        /// Methods with arguments pass the key as a literal, because CallerMemberName would
        /// otherwise supply the method's own name, "GetTreeVaultTipsConnectWSDevURL". They never
        /// use the cache, which is keyed only by culture and key: a stored entry would give the
        /// first caller's page to every later call. The lambda captures page, so the address
        /// carries whatever was passed.
        /// </summary>
        public Uri GetTreeVaultTipsConnectWSDevURL(string page)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "page": return page;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "TreeVaultTipsConnectWSDevURL");
        }

        public Uri GetTreeVaultTipsConnectWSStageURL(string page)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "page": return page;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "TreeVaultTipsConnectWSStageURL");
        }

        public Uri GetTreeVaultTipsConnectWSQaURL(string page)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "page": return page;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "TreeVaultTipsConnectWSQaURL");
        }

        /// <summary>
        /// Production counterpart of the Dev, Stage and Qa tips methods above. Only the key literal
        /// differs between the four, and each answers "page" alone.
        /// </summary>
        public Uri GetTreeVaultTipsConnectWSProdURL(string page)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "page": return page;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "TreeVaultTipsConnectWSProdURL");
        }

        /// <summary>
        /// The doubled Get in the method name leaves "GetMediaURL" as the key, which is distinct
        /// from the GetMediaBaseURL property's key. A call with collection "c1" and media "m9"
        /// answers those two placeholder names with "c1" and "m9", and any other name throws.
        /// </summary>
        public Uri GetGetMediaURL(string collection, string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "collection": return collection;
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "GetMediaURL");
        }

        /// <summary>
        /// Answers "media" only. If the configured address for this key also holds a collection or
        /// tree placeholder, the callback throws and the result is EmptyUri if the exception
        /// reaches the catch.
        /// </summary>
        public Uri GetFenberaGetMediaURLWithMediaID(string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaGetMediaURLWithMediaID");
        }

        public Uri GetPersonModelReaderImageServiceURL(string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "PersonModelReaderImageServiceURL");
        }

        /// <summary>
        /// Same collection and media pair as GetGetMediaURL, under the key "GetMediaFormatURL". The
        /// values are passed through unchanged.
        /// </summary>
        public Uri GetGetMediaFormatURL(string collection, string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "collection": return collection;
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "GetMediaFormatURL");
        }

        public Uri GetFenberaGetMediaThumbnailURLWithMediaID(string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaGetMediaThumbnailURLWithMediaID");
        }

        /// <summary>
        /// Three placeholders are answered, and the names are matched case-sensitively, so the
        /// configuration must write hintStatus with that exact casing.
        /// GetFenberaPersonHintsWithPersonIDNoStatus reads a separate key that needs only tree and
        /// person.
        /// </summary>
        public Uri GetFenberaPersonHintsWithPersonID(string tree, string person, string hintStatus)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    case "person": return person;
                    case "hintStatus": return hintStatus;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaPersonHintsWithPersonID");
        }

        public Uri GetManageFenberaInviteesURL(string tree)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "ManageFenberaInviteesURL");
        }

        /// <summary>
        /// build, product and version go into the address exactly as given. This method does no
        /// formatting or escaping of them, so a version string "12.1" arrives as "12.1".
        /// </summary>
        public Uri GetTestDriveBugReportURL(string build, string product, string version)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "build": return build;
                    case "product": return product;
                    case "version": return version;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "TestDriveBugReportURL");
        }

        /// <summary>
        /// Differs from GetFenberaURLForTreeAndPersonFact only by the key and by lacking "fact". An
        /// address configured with a fact placeholder under this key would hit the default case.
        /// </summary>
        public Uri GetFenberaURLForTreeAndPersonFacts(string tree, string person)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    case "person": return person;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaURLForTreeAndPersonFacts");
        }

        public Uri GetFenberaURLForTreeAndPersonFact(string tree, string person, string fact)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    case "person": return person;
                    case "fact": return fact;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaURLForTreeAndPersonFact");
        }

        /// <summary>
        /// Answers collection and media for the record media key. Variants further down add
        /// backupURL, person or both, each under its own key literal.
        /// </summary>
        public Uri GetFenberaURLForRecordMedia(string collection, string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "collection": return collection;
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaURLForRecordMedia");
        }

        public Uri GetFenberaPersonHintsWithPersonIDNoStatus(string tree, string person)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    case "person": return person;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaPersonHintsWithPersonIDNoStatus");
        }

        public Uri GetFenberaURLForTree(string tree)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaURLForTree");
        }

        /// <summary>
        /// Version parts arrive as strings, so a caller holding numbers formats them first:
        /// majorVersion "24" and minorVersion "3" are answered verbatim. GetApplicationPatchInfoURL
        /// below takes the same two values under another key.
        /// </summary>
        public Uri GetApplicationAutoUpdatePatchInfoURL(string majorVersion, string minorVersion)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "majorVersion": return majorVersion;
                    case "minorVersion": return minorVersion;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "ApplicationAutoUpdatePatchInfoURL");
        }

        public Uri GetApplicationPatchInfoURL(string majorVersion, string minorVersion)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "majorVersion": return majorVersion;
                    case "minorVersion": return minorVersion;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "ApplicationPatchInfoURL");
        }

        /// <summary>
        /// backupURL is handed to the factory unchanged. If the value is itself an address, any
        /// escaping it needs inside the outer address is not done by this method.
        /// </summary>
        public Uri GetFenberaURLForRecordMediaWithBackURL(string collection, string media, string backupURL)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "collection": return collection;
                    case "media": return media;
                    case "backupURL": return backupURL;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaURLForRecordMediaWithBackURL");
        }

        public Uri GetFenberaURLForRecordMediaWithPersonID(string collection, string media, string person)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "collection": return collection;
                    case "media": return media;
                    case "person": return person;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaURLForRecordMediaWithPersonID");
        }

        /// <summary>
        /// version and deviceID are captured by the lambda and returned as given, so null or empty
        /// arguments reach the factory as they stand.
        /// </summary>
        public Uri GetBetaSimpleGetUpdateURL(string version, string deviceID)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "version": return version;
                    case "deviceID": return deviceID;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "BetaSimpleGetUpdateURL");
        }

        public Uri GetOnlineTechSupportURL(string build, string product, string version)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "build": return build;
                    case "product": return product;
                    case "version": return version;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "OnlineTechSupportURL");
        }

        public Uri GetFenberaPersonMediaWithDestinationTreeAndPerson(string tree, string person, string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    case "person": return person;
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaPersonMediaWithDestinationTreeAndPerson");
        }

        /// <summary>
        /// Four placeholders are answered here; the name for the last is "backupURL", as in
        /// GetFenberaURLForRecordMediaWithBackURL.
        /// </summary>
        public Uri GetFenberaURLForRecordMediaWithBackURLAndPersonID(string collection, string media, string person, string backupURL)
        {
            // Four caller values are captured. A placeholder name outside these four, such as
            // "tree", falls to the default case and throws.
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "collection": return collection;
                    case "media": return media;
                    case "person": return person;
                    case "backupURL": return backupURL;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaURLForRecordMediaWithBackURLAndPersonID");
        }

        /// <summary>
        /// location and marketCode are passed through untouched. Any encoding of spaces or commas
        /// in a location string is not done here.
        /// </summary>
        public Uri GetBingMapLocationURL(string location, string marketCode)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "location": return location;
                    case "marketCode": return marketCode;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "BingMapLocationURL");
        }

        /// <summary>
        /// Answers the single dnaKitGuid placeholder. The argument is a string, so a caller holding
        /// a Guid formats it first.
        /// </summary>
        public Uri GetRallaNixSecureTestsTreeLinkDetailsURL(string dnaKitGuid)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "dnaKitGuid": return dnaKitGuid;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "RallaNixSecureTestsTreeLinkDetailsURL");
        }

        public Uri GetFamilyTreeMakerImageURL(string fileName)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "fileName": return fileName;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FamilyTreeMakerImageURL");
        }

        public Uri GetFenberaTreePrivacyURL(string treeId)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "treeId": return treeId;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaTreePrivacyURL");
        }

        public Uri GetFamilyTreeMakerSyncInfoURL(string majorVersion, string minorVersion)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "majorVersion": return majorVersion;
                    case "minorVersion": return minorVersion;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FamilyTreeMakerSyncInfoURL");
        }

        /// <summary>
        /// versionParametersV2 is one opaque string that fills one placeholder.
        /// GetBetaSimpleLearnMoreURL and GetBetaTestDriveLearnMoreURL use the same name under their
        /// own keys.
        /// </summary>
        public Uri GetBetaTestDriveGetUpdateURL2(string versionParametersV2)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "versionParametersV2": return versionParametersV2;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "BetaTestDriveGetUpdateURL2");
        }

        public Uri GetFamilySearchHintsURLWithPersonID(string person)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "person": return person;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FamilySearchHintsURLWithPersonID");
        }

        public Uri GetBetaSimpleLearnMoreURL(string versionParametersV2)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "versionParametersV2": return versionParametersV2;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "BetaSimpleLearnMoreURL");
        }

        public Uri GetOnlineFeedbackURL(string version, string product)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "version": return version;
                    case "product": return product;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "OnlineFeedbackURL");
        }

        /// <summary>
        /// Extends the two values of GetOnlineFeedbackURL with osVersion, under a separate key.
        /// </summary>
        public Uri GetOnlineFeedbackWinURL(string version, string product, string osVersion)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "version": return version;
                    case "product": return product;
                    case "osVersion": return osVersion;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "OnlineFeedbackWinURL");
        }

        /// <summary>
        /// Mixes a caller value with a fixed one: "build" comes from the argument, and "platform"
        /// always becomes "win", as in the platform-only getters. Unlike those getters it passes an
        /// explicit key, so its name is free to change.
        /// </summary>
        public Uri GetFamilySyncGetAssistanceURL(string build)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "build": return build;
                    case "platform": return "win";
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FamilySyncGetAssistanceURL");
        }

        public Uri GetFenberaTreeLevelHintsWithTreeID(string tree)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaTreeLevelHintsWithTreeID");
        }

        public Uri GetFenberaURLForTreeAndPerson(string tree, string person)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    case "person": return person;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaURLForTreeAndPerson");
        }

        public Uri GetInviteFenberaURL(string tree)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "InviteFenberaURL");
        }

        public Uri GetFenberaPersonMediaWithDestinationTree(string tree, string person, string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    case "person": return person;
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaPersonMediaWithDestinationTree");
        }

        /// <summary>
        /// stage fills the placeholder of the same name. Unlike the per-stage properties, this one
        /// key serves every stage value the caller passes.
        /// </summary>
        public Uri GetTreeVaultSubscriptionPath(string stage)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "stage": return stage;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "TreeVaultSubscriptionPath");
        }

        public Uri GetFenberaPersonMedia(string tree, string person, string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "tree": return tree;
                    case "person": return person;
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaPersonMedia");
        }

        public Uri GetBetaTestDriveLearnMoreURL(string versionParametersV2)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "versionParametersV2": return versionParametersV2;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "BetaTestDriveLearnMoreURL");
        }

        /// <summary>
        /// database and record answer their placeholders under the archive record key; any other
        /// placeholder throws.
        /// </summary>
        public Uri GetFenberaURLForArchiveRecord(string database, string record)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "database": return database;
                    case "record": return record;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FenberaURLForArchiveRecord");
        }

        /// <summary>
        /// The email string goes into the address unchanged by this method, and it is built on
        /// every call, never stored in the cache.
        /// </summary>
        public Uri GetTreeVaultForgotPasswordPath(string email)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "email": return email;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "TreeVaultForgotPasswordPath");
        }

        /// <summary>
        /// Same build-plus-platform pair as GetFamilySyncGetAssistanceURL, under its own key, with
        /// "platform" fixed to "win".
        /// </summary>
        public Uri GetFamilySearchOnlineTechSupportURL(string build)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "build": return build;
                    case "platform": return "win";
                    default: throw new MissingPlaceholderValueException();
                }
            }, "FamilySearchOnlineTechSupportURL");
        }

        /// <summary>
        /// Same collection and media pair as GetGetMediaURL. The key "GetThumbnailURL" differs from
        /// the GetThumbnailBaseURL property's key, and unlike that property this result is never
        /// cached.
        /// </summary>
        public Uri GetGetThumbnailURL(string collection, string media)
        {
            return GetUriByKey(placeholder =>
            {
                switch (placeholder)
                {
                    case "collection": return collection;
                    case "media": return media;
                    default: throw new MissingPlaceholderValueException();
                }
            }, "GetThumbnailURL");
        }

        #endregion
    }
}
