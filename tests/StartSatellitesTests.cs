using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using FTM.Copilot;
using FTM.Shared;
using FTM.WNotifier;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The pieces the main program starts beside its main window (004).
    /// </summary>
    // Sets the online service's address and locations that the other online tests set too.
    [Collection("SyncEngine")]
    public class StartSatellitesTests
    {
        // The copilot log keeps each traced event with the tree open at the time, in the user's settings folder;
        // the diagnostic page asks it for a tree's events, newest first.
        [Fact]
        public void CopilotLogKeepsEventsWithTheTreeOpenAtTheTime()
        {
            string file = Path.Combine(Utils.GetAppUserSettingsRootPath(), "Copilot", "CopilotLog.db");
            string kept = File.Exists(file) ? file + ".test-kept" : null;
            if (kept != null)
                File.Copy(file, kept, true);
            var log = new CopilotLog { InstrumentationOn = true };
            try
            {
                var places = new[] { InstrumentationStrings.TVSyncLoggedIn, InstrumentationStrings.TVSyncGuestInvited };
                log.OnFtmDatabaseOpened(Guid.NewGuid(), "first.ftm");
                log.TraceEvent(TraceEventType.Information, EventId.TVSync, InstrumentationStrings.TVSyncLoggedIn);
                log.OnCloseFtmDatabase();
                log.OnFtmDatabaseOpened(Guid.NewGuid(), "second.ftm");
                log.TraceEvent(TraceEventType.Information, EventId.TVSync, InstrumentationStrings.TVSyncGuestInvited);
                log.InstrumentationOn = false;
                log.TraceEvent(TraceEventType.Information, EventId.TVSync, InstrumentationStrings.TVSyncLoggedIn);

                var seen = new List<string>();
                log.EnumerateLogAsync(places, false, r => { seen.Add(InstrumentationStrings.SubSourceToPlace((EventId)r.Source, r.SubSource)); return true; }, reversed: true).Wait();
                Assert.Equal(new[] { InstrumentationStrings.TVSyncGuestInvited, InstrumentationStrings.TVSyncLoggedIn }, seen.GetRange(0, 2));

                // The open tree's events only: the sign-in was logged while the first tree was open.
                seen.Clear();
                log.EnumerateLogAsync(new[] { InstrumentationStrings.TVSyncLoggedIn }, true, r => { seen.Add("x"); return true; }).Wait();
                Assert.Empty(seen);
            }
            finally
            {
                log.Dispose();
                File.Delete(file);
                if (kept != null)
                    File.Move(kept, file);
            }
        }

        // The About box fills its labels from the program's strings and assembly, and opens with its product and
        // acknowledgement pages, without its hidden core page (only a double-click in its corner adds that page back).
        [Fact]
        public void AboutBoxShowsTheProductAndAcknowledgementPages()
        {
            // The built-in address list is read through the string protection, which decodes nothing here: an empty
            // list gives the program's fallback address for every link.
            var kept = TaldaTor.Shared.LocationConfiguration.LocationProvider.Current;
            TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = new FTM.Shared.LocationConfiguration.LocationProviders.JsonLocationProvider(
                () => new[] { new MemoryStream(System.Text.Encoding.UTF8.GetBytes("{\"version\":\"1\"}")) });
            try
            {
                using (var about = new FTMAboutBox())
                {
                    var tabs = (System.Windows.Forms.TabControl)about.Controls.Find("tabControl", true)[0];
                    Assert.Equal(new[] { "tabProductInfo", "tabAcknowledgements" }, tabs.TabPages.Cast<System.Windows.Forms.TabPage>().Select(p => p.Name));
                    Assert.Equal(string.Format(GlobalStrings.Version, "2024", about.AssemblyVersion), about.Controls.Find("labelVersion", true)[0].Text);
                    Assert.Equal(string.Format(GlobalStrings.AboutBuildText, about.BuildNumber), about.Controls.Find("labelBuild", true)[0].Text);
                    Assert.NotEmpty(about.Controls.Find("textBoxDescription", true)[0].Text);
                    Assert.Equal("About", about.Text);
                }
            }
            finally
            {
                TaldaTor.Shared.LocationConfiguration.LocationProvider.Current = kept;
            }
        }

        // The diagnostic page asks the copilot for the signed-in account's cloud statistics: they come from the
        // account's profile; with no cloud service there are none.
        [Fact]
        public void CopilotGivesTheCloudProfileStatistics()
        {
            string keptVersion = Settings.Default.CopilotLastCheckAppVersion;
            Settings.Default.CopilotLastCheckAppVersion = System.Windows.Forms.Application.ProductVersion;
            var root = new WorkItem();
            try
            {
                var copilot = new CopilotController(root);
                Assert.Null(copilot.GetTVStatisticsAsync(CancellationToken.None).Result);

                var statistics = new Dictionary<string, bool?> { { InstrumentationStrings.TVSyncLoggedIn, true } };
                root.Services.Add<ICloudSyncService>(new CloudAccount { Profile = new CloudProfile { CoPilot = new UserCoPilot { Statistics = statistics } } });
                Assert.Same(statistics, copilot.GetTVStatisticsAsync(CancellationToken.None).Result);
            }
            finally
            {
                Utils.InstrumentationTracer.SetTracerOn<CopilotLog>(false);
                Settings.Default.CopilotLastCheckAppVersion = keptVersion;
            }
        }

        // A new program version starts the copilot's first check over (the splash-screen prompt comes again).
        [Fact]
        public void CopilotStartsTheFirstCheckOverForANewVersion()
        {
            var kept = (Settings.Default.CopilotLastCheckAppVersion, Settings.Default.CopilotFirstCheckPassed, Settings.Default.CopilotLastCheckTimeUTC);
            Settings.Default.CopilotLastCheckAppVersion = "1.0.0.0";
            Settings.Default.CopilotFirstCheckPassed = true;
            Settings.Default.CopilotLastCheckTimeUTC = DateTime.UtcNow;
            try
            {
                new CopilotController(new WorkItem());
                Assert.Equal(System.Windows.Forms.Application.ProductVersion, Settings.Default.CopilotLastCheckAppVersion);
                Assert.Null(Settings.Default.CopilotFirstCheckPassed);
                Assert.Equal(DateTime.MinValue, Settings.Default.CopilotLastCheckTimeUTC);
            }
            finally
            {
                Utils.InstrumentationTracer.SetTracerOn<CopilotLog>(false);
                (Settings.Default.CopilotLastCheckAppVersion, Settings.Default.CopilotFirstCheckPassed, Settings.Default.CopilotLastCheckTimeUTC) = kept;
                Settings.Default.Save();
            }
        }

        // The tray icon's status: the status server named by the setting answers with the weather, its page and
        // whether the local clock is off; an unreadable answer gives no status.
        [Fact]
        public void WeatherProviderReadsTheStatusServersAnswer()
        {
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var asked = new List<string>();
            var serving = Task.Run(() =>
            {
                foreach (string body in new[] { "{\"status\":\"thunderstorm\",\"url\":\"http://127.0.0.1/status\",\"time_error\":true}", "not json" })
                {
                    var context = server.GetContext();
                    asked.Add(context.Request.Url.PathAndQuery);
                    var reply = System.Text.Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }
            });
            string keptEndPoint = WebServiceProxies.Diag.AncWeatherProvider.ServerEndPoint;
            try
            {
                WebServiceProxies.Diag.AncWeatherProvider.ServerEndPoint = $"http://127.0.0.1:{port}";
                var status = WebServiceProxies.Diag.AncWeatherProvider.Instance.GetCurrentWeatherStatus("24.0.0.1", "", true);
                Assert.Equal(Tuple.Create(WeatherStatus.Thunderstorm, "http://127.0.0.1/status", true), status);
                Assert.Null(WebServiceProxies.Diag.AncWeatherProvider.Instance.GetCurrentWeatherStatus("24.0.0.1", "", false));
                Assert.True(serving.Wait(10000));
                Assert.StartsWith("/weather/status?platform=win&build=24.0.0.1&", asked[0]);
                Assert.EndsWith("&query_type=icon_status", asked[0]);
                Assert.EndsWith("&query_type=sync", asked[1]);
            }
            finally
            {
                WebServiceProxies.Diag.AncWeatherProvider.ServerEndPoint = keptEndPoint;
                server.Close();
            }
        }

        // Before an incremental sync the weather checker fetches the status (behind its wait window) and hands back
        // the status page; with a page to show for a good status the sync waits (no report is shown here).
        [Fact]
        public void WeatherCheckBeforeAnIncrementalSync()
        {
            var weather = new Weather { Status = WeatherStatus.Overcast };
            var root = new WorkItem();
            root.Services.Add<IWNotifyManager>(weather);
            FTM.Sync.JALTALORWeatherChecker.InitJALTALORWeatherChecker(root);
            try
            {
                Assert.True(FTM.Sync.JALTALORWeatherChecker.Instance.CanContinueIncrementalSync(out Uri page));
                Assert.Equal(new Uri("http://127.0.0.1/status"), page);
                weather.Status = WeatherStatus.Good;
                Assert.False(FTM.Sync.JALTALORWeatherChecker.Instance.CanContinueIncrementalSync(out page));
                weather.Status = WeatherStatus.Overcast;
                weather.Page = "not an address";
                Assert.True(FTM.Sync.JALTALORWeatherChecker.Instance.CanContinueIncrementalSync(out page));
                Assert.Null(page);
            }
            finally
            {
                FTM.Sync.JALTALORWeatherChecker.InitJALTALORWeatherChecker(null);
            }
        }

        class Weather : IWNotifyManager
        {
            public WeatherStatus Status;
            public string Page = "http://127.0.0.1/status";
            public WeatherStatus? CurrentWeatherStatus => Status;
            public Tuple<WeatherStatus, string, string, bool> GetCurrentWeatherStatus() => Tuple.Create(Status, Page, "<html/>", false);
            public void CloseWNotifyManager() { }
        }
    }
}
