using System;
using System.IO;
using FTM.Data.DB.DDA;
using VistaDB;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The legacy-file provider (047).
    /// </summary>
    public class DataPartsTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "DataPartsTests_" + Guid.NewGuid().ToString("N"));

        public DataPartsTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose() { try { Directory.Delete(_dir, true); } catch (IOException) { } }

        [Fact]
        public void LegacyFileIsRecognisedButRefusedWithTheLegacyEnginesOwnError()
        {
            string file = Path.Combine(_dir, "old.ftw");
            var bytes = new byte[64];
            new byte[] { 4, 0, 3, 0, 0, 0, 0, 0, 0, 0, 4, 0, 0, 0, 0, 0, 0, 128 }.CopyTo(bytes, 0);
            File.WriteAllBytes(file, bytes);
            string other = Path.Combine(_dir, "other.ftm");
            File.WriteAllBytes(other, new byte[64]);

            var factory = new DdaProviderFactory();
            Assert.True(factory.CanOpen(file));
            Assert.False(factory.CanOpen(other));
            Assert.Throws<VistaDBException>(() => factory.GetFileDescriptor(file));
            Assert.Throws<VistaDBException>(() => factory.GetProjectID(file));
        }
    }
}
