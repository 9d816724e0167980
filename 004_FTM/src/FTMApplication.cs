/*
 * Starts the desktop application on a Composite UI smart-client shell. Main runs on the STA thread
 * and does the setup: command line, culture, global exception handlers, crash detection through
 * per-process marker files, optional startup dialogs, a stored trial-period check and settings
 * migration. It then constructs FTMApplication and calls Run, which blocks until the shell closes.
 * During Run the base class calls the protected overrides: one shows a splash on its own thread
 * and registers SQLite functions, one registers root services, one wires menu commands to the
 * shell and starts the controller, and Start lets the splash close before the main form appears.
 * After Run returns, Main may start a separate backup process and removes marker files.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using System.Threading;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Services;
using Microsoft.Practices.SmartClient.Library.Commands;
using System.IO;
using System.Reflection;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using FTM.Data.DB;
using System.Configuration;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using ICSharpCode.SharpZipLib.Zip;
using System.Text;
using Microsoft.Practices.CompositeUI.Commands;
using FTM.Data;
using System.Data.SQLite;
using System.Security;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.CompositeUI.UIElements.SmartMenu;
using TaldaTor.Shared;
using TaldaTor.Shared.Translators;
using FTM.Sync.Shared;
using Microsoft.Win32;
using System.Xml;
using System.Xml.Serialization;
using FTM.Services;
using FTM.Data.DF;
using FTM.Data.DF.SQLiteImpl;
using FTM.UI.Extra;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Security.Authentication;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.SmartClient;
using System.Threading.Tasks;
using FTM.UI.Common;
using System.Drawing;
using FTM.Shared.Controls.ImageProcessing;
using FTM.Shared.Instrumentation;
using System.Diagnostics;
using FTM.Migrate;
using WebServiceProxies;
using Microsoft.Practices.CompositeUI.EventBroker;
using WebServiceProxies.API3.Authorization;
using System.Diagnostics.CodeAnalysis;
using InstallerLib;
using Microsoft.VisualBasic.Devices;
using FTM.Data.DB.SQLite;
using System.Linq;
using System.Globalization;
using System.Net;

namespace FTM
{
    /// <summary>
    /// Application object for the shell, with MyWorkItem as the root work item type and FTMForm as
    /// the shell form. Most members are static helpers called from Main. The instance overrides run
    /// inside Run and share the splash form, the two startup project strings, and the root work
    /// item's services and commands.
    /// </summary>
    public class FTMApplication : SmartClientApplication<MyWorkItem, FTMForm>
    {
        #region Variables

        /// <summary>
        /// Thread that owns the splash form. It only runs SplashThreadMain, whose ShowDialog keeps
        /// the thread alive until the splash closes.
        /// </summary>
        private Thread splashThread;
        /// <summary>
        /// Public and static so that CurrentDomain_UnhandledException can let the splash close when
        /// a crash happens before Start has done so. It is null until BeforeShellCreated runs.
        /// </summary>
        public static SplashForm splashForm;
        /// <summary>
        /// Project path from the command line. AfterShellCreated stores it in RootWorkItem.State
        /// under "StartupProject" for code that reads that state later.
        /// </summary>
        string _startupProject;
        /// <summary>
        /// Project link from the command line, stored under "StartupProjectRelink". In Main, a
        /// non-empty link also skips the crash and advanced-startup dialogs and keeps the current
        /// project after an abnormal exit.
        /// </summary>
        string _startupProjectRelink;
        /// <summary>
        /// Name pattern of the per-process marker file in the user's temp folder. {0} is a process
        /// id when a marker is written or deleted, and "*" when all markers are enumerated. For
        /// process id 4120 the file is FTMProcess2024_4120.tmp.
        /// </summary>
        const string _processTempFilePattern = @"FTMProcess2024_{0}.tmp";
        private const int _version2014_buidNum_64 = 1410;
        private const int _version2014_buidNum_32 = 410;
        /// <summary>
        /// Lets only one caller of ClearTempFiles delete the temp subfolders at a time.
        /// </summary>
        private static object objLock = new object();
        /// <summary>
        /// Read from RegistryManager again on every access. It decides which menu commands,
        /// services and catalog file the starter edition gets.
        /// </summary>
        private bool IsStarterEdition => RegistryManager.IsStarterEdition;
        /// <summary>
        /// Set by MigrateApplicationSettings from the result of RegistryStorageForFTM.Migrate. It
        /// stays false when migration is not needed or when that call throws.
        /// </summary>
        public static bool IsFirstRunAfterUpdate { get; private set; } = false;

        #endregion Variables

        #region Constructors

        /// <summary>
        /// Only stores the startup arguments, traces the launch and fixes the working directory.
        /// All shell work happens later inside Run.
        /// </summary>
        public FTMApplication(string project, string projectLink)
        {
            _startupProject = project;
            _startupProjectRelink = projectLink;

            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, Utils.InstrumentationTracer.EventID.ThreadProcessShutdownCanceled, "App.Launch", (Dictionary<string, object>)null);
            try
            {
                // Relative paths used later, such as the catalog file name set in AddServices for
                // the starter edition, then resolve against the executable's folder. A failure is
                // ignored and the previous working directory stays.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
            }
            catch { }
        }

        #endregion Constructors

        /// <summary>
        /// True when no stale marker file was found at startup, meaning the previous run ended
        /// without leaving its marker. Main sets it before Run and BackupDatabase reads it, so
        /// auto-backup is skipped in a session that follows an abnormal exit. Main sets it to true
        /// first, so it stays true if the marker check throws.
        /// </summary>
        public static bool NormalShutdown { get; set; } = false;

        /// <summary>
        /// Creates the splash before the shell exists and shows it on a separate STA thread, so it
        /// keeps painting while this thread builds the shell. It then starts plugin security
        /// initialization with a traffic list lookup as its callback, registers the SQLite
        /// functions and lets the base class continue.
        /// </summary>
        protected override void BeforeShellCreated()
        {
            // Setup the Splash Thread
            splashForm = new SplashForm();
            // The shared context holds the splash only through a weak reference, so that holder
            // does not keep the form alive; the static splashForm field still does.
            FTMApplicationContext.Instance.SplashWindow = new WeakReference(splashForm);
            // Chooses a localized splash image from the application UI language code. Any code not
            // listed gets the default image.
            switch (Utils.GetApplicationUILanguageCode())
            {
                case 0x1009:	// English-Canada (en-CA)
                    splashForm.SplashImage = GlobalResources.FTM_Splash_4105;
                    break;
                case 0x0C09:	// English-Australia (en-AU)
                    splashForm.SplashImage = GlobalResources.FTM_Splash_3081;
                    break;
                case 0x0809:	// English-UK (en-GB)
                    splashForm.SplashImage = GlobalResources.FTM_Splash_2057;
                    break;
                default:
                    splashForm.SplashImage = GlobalResources.FTM_Splash;
                    break;
            }

            // The splash needs its own STA thread with a message loop, which ShowDialog supplies.
            // The thread is a background thread, so it never keeps the process alive. It copies
            // this thread's UI culture, so GlobalStrings text read on the splash thread comes in
            // the same language.
            splashThread = new Thread(new ThreadStart(SplashThreadMain));
            splashThread.IsBackground = true;
            splashThread.SetApartmentState(ApartmentState.STA);
            splashThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            splashThread.Start();

            // The lambda is handed to PluginSecurityManager.InitializeAsync. It asks the traffic
            // list provider with this application's version string and the empty string from
            // AssemblyLocalization.
            Plugins.PluginSecurityManager.InitializeAsync(() => WebServiceProxies.Diag.JALTALORTrafficListProvider.Instance.GetTrafficList(this.AssemblyVersion, this.AssemblyLocalization));

            // Gives the splash thread a short head start and twice pumps pending messages on this
            // thread before the slower startup steps.
            Thread.Sleep(50);
            Application.DoEvents();
            Thread.Sleep(50);
            Application.DoEvents();

            CheckForCEFUpdate();

            this.RootWorkItem.Services.Get<IModuleLoaderService>(true).ModuleLoaded += delegate (object sender, DataEventArgs<LoadedModuleInfo> e)
            {
            };

            // Register Custom Functions with SQLite provider
            RegisterCustomSQLiteFunctions();

            // The SQLite functions are registered before the base class goes on, so connections
            // opened later during startup can already use them in SQL.
            base.BeforeShellCreated();
        }

        /// <summary>
        /// Register custom SQLite functions.
        /// </summary>
        public static void RegisterCustomSQLiteFunctions()
        {

            //Register GenerateUID Function
            SQLiteFunction.RegisterFunction(typeof(GenerateUID));

            //Register Custom Functions
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FactFormat.FactDateFormatFunction));
            // Each RegisterFunction call adds a function class to the process-wide
            // System.Data.SQLite list. Every connection opened afterwards binds those functions,
            // so SQL can call them by their declared names. This method must therefore run before
            // the first connection whose SQL uses them. It is public and static so other entry
            // points can register the same set.
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FactFormat.FactNameFormatFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FactFormat.FactPlaceFormatFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FactFormat.FactPlaceShortFormatFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FactFormat.FactTextFormatFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FactFormat.FactDateFormatSimpleFunction));

            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FactTypeLocalizeFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.NocaseStartsWithFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.PartialEquality));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.PersonFullNameFromAka));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.PersonFullNameReversedFromAka));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.PredicateIntFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.PersonNameFormattingFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.PlaceNameFormattingFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.RegexpFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.RelationshipFormattingFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.SourceFormattingFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.SourceTitleFormattingFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.ToLowerFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.GetTextFromRtfFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.PlaceNameFormattingSimpleFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FTMArrayAddFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FTMArrayContainsFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.FTMArrayDropFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.SQLiteCustomFunctions.IsByteSequenceValidForUTF8Decoding));

            #region FTM.Data.DB (ftmdata)

            SQLiteFunction.RegisterFunction(typeof(Modifier1FromDateConverter));
            SQLiteFunction.RegisterFunction(typeof(Sort1FromDateConverter));
            SQLiteFunction.RegisterFunction(typeof(TrimFunction));
            SQLiteFunction.RegisterFunction(typeof(YearFromDate));
            SQLiteFunction.RegisterFunction(typeof(SyncCitationOwnderIdFromFtmId));
            SQLiteFunction.RegisterFunction(typeof(SyncRelationshipOwnerIdFromFtmId));
            SQLiteFunction.RegisterFunction(typeof(SyncRelationshipPersonIdFromFtmId));
            SQLiteFunction.RegisterFunction(typeof(SyncFactOwnerIdFromFtmId));
            SQLiteFunction.RegisterFunction(typeof(PlaceNameMaker));
            #endregion FTM.Data.DB (ftmdata)

            #region FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions (ftmtree)

            SQLiteFunction.RegisterFunction(typeof(FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions.IsFileExistFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions.ProcessCompactOperation));
            SQLiteFunction.RegisterFunction(typeof(FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions.AddOperationInJournal));
            SQLiteFunction.RegisterFunction(typeof(FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions.IsFileNotEmptyAndExistFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions.SearchBytesFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions.GroupFactsForPrivacyTable));
            SQLiteFunction.RegisterFunction(typeof(FTM.Data.DF.Utils.CustomFunctions.AreFileNamesEqualFunction));
            SQLiteFunction.RegisterFunction(typeof(FTM.Data.DF.Utils.CustomFunctions.CalculateAgeFunction));

            #endregion FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomFunctions (ftmtree)
        }

        /// <summary>
        /// Called once the shell is ready to show. AllowToClose signals the splash thread, and the
        /// wait blocks until the splash sets SplashClosedWaitHandle, so base.Start shows the main
        /// form only after the splash has gone.
        /// </summary>
        protected override void Start()
        {
            // tell splash it can close.
            splashForm.AllowToClose();

            // let splash close before main form is loaded
            splashForm.SplashClosedWaitHandle.WaitOne();

            base.Start();
        }

        /// <summary>
        /// Copies every file of source into target, overwriting files with the same name, then
        /// recurses into each subdirectory after creating it under target. Target is created when
        /// missing. IO errors reach the caller. Example: source\a.txt and source\sub\b.txt end up
        /// as target\a.txt and target\sub\b.txt.
        /// </summary>
        public static void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
            if (!Directory.Exists(target.FullName))
            {
                Directory.CreateDirectory(target.FullName);
            }

            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
            }

            foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                DirectoryInfo nextTargetSubDir =
                    target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Resolve CefSharp assemblies from CEF install directory.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Only CefSharp assemblies are redirected. For any other name, null lets the runtime
            // report its usual load failure. Example: "CefSharp.Core, Version=...,
            // Culture=neutral" splits at the first comma into "CefSharp.Core", and
            // CefSharp.Core.dll is loaded from the CEF folder if that file exists there.
            if (args.Name.StartsWith("CefSharp"))
            {
                var assemblyName = args.Name.Split(new[] { ',' }, 2)[0] + ".dll";
                var archSpecificPath = Path.Combine(Utils.GetCEFLocationFolder(),
                                                   assemblyName);

                return File.Exists(archSpecificPath)
                           ? Assembly.LoadFrom(archSpecificPath)
                           : null;
            }
            else
            {
                return null;
            }
        }

        #region Program Main

        /// <summary>
        /// Called near the end of Main. Deletes this process's marker, then every marker whose id
        /// does not match a running process with the same name, so markers left by a crashed run
        /// are removed too. All failures are ignored. If an exception leaves Main before this call,
        /// the marker survives and the next launch treats this run as abnormal.
        /// </summary>
        private static void CleanUpProcessFileOnSuccess()
        {
            try
            {
                File.Delete(Path.Combine(Path.GetTempPath(), string.Format(_processTempFilePattern, Process.GetCurrentProcess().Id)));
                var processList = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                // Lazy sequence of the marker paths that belong to live processes with this
                // executable's name; each Contains call below walks it again. Example: live ids
                // 4120 and 5008 keep FTMProcess2024_4120.tmp and FTMProcess2024_5008.tmp, while
                // FTMProcess2024_3000.tmp is deleted.
                var validTempFiles = processList.Select(p => Path.Combine(Path.GetTempPath(), string.Format(_processTempFilePattern, p.Id)));
                foreach (var f in Directory.EnumerateFiles(Path.GetTempPath(), string.Format(_processTempFilePattern, "*")).Where(f => !validTempFiles.Contains(f)))
                {
                    File.Delete(f);
                }
            }
            catch { }
        }

        /// <summary>
        /// Entry point on an STA thread. The order of steps matters: command line and culture,
        /// global handlers, crash detection, startup dialogs, configuration check, trial check,
        /// migration, then Run. After Run returns it may start the backup process and then clears
        /// markers, whether or not the shell ran.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Hooked first so that a session end at any later point goes through
            // SystemEvents_SessionEnding.
            SystemEvents.SessionEnding += new SessionEndingEventHandler(SystemEvents_SessionEnding);
            Application.EnableVisualStyles();

            Version ver = new Version(Application.ProductVersion);
            int lcid = 0, lcUIid = 0;
            string startProject = string.Empty;
            string startProjectFromLink = string.Empty;
            CommandLineParser cmdLine = new CommandLineParser();
            try
            {
                // A false result means no launch: the update progress file is removed and Main
                // returns at once. An exception from the parser is ignored, and startup goes on
                // with whatever values cmdLine holds.
                if (!cmdLine.ParseCommanLine(args))
                {
                    RemovePostPacth();
                    return;
                }
            }
            catch { }

            lcid = cmdLine.Lcid;
            lcUIid = cmdLine.LcUIid;
            // Applied here only when the parser supplies a non-zero UI id.
            // SetupLanguageNameDateOptions sets the UI culture again from the final value.
            if (lcUIid != 0)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lcUIid);
            }
            startProject = cmdLine.StartProject;
            startProjectFromLink = cmdLine.StartProjectLink;

            // Registered before anything can load a CefSharp assembly, so those loads are sent to
            // the CEF folder.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            SetupLanguageNameDateOptions(lcid, lcUIid, ver);

            FTM.Shared.ImageUtils.ImageUtilsProcessor = new FTM.Shared.Controls.ImageProcessing.ImageUtilsInstance();

            // WinForms only accepts these two calls before the first window is created.
            // ThrowException mode sends UI-thread exceptions to AppDomain.UnhandledException, and
            // so to CurrentDomain_UnhandledException, instead of the WinForms thread-exception
            // dialog.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // Sets exception handler in TaskScheduler.
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            // Affects only Windows 7, before any web request is made.
            ForceSetUsingTLS12InWin7();

            // Init WPF application env context.
            if (System.Windows.Application.Current == null)
            {
                // Creates the WPF Application object only when none exists. The WPF windows shown
                // later, such as the time-bomb window, then run with an Application.Current.
                new UI.WpfApplication();
            }

            // Crash detection. This process writes its own empty marker, then NormalShutdown is
            // true only when every marker in the temp folder belongs to a live process with this
            // name. A process that died keeps its file, so a leftover FTMProcess2024_3000.tmp with
            // no live process 3000 sets it to false. If any step throws, it stays true.
            FTMApplication.NormalShutdown = true;
            bool incompleteShutdown = false;
            try
            {
                File.WriteAllText(Path.Combine(Path.GetTempPath(), string.Format(_processTempFilePattern, Process.GetCurrentProcess().Id)), "");
                var processList = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
                var validTempFiles = processList.Select(p => Path.Combine(Path.GetTempPath(), string.Format(_processTempFilePattern, p.Id)));
                FTMApplication.NormalShutdown = Directory.EnumerateFiles(Path.GetTempPath(), string.Format(_processTempFilePattern, "*"))
                    .All(f => validTempFiles.Contains(f));
            }
            catch { }

            // Shared by the crash and advanced-startup dialogs. With these defaults no startup
            // options are applied unless a dialog sets UseStartupOptions.
            var startupOptionsVM = new StartupOptionsViewModel { UseTemporaryDefaultSettings = true, UseStartupOptions = false };
            // Shown only after an abnormal exit, and never when launched with a project link.
            if (!FTMApplication.NormalShutdown && string.IsNullOrEmpty(startProjectFromLink))
            {
                using (var crashForm = new CrashForm(startupOptionsVM))
                {
                    crashForm.ShowDialog();
                }
            }
            // Holding Shift at launch opens the advanced startup dialog; this is also skipped for
            // link launches.
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift && string.IsNullOrEmpty(startProjectFromLink))
            {
                using (var advancedStartupForm = new AdvancedStartupForm(startupOptionsVM))
                {
                    advancedStartupForm.ShowDialog();
                }
            }
            // Opening the per-user configuration raises ConfigurationErrorsException for a corrupt
            // user config file. That file is deleted, and UseTemporaryDefaultSettings is cleared,
            // so if startup options are in use the block below resets settings instead of
            // switching to non-persistent ones.
            try
            {
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }
            catch (ConfigurationErrorsException ex)
            {
                try
                {
                    File.Delete(ex.Filename);
                }
                catch { }
                startupOptionsVM.UseTemporaryDefaultSettings = false;
            }

            // When startup options were chosen, temporary defaults turn off persistence in
            // FtmSettingsProvider; otherwise ResetSettings resets every listed settings object. In
            // both cases IsFirstRun and MigrateSettingsNeeded are cleared, so
            // MigrateApplicationSettings returns at once for this launch.
            if (startupOptionsVM.UseStartupOptions)
            {
                if (startupOptionsVM.UseTemporaryDefaultSettings)
                {
                    FtmSettingsProvider.Persistent = false;
                }
                else
                {
                    ResetSettings();
                }
                Settings.Default.IsFirstRun = false;
                Settings.Default.MigrateSettingsNeeded = false;
            }

            // After an abnormal exit the stored current project is cleared, unless a link names
            // the project to open.
            if (!NormalShutdown && string.IsNullOrEmpty(startProjectFromLink))
            {
                Shared.Settings.Default.CurrentProject = null;
            }

            SetupLocationProvider();
            // trialDuration and deviceId go into both time-bomb dialog models below, the renewal
            // one and the automatic one.
            int trialDuration = 14;
            string deviceId = new WebServiceProxies.FTMSMKLogger.Authorization.JALTALORSyncLogSenderToken().UserId;

            // Decides whether the automatic time-bomb window shows after this block. It starts
            // true and becomes false only when a stored period exists, or when a new period is
            // created while a beta key entry is stored. An exception inside the block leaves
            // whatever value it last had.
            bool isTerminated = true;
            try
            {
                string firstRunKey;
                CoPilotPeriod betaPeriod = null;

                // Returns false when stored user info exists under any listed key in the same GUID
                // store, and true otherwise. It is evaluated only in the branches that call it,
                // and again on each call.
                var noBetaKey = new Func<bool>(() =>
                {
                    var betaKeys = new[]
                    {
                        "5250504041567387904",
                    };
                    if (betaKeys.Any(key =>
                    {
                        return UserInfoUtils.LoadAll(key, "{8FE770CD-5418-49CC-BBBB-20A26952B2E8}").Any();
                    }))
                    {
                        return false;
                    }
                    return true;
                });

                // The key is this assembly's link time in DateTime binary form, so stored periods
                // are kept per build. A rebuilt executable reads and writes a different set of
                // entries.
                var linkTime = Utils.GetLinkTimeUTC(Assembly.GetExecutingAssembly());
                firstRunKey = linkTime.ToBinary().ToString(CultureInfo.InvariantCulture); ;
                // Keeps the greatest period, by CoPilotPeriod's < operator, among the entries that
                // deserialize with this key. Entries that fail to deserialize or yield null are
                // skipped.
                foreach (var entry in UserInfoUtils.LoadAll(firstRunKey, "{8FE770CD-5418-49CC-BBBB-20A26952B2E8}"))
                {
                    CoPilotPeriod p = null;
                    if (CoPilotPeriod.TryDeserialize(entry, ref p, firstRunKey) && p != null)
                    {
                        if (betaPeriod == null || betaPeriod < p)
                        {
                            betaPeriod = p;
                        }
                    }
                }
                try
                {
                    // No stored period: a new one ending 48 hours from now is created, and the
                    // finally block saves it. Unless a beta key entry exists, isTerminated stays
                    // true, so the time-bomb window still shows in this launch.
                    if (betaPeriod == null)
                    {
                        betaPeriod = CoPilotPeriod.StartNew(DateTime.UtcNow + TimeSpan.FromHours(48));
                        if (!noBetaKey())
                        {
                            isTerminated = false;
                        }
                    }
                    else
                    {
                        // A stored period exists, so the launch goes on. If its EndTime has
                        // passed, the period is reset, and without a beta key the renewal window
                        // is shown modally. That window's Loaded handler saves the reset period as
                        // soon as the window opens, and the finally block saves it again.
                        isTerminated = false;
                        try
                        {
                            if (DateTime.UtcNow > betaPeriod.EndTime)
                            {
                                betaPeriod.Reset();
                                if (noBetaKey())
                                {
                                    var renewalWindow = new UI.Extra.TimeBombDialog.TimeBombWindow
                                    {
                                        DataContext = new UI.Extra.TimeBombDialog.TimeBombDialogVM
                                        (UI.Extra.TimeBombDialog.TimeBombDialogVM.Launch.RelaunchingApp, ver, deviceId, trialDuration)
                                    };
                                    renewalWindow.Loaded += (s, e) =>
                                    {
                                        try
                                        {
                                            UserInfoUtils.SaveAll(firstRunKey, CoPilotPeriod.Serialize(betaPeriod, firstRunKey), "{8FE770CD-5418-49CC-BBBB-20A26952B2E8}");
                                        }
                                        catch (Exception)
                                        {
                                            ;
                                        }
                                    };
                                    renewalWindow.ShowDialog();
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                finally
                {
                    // Runs on every way out of the inner try, so the period held in betaPeriod is
                    // written back even when a step above throws.
                    UserInfoUtils.SaveAll(firstRunKey, CoPilotPeriod.Serialize(betaPeriod, firstRunKey), "{8FE770CD-5418-49CC-BBBB-20A26952B2E8}");
                }
                // Reached only when the whole block finishes without an exception.
                Utils.InstrumentationTracer.SetTracerOn<SimpleLog>(false);
            }
            catch (Exception)
            {
                ;
            }

            // Show TimeBomb informational window if usage period was expired.
            if (isTerminated)
            {
                // The window is modal and nothing after it returns, so the launch continues once
                // the user closes it.
                var timeBomb = new UI.Extra.TimeBombDialog.TimeBombWindow
                {
                    DataContext = new UI.Extra.TimeBombDialog.TimeBombDialogVM
                        (UI.Extra.TimeBombDialog.TimeBombDialogVM.Launch.Automatic, ver, deviceId, trialDuration)
                };
                timeBomb.ShowDialog();
            }


            // Runs after the startup options were applied, so a chosen reset or temporary defaults
            // have already cleared MigrateSettingsNeeded and migration is skipped.
            MigrateApplicationSettings();

            HiddenBrowserView.Instance = new HiddenBrowserView();

            try
            {
                bool launchAfterCheck = true;
                // The extension is upper-cased before comparing, so ".ftms", ".Tap" or ".ALBUM"
                // match too. For these files a warning is shown and the shell never runs, but
                // marker cleanup below still happens.
                if (!string.IsNullOrEmpty(startProject))
                {
                    string sProjExt = Path.GetExtension(startProject).ToUpper();
                    if (sProjExt == ".FTMS")
                    {
                        MessageBox.Show(string.Format(GlobalStrings.FTMSOpenWarning, Path.GetFileName(startProject)), GlobalStrings.WindowTitleBlank, MessageBoxButtons.OK);
                        launchAfterCheck = false;
                    }
                    else if (sProjExt == ".tap".ToUpper() || sProjExt == ".album".ToUpper())
                    {
                        MessageBox.Show(GlobalStrings.FTMAOpenWarning, GlobalStrings.WindowTitleBlank, MessageBoxButtons.OK);
                        launchAfterCheck = false;
                    }
                }
                if (launchAfterCheck)
                {
                    // Called on this thread because it is the thread that runs the shell.
                    Shared.Controls.MainThread.InitWithinUIThread();

                    FTMApplication application = new FTMApplication(startProject, startProjectFromLink);
                    // Run blocks until the shell closes, so the backup process starts only after
                    // the user has left the application.
                    application.Run();

                    BackupDatabase();
                }
                // Reached whether or not the shell ran, so a launch stopped by a file-type warning
                // also removes its marker.
                CleanUpProcessFileOnSuccess();

                try
                {
                    // Failures while disposing the remaining web views are ignored.
                    FTM.UI.Common.WebView2WPF.DisposeLivingWebViews();
                }
                catch (Exception e) { }
            }
            catch (AuthenticationException AuthExcpetion)
            {
                // Only AuthenticationException is caught here and shown as a message. Any other
                // exception leaves Main and skips marker cleanup.
                MessageBox.Show(AuthExcpetion.Message, GlobalStrings.Error);
            }
        }

        /// <summary>
        /// Cancels the session end and asks the application to exit instead, so shutdown goes
        /// through Application.Exit and the message loop closing.
        /// </summary>
        private static void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            e.Cancel = true;
            Application.Exit();
        }

        private static void CheckForCEFUpdate()
        {
            var currentVersion = Utils.GetInstalledCEFVersion(Utils.GetCEFLocationFolder());
            var forceUpdate = currentVersion != null;
        }

        /// <summary>
        /// Deletes three cache subfolders under FileUtils.TempDirectory. Each folder is in its own
        /// try, so a locked folder does not stop deletion of the others.
        /// </summary>
        private static void ClearTempFiles()
        {
            lock (objLock)
            {
                try
                {
                    var cursorsFolder = Path.Combine(FileUtils.TempDirectory, "ftmcursors");
                    if (Directory.Exists(cursorsFolder))
                    {
                        Directory.Delete(cursorsFolder, true);
                    }
                }
                catch { }
                try
                {
                    var peopleMapModeFolder = Path.Combine(FileUtils.TempDirectory, "PeopleMapMode");
                    if (Directory.Exists(peopleMapModeFolder))
                    {
                        Directory.Delete(peopleMapModeFolder, true);
                    }
                }
                catch { }
                try
                {
                    var searchFolder = Path.Combine(FileUtils.TempDirectory, "Search");
                    if (Directory.Exists(searchFolder))
                    {
                        Directory.Delete(searchFolder, true);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Marks every unobserved task exception as observed so the runtime does not escalate it.
        /// The exception is neither logged nor shown.
        /// </summary>
        static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            e.SetObserved();
        }

        /// <summary>
        /// Parses and checks command line arguments
        /// </summary>
        /// <param name="args">Array of command line arguments</param>
        /// <param name="lcid">Localization id</param>
        /// <param name="lcUIid">Localization User Interface id</param>
        /// <param name="startProject">Name of file to open</param>
        /// <returns>True means start regular launch sequence</returns>
        [Obsolete("Replaced by CommandLinepParser class")]
        private static bool ReadCommandLineArguments(IEnumerable<string> args, ref int lcid,
            ref int lcUIid, ref string startProject)
        {
            // Set by an F switch. After that, any argument that is neither a switch nor an
            // existing file is appended with a trailing space, so a path split at a space, such as
            // "C:\My" and "Trees\a.ftm", becomes "C:\My Trees\a.ftm " and is trimmed at the end.
            bool fContinueWithFile = false;
            foreach (var arg in args)
            {
                // A switch must start with '/' and have at least three characters. Its second
                // character picks the case, ignoring letter case, and any other letter is skipped.
                if (String.IsNullOrEmpty(arg) == false && 3 <= arg.Length && arg[0] == '/')
                {
                    switch (arg[1])
                    {
                        case 'F':
                        case 'f':
                            fContinueWithFile = true;
                            continue;
                        case 'L':
                        case 'l':
                            try
                            {
                                // Example: "/L-1036" gives i = 3 and the value "1036"; "/L1036"
                                // gives i = 2 and the same value. A value that is not a number is
                                // swallowed, and lcid keeps its previous value.
                                int i = arg[2] == '-' ? 3 : 2;
                                string value = arg.Substring(i, arg.Length - i);
                                lcid = Convert.ToInt32(value);
                                continue;
                            }
                            catch (System.Exception) { }
                            continue;
                        case 'U':
                        case 'u':
                            try
                            {
                                int i = arg[2] == '-' ? 3 : 2;
                                string value = arg.Substring(i, arg.Length - i);
                                lcUIid = Convert.ToInt32(value);
                                // For U the culture is applied at once. If CultureInfo rejects the
                                // id, the exception is swallowed, but lcUIid already holds the
                                // parsed number.
                                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lcUIid);
                                continue;
                            }
                            catch (System.Exception) { }
                            continue;
                        case 'P':
                        case 'p':
                            // P removes the update progress file and stops parsing. Returning
                            // false tells the caller not to launch.
                            RemovePostPacth();
                            return false; // Don't start the the app
                    }
                }
                else if (string.IsNullOrEmpty(arg) == false && File.Exists(arg))
                {
                    // An existing file replaces any path gathered so far and is stored as a full
                    // path.
                    startProject = Path.GetFullPath(arg);
                }
                else if (fContinueWithFile)
                {
                    startProject = startProject + arg + " ";
                }
            }
            if (String.IsNullOrEmpty(startProject) == false)
            {
                startProject = startProject.Trim();
            }
            return true;
        }

        /// <summary>
        /// Removes the updater's progress file when present. If deletion fails, it writes a new
        /// UpdateProgressInfo through Serialize(null) instead, and a failure there is ignored too.
        /// </summary>
        private static void RemovePostPacth()
        {
            if (File.Exists(FTMUpdater.UpdaterUtils.UpdateProgressInfoFilepath))
            {
                try
                {
                    File.Delete(FTMUpdater.UpdaterUtils.UpdateProgressInfoFilepath);
                }
                catch
                {
                    try
                    {
                        new FTMUpdater.UpdateProgressInfo().Serialize(null);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Resets each listed settings object on its own, so an exception from one does not stop
        /// the rest. Main calls it when startup options are chosen without temporary defaults.
        /// </summary>
        private static void ResetSettings()
        {
            var settings = new ApplicationSettingsBase[] 
            {
                #region Default Settings
                FTM.Shared.Settings.Default,
                FTM.UI.Common.Properties.DateSettings.Default,
                FTM.Connectivity.Properties.Settings.Default,
                FTM.UI.SourceModule.Properties.Settings.Default,
                FTM.UI.PlaceModule.Properties.Settings.Default,
                FTM.UI.MediaModule.Properties.Settings.Default,
                FTM.Research.Properties.Settings.Default,
                FTM.Charting.Shared.Properties.Settings.Default,
                FTM.UI.PublishModule.Properties.Settings.Default,
                FTM.Plugins.Properties.Settings.Default,
                FTM.UI.PlanModule.Properties.Settings.Default,
                FTM.People.Properties.Settings.Default,
                FTM.Sources.Properties.Settings.Default,
                FTM.UI.TreeSharingModule.Properties.Settings.Default,
                #endregion Default Settings
                #region WebServiceProxy Settings
                WebServiceProxies.Properties.Settings.Default,
                #endregion WebServiceProxy Settings
            };
            foreach (var setting in settings)
            {
                try
                {
                    setting.Reset();
                }
                catch { }
            }
        }

        public static string GetAppUserSettingsRootPath()
        {
            string localAppPath = Path.GetDirectoryName(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath);
            // remove version folder
            int pos = localAppPath.LastIndexOf(Path.DirectorySeparatorChar);
            if (pos > 0)
                return localAppPath.Substring(0, pos);
            else
                return localAppPath;
        }

        /// <summary>
        /// Looks for the named subfolder under di and returns its only subfolder matching
        /// "ftm.exe*". It returns an empty string when that subfolder is missing or when zero or
        /// several folders match, so callers must check for empty.
        /// </summary>
        public static string GetFenberaSettingsRootFolder(DirectoryInfo di)
        {
            string fenberaAppPath = Path.Combine(di.FullName, "Fenbera.com");
            if (Directory.Exists(fenberaAppPath))
            {
                DirectoryInfo diSource = new DirectoryInfo(fenberaAppPath);
                DirectoryInfo[] folders = diSource.GetDirectories("ftm.exe*");
                if (folders != null && folders.Length == 1)
                {
                    return folders[0].FullName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns at once unless MigrateSettingsNeeded is set. It first copies the folder that
        /// GetFenberaSettingsRootFolder finds into the current settings root. Then, for each
        /// settings class, it calls Upgrade to pull values from the previous version, then Reload
        /// and Save. Each class sits in its own try block, so one failure does not stop the others.
        /// </summary>
        private static void MigrateApplicationSettings()
        {

            if (!Settings.Default.MigrateSettingsNeeded)
                return;

            bool migrationSucceded = true;

            // migrate settings from Fenbera.com folder
            DirectoryInfo di = Directory.GetParent(Application.LocalUserAppDataPath).Parent.Parent;
            if (di != null)
            {
                string sourceFolder;
                sourceFolder = GetFenberaSettingsRootFolder(di);
                string targetFolder = GetAppUserSettingsRootPath();
                if (!string.IsNullOrEmpty(sourceFolder) && Directory.Exists(sourceFolder))
                {
                    // Files already in the target with the same names are overwritten.
                    CopyAll(new DirectoryInfo(sourceFolder), new DirectoryInfo(targetFolder));
                }
            }

            try
            {
                if (migrationSucceded)
                {
                    // Both project entries are emptied after Upgrade and Reload, so values carried
                    // over from the previous version are not used.
                    Settings.Default.Upgrade();
                    Settings.Default.Reload();
                    Settings.Default.CurrentProject = "";
                    Settings.Default.LastOpenedProject = "";
                    // force check for update
                    Settings.Default.UpdateNextDateCheck = new DateTime(2009, 04, 30);
                }
                // Cleared in memory here; it is persisted only by the Save at the end of this
                // block, which is skipped if an earlier step in the block throws.
                Settings.Default.MigrateSettingsNeeded = false;

                int assemblyMajor = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major;

                // First-run detection per major version. Example: stored IsFirstRunMajorVersion
                // 23, assembly major 24 and IsFirstRun false give IsFirstRun true,
                // IsFirstRunMajorVersion 24 and IsFirstRunEver false. A first run that is already
                // pending is left as it is.
                if (!Settings.Default.IsFirstRun && Settings.Default.IsFirstRunMajorVersion < assemblyMajor)
                {
                    Settings.Default.IsFirstRun = true;
                    Settings.Default.IsFirstRunMajorVersion = assemblyMajor;
                    Settings.Default.IsFirstRunEver = false;
                }

                if (!string.IsNullOrEmpty(Settings.Default.AncUN) || !string.IsNullOrEmpty(Settings.Default.AncPD))
                {
                    Settings.Default.AncUN = Settings.Default.AncUN;
                    Settings.Default.AncPD = Settings.Default.AncPD;
                }

                if (!string.IsNullOrEmpty(Settings.Default.FsUN) || !string.IsNullOrEmpty(Settings.Default.FsPD))
                {
                    Settings.Default.FsUN = Settings.Default.FsUN;
                    Settings.Default.FsPD = Settings.Default.FsPD;
                }

                Settings.Default.UserFoldersCreated = false;
                Settings.Default.Save();
            }
            catch { }

            try
            {
                // Same pattern as above for each module's settings. Save runs even when the
                // Upgrade step is skipped.
                if (migrationSucceded)
                {
                    FTM.UI.Common.Properties.DateSettings.Default.Upgrade();
                    FTM.UI.Common.Properties.DateSettings.Default.Reload();
                }
                FTM.UI.Common.Properties.DateSettings.Default.Save();
            }
            catch { }

            try
            {
                if (migrationSucceded)
                {
                    FTM.Connectivity.Properties.Settings.Default.Upgrade();
                    FTM.Connectivity.Properties.Settings.Default.Reload();
                }
                FTM.Connectivity.Properties.Settings.Default.Save();
            }
            catch { }

            /// skip it for Starter Edition
            if (!RegistryManager.IsStarterEdition)
            {
                try
                {
                    if (migrationSucceded)
                    {
                        FTM.UI.SourceModule.Properties.Settings.Default.Upgrade();
                        FTM.UI.SourceModule.Properties.Settings.Default.Reload();
                    }
                    FTM.UI.SourceModule.Properties.Settings.Default.Save();
                }
                catch { }

                try
                {
                    if (migrationSucceded)
                    {
                        FTM.UI.PlaceModule.Properties.Settings.Default.Upgrade();
                        FTM.UI.PlaceModule.Properties.Settings.Default.Reload();
                    }
                    FTM.UI.PlaceModule.Properties.Settings.Default.Save();
                }
                catch { }

                try
                {
                    if (migrationSucceded)
                    {
                        FTM.UI.MediaModule.Properties.Settings.Default.Upgrade();
                        FTM.UI.MediaModule.Properties.Settings.Default.Reload();
                    }
                    FTM.UI.MediaModule.Properties.Settings.Default.Save();
                }
                catch { }
            }

            try
            {
                if (migrationSucceded)
                {
                    FTM.Research.Properties.Settings.Default.Upgrade();
                    FTM.Research.Properties.Settings.Default.Reload();
                }
                FTM.Research.Properties.Settings.Default.Save();
            }
            catch { }

            try
            {
                if (migrationSucceded)
                {
                    FTM.Charting.Shared.Properties.Settings.Default.Upgrade();
                    FTM.Charting.Shared.Properties.Settings.Default.Reload();
                }
                FTM.Charting.Shared.Properties.Settings.Default.Save();
            }
            catch { }

            try
            {
                if (migrationSucceded)
                {
                    FTM.UI.PublishModule.Properties.Settings.Default.Upgrade();
                    FTM.UI.PublishModule.Properties.Settings.Default.Reload();
                }
                FTM.UI.PublishModule.Properties.Settings.Default.Save();
            }
            catch { }

            try
            {
                if (migrationSucceded)
                {
                    FTM.Plugins.Properties.Settings.Default.Upgrade();
                    FTM.Plugins.Properties.Settings.Default.Reload();
                }
                FTM.Plugins.Properties.Settings.Default.Save();
            }
            catch { }

            try
            {
                if (migrationSucceded)
                {
                    FTM.UI.PlanModule.Properties.Settings.Default.Upgrade();
                    FTM.UI.PlanModule.Properties.Settings.Default.Reload();
                }
                FTM.UI.PlanModule.Properties.Settings.Default.Save();
            }
            catch { }

            try
            {
                if (migrationSucceded)
                {
                    FTM.People.Properties.Settings.Default.Upgrade();
                    FTM.People.Properties.Settings.Default.Reload();
                }
                FTM.People.Properties.Settings.Default.Save();
            }
            catch { }

            try
            {
                if (migrationSucceded)
                {
                    FTM.UI.TreeSharingModule.Properties.Settings.Default.Upgrade();
                    FTM.UI.TreeSharingModule.Properties.Settings.Default.Reload();
                }
                FTM.UI.TreeSharingModule.Properties.Settings.Default.Save();
            }
            catch { }

            try
            {
                if (migrationSucceded)
                {
                    // Runs after Settings.Default.Upgrade above, so the old serialized "MRU" value
                    // that MigrateMRUList reads is already present.
                    MigrateMRUList();
                }
            }
            catch { }
            try
            {
                if (migrationSucceded)
                {
                    IsolatedStorageHintMigrateVersion24.Migrate();
                    IsolatedStorageHintMigrateVersion23.Migrate();
                }
            }
            catch { }

            try
            {
                // Runs last. Its result sets IsFirstRunAfterUpdate, and the stored user names and
                // passwords are then handed to the two security holders. If Migrate throws, the
                // credentials are not set here either.
                IsFirstRunAfterUpdate = RegistryStorageForFTM.Migrate(Assembly.GetExecutingAssembly().GetName().Version, FTM.Shared.Settings.Default.GetOriginalSCldUN());
                FTMSecurity.SetCredentials(Settings.Default.AncUN, Settings.Default.AncPD, true);
                WebServiceProxies.FamilySearch.FamilySearchSecurity.SetCredentials(Settings.Default.FsUN, Settings.Default.FsPD, null, false);
            }
            catch { }
        }

        /// <summary>
        /// Acts only when MRU.config is missing from this version's settings folder. It copies that
        /// file from the folder that sorts just before this version's folder. If there is no such
        /// file, it rebuilds the list from the XML in the old "MRU" settings value. Then it clears
        /// MRUOld and saves.
        /// </summary>
        private static void MigrateMRUList()
        {
            bool prevVersionExists = false;
            string prevVersionMRU = string.Empty;

            string appSettingsPath = GetAppUserSettingsRootPath();
            string thisAppSettingsPath = Path.Combine(appSettingsPath, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            string filename = Path.Combine(thisAppSettingsPath, "MRU.config");
            if (!File.Exists(filename))
            {
                List<string> appSettingFolders = new List<string>(Directory.GetDirectories(appSettingsPath));
                appSettingFolders.Sort();
                int prevVersionExistsPos = appSettingFolders.FindIndex(delegate(String x) { return x.Equals(thisAppSettingsPath); }) - 1;
                if (prevVersionExistsPos > -1)
                {
                    prevVersionMRU = Path.Combine(appSettingFolders[prevVersionExistsPos], "MRU.config");
                    prevVersionExists = File.Exists(prevVersionMRU);
                }
                if (prevVersionExists && !string.IsNullOrEmpty(prevVersionMRU))
                {
                    FileUtils.Copy(prevVersionMRU, filename, true);
                }
                else
                {
                    // The null-conditional chain treats a missing settings object, property or
                    // value as empty, and parsing is skipped.
                    if (!string.IsNullOrEmpty(Settings.Default?.PropertyValues?["MRU"]?.SerializedValue?.ToString()))
                    {
                        using (TextReader textReader = new StringReader(Settings.Default.PropertyValues["MRU"].SerializedValue.ToString()))
                        using (XmlReader reader = XmlReader.Create(textReader))
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(MRUItem));
                            // Expects an <MRUList> root followed by serialized MRUItem elements.
                            // The second Read moves into the root's content, each Deserialize
                            // consumes one item and adds it to the shared list, and the loop stops
                            // at the first node that is not a start element. A different root adds
                            // nothing.
                            reader.Read();
                            if (reader.IsStartElement("MRUList"))
                            {
                                reader.Read();
                                if (!reader.EOF)
                                {
                                    do
                                    {
                                        MRUItem item = (MRUItem)serializer.Deserialize(reader);
                                        FTM.Shared.MRUList.Instance.Add(item);
                                    } while (reader.IsStartElement());
                                }
                            }
                        }
                    }
                }
                Settings.Default.MRUOld?.Clear();
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Chooses the data and UI language ids, saves them and sets the UI culture. It then builds
        /// the global context and the name, place and date format defaults. Everything is in one
        /// try with an empty catch, so a failure stops every later step without notice. For
        /// example, a non-numeric LanguageCode leaves MyContext.Current and the name options unset.
        /// </summary>
        static void SetupLanguageNameDateOptions(int lcid, int lcUIid, Version version)
        {
            try
            {
                InstallerLib.RegistryManager regManager = new InstallerLib.RegistryManager();
                InstallerLib.FTMInstallEntry entry = null;
                // The install entry is fetched with false only when both Build and Revision of the
                // product version are non-zero; if either is zero, true is passed.
                if (version.Build != 0 && version.Revision != 0)
                {
                    entry = regManager.GetFTMInstallEntry(false);
                }
                else
                {
                    entry = regManager.GetFTMInstallEntry(true);
                }
                // A zero lcid takes both ids from the install entry, with "1033" used for each
                // missing one. A non-zero UI id given together with a zero lcid is overwritten
                // here.
                if (lcid == 0) // otherwise from /Lnnn command line [Issue  4170]
                {
                    lcid = Convert.ToInt32(entry?.LanguageCode ?? "1033");
                    lcUIid = Convert.ToInt32(entry?.LanguageUICode ?? "1033");
                }

                Settings.Default.LanguageLCID = lcid;
                Settings.Default.LanguageUILCID = lcUIid;
                Settings.Default.Save();

                Thread.CurrentThread.CurrentUICulture = new CultureInfo(lcUIid);

                // IsFirstRun is read before MigrateApplicationSettings and the startup options
                // change it, because Main calls this method earlier.
                if (RegistryManager.IsStarterEdition)
                {
                    if (Settings.Default.IsFirstRun)
                    {
                        Settings.Default.DisplayFastFieldsForNames = false; // this is for DB compatability CC-5832
                        FTM.Research.Properties.Settings.Default.PostUpgrade();
                    }
                    // default options for WE for the following settings (always when app lanuches)
                    Settings.Default.UsePlaceAuthority = false;  // always
                    Settings.Default.Save();  // always
                }

                // Global context with fallbacks for a missing install entry: zero days remaining,
                // the current time as install date, and fixed product and source codes. Memory is
                // converted to megabytes by two divisions by 1024, so 17179869184 bytes give
                // 16384. SourceId is int.Parse'd, so a non-numeric SourceID throws and the rest is
                // skipped.
                FTMContext context = new FTMContext();
                context.DaysRemaining = entry?.DaysRemaining ?? 0;
                context.InstallDate = entry?.InstallDate ?? DateTime.Now;
                context.LocaleId = Thread.CurrentThread.CurrentUICulture.LCID;
                context.MAC = entry?.UserHash ?? string.Empty;
                context.ProductCode = entry?.ProductCode ?? "056092F00";
                context.RuntimeType = entry?.RunType ?? "F";
                context.SourceId = int.Parse(entry?.SourceID ?? "56092");
                context.Version = new Version(Application.ProductVersion);
                context.MachineName = Environment.MachineName;
                context.OSVersion = Environment.OSVersion.VersionString;
                context.ScreenResolution = $"{Screen.PrimaryScreen.Bounds.Width}x{Screen.PrimaryScreen.Bounds.Height}";
                context.TotalMemoryMb = (int)(new ComputerInfo().TotalPhysicalMemory / 1024 / 1024);
                MyContext.Current = context;

                // The kinship format default is tied to the UI culture chosen above.
                FormatInfo.SetDefault<IKinship, KinshipFormatInfo>(new RegexKinshipFormatInfo(Thread.CurrentThread.CurrentUICulture));

                // The options are rebuilt from None on every call, then flags are added. With AKA
                // and title on and married name off, the result is AlternateName | Title.
                PersonFormatInfo.Default.Options = PersonFormatInfo.FormatOptions.None;
                if (Settings.Default.NameOptionsUseAKA)
                {
                    PersonFormatInfo.Default.Options |= PersonFormatInfo.FormatOptions.AlternateName;
                }
                if (Settings.Default.NameOptionsUseMarriedName)
                {
                    PersonFormatInfo.Default.Options |= PersonFormatInfo.FormatOptions.MarriedName;
                }
                if (Settings.Default.NameOptionsUseTitle)
                {
                    PersonFormatInfo.Default.Options |= PersonFormatInfo.FormatOptions.Title;
                }

                if (!string.IsNullOrEmpty(Settings.Default.ExcludedCountry))
                {
                    PlaceNameFormatInfo.HomeCountry = Settings.Default.ExcludedCountry;
                }

                // 1- Culture info for the current country (Start)
                // DateInputFormat = 0 for MM/dd/yyyy and 1 for dd/MM/yyyy
                if (!FTM.UI.Common.Properties.DateSettings.Default.DateInputFormatDefaultSet)
                {
                    string s = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                    int inputFormat = 0;
                    int posd = s.IndexOf("d");
                    int posM = s.IndexOf("M");
                    inputFormat = posd >= posM ? 1 : 0;
                    FTM.UI.Common.Properties.DateSettings.Default.DateInputFormat = inputFormat;
                }
                // 1- Culture info for the current country (End)
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts a backup only when auto-backup is on, NormalShutdown is true, a tree data path is
        /// known, and that file exists and is not read-only. Any exception is ignored.
        /// </summary>
        private static void BackupDatabase()
        {
            if (Settings.Default.AutoBackup && NormalShutdown && !string.IsNullOrEmpty(FileUtils.FtmTreeDataFilePath))
            {
                try
                {
                    FileInfo fiCurrentDB = new FileInfo(FileUtils.FtmTreeDataFilePath);
                    if (fiCurrentDB.Exists && !fiCurrentDB.IsReadOnly)
                    {
                        LaunchAutoBackupProcess();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Starts AutoBackupProcess.exe from the executable's folder and passes the data path in
        /// quotes, so a path with spaces stays one argument. Main does not wait for it to finish,
        /// and an exception from Start reaches BackupDatabase's catch.
        /// </summary>
        private static void LaunchAutoBackupProcess()
        {
            try
            {
                Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, Utils.InstrumentationTracer.EventID.ThreadProcessShutdownCanceled, "App.AutoBackup", (Dictionary<string, object>)null);
            }
            catch { }
            string backupExec = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "AutoBackupProcess.exe");
            System.Diagnostics.Process backupProcess = new System.Diagnostics.Process();
            backupProcess.StartInfo.FileName = backupExec;
            backupProcess.StartInfo.Arguments = String.Format("\"{0}\"", FileUtils.FtmTreeDataFilePath);
            backupProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            backupProcess.Start();
        }

        /// <summary>
        /// Traces the crash and the exception text, lets a visible splash close so it does not stay
        /// on screen, writes the crash log, and passes the exception to the "Default Policy"
        /// exception handling policy. When ExceptionObject is not an Exception, the as cast gives
        /// null to both calls.
        /// </summary>
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, Utils.InstrumentationTracer.EventID.ThreadProcessShutdownCanceled, "App.Crash", (Dictionary<string, object>)null);

            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, Utils.InstrumentationTracer.EventID.ThreadProcessShutdownCanceled,
            "App.Exception", new Dictionary<string, string>() { { "value", e.ExceptionObject.ToString() } });

            if (splashForm != null)
            {
                if (splashForm.Visible)
                {
                    splashForm.AllowToClose();
                }
            }
            // The order matters: WriteException creates or truncates the log, and WriteBuildNumber
            // then appends to that same file.
            WriteException(e.ExceptionObject as Exception, CrashLogPath);
            WriteBuildNumber(CrashLogPath);
            ExceptionPolicy.HandleException(e.ExceptionObject as Exception, "Default Policy");
        }

        /// <summary>
        /// Fixed name in the shared temp directory, so each crash replaces the previous log.
        /// </summary>
        public static string CrashLogPath
        {
            get
            {
                return Path.Combine(FileUtils.SharedTempDirectory, GlobalStrings.FTMCrashLogName);
            }
        }

        private static void WriteException(Exception ex, string filename)
        {
            using (FileStream fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
            using (StreamWriter sw = new StreamWriter(fileStream, Encoding.UTF8))
            {
                new FtmTextExceptionFormatter(sw, ex).Format();
            }
        }

        private static void WriteBuildNumber(string filename)
        {
            try
            {
                using (FileStream fileStream = new FileStream(filename, FileMode.Append, FileAccess.Write))
                using (StreamWriter sw = new StreamWriter(fileStream, Encoding.UTF8))
                {
                    sw.WriteLine("");
                    sw.WriteLine("----------------------------------------------------------------------------------------------------------");
                    // MinorRevision is the low 16 bits of the version's revision number.
                    sw.WriteLine("Build number: " + Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString());
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion Program Main
        /// <summary>
        /// Runs on the splash thread. It queues the initializing text, centers the form and blocks
        /// in ShowDialog until Start or the crash handler lets the splash close.
        /// </summary>
        private void SplashThreadMain()
        {
            splashForm.EnqueueStatusText(GlobalStrings.ApplicationInitializing);
            string windowBounds = Settings.Default.WindowBounds;
            splashForm.StartPosition = FormStartPosition.CenterScreen;
            splashForm.ShowDialog();
        }

        /// <summary>
        /// The startup values go into root state before the base call, so anything started from
        /// there can already read them. Menu commands are wired after it, then the extension sites,
        /// the activation service and the controller are set up.
        /// </summary>
        protected override void AfterShellCreated()
        {
            // Setup the startup project
            RootWorkItem.State["StartupProject"] = _startupProject;
            RootWorkItem.State["StartupProjectRelink"] = _startupProjectRelink;

            FTMApplicationContext.Instance.MainForm = Shell;

            base.AfterShellCreated();

            #region Wire up main menu items after the menus have be built
            System.Windows.Forms.MenuStrip mainMenuStrip = Shell.MainMenuStrip;
            // The File menu is found by position 0, and the other menus by item name.
            ToolStripMenuItem fileMenu = (ToolStripMenuItem)mainMenuStrip.Items[0];

            // Each AddInvoker makes a Click on the named item run the command. Starter-edition
            // checks below leave some items without a command.
            RootWorkItem.Commands["OpenFtmDialog"].AddInvoker(fileMenu.DropDownItems["fileOpen"], "Click");
            RootWorkItem.Commands["OpenTreeDashBoard"].AddInvoker(fileMenu.DropDownItems["treeDashboard"], "Click");
            RootWorkItem.Commands["CloseFtmDatabase"].AddInvoker(fileMenu.DropDownItems["fileClose"], "Click");
            RootWorkItem.Commands["ImportNewDatabase"].AddInvoker(fileMenu.DropDownItems["fileImport"], "Click");
            if (!IsStarterEdition)
            {
                RootWorkItem.Commands["ImportBooks"].AddInvoker(fileMenu.DropDownItems["booksImport"], "Click");
            }
            RootWorkItem.Commands["FileExport"].AddInvoker(fileMenu.DropDownItems["fileExport"], "Click");
            RootWorkItem.Commands["FileMerge"].AddInvoker(fileMenu.DropDownItems["fileMerge"], "Click");
            RootWorkItem.Commands["BackupFtmDatabase"].AddInvoker(fileMenu.DropDownItems["fileBackup"], "Click");
            RootWorkItem.Commands["RestoreFtmDatabase"].AddInvoker(fileMenu.DropDownItems["fileRestore"], "Click");
            RootWorkItem.Commands["PrivatizeFile"].AddInvoker(fileMenu.DropDownItems["filePrivatize"], "Click");
            RootWorkItem.Commands["OpenTreeDashBoard"].AddInvoker(fileMenu.DropDownItems["treeDashboardViewMenu"], "Click");

            ToolStripMenuItem editMenu = (ToolStripMenuItem)mainMenuStrip.Items["editToolStripMenuItem"];
            RootWorkItem.Commands["Undo"].AddInvoker(editMenu.DropDownItems["editUndo"], "Click");
            RootWorkItem.Commands["Redo"].AddInvoker(editMenu.DropDownItems["editRedo"], "Click");
            RootWorkItem.Commands["FindReplace"].AddInvoker(editMenu.DropDownItems["findAndReplace"], "Click");
            RootWorkItem.Commands["FindIndividual"].AddInvoker(editMenu.DropDownItems["findIndividual"], "Click");
            RootWorkItem.Commands["FindDuplicatePeople"].AddInvoker(editMenu.DropDownItems["findDuplicatePeople"], "Click");
            RootWorkItem.Commands["FindExactDuplicatePeople"].AddInvoker(editMenu.DropDownItems["findExactDuplicatePeople"], "Click");
            RootWorkItem.Commands["EditPerson"].AddInvoker(editMenu.DropDownItems["editPerson"], "Click");
            RootWorkItem.Commands["EditRelationship"].AddInvoker(editMenu.DropDownItems["editRelationship"], "Click");
            RootWorkItem.Commands["EditManageFacts"].AddInvoker(editMenu.DropDownItems["manageFactsToolStripMenuItem"], "Click");
            RootWorkItem.Commands["RelationshipEditNature"].AddInvoker(editMenu.DropDownItems["manageRelationshipNatureToolStripMenuItem"], "Click");
            RootWorkItem.Commands["EditMasterSources"].AddInvoker(editMenu.DropDownItems["masterSourcesToolStripMenuItem"], "Click");
            RootWorkItem.Commands["EditMasterRepositories"].AddInvoker(editMenu.DropDownItems["masterRepositoriesToolStripMenuItem"], "Click");
            if (!IsStarterEdition)
            {
                RootWorkItem.Commands["LaunchManageHistoricalEvents"].AddInvoker(editMenu.DropDownItems["manageHistoricalFactsToolStripMenuItem"], "Click");
            }

            ToolStripMenuItem viewMenu = (ToolStripMenuItem)mainMenuStrip.Items["viewToolStripMenuItem"];
            RootWorkItem.Commands["Back"].AddInvoker(viewMenu.DropDownItems["viewBacktoolStripMenuItem"], "Click");
            RootWorkItem.Commands["Forward"].AddInvoker(viewMenu.DropDownItems["viewForwardtoolStripMenuItem"], "Click");

            ToolStripMenuItem toolsMenu = (ToolStripMenuItem)mainMenuStrip.Items["toolsToolStripMenuItem"];
            RootWorkItem.Commands["Preferences"].AddInvoker(toolsMenu.DropDownItems["toolsPreferences"], "Click");
            // In the starter edition the relationship calculator is wired only for an English UI.
            // The full edition always wires it, together with spell check, place authority and the
            // age calculator.
            if (IsStarterEdition && Utils.CurrentLangIsEnglish("en"))
            {
                RootWorkItem.Commands["LaunchRelationshipCalculator"].AddInvoker(toolsMenu.DropDownItems["toolsRelationshipCalculator"], "Click");
            }
            if (!IsStarterEdition)
            {
                RootWorkItem.Commands["LaunchRelationshipCalculator"].AddInvoker(toolsMenu.DropDownItems["toolsRelationshipCalculator"], "Click");
                RootWorkItem.Commands["GlobalSpellCheck"].AddInvoker(toolsMenu.DropDownItems["globalSpellCheck"], "Click");
                RootWorkItem.Commands["LaunchPlaceAuthority"].AddInvoker(toolsMenu.DropDownItems["toolsPlaceAuthority"], "Click");
                RootWorkItem.Commands["LaunchAgeCalculator"].AddInvoker(toolsMenu.DropDownItems["toolsAgeCalculator"], "Click");
            }

            RootWorkItem.Commands["LaunchSoundexCalculator"].AddInvoker(toolsMenu.DropDownItems["toolsSoundexCalculator"], "Click");
            RootWorkItem.Commands["LaunchUserInfoDialog"].AddInvoker(toolsMenu.DropDownItems["toolsUserInformation"], "Click");
            RootWorkItem.Commands["LaunchFileCompacter"].AddInvoker(toolsMenu.DropDownItems["toolsCompactFile"], "Click");
            RootWorkItem.Commands["ConvertNames"].AddInvoker(toolsMenu.DropDownItems["toolsConvertNames"], "Click");
            RootWorkItem.Commands["SortChildrenByBirth"].AddInvoker(toolsMenu.DropDownItems["toolsSortChildrenByBirth"], "Click");

            ToolStripMenuItem helpMenu = (ToolStripMenuItem)mainMenuStrip.Items["helpToolStripMenuItem"];
            RootWorkItem.Commands["Registration"].AddInvoker(helpMenu.DropDownItems["registerFamilyTreeMakerToolStripMenuItem"], "Click");
            RootWorkItem.Commands["ManageTreeVault"].AddInvoker(helpMenu.DropDownItems["manageTreeVaultToolStripMenuItem"], "Click");
            RootWorkItem.Commands["RegistrationWithFenbera"].AddInvoker(helpMenu.DropDownItems["registerWithFenberaToolStripMenuItem"], "Click");
            RootWorkItem.Commands["ConnectToFamilySearch"].AddInvoker(helpMenu.DropDownItems["connectFTMToFamilySearchToolStripMenuItem"], "Click");
            RootWorkItem.Commands["CheckForWebUpdate"].AddInvoker(helpMenu.DropDownItems["checkForUpdateToolStripMenuItem"], "Click");
            RootWorkItem.Commands["LaunchGettingStartedTutorial"].AddInvoker(helpMenu.DropDownItems["GettingStartedTutorialToolStripMenuItem"], "Click");
            RootWorkItem.Commands["LaunchTechSupport"].AddInvoker(helpMenu.DropDownItems["techSupportToolStripMenuItem"], "Click");
            RootWorkItem.Commands["LaunchTreeVault"].AddInvoker(helpMenu.DropDownItems["treeVaultToolStripMenuItem"], "Click");
            RootWorkItem.Commands["ActivateSubscription"].AddInvoker(helpMenu.DropDownItems["ActivateSubscriptionToolStripMenuItem"], "Click");
            RootWorkItem.Commands["InstrumentationOptInOut"].AddInvoker(helpMenu.DropDownItems["customerExperienceToolStripMenuItem"], "Click");
            RootWorkItem.Commands["ShowInviteGuestIntro"].AddInvoker(helpMenu.DropDownItems["tvConnectWorkspaceTourToolStripMenuItem"], "Click");
            try
            {
                // Remove it if present. Step-17351: Menu and navigation; Remove Resource center menu.
                helpMenu.DropDownItems.Remove(helpMenu.DropDownItems["resourceCenterViewMenu"]);
            }
            catch { }

            // enable open database commands
            RootWorkItem.Commands["OpenFtmDatabase"].Status = CommandStatus.Enabled;
            RootWorkItem.Commands["OpenFtmDatabaseNewWindow"].Status = CommandStatus.Enabled;
            RootWorkItem.Commands["RenameFtmDatabase"].Status = CommandStatus.Enabled;
            RootWorkItem.Commands["DeleteFtmDatabase"].Status = CommandStatus.Enabled;
            RootWorkItem.Commands["OpenFtmDialog"].Status = CommandStatus.Enabled;

            // enable new database commands
            RootWorkItem.Commands["CreateNewDatabase"].Status = CommandStatus.Enabled;
            RootWorkItem.Commands["ImportNewDatabase"].Status = CommandStatus.Enabled;
            RootWorkItem.Commands["DownloadNewDatabase"].Status = CommandStatus.Enabled;
            RootWorkItem.Commands["DownloadFamilySearch"].Status = CommandStatus.Enabled;

            // enable cloud sync commands
            RootWorkItem.Commands["CloudSync"].Status = CommandStatus.Enabled;
            RootWorkItem.Commands["FindOriginalTree"].Status = CommandStatus.Enabled;
            // Album walk gallery starts disabled, while every other command in these groups is
            // enabled.
            RootWorkItem.Commands["OpenAlbumWalkGallery"].Status = CommandStatus.Disabled;

            // Registers the shell's strips and menus as named extension sites, so modules can add
            // items to them by these names.
            RootWorkItem.UIExtensionSites.RegisterSite("MainMenu", Shell.MainMenuStrip);
            RootWorkItem.UIExtensionSites.RegisterSite("MainToolbar", Shell.MainToolbarStrip);
            RootWorkItem.UIExtensionSites.RegisterSite("RightToolbar", Shell.RightToolbarStrip);
            RootWorkItem.UIExtensionSites.RegisterSite("FileMenu", Shell.FileMenu);
            RootWorkItem.UIExtensionSites.RegisterSite("ToolsMenu", Shell.ToolsMenu);
            RootWorkItem.UIExtensionSites.RegisterSite("ViewMenu", Shell.ViewMenu);
            RootWorkItem.UIExtensionSites.RegisterSite("EndMenu", Shell.EndMenu);
            #endregion Wire up commands after the menus have be built

            // Replace IWorkItemActivationService with a version that only activates
            // Smart Parts on demand instead of all Smart Parts
            RootWorkItem.Services.Remove<IWorkItemActivationService>();
            RootWorkItem.Services.AddNew<Microsoft.Practices.SmartClient.Library.WorkItemActivationService, IWorkItemActivationService>();

            if (!IsStarterEdition)
            {
                // Full edition: the place authority loads on a pool thread, so the shell does not
                // wait for it. Starter edition: a temp SQLite database is opened and closed at
                // once, which creates the file if it is missing; errors are ignored.
                MyThreadPool.QueueUserWorkItem(InitializePlaceAuthority, null);
            }
            else
            {
                try
                {
                    using (SQLiteConnection conn = new SQLiteConnection(SyncDbUtil.CreateConnectionString(Path.Combine(FileUtils.TempDirectory, "tempFTMWE.db"), string.Empty).ConnectionString))
                    {
                        conn.Open();
                        conn.Close();
                    }
                }
                catch { }
            }

            // The controller starts only after services, commands and extension sites are in
            // place.
            RootWorkItem.Items.AddNew<FTMController>().Run();

            RootWorkItem.Workspaces.AddNew<Microsoft.Practices.SmartClient.Library.Workspaces.WindowWorkspace>("ModalWindows");
        }

        /// <summary>
        /// Runs on a pool thread. HomeCountry is set before Initialize. LDSSupport is set on a new
        /// instance, so any effect comes from that property's setter.
        /// </summary>
        private void InitializePlaceAuthority(object state)
        {
            string authorityDBPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "placeauthority.db3");
            PlaceAuthority.HomeCountry = Settings.Default.ExcludedCountry;
            PlaceAuthority.Initialize(authorityDBPath);
            new PlaceAuthority().LDSSupport = Settings.Default.LDSSupport;
        }

        #region Service Methods

        /// <summary>
        /// Base services are added first. The starter edition then switches the module catalog, and
        /// the root services, the message box adapter and the update check follow.
        /// </summary>
        protected override void AddServices()
        {
            base.AddServices();
            if (IsStarterEdition)
            {
                // The catalog path is relative, so it depends on the working directory the
                // constructor set.
                var moduleInfoStore = RootWorkItem.Services.Get<IModuleInfoStore>(true) as ProfileCatalogModuleInfoStore;
                moduleInfoStore.CatalogFilePath = "ProfileCatalogLite.xml";
            }

            RootWorkItem.Services.AddNew<NavigationManager, NavigationManager>();
            // The modules and the controller read the network state from this service.
            RootWorkItem.Services.AddNew<FTM.Connectivity.ConnectionManager, FTM.Connectivity.IConnectionManager>();
            RootWorkItem.Services.Add<IEntityTranslatorService>(WebServiceProxies.Translator.Service);
            RootWorkItem.Services.AddNew<FTM.Connectivity.Services.LocatorAPI3Service, FTM.Services.ILocatorService>();
            RootWorkItem.Services.AddNew<FTM.Connectivity.Services.TransferAPI3Service, FTM.Services.ITransferService>();
            RootWorkItem.Services.AddNew<FTM.Sync.Composite.SyncManager, FTM.Shared.Services.ISyncService>();
            RootWorkItem.Services.AddNew<WebServiceProxies.FamilySearch.FamilySearchServices, FTM.Shared.Controls.ResearchService.IFamilySearchServices>();
            RootWorkItem.Services.AddNew<WebServiceProxies.FamilySearch.FamilySearchService, FTM.Shared.Services.IFamilySearchService>();
            RootWorkItem.Services.AddNew<FTM.Shared.Services.ConcurrentFilePasswordService, FTM.Shared.Services.IFilePasswordService>();
            RootWorkItem.Services.AddNew<FTM.UI.Common.Services.FTMMessageBoxService, FTM.UI.Common.Services.IFTMMessageBoxService>();
            // Must follow the registration above, because it fetches the message box service to
            // set the adapter's static default.
            global::Sync.JALTALOR.Utils.ExceptionToUserMessageAdapter.DefaultMessageBoxService = RootWorkItem.Services.Get<FTM.UI.Common.Services.IFTMMessageBoxService>();
            // Example: auto-check on and a next-check date already passed gives a check.
            // Auto-check off but a download that was paused or interrupted earlier also gives a
            // check, and that flag is passed as the third argument.
            bool shouldCheckForUpdates = false;
            if (Settings.Default.AutoCheckForUpdates)
            {
                shouldCheckForUpdates = (Settings.Default.UpdateNextDateCheck <= DateTime.Now);
            }
            bool lastDownloadWasPausedOrInerupted = FTMUpdater.UpdaterUtils.WasDownloadPreviouslyStarted();
            if (!shouldCheckForUpdates && lastDownloadWasPausedOrInerupted)
            {
                shouldCheckForUpdates = true;
            }
            if (shouldCheckForUpdates)
            {
                FTMController.CheckForWebUpdate(true, true, lastDownloadWasPausedOrInerupted);
            }

            // The throttle manager receives the root work item before it is reset.
            WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(RootWorkItem);
            WebServiceProxies.SyncService.API3ThrottleManager.Instance?.ResetThrottleManager();
        }

        static void SetupLocationProvider()
        {
            // Replaces the process-wide location provider with one made by the default factory.
            // Main calls this before the trial check and migration.
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.DefaultLocationProviderFactory().Create();
        }
        #endregion Service Mothods

        public string AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Always empty; the traffic list call receives it together with AssemblyVersion.
        /// </summary>
        public string AssemblyLocalization
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Windows 7 reports NT version 6.1. On it the process-wide protocol is set to TLS 1.2
        /// alone, which replaces any other enabled protocols. Other systems keep their defaults.
        /// </summary>
        private static void ForceSetUsingTLS12InWin7()
        {
            OperatingSystem win = Environment.OSVersion;
            if (win.Platform == PlatformID.Win32NT)
            {
                Version ver = win.Version;
                if (ver.Major == 6 && ver.Minor == 1)
                {
                    // Forced set TLS12 for Windows 7 
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                }
            }
        }
    }
}
