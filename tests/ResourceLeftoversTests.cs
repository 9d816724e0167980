using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Workspaces;
using TaldaTor.Shared.Interfaces;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Form texts the code fills with data, seen where the job shows them.
    /// </summary>
    public class ResourceLeftoversTests : TreeFileTestBase
    {
        public ResourceLeftoversTests() : base("ResourceLeftovers") { }

        // The backup dialog, as the Plan module's BackupFtmDatabase handler opens it, names the
        // working folder the backup goes to beside its radio button.
        [Fact]
        public void BackupDialogNamesTheWorkingFolder()
        {
            var dm = Open(true);
            var settings = FTM.Shared.Settings.Default;
            var oldFolder = settings.ProjectFolder;
            settings.ProjectFolder = _dir;
            string working = null, custom = null;
            try
            {
                ModalDialogs.OnUiThread(() =>
                {
                    var root = new WorkItem();
                    root.Services.Add<IDataService>(dm);
                    root.Workspaces.Add(new WindowWorkspace(), "ModalWindows");
                    var backup = root.WorkItems.AddNew<ControlledWorkItem<BackupFileController>>();
                    ModalDialogs.Modal(() => backup.Run(), form =>
                    {
                        working = form.Controls.Find("rbtnWorkingDirectory", true).Single().Text;
                        custom = form.Controls.Find("rbtnCustomDirectory", true).Single().Text;
                    });
                });
            }
            finally
            {
                settings.ProjectFolder = oldFolder;
            }
            Assert.Contains(Path.GetFileName(_dir), working);
            Assert.DoesNotContain("{0}", working + custom);
        }
    }
}
