using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using FTMUpdater;
using UpdateServer;
using Xunit;

namespace FTM.Tests
{
    public class UpdaterTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "Updater" + Guid.NewGuid().ToString("N"));
        private readonly string _served;
        private readonly UpdateFileServer _server;
        private readonly string _baseUrl;

        public UpdaterTests()
        {
            _served = Path.Combine(_dir, "served");
            Directory.CreateDirectory(_served);
            UpdaterUtils.FtmTempPath = Path.Combine(_dir, "state");
            UpdaterUtils.UpdateProgressInfoFilepath = Path.Combine(UpdaterUtils.FtmTempPath, "updateprogressinfo.xml");
            UpdaterUtils.SkipVersionInfoFilepath = Path.Combine(UpdaterUtils.FtmTempPath, "skippedupdatesinfo.xml");
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _server = new UpdateFileServer(_served, port);
            _server.Start();
            _baseUrl = "http://127.0.0.1:" + port + "/";
        }

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_dir, true);
        }

        private static string Md5(byte[] bytes)
        {
            return BitConverter.ToString(MD5.Create().ComputeHash(bytes)).ToLower();
        }

        // Serves two parts of an update and its manifest; the last part's listed hash is of other bytes when corrupt.
        private byte[][] PublishUpdate(bool corruptLastPart)
        {
            var parts = new[] { new byte[3000], new byte[2000] };
            new Random(5).NextBytes(parts[0]);
            new Random(6).NextBytes(parts[1]);
            var info = new UpdateInfo { MajorMinorRevision = "1.0.0", BuildNumber = 5, ChangeLogPlainTextUrl = _baseUrl + "changelog.txt" };
            string[] names = { "FTMUpdate.z01", "FTMUpdate.zip" };
            for (int i = 0; i < 2; i++)
            {
                File.WriteAllBytes(Path.Combine(_served, names[i]), parts[i]);
                info.ThirtyTwoBit.Parts.Add(new UpdateArchivePartInfo
                {
                    Index = i, Name = names[i], Url = _baseUrl + names[i], Size = parts[i].Length,
                    MD5 = Md5(corruptLastPart && i == 1 ? new byte[2000] : parts[i])
                });
            }
            info.ThirtyTwoBit.PartsCount = 2;
            info.ThirtyTwoBit.FullDownloadUrl = _baseUrl + "FTMUpdate.zip";
            File.WriteAllText(Path.Combine(_served, "changelog.txt"), "Fixes.");
            info.Serialize(Path.Combine(_served, "updateinfo.xml"));
            return parts;
        }

        // Checks the server, then runs the form's download as its Download button does.
        private static MainForm CheckAndDownload(UpdateInfo info)
        {
            var form = (MainForm)Activator.CreateInstance(typeof(MainForm), true);
            Call(form, "InitializeComponent");
            typeof(MainForm).GetField("_tempUpdateInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, info);
            typeof(MainForm).GetField("_downloadInfo", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, info.ThirtyTwoBit);
            Assert.True((bool)Call(form, "CheckPreviousProgress"));
            // The download's worker reports its end through the context it starts under.
            var previous = SynchronizationContext.Current;
            var context = new QueueContext();
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SynchronizationContext.SetSynchronizationContext(context);
            Call(form, "InitDownload");
            Control label = form.Controls.Find("lblProgress", true)[0];
            for (int i = 0; i < 600 && label.Text != FTMUpdater.Properties.Resources.DownloadCompleteTitle
                && label.Text != FTMUpdater.Properties.Resources.DownloadFailedTitle; i++)
            {
                context.Run();
                Thread.Sleep(50);
            }
            SynchronizationContext.SetSynchronizationContext(previous);
            WindowsFormsSynchronizationContext.AutoInstall = true;
            return form;
        }

        private static object Call(MainForm form, string method)
        {
            return typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
        }

        [Fact]
        public void CheckAndDownload_FetchesEveryPartWithMatchingMd5()
        {
            byte[][] parts = PublishUpdate(false);

            UpdateInfo info = UpdaterUtils.CheckWebForPatch(new Uri(_baseUrl + "updateinfo.xml"));
            Assert.Equal(5, info.BuildNumber);
            using (MainForm form = CheckAndDownload(info))
            {
                Assert.True(form.DownloadFinished);
                UpdateProgressInfo progress = UpdaterUtils.GetUpdateProgressInfo();
                try
                {
                    Assert.Equal(UpdateProgressState.ReadyToInstall, progress.UpdateProgressState);
                    Assert.Equal("FTMUpdate.zip", progress.FileName);
                    Assert.Equal(new[] { 0, 1 }, progress.PartsDownloaded.Select(p => p.Index));
                    Assert.Equal(parts[0], File.ReadAllBytes(Path.Combine(progress.Directory, "FTMUpdate.z01")));
                    Assert.Equal(parts[1], File.ReadAllBytes(Path.Combine(progress.Directory, "FTMUpdate.zip")));
                }
                finally
                {
                    Directory.Delete(progress.Directory, true);
                }
            }
        }

        [Fact]
        public void Download_RefusesPartWhoseMd5DoesNotMatch()
        {
            PublishUpdate(true);

            using (MainForm form = CheckAndDownload(UpdaterUtils.CheckWebForPatch(new Uri(_baseUrl + "updateinfo.xml"))))
            {
                Assert.False(form.DownloadFinished);
                UpdateProgressInfo progress = UpdaterUtils.GetUpdateProgressInfo();
                Directory.Delete(progress.Directory, true);
                Assert.Equal(UpdateProgressState.DownloadError, progress.UpdateProgressState);
                Assert.Equal(new[] { 0 }, progress.PartsDownloaded.Select(p => p.Index));
            }
        }

        [Fact]
        public void Check_WithNoManifestOnServer_FindsNoUpdateAndRemindsTomorrow()
        {
            Assert.Null(UpdaterUtils.CheckWebForPatch(new Uri(_baseUrl + "updateinfo.xml")));

            UpdateProgressInfo progress = UpdaterUtils.GetUpdateProgressInfo();
            Assert.True(progress.NeedsToPrompted);
            Assert.True(progress.NextPromptTime > DateTime.Now.AddHours(23));
        }
    }
}
