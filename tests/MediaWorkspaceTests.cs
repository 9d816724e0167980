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
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The media workspace (003, 017) as the catalog loads it, over a tree file with image files
    /// the test makes.
    /// </summary>
    public class MediaWorkspaceTests : TreeFileTestBase
    {
        public MediaWorkspaceTests() : base("MediaWorkspaceTests") { }

        protected override DataManager Open(bool create)
        {
            var dm = base.Open(create);
            CommandManager.Current = new CommandManager();
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, table) => _db.BeginTransaction(boundary, checkKeys, table));
            return dm;
        }

        private string Image(string name, Color color, int width = 40, int height = 30)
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

        // P64: a person's photo crop is kept in the tree file with the image size and file hash it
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
    }
}
