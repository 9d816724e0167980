using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;
using ImExGED;
using TaldaTor.FTM.Import.FTW.CompoundFile.Storage;
using Xunit;
using Ftw = TaldaTor.FTM.Import.FTW;
using Ftw038 = FTM.Import.FTW;

namespace FTM.Tests
{
    public class ImportTests
    {
        // An in-memory compound-file stream (what ole32 hands the reader for a stream of a .FTW file).
        class MemoryIStream : IStream
        {
            readonly MemoryStream _s;
            public MemoryIStream(byte[] data) { _s = new MemoryStream(); _s.Write(data, 0, data.Length); _s.Position = 0; }
            public void Read(byte[] pv, int cb, IntPtr pcbRead) { int n = _s.Read(pv, 0, cb); if (pcbRead != IntPtr.Zero) Marshal.WriteInt32(pcbRead, n); }
            public void Write(byte[] pv, int cb, IntPtr pcbWritten) { _s.Write(pv, 0, cb); }
            public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { long p = _s.Seek(dlibMove, (SeekOrigin)dwOrigin); if (plibNewPosition != IntPtr.Zero) Marshal.WriteInt64(plibNewPosition, p); }
            public void SetSize(long libNewSize) { _s.SetLength(libNewSize); }
            public void Stat(out STATSTG pstatstg, int grfStatFlag) { pstatstg = new STATSTG { type = 2, cbSize = _s.Length }; }
            public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
            public void Commit(int grfCommitFlags) { }
            public void Revert() { }
            public void LockRegion(long libOffset, long cb, int dwLockType) { }
            public void UnlockRegion(long libOffset, long cb, int dwLockType) { }
            public void Clone(out IStream ppstm) { throw new NotSupportedException(); }
        }

        static FileObject Stream(string name, byte[] data)
        {
            return new FileObject { FileType = 2, FileName = name, FileStream = new MemoryIStream(data) };
        }

        [Fact]
        public void FtwReader_ReadsANoteStreamOfTheFile()
        {
            var isw = new IBaseStorageWrapper();
            isw.foCollection.Add("GENERAL.DB", Stream("GENERAL.DB", new byte[16]));
            isw.foCollection.Add("NOTE0001", Stream("NOTE0001", Encoding.Unicode.GetBytes("Born on the family farm.")));
            var db = new Ftw.Db { m_isw = isw };

            Assert.Equal("Born on the family farm.", db.DBGetFile("note0001"));
            Assert.Equal(string.Empty, db.DBGetFile("NOTE0002"));
        }

        [Fact]
        public void FtwReader_MapsMarriageFactsToTheirFieldCodesAndBack()
        {
            // fact 17 (divorce): its place is the second marriage line, its citation the second marriage source
            Assert.Equal(Ftw.FIELDCODE.MRG_LINE_1, Ftw.CFACT.m_MapFacttoFC(17, Ftw.FACT_TYPE.FACT_LOC));
            Assert.Equal((ushort)17, Ftw.CFACT.m_MapFCtoFact(Ftw.FIELDCODE.MRG_SOURCE_1));
            Assert.Equal((ushort)14, Ftw.CFACT.m_MapFCtoFact(Ftw.FIELDCODE.IND_LINE_14));
        }

        [Fact]
        public void FtwReader038_FindsTheLineAndSourceCodesOfAFactDate()
        {
            Assert.Equal(Ftw.FIELDCODE.IND_LINE_3, Ftw038.Db.DBGetRelatedFC(Ftw.FIELDCODE.IND_DATE_3, Ftw.FIELDTYPE.FIELD_LINE));
            Assert.Equal(Ftw.FIELDCODE.IND_SOURCE_3, Ftw038.Db.DBGetRelatedFC(Ftw.FIELDCODE.IND_LINE_3, Ftw.FIELDTYPE.FIELD_SRCREF));
        }

        [Fact]
        public void FtwReader038_TellsAnEmbeddedObjectsProgramFromItsCompObjStream()
        {
            var isw = new Ftw038.CompoundFile.Storage.IBaseStorageWrapper();
            // the CompObj stream names its program in UTF-16
            isw.foCollection.Add(FileObject.GetFullPath("OBJ1", "\u0001CompObj"), Stream("\u0001CompObj", Encoding.Unicode.GetBytes("\u0001\0WordPad Document")));
            var db = new Ftw038.Db { m_isw = isw };

            Assert.Equal(Ftw038.OLEOBJECTTYPE.OLE_WORDPAD, db.DBGetOleObjectType("OBJ1"));
            Assert.Equal(Ftw038.OLEOBJECTTYPE.OLE_NONE, db.DBGetOleObjectType(""));
        }

