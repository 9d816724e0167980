/*
 * Drives the CoPilot prompts and keeps their state in application settings. The constructor resets
 * that state whenever the product version changes. OnSplashScreenClosed then shows the first
 * window and starts the first-check period. OnAfterFtmDatabaseOpened later compares the time
 * elapsed since the last check with the stored period or interval, shows an alert and may open the
 * diagnostic window. The class also forwards tree open and close notifications to the CopilotLog
 * tracer and asks that tracer's log whether, or where, events happened in given places.
 */
using System;
using System.Collections.Generic;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using Sync.SMK;
using System.Collections;
using FTM.UI.Extra.TimeBombDialog;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Threading.Tasks;
using System.Threading;

namespace FTM.Copilot
{
  public class CopilotController : ICopilotController, IDiagnosticSource
  {
    readonly WorkItem _workItem;
    readonly string _appVersion;

    public CopilotController(WorkItem workItem)
    {
      _workItem = workItem;
      _appVersion = System.Windows.Forms.Application.ProductVersion;

      // A stored version that differs from the running one, including none on first run, resets
      // the check state. A null FirstCheckPassed makes OnSplashScreenClosed show the first window
      // again.
      if (Settings.Default.CopilotLastCheckAppVersion != _appVersion)
      {
        Settings.Default.CopilotLastCheckAppVersion = _appVersion;
        Settings.Default.CopilotFirstCheckPassed = null;
        Settings.Default.CopilotLastCheckTimeUTC = DateTime.MinValue;
        Settings.Default.Save();
      }

      // Later GetTracer<CopilotLog>() calls in this class still null-check the result.
      FTM.Shared.Utils.InstrumentationTracer.SetTracerOn<CopilotLog>(true);
    }

    //CheckInterval in days or indefinite
    private static TimeSpan CheckIntervalToTimeSpan(CopilotCheckInterval v)
    {
      // NoAlerts and any unrecognised value map to TimeSpan.MaxValue, which an elapsed time cannot
      // reach.
      switch (v)
      {
        case CopilotCheckInterval.Days_14:
          return TimeSpan.FromDays(14);
        case CopilotCheckInterval.Days_180:
          return TimeSpan.FromDays(180);
        case CopilotCheckInterval.NoAlerts:
        default:
          return TimeSpan.MaxValue;
      }
    }

    private static TimeSpan CheckPeriodToTimeSpan(CopilotFirstCheckPeriod v)
    {
      // Unrecognised values fall back to 48 hours, the same as Hours_48.
      switch (v)
      {
        case CopilotFirstCheckPeriod.Days_7:
          return TimeSpan.FromDays(7);
        case CopilotFirstCheckPeriod.Hours_48:
        default:
          return TimeSpan.FromHours(48);
      }
    }



    public async Task<IReadOnlyDictionary<string /* place */, bool?>> GetTVStatisticsAsync(System.Threading.CancellationToken ct)
    {
      // Null comes back when no cloud sync service or profile service is registered, or when the
      // profile itself is null.
      var cloud = _workItem.Services.Get<ICloudSyncService>();
      var ups = cloud?.GetUserProfileService();
      if (ups != null)
      {
        var profile = await ups.GetUserCoPilotAsync(ct);
        return profile?.Statistics;
      }

      return null;
    }

    public void StartDiagnosticTest()
    {
      var diagnoWin = new DiagnosticTestWindow(_workItem);

      Window window = diagnoWin;
      // Lets keyboard input reach a WPF window shown modelessly from the Windows Forms
      // application.
      ElementHost.EnableModelessKeyboardInterop(window);

      window.Show();
    }

    public void OnSplashScreenClosed()
    {
      try
      {
        var firstCheckPassed = Settings.Default.CopilotFirstCheckPassed;
        // Null means the first window has not yet been shown for this application version.
        if (firstCheckPassed == null)
        {
          Window window = new CoPilotWindow
          {
            DataContext = new CoPilotWindowVM(CoPilotWindowVM.Launch.SplashScreenClosed)
            {
              OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle
            }
          };

          // ShowDialog blocks until the window closes, and the settings below are written whatever
          // the user answered.
          window.ShowDialog();

          //remember current time here, not before so as Alert does not count presentation time to the Alert time
          Settings.Default.CopilotLastCheckTimeUTC = DateTime.UtcNow;
          // False marks the first window as shown but the first-check period as still running.
          // With Hours_48, a tree opened 50 hours after the time stored above triggers the
          // FirstCheckPeriodPassed alert.
          Settings.Default.CopilotFirstCheckPassed = false;
          Settings.Default.CopilotFirstCheckPeriod = CopilotFirstCheckPeriod.Hours_48;
          Settings.Default.CopilotCheckInterval = CopilotCheckInterval.Days_14;
          Settings.Default.Save();
        }
      }
      catch (Exception)
      {
        //So as not to interrupt SplashScreen to MainForm transit.
      }
    }

    public void OnFtmDatabaseOpened(IDataService dataService, Guid projectId, string filePath)
    {
      FTM.Shared.Utils.InstrumentationTracer.GetTracer<CopilotLog>()?.OnFtmDatabaseOpened(projectId, filePath);
    }

