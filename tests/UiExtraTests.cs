using System;
using System.IO;
using FTM.Services;
using FTM.Shared;
using FTM.UI.Extra.BulkDownloadDialog.ViewModels;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// FTM.UI.Extra: the download dialog's choice of a local tree file for an online tree.
    /// </summary>
    public class UiExtraTests
    {
        [Fact]
        public void DownloadDialogProposesTheNextFreeTreeFileBesideTakenTreesAndMediaFolders()
        {
            var settings = Settings.Default;
            var oldFolder = settings.ProjectFolder;
            var folder = Path.Combine(Path.GetTempPath(), "ftm-download-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                settings.ProjectFolder = folder;
                var ext = "." + settings.ProjectExtension;
                // "Smith" is taken by a tree file, "Smith-1" by a file where its media folder would go.
                File.WriteAllText(Path.Combine(folder, "Smith" + ext), "");
                File.WriteAllText(Path.Combine(folder, "Smith-1 Media"), "");

                var vm = new BulkDownloadDialogVM(new MemberTreeAttributes { Name = "Smith" }, settings, null);

                Assert.Equal("Smith", vm.FenberaTreeName);
                Assert.Equal("Smith-2", vm.FTMTreeName);
                Assert.Equal(Path.Combine(folder, "Smith-2" + ext), vm.FtmFilePath);
                Assert.True(vm.DownloadCommand.CanExecute(null));
            }
            finally
            {
                settings.ProjectFolder = oldFolder;
                Directory.Delete(folder, true);
            }
        }
    }
}