        [Fact]
        public void FtwReader038_NamesAFileIdWithoutChangingIt()
        {
            // simple id 6 (binary 110) is ancestor id 0xA000_00000000; an empty slot's id 0 names no file
            var fid = new Ftw038.FILEID(0, 6);

            Assert.Equal("FA00000000000.FIN", fid.FileIdName());
            Assert.True(fid.Equals(new Ftw038.FILEID(0, 6)));
            Assert.Equal("F000000000000.FIN", new Ftw038.FILEID(0, 0).FileIdName());
        }

        static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ImportHelperTest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        // Started the way the XML import provider starts it: a process of its own, each path quoted.
        static void RunImportHelper(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportHelper.exe");
            var pi = new System.Diagnostics.ProcessStartInfo("mono", "\"" + exe + "\" \"" + string.Join("\" \"", args) + "\"") { UseShellExecute = false, CreateNoWindow = true, RedirectStandardError = true, RedirectStandardOutput = true };
            using (var p = System.Diagnostics.Process.Start(pi))
            {
                string err = p.StandardError.ReadToEnd() + p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(60000));
                Assert.True(p.ExitCode == 0, err);
            }
        }

        [Fact]
        public void ImportHelper_Main_WritesTheHeaderThatTheXmlImportReads()
        {
            string dir = TempDir();
            string input = Path.Combine(dir, "old tree.paf");
            File.WriteAllText(input, "a tree of another program");
            string header = Path.Combine(dir, "header.ftmx"), people = Path.Combine(dir, "people.ftmx"), rels = Path.Combine(dir, "rels.ftmx");

            RunImportHelper(input, header, people, rels);

            // The stand-in import library reads no foreign format: the helper reports the library's
            // failure the way the XML import provider rethrows it, and leaves empty record files.
            string[] lines = File.ReadAllLines(header);
            string[] first = lines[0].Split(new[] { "::--::" }, StringSplitOptions.None);
            Assert.Equal(new[] { "onex", "ge" }, first.Take(2));
            Assert.StartsWith(string.Format(ImportHelperLib.Resources.InternalErrorWhileImportingFile, string.Empty), first[2]);
            Assert.Equal("onc::--::0", lines.Last());
            Assert.Equal(0, new FileInfo(people).Length);
            Assert.Equal(0, new FileInfo(rels).Length);
        }

        [Fact]
        public void ImportHelper_Main_WritesNothingForAMissingFile()
        {
            string dir = TempDir();
            string header = Path.Combine(dir, "header.ftmx");

            RunImportHelper(Path.Combine(dir, "missing.paf"), header, Path.Combine(dir, "people.ftmx"), Path.Combine(dir, "rels.ftmx"));

            Assert.False(File.Exists(header));
        }

        [Fact]
        public void ImportHelper_Reader_WritesTheRecordLinesTheXmlImportSplits()
        {
            string dir = TempDir();
            string people = Path.Combine(dir, "people.ftmx"), rels = Path.Combine(dir, "rels.ftmx");
            var perWriter = new ImportHelper.WriterUtility(people);
            var relWriter = new ImportHelper.WriterUtility(rels);
            IImportGedCom reader = new ImportHelper.ImportGedComReader(perWriter, relWriter);

            reader.GenerateIDs("persona", 2);
            Assert.True(reader.OnPersona(7, 1, "<p/>", "I7"));
            Assert.True(reader.OnRelationship(7, "spouse", 8, 0, "<r/>", "F1"));
            Assert.True(reader.OnCompletion());
            perWriter.Close();
            relWriter.Close();

            Assert.Equal(new[] { "onp::--::7::--::1::--::<p/>::--::I7", "onc::--::1" }, File.ReadAllLines(people));
            Assert.Equal(new[] { "onr::--::7::--::spouse::--::8::--::0::--::<r/>::--::F1", "onc::--::1" }, File.ReadAllLines(rels));
        }
    }
}