    //based on current alert type available alert options
    private bool ShowPeriodicCheckAlert(CoPilotWindowVM.Launch alert)
    {
      // Shows the alert modally and turns the answer into the next check interval. It returns true
      // for YesThanks or any unrecognised result, and the caller then opens the diagnostic window.
      // The settings are saved by the caller.
      var vm = new CoPilotWindowVM(alert)
      {
        OwnerHandle = FTMApplicationContext.Instance.MainForm.Handle
      };
      new CoPilotWindow
      {
        DataContext = vm
      }.ShowDialog();

      // Set before the switch so that any answer moves from first-check mode into periodic mode.
      Settings.Default.CopilotFirstCheckPassed = true;

      // For example, ReduceFrequency stores Days_180, so the next alert waits 180 days. NoAlerts
      // makes OnAfterFtmDatabaseOpened skip periodic alerts.
      switch (vm.DialogResult)
      {
        case CoPilotWindowVM.Result.NoAlerts:
          Settings.Default.CopilotCheckInterval = CopilotCheckInterval.NoAlerts;
          return false;
        case CoPilotWindowVM.Result.ReduceFrequency:
          Settings.Default.CopilotCheckInterval = CopilotCheckInterval.Days_180;
          return false;
        case CoPilotWindowVM.Result.YesThanks:
        default:
          Settings.Default.CopilotCheckInterval = CopilotCheckInterval.Days_14;
          return true;
      }
      return false;
    }

    public void OnCloseFtmDatabase()
    {
      FTM.Shared.Utils.InstrumentationTracer.GetTracer<CopilotLog>()?.OnCloseFtmDatabase();
    }

    /// <summary>
    /// Null when the CopilotLog tracer is not available.
    /// </summary>
    public bool? IsTreeOpened => FTM.Shared.Utils.InstrumentationTracer.GetTracer<CopilotLog>()?.IsTreeOpened;

    //DO NOT ask periodic questions when importing tree or restoring soft until user manually opens it
    public void OnAfterFtmDatabaseOpened(bool newTree, bool imported, bool restoredFromArchive, bool converted,
      bool restoredFromTreeVault, bool restoredFromFenbera, bool importedFromFs)
    {
      // Uses the non-short-circuit OR; any one of these four flags skips the check. Archive,
      // conversion and TreeVault restores do not.
      if (newTree | imported | restoredFromFenbera | importedFromFs)
        return;

      //remember current time after ask to prevent multiple immediate invocations
      bool callAlert = false;

      try
      {
        if (Settings.Default.CopilotFirstCheckPassed == null)
          //dialog does not shown after splash or was interuppted by user, do not ask again in this session
          return;

        TimeSpan dt = DateTime.UtcNow - Settings.Default.CopilotLastCheckTimeUTC;
        // Skips the check when the clock reads earlier than the stored time. For example, a stored
        // time of 10:00 and a current time of 09:00 give a negative span.
        if (dt <= TimeSpan.Zero)
          return;

        if (Settings.Default.CopilotFirstCheckPassed == false)
        {
          // For example, with Hours_48 and the first window closed at hour 0, opening a tree at
          // hour 30 does nothing, while opening one at hour 50 shows the alert.
          if (dt >= CheckPeriodToTimeSpan(Settings.Default.CopilotFirstCheckPeriod))
          {
            if (ShowPeriodicCheckAlert(CoPilotWindowVM.Launch.FirstCheckPeriodPassed))
              StartDiagnosticTest();
            callAlert = true;
          }
        }
        //CopilotCheckInterval.NoAlerts = TimeSpan.MaxValue
        else if (Settings.Default.CopilotCheckInterval != CopilotCheckInterval.NoAlerts &&
                 dt >= CheckIntervalToTimeSpan(Settings.Default.CopilotCheckInterval))
        {
          // Reached only after an earlier alert was answered. With Days_14, a tree opened 15 days
          // after the last alert shows this one.
          if (ShowPeriodicCheckAlert(CoPilotWindowVM.Launch.PeriodicCheck))
            StartDiagnosticTest();
          callAlert = true;
        }
      }
      catch (Exception)
      {
        //So as not to interrupt FTM main form showing or further initialization
      }
      finally
      {
        // The time is updated only when the alert and any diagnostic start finished without
        // throwing. Saving here also persists the interval chosen in ShowPeriodicCheckAlert.
        if (callAlert)
          try
          {
            Settings.Default.CopilotLastCheckTimeUTC = DateTime.UtcNow;
            Settings.Default.Save();
          }
          catch
          {
          }
      }
    }

    public async Task<bool?> AnyEventExists(IEnumerable<string> places, bool filterByCurrentDocument, System.Threading.CancellationToken ct)
    {
      CopilotLog tracer = FTM.Shared.Utils.InstrumentationTracer.GetTracer<CopilotLog>();
      // Null means the log could not be consulted, which differs from false, meaning no matching
      // event.
      if (tracer == null)
        return null;

      bool result = false;
      // The callback sets the flag and returns false, so one matching record is enough.
      await tracer.EnumerateLogAsync(places, filterByCurrentDocument, rec => { result = true; return false; }, reversed: true);
      // Cancellation is checked only after enumeration ends, because the token is not passed into
      // it.
      ct.ThrowIfCancellationRequested();
      return result;
    }

    public async Task<string> LastOf(IEnumerable<string> places, bool filterByCurrentDocument, System.Threading.CancellationToken ct)
    {
      CopilotLog tracer = FTM.Shared.Utils.InstrumentationTracer.GetTracer<CopilotLog>();
      if (tracer == null)
        return null;

      string result = null;
      // Records are visited newest first. The result holds the place converted from the source and
      // sub-source of the last record the callback saw.
      await tracer.EnumerateLogAsync(places, filterByCurrentDocument, rec => { result = InstrumentationStrings.SubSourceToPlace((EventId)rec.Source, rec.SubSource); return false; }, reversed: true);
      ct.ThrowIfCancellationRequested();
      return result;
    }
  }

}
