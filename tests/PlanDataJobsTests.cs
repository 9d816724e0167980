using System;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.DB.SQLite;
using FTM.Import;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.PlanModule;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Xunit;
using DbProviderFactory = FTM.Data.NextDB.DbProviderFactory;

namespace FTM.Tests
{
    /// <summary>
    /// The Plan module's jobs on the tree's data: privatize, research task categories, the
    /// GEDCOM 7 photo crop, the sync options, on tree files the tests make.
    /// </summary>
    public class PlanDataJobsTests : TreeFileTestBase
    {
        public PlanDataJobsTests() : base("PlanDataJobs")
        {
            // The program reads its tree-file factory from App.config; the tests have none.
            typeof(DbProviderFactory).GetField("s_default", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, new SQLiteProviderFactory());
        }

        private static void AddFact(IPerson person, FactTypeID type, int year)
        {
            ((IFactContainer)person).Facts.Create(new FactData(FactTypeData.GetDefault(type), null, Date.CreateInstance(SDNDate.Encode(year, 5, 2)), null));
        }

        // With the file privatized (as FTMController.PrivatizeFile leaves it), a living person
        // shows only the name and sex facts; a person with a burial fact is not living and shows all.
        [Fact]
        public void PrivatizedTreeHidesTheFactsOfTheLivingOnly()
        {
            var dm = Open(true);
            var ann = dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            AddFact(ann, FactTypeID.Birth, 1990);
            var tom = dm.People.Create(new PersonData { Name = new PersonName("Tom /Lee/"), Sex = Sex.Male });
            AddFact(tom, FactTypeID.Birth, 1990);
            AddFact(tom, FactTypeID.Burial, 2020);
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                dm.Settings.FilePrivitized = true;
                dm.FlushCache(FlushOption.Privatize);
                dm.NextDB.InitializePrivitization();

                Open(false);
                Assert.True(_db.IsPrivitized);
                var people = _db.DbPersonManager.GetAll().ToDictionary(p => p.ID);
                Assert.DoesNotContain(people[(int)ann.ID].Facts, f => f.FactTypeId == FactTypeID.Birth);
                Assert.Contains(people[(int)tom.ID].Facts, f => f.FactTypeId == FactTypeID.Birth);
            }
            finally
            {
                ProjectSettingsProvider.DataProvider = null;
            }
        }

        // A task's category changed in the tasks panel (Census to Records) is linked alone in the
        // tree file.
        [Fact]
        public void TaskCategoryChangedInTheTasksPanelIsTheOnlyOneLinked()
        {
            var dm = Open(true);
            dm.GetCategories(CategoryType.Task).Add("Census");
            dm.GetCategories(CategoryType.Task).Add("Records");
            var workItem = new WorkItem();
            workItem.Services.Add<IDataService>(dm);
            workItem.Items.AddNew<PlanProjectTasksPanel>();
            var presenter = workItem.Items.FindByType<PlanProjectTasksPanelPresenter>().Single();
            presenter.CreateTask(new TaskData { Text = "Find the 1901 census" }, new[] { "Census" });
            var task = dm.Tasks.GetAll().Single();
            Assert.Equal(new[] { "Census" }, task.Categories);

            presenter.UpdateTask(task, new TaskData { Text = "Find the 1901 census" }, new[] { "Records" }, null);

            Assert.Equal(new[] { "Records" }, Open(false).Tasks.GetAll().Single().Categories);
        }

        // The image work the program hands to the WPF image utilities (which don't load under Mono):
        // the image's size and a thumbnail of the cropped part, through System.Drawing.
        private class DrawingImageProcessor : IImageUtilsProcessor
        {
            public Rectangle ThumbnailCrop;
            public bool TryGetImageSize(string fileName, out int width, out int height)
            {
                using (var image = Image.FromFile(fileName)) { width = image.Width; height = image.Height; }
                return true;
            }
            public object CreateThumbnail(string fileName, object cropShape)
            {
                var crop = (ICropShape)cropShape;
                ThumbnailCrop = new Rectangle((int)crop.X, (int)crop.Y, (int)crop.Width, (int)crop.Height);
                using (var image = new Bitmap(fileName))
                    return image.Clone(ThumbnailCrop, image.PixelFormat);
            }
            public int GetScalingFactor() => 100;
            public string ConvertImageToJpg(string fileSavePath) => throw new NotSupportedException();
            public object CreateThumbnail(string filename) => throw new NotSupportedException();
            public byte[] SaveThumbnail(object source) { using (var stream = new MemoryStream()) { ((Image)source).Save(stream, System.Drawing.Imaging.ImageFormat.Png); return stream.ToArray(); } }
            public object ImageFromBytes(byte[] bytes) => Image.FromStream(new MemoryStream(bytes));
            public string GetBase64Image(object img, bool usePrefix = true) => throw new NotSupportedException();
            public bool SaveProfilePicture(string sourcePath, string targetPath, object rectangle) => throw new NotSupportedException();
            public bool SaveProfilePicture(object imageSource, string targetPath, object rectangle) => throw new NotSupportedException();
            public Stream GetProfilePictureStream(string sourcePath) => throw new NotSupportedException();
            public Stream GetHomePersonThumbnailStream(long personID) => throw new NotSupportedException();
            public bool IsPngImage(object img) => true;
            public object SafeCloneImageToBitmap(object srcImage) => new Bitmap((Image)srcImage);
            public object ImageFromFile(string filePath, bool asBitmapSource) => throw new NotSupportedException();
            public Image Resize(Image source, Size size, Color color) => throw new NotSupportedException();
            public void Save(Bitmap source, System.Drawing.Imaging.ImageFormat format, long quality, string path) => throw new NotSupportedException();
        }

