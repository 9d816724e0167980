using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Commands;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Media.Controllers;
using FTM.Media.Views;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using Xunit;
using static FTM.Tests.ModalDialogs;

namespace FTM.Tests
{
    /// <summary>
    /// A tree file with the undo scope set up and image files the test makes.
    /// </summary>
    public abstract class MediaTreeTestBase : TreeFileTestBase
    {
        protected MediaTreeTestBase(string name) : base(name) { }

        protected override DataManager Open(bool create)
        {
            var dm = base.Open(create);
            CommandManager.Current = new CommandManager();
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            return dm;
        }

        protected string Image(string name, Color color, int width = 40, int height = 30)
        {
            string path = Path.Combine(_dir, name);
            using (var bitmap = new Bitmap(width, height))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }
    }

    /// <summary>
    /// The media workspace (003, 017) as the catalog loads it, over a tree file with image files
    /// the test makes.
    /// </summary>
    public class MediaWorkspaceTests : MediaTreeTestBase
    {
        public MediaWorkspaceTests() : base("MediaWorkspaceTests") { }

        // A person's photo crop is kept in the tree file with the image size and file hash it
        // was made on.
        [Fact]
        public void PhotoCropIsKeptInTheTreeFile()
        {
            var dm = Open(true);
            var person = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("ann.png", Color.Red) });
            var record = _db.DbPersonManager.Get(person.ID);
            record.PreferredMediaFileId = media[0].ID;
            record.PreferredMediaFileCrop = new CropRect(new System.Windows.Rect(4, 5, 20, 10), new System.Windows.Size(40, 30), "hash1", null);
            _db.DbPersonManager.SaveObject(record);

