using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FTM.Copilot;
using FTM.Shared;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The pieces the main program starts beside its main window (004).
    /// </summary>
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

        // P95: the About box fills its labels from the program's strings and assembly, and opens without its hidden
        // core page (only a double-click in its corner adds that page back).
        [Fact]
        public void AboutBoxShowsTheProductPageOnly()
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
                    Assert.Equal(new[] { "tabProductInfo" }, tabs.TabPages.Cast<System.Windows.Forms.TabPage>().Select(p => p.Name));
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
    }
}