        // The crop of a person's photo in a GEDCOM 7 file is rebuilt after the import with the
        // image's size and the file's hash, and the photo's thumbnail is the cropped part.
        [Fact]
        public void Gedcom7PhotoCropGetsTheImageSizeHashAndCroppedThumbnail()
        {
            string photo = Path.Combine(_dir, "ann.png");
            using (var image = new Bitmap(60, 40))
                image.Save(photo, System.Drawing.Imaging.ImageFormat.Png);
            string ged = Path.Combine(_dir, "in.ged");
            File.WriteAllText(ged, "0 HEAD\n1 GEDC\n2 VERS 7.0\n" +
                "0 @I1@ INDI\n1 NAME Ann /Lee/\n1 SEX F\n1 OBJE @M1@\n2 _PHOTO\n2 CROP\n3 TOP 5\n3 LEFT 4\n3 WIDTH 20\n3 HEIGHT 10\n" +
                "0 @M1@ OBJE\n1 FILE " + photo + "\n2 FORM image/png\n0 TRLR\n");
            var processor = new DrawingImageProcessor();
            var oldProcessor = ImageUtils.ImageUtilsProcessor;
            ImageUtils.ImageUtilsProcessor = processor;
            try
            {
                var dm = Open(true);
                var provider = new GedcomImportProvider(ged);
                Assert.True(provider.InitImport(ImportMode.New, _db, dm, false));
                Assert.True(provider.DoImport(), provider.CriticalError);

                Open(false);
                var person = _db.DbPersonManager.GetAll().Single();
                var crop = (CropRect)person.PreferredMediaFileCrop;
                Assert.Equal(new double[] { 4, 5, 20, 10, 60, 40 }, new[] { crop.X, crop.Y, crop.Width, crop.Height, crop.ImageWidth, crop.ImageHeight });
                using (var stream = File.OpenRead(photo))
                    Assert.Equal(new FtmMd5.FtmMd5().ComputeHash(stream), crop.OriginalFileHash);
                Assert.Equal(new Rectangle(4, 5, 20, 10), processor.ThumbnailCrop);
                using (var conn = new SQLiteConnection("Data Source=" + _file + ";Pooling=False"))
                {
                    conn.Open();
                    using (var cmd = new SQLiteCommand("SELECT Thumbnail FROM MediaFile", conn))
                    using (var thumbnail = Image.FromStream(new MemoryStream((byte[])cmd.ExecuteScalar())))
                        Assert.Equal(new Size(20, 10), thumbnail.Size);
                }
            }
            finally
            {
                ImageUtils.ImageUtilsProcessor = oldProcessor;
            }
        }

        // The sync options saved twice through their controller leave one row per setting in the
        // tree file, with the last choice.
        [Fact]
        public void SyncOptionsSavedTwiceKeepOneRowPerSetting()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            _db.Close();
            _db = null;
            string connection = "Data Source=" + _file + ";Pooling=False";
            // As the program does at start: the throttle manager gets the root work item.
            WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(new WorkItem());
            try
            {
                using (var sync = new FTM.Sync.Composite.SyncManager())
                {
#pragma warning disable CS0618 // opening the sync tables alone is what the test needs
                    sync.OpenDatabase(connection, Guid.NewGuid(), true);
#pragma warning restore CS0618
                    foreach (bool autoSync in new[] { true, false })
                    {
                        ModalDialogs.OnUiThread(() =>
                        {
                            var workItem = new WorkItem();
                            workItem.Services.Add<ISyncService>(sync);
                            var options = workItem.WorkItems.AddNew<ControlledWorkItem<SyncOptionsController>>();
                            ModalDialogs.Modal(options.Run, form =>
                            {
                                ((CheckBox)form.Controls["checkAutoSync"]).Checked = autoSync;
                                ((Button)form.Controls["buttonOk"]).PerformClick();
                            });
                        });
                    }
                }
            }
            finally
            {
                WebServiceProxies.SyncService.API3ThrottleManager.SetWorkItem(null);
            }

            using (var conn = new SQLiteConnection(connection))
            {
                conn.Open();
                using (var cmd = new SQLiteCommand("SELECT Name, StringValue FROM Sync_Setting", conn))
                using (var reader = cmd.ExecuteReader())
                {
                    var rows = new System.Collections.Generic.List<(string Name, string Value)>();
                    while (reader.Read())
                        rows.Add((reader.GetString(0), reader.IsDBNull(1) ? null : reader.GetString(1)));
                    Assert.Equal(13, rows.Count);
                    Assert.Equal(13, rows.Select(r => r.Name).Distinct().Count());
                    Assert.Contains(("AutoUpdate", "0"), rows);
                }
            }
        }

        // A missing file: the other-programs import checks that it can read the file and
        // fails with the reason; File › Merge shows it and the tree is left as it was.
        [Fact]
        public void MergingAMissingFileShowsTheReasonAndLeavesTheTree()
        {
            var dm = Open(true);
            dm.People.Create(new PersonData { Name = new PersonName("Ann /Lee/"), Sex = Sex.Female });
            string missing = Path.Combine(_dir, "old tree.paf");
            string shown = null;
            ModalDialogs.OnUiThread(() =>
            {
                var workItem = new WorkItem();
                workItem.Services.Add<IDataService>(dm);
                var merge = workItem.WorkItems.AddNew<ControlledWorkItem<FileMergeController>>();
                merge.State[FileMergeController.FileToMergeState] = missing;
                // Mono's message box draws its text, kept in a field of its own.
                ModalDialogs.Modal(merge.Run, form => shown = (string)form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form));
            });

            Assert.Contains(missing, shown);
            Assert.Equal("Ann", Open(false).People.GetAll().Single().Name.GivenName);
        }
    }
}
