using InstallerLib;
using Xunit;

namespace FTM.Tests
{
    [Collection("InstallRegistry")]
    public class UpgradeTests
    {
        private static int RunUpgrade(params string[] args)
        {
            return (int)typeof(Upgrade.Program).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void Main_AcceptsHashOfNewSourceAndRewritesInstallEntry()
        {
            InstallerTests.UseMemoryRegistry();
            RegistryManager.Default.OnInstall("123456F30", "1033", "ftm.exe", "1.0", "setup.exe", false);
            FTMInstallEntry entry = RegistryManager.Default.GetFTMInstallEntry(false);
            string hash = InstallerTests.Sha512Hex("123456F30|654321|F|" + entry.InstallDate.Ticks);

            Assert.Equal(0, RunUpgrade(hash, "654321"));

            entry = RegistryManager.Default.GetFTMInstallEntry(false);
            Assert.Equal("654321", entry.SourceID);
            Assert.Equal("654321F30", entry.ProductCode);
            Assert.True(RegistryManager.Default.IsInstallStillValid());
        }

        [Theory]
        [InlineData(false, "654321", "")]
        [InlineData(true, "654321", "0")]
        [InlineData(true, "65432", "")]
        [InlineData(true, "65432a", "")]
        public void Main_RefusesWrongHashBadSourceOrMissingEntry(bool install, string sourceId, string hashSuffix)
        {
            InstallerTests.UseMemoryRegistry();
            string hash = "x";
            if (install)
            {
                RegistryManager.Default.OnInstall("123456F30", "1033", "ftm.exe", "1.0", "setup.exe", false);
                var entry = RegistryManager.Default.GetFTMInstallEntry(false);
                hash = InstallerTests.Sha512Hex("123456F30|" + sourceId + "|F|" + entry.InstallDate.Ticks) + hashSuffix;
            }

            Assert.Equal(-1, RunUpgrade(hash, sourceId));
        }
    }
}