            Open(false);
            var crop = (CropRect)_db.DbPersonManager.Get(person.ID).PreferredMediaFileCrop;
            Assert.Equal(new System.Windows.Rect(4, 5, 20, 10), (System.Windows.Rect)crop);
            Assert.Equal(40, crop.ImageWidth);
            Assert.Equal("hash1", crop.OriginalFileHash);
        }
    
        private static ControlledWorkItem<T> Run<T>(DataManager dm, IDictionary<string, object> state = null) where T : WorkItemController
        {
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var workItem = root.WorkItems.AddNew<ControlledWorkItem<T>>();
            foreach (var entry in state ?? new Dictionary<string, object>())
                workItem.State[entry.Key] = entry.Value;
            workItem.Run();
            workItem.Terminate();
            return workItem;
        }

        // The text a message box shows (Mono's message box form keeps it in a field).
        private static string MessageText(System.Windows.Forms.Form box)
        {
            var field = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return field?.GetValue(box) as string;
        }

        // New folder: the folder gets the default name, numbered past the folders of that
        // name the tree already has, inside the current folder; it is a folder in the reopened file.
        [Fact]
        public void NewFolderGetsTheNextFreeDefaultName()
        {
            var dm = Open(true);
            Run<CreateFolderController>(dm);
            Run<CreateFolderController>(dm, new Dictionary<string, object> { ["CurrentMediaFolderID"] = 0 });

            dm = Open(false);
            var folders = dm.Media.GetAll().Where(m => m.IsFolder).Select(m => m.Caption).OrderBy(c => c).ToList();
            Assert.Equal(new[] { GlobalStrings.DefaultNewFolderName, GlobalStrings.DefaultNewFolderName + " 1" }, folders.ToArray());
        }

        // With no scanner (no WIA device, no TWAIN source) the scan ends with the message
        // that no scanning device is installed, and nothing is added.
        [Fact]
        public void ScanWithoutAScannerEndsAtTheNoScannerMessage()
        {
            var dm = Open(true);
            string caption = null, text = null;
            using (var main = new System.Windows.Forms.Form())
            {
                FTMApplicationContext.Instance.MainForm = main;
                try
                {
                    Modal(() => Run<ScannerController>(dm), box => { caption = box.Text; text = MessageText(box); });
                }
                finally { FTMApplicationContext.Instance.MainForm = null; }
            }

            Assert.Equal(GlobalStrings.DeviceErrorTitle, caption);
            Assert.Equal(GlobalStrings.DeviceErrorInstall, text);
            Assert.False(ScannerController.IsScanning);
            Assert.Empty(dm.Media.GetAll());
        }
    
        // A story of the tree opens in the story dialog with its text; what is written there
        // is saved back into the story file. (A new story is added through the add-media
        // controller, whose file-metadata step needs WPF.)
        [Fact]
        public void StoryEditedInTheStoryDialogIsSavedBack()
        {
            var dm = Open(true);
            string file = Path.Combine(_dir, "Ann Lee Story.ftms");
            using (var box = new System.Windows.Forms.RichTextBox { Text = "Ann sailed to Boston." })
                File.WriteAllText(file, box.Rtf);
            var story = BusinessRules.Media.Add(dm, new List<string> { file }).Single();

            string shown = null;
            var root = new WorkItem();
            root.Services.Add<IDataService>(dm);
            var workItem = root.WorkItems.AddNew<ControlledWorkItem<StoryDialogController>>();
            workItem.Controller.Story = story;
            Modal(() => workItem.Run(), dialog =>
            {
                var box = (System.Windows.Forms.RichTextBox)dialog.Controls.Find("richTextBox", true).Single();
                shown = box.Text;
                box.Text = "Ann sailed to Boston in 1890.";
                ((System.Windows.Forms.Button)dialog.Controls.Find("btnSave", true).Single()).PerformClick();
            });
            workItem.Terminate();

            Assert.Equal("Ann sailed to Boston.", shown.Trim());
            using (var box = new System.Windows.Forms.RichTextBox { Rtf = File.ReadAllText(file) })
                Assert.Equal("Ann sailed to Boston in 1890.", box.Text.Trim());
            Assert.Single(Open(false).Media.GetAll());
        }
    
        // Find missing: an image moved away from where the tree has it is listed as missing,
        // found by its name (on the desktop, where the search starts) and taken from there; the
        // image still in place is not listed.
        [Fact]
        public void MissingImageIsFoundAndTakenFromItsNewPlace()
        {
            var dm = Open(true);
            string name = "moved_" + Guid.NewGuid().ToString("N") + ".png";
            BusinessRules.Media.Add(dm, new List<string> { Image(name, Color.Blue), Image("kept.png", Color.Green) });
            string desktop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            bool made = !Directory.Exists(desktop);
            Directory.CreateDirectory(desktop);
            string moved = Path.Combine(desktop, name);
            File.Move(Path.Combine(_dir, name), moved);
            List<string> listed = null;
            try
            {
                Modal(() => Run<RestoreMediaDialogController>(dm), dialog =>
                {
                    var list = (System.Windows.Forms.ListView)dialog.Controls.Find("listViewMissing", true).Single();
                    listed = list.Items.Cast<System.Windows.Forms.ListViewItem>().Select(i => i.Text).ToList();
                    list.Items[0].Selected = true;
                    ((System.Windows.Forms.Button)dialog.Controls.Find("btnFind", true).Single()).PerformClick();
                    ((System.Windows.Forms.Button)dialog.Controls.Find("btnUpdate", true).Single()).PerformClick();
                });

                Assert.Equal(new[] { name }, listed.ToArray());
                dm = Open(false);
                Assert.Equal(moved, dm.Media.GetAll().Single(m => m.Filename.EndsWith(name)).Filename);
            }
            finally
            {
                File.Delete(moved);
                if (made) Directory.Delete(desktop);
            }
        }
    
        // Rename: the selected image's file is renamed on disk through the rename dialog and
        // the tree keeps the new name.
        [Fact]
        public void RenamedImageKeepsItsNewFileName()
        {
            var dm = Open(true);
            var media = BusinessRules.Media.Add(dm, new List<string> { Image("scan1.png", Color.Red), Image("scan2.png", Color.Blue) });
            Modal(() => Run<RenameMediaController>(dm, new Dictionary<string, object> { ["SelectedMedia"] = new List<IMedia> { media[0] } }), dialog =>
            {
                dialog.Controls.Find("textBoxFileName", true).Single().Text = "Ann Lee 1890";
                ((System.Windows.Forms.Button)dialog.Controls.Find("btnOK", true).Single()).PerformClick();
            });

            string renamed = Path.Combine(_dir, "Ann Lee 1890.png");
            Assert.True(File.Exists(renamed));
            Assert.False(File.Exists(Path.Combine(_dir, "scan1.png")));
            Assert.Equal(renamed, Open(false).Media.Get(media[0].ID).Filename.Replace('\\', '/'));
        }
    }
}
