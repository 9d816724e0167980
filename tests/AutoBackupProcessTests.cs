using System;
using System.IO;
using System.Threading;
using AutoBackupProcess;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace FTM.Tests
{
    /// <summary>Tests that run a program's window or message box; Mono's WinForms runs one UI thread at a time.</summary>
    [CollectionDefinition("WinFormsPrograms", DisableParallelization = true)]
    public class WinFormsProgramsCollection { }

    [Collection("WinFormsPrograms")]
    public class AutoBackupProcessTests
    {
        [Fact]
        public void Run_ZipsTreeFileToAutoBackupBesideIt()
        {
            string dir = Path.Combine(Path.GetTempPath(), "AutoBackup" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string tree = Path.Combine(dir, "Smith.ftm");
                byte[] content = new byte[100000];
                new Random(1).NextBytes(content);
                File.WriteAllBytes(tree, content);

                var previous = SynchronizationContext.Current;
                using (var form = new MainForm(tree, "", true))
                {
                    // No message loop runs here, so Run's awaits continue on the pool.
                    SynchronizationContext.SetSynchronizationContext(null);
                    try { form.Run().Wait(); }
                    finally { SynchronizationContext.SetSynchronizationContext(previous); }
                }

                using (var zip = new ZipFile(Path.Combine(dir, "Smith_AutoBackup.ftmb")))
                using (var stream = new MemoryStream())
                {
                    ZipEntry entry = zip.GetEntry("Smith.ftm");
                    zip.GetInputStream(entry).CopyTo(stream);
                    Assert.Equal(content, stream.ToArray());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Theory]
        [InlineData("proj-2", "-", "proj", 2)]
        [InlineData("a-b-2", "-", "a-b-2", 0)]
        [InlineData("nn(3)", "(", "nn", 3)]
        [InlineData("nn(x)", "(", "nn(x)", 0)]
        [InlineData("nn-0", "-", "nn-0", 0)]
        public void GetAppendedNumberToFileName_SplitsTrailingNumber(string name, string separator, string pattern, int count)
        {
            string actualPattern;
            int actualCount;
            using (var form = new MainForm("x.ftm", null, true))
            {
                form.GetAppendedNumberToFileName(name, separator, out actualPattern, out actualCount);
            }
            Assert.Equal(pattern, actualPattern);
            Assert.Equal(count, actualCount);
        }

        [Fact]
        public void CleanFileName2_DropsInvalidCharactersAndCutsLength()
        {
            string invalids;
            Assert.Equal("ab", MainForm.CleanFileName2("a;b", 100, out invalids));
            Assert.Equal(";", invalids);
            Assert.Equal(50, MainForm.CleanFileName2(new string('x', 60), 2, out invalids).Length);
        }
    }
}
