using System;
using System.Drawing;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// FTM.Shared: its embedded resources read back through the strongly typed classes.
    /// </summary>
    public class SharedResourcesTests
    {
        [Fact]
        public void GlobalStringsReadBackFromEveryPieceWithTheirPlaceholders()
        {
            Assert.Equal("Sex Fact Exists Caption", GlobalStrings.SexFactExistsCaption);
            // A key of the piece kept under VELBELIO\Shared reads from the same resource.
            Assert.Equal("Report Cancelled", GlobalStrings.ReportCancelled);
            Assert.Equal("2 GB Used Out Of 5 GB", string.Format(GlobalStrings._0_GBUsedOutOf_1_GB, 2, 5));
        }

        [Fact]
        public void BioSentencesTakeTheNamesTheReportsPass()
        {
            Assert.Equal("He married Ann Lee.", string.Format(BioSentences.Bio_MarriageMale, "Ann Lee"));
            Assert.Equal("Notes for Ann and Bob:", string.Format(BioSentences.Bio_Relationship_NotesForCouple, "Ann", "Bob"));
            // Fact sentences carry the marker that the fact's date, place and text replace.
            Assert.Contains("FP1", BioSentences.Bio_Birth_Female);
        }

        [Fact]
        public void GlobalResourcesGiveBlankImagesIconsAndSounds()
        {
            using (Bitmap add = GlobalResources.add)
                Assert.Equal(new Size(1, 1), add.Size);
            using (Icon icon = GlobalResources.FtmIcon)
                Assert.Equal(1, icon.Width);
            using (var sound = GlobalResources.statusbar_info)
                Assert.True(sound.Length > 0);
            Assert.NotNull(PeCoEditNavResources.FactsUp);
            Assert.Equal("Command", FTM.Shared.Properties.Resources.CommandStringGeneric);
        }
    }

    /// <summary>
    /// FTM.Shared: the names of a tree's companion files, derived from the tree's path.
    /// </summary>
    public class SharedFileUtilsTests
    {
        [Fact]
        public void MediaFolderAndSyncFileAreNamedAfterTheTree()
        {
            var tree = System.IO.Path.Combine("Trees", "Smith.ftm");
            Assert.Equal(System.IO.Path.Combine("Trees", "Smith Media"), FileUtils.GetMediaDirectory(tree));
            Assert.Equal(System.IO.Path.Combine("Trees", "Smith.sync"), FileUtils.GetSyncMappingsDbFilePath(tree));
        }

        [Fact]
        public void SyncFileFallsBackToTheOpenTreeOnlyWhenNoPathIsGiven()
        {
            var old = FileUtils.FtmTreeDataFilePath;
            try
            {
                FileUtils.FtmTreeDataFilePath = "Open.ftm";
                Assert.Equal("Open.sync", FileUtils.GetSyncMappingsDbFilePath());
                Assert.Null(FileUtils.GetSyncMappingsDbFilePath(string.Empty));
                Assert.Null(FileUtils.GetMediaDirectory(string.Empty));
            }
            finally
            {
                FileUtils.FtmTreeDataFilePath = old;
            }
        }

        [Fact]
        public void ShortenedPathOfABareFileNameIsTheNameOnce()
        {
            Assert.Equal("report.txt", FileUtils.GetShortenedPath("report.txt", 20));
        }
    }

    /// <summary>
    /// FTM.Shared: undo and redo through the command manager.
    /// </summary>
    public class SharedCommandManagerTests
    {
        private class AddCommand : FTM.Shared.Commands.FTMCommand
        {
            private readonly int[] _total;
            private readonly int _amount;

            public AddCommand(int[] total, int amount)
            {
                _total = total;
                _amount = amount;
            }

            protected override void DoExecute() => _total[0] += _amount;

            protected override void DoUnexecute() => _total[0] -= _amount;
        }

        [Fact]
        public void UndoRedoMoveCommandsBetweenTheStacksAndANewCommandDropsRedo()
        {
            // No tree is open: the scope gets no transaction to commit.
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, tableId) => null);
            var manager = new FTM.Shared.Commands.CommandManager();
            var total = new int[1];

            manager.Execute(new AddCommand(total, 2));
            manager.Execute(new AddCommand(total, 3));
            manager.Undo();
            Assert.Equal(2, total[0]);
            Assert.True(manager.CanRedo);

            manager.Redo();
            Assert.Equal(5, total[0]);
            manager.Undo();
            manager.Execute(new AddCommand(total, 10));
            Assert.Equal(12, total[0]);
            Assert.False(manager.CanRedo);
        }

        private class CancelledUndoCommand : FTM.Shared.Commands.FTMCommand
        {
            protected override void DoExecute() { }

            protected override void DoUnexecute() => throw new OperationCanceledException();
        }

        [Fact]
        public void UndoToABookmarkStopsAtACommandWhoseUndoIsCancelled()
        {
            FtmTransactionScope.SetTransactionInitiationAction((boundary, checkKeys, tableId) => null);
            var manager = new FTM.Shared.Commands.CommandManager();
            var total = new int[1];
            var bookmark = manager.GetBookmark();
            manager.Execute(new AddCommand(total, 2));
            manager.Execute(new CancelledUndoCommand());

            var undo = System.Threading.Tasks.Task.Run(() => manager.Undo(bookmark));
            Assert.True(undo.Wait(TimeSpan.FromSeconds(10)));
            // The cancelled command stays, so nothing under it is undone.
            Assert.Equal(2, total[0]);
            Assert.True(manager.CanUndo);
        }
    }

    /// <summary>
    /// FTM.Shared: the word order of a fact in a biography sentence, chosen by which of date,
    /// place and text the fact has.
    /// </summary>
    public class SharedBioSentencePatternTests
    {
        [Fact]
        public void PlaceFirstPatternPutsThePlaceBeforeDateAndText()
        {
            var place = new TaldaTor.Shared.Place();
            var text = new TaldaTor.Shared.Text("farmer");
            var date = new TaldaTor.Shared.KeywordDate(TaldaTor.Shared.DateKeyword.Young);
            Assert.Equal(GlobalStrings.In + " p d", BioSentenceFormatLookupTable.LookupFormat("FP3", date, place, null));
            // Place and text without a date: the word and the place stay apart.
            Assert.Equal(GlobalStrings.In + " p (t)", BioSentenceFormatLookupTable.LookupFormat("FP3", null, place, text));
            Assert.Equal("t " + GlobalStrings.In + " p", BioSentenceFormatLookupTable.LookupFormat("FP2", null, place, text));
        }

        [Fact]
        public void EmptyTextCountsAsNoTextAndAnUnknownPatternGivesNothing()
        {
            var place = new TaldaTor.Shared.Place();
            Assert.Equal(GlobalStrings.In + " p", BioSentenceFormatLookupTable.LookupFormat("FP3", null, place, new TaldaTor.Shared.Text(string.Empty)));
            Assert.Equal(string.Empty, BioSentenceFormatLookupTable.LookupFormat("FP3", null, null, null));
            Assert.Equal(string.Empty, BioSentenceFormatLookupTable.LookupFormat("FP9", null, place, null));
        }
    }

    /// <summary>
    /// FTM.Shared: the program's settings, written to the user's settings file and read back.
    /// </summary>
    public class SharedSettingsTests
    {
        [Fact]
        public void SavedSettingsReadBackAfterReloadAndUnsavedChangesAreDropped()
        {
            var settings = Settings.Default;
            var old = settings.DefaultExportLocation;
            try
            {
                settings.DefaultExportLocation = "Exports";
                Assert.True(settings.TrySave());
                settings.DefaultExportLocation = "Not saved";
                settings.Reload();
                Assert.Equal("Exports", settings.DefaultExportLocation);
            }
            finally
            {
                settings.DefaultExportLocation = old;
                settings.Save();
            }
        }

        [Fact]
        public void WhileNotPersistentSavedValuesStayInMemoryOnly()
        {
            var settings = Settings.Default;
            var old = settings.DefaultExportLocation;
            try
            {
                FtmSettingsProvider.Persistent = false;
                settings.DefaultExportLocation = "In memory";
                settings.Save();
                settings.Reload();
                Assert.Equal("In memory", settings.DefaultExportLocation);
                // Settings of other types read too, an enum from its default text and a date that
                // has no default.
                Assert.Equal(SyncValidateErrorType.Unknown, settings.SyncValidateError);
                Assert.Equal(default(DateTime), settings.AssessTime);
            }
            finally
            {
                FtmSettingsProvider.Persistent = true;
            }
            settings.Reload();
            Assert.Equal(old, settings.DefaultExportLocation);
        }
    }

    /// <summary>
    /// FTM.Shared: text kept in the charts' and reports' XML settings, encoded when written and
    /// decoded when read.
    /// </summary>
    public class SharedXmlDocUtilTests
    {
        // A title or path whose text holds an entity written out ("&lt;") reads back as it was.
        [Fact]
        public void TextHoldingAnEntityNameReadsBackAsItWasWritten()
        {
            string text = "Notes on &lt;b&gt; & <i> tags";
            Assert.Equal(text, FTM.Shared.XmlUtil.XmlDocUtil.DecodeXML(FTM.Shared.XmlUtil.XmlDocUtil.EncodeXML(text)));
        }
    }

    /// <summary>
    /// FTM.Shared: the shell file information record that the shell fills for a file's icon.
    /// </summary>
    public class SharedShellFileInfoTests
    {
        // The shell writes the icon index as a 4-byte int after the icon handle, so the attributes
        // follow it at once, in a 64-bit process too.
        [Fact]
        public void AttributesFollowTheFourByteIconIndex()
        {
            Assert.Equal(IntPtr.Size + 4, (int)System.Runtime.InteropServices.Marshal.OffsetOf(typeof(FTM.Shared.Win32.SHFILEINFO), "dwAttributes"));
        }
    }
}
