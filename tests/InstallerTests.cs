using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using InstallerLib;
using Microsoft.Win32;
using Xunit;

namespace FTM.Tests
{
    /// <summary>In-memory registry and files handed to RegistryManager through its own setters.</summary>
    internal class MemoryRegistry : IRegistryAccess
    {
        public readonly Dictionary<string, Dictionary<string, object>> Keys = new Dictionary<string, Dictionary<string, object>>();
        private Dictionary<string, object> _key;

        public static string Path(RegistryHive hive, string subKey) { return hive + "\\" + subKey; }
        public bool OpenSubkey(RegistryHive hive, RegistryView view, string subKey) { return Keys.TryGetValue(Path(hive, subKey), out _key); }
        public bool CreateSubkey(RegistryHive hive, RegistryView view, string subKey)
        {
            if (!Keys.TryGetValue(Path(hive, subKey), out _key)) Keys[Path(hive, subKey)] = _key = new Dictionary<string, object>();
            return true;
        }
        public void DeleteSubkey(RegistryHive hive, RegistryView view, string subKey) { Keys.Remove(Path(hive, subKey)); }
        public object GetKeyValue(string name) { return GetKeyValue(name, null); }
        public object GetKeyValue(string name, object defaultValue) { object v; return _key != null && _key.TryGetValue(name ?? "", out v) ? v : defaultValue; }
        public void SetKeyValue(string name, object value, RegistryValueKind kind) { _key[name ?? ""] = value; }
        public void CloseKey() { _key = null; }
    }

    internal class MemoryFiles : IFileAccess
    {
        public readonly Dictionary<string, string> Files = new Dictionary<string, string>();
        public bool Exists(string path) { return path != null && Files.ContainsKey(path); }
        public string ReadAllText(string path) { return Files[path]; }
        public string[] ReadAllLines(string path) { return Files[path].Split('\n'); }
    }

    [CollectionDefinition("InstallRegistry", DisableParallelization = true)]
    public class InstallRegistryCollection { }

    [Collection("InstallRegistry")]
    public class InstallerTests
    {
        internal static MemoryRegistry UseMemoryRegistry(MemoryFiles files = null)
        {
            var registry = new MemoryRegistry();
            RegistryManager.Default.RegistryAccess = registry;
            RegistryManager.Default.FileAccess = files ?? new MemoryFiles();
            return registry;
        }

        internal static string Sha512Hex(string text)
        {
            using (var sha = SHA512.Create())
                return string.Concat(sha.ComputeHash(Encoding.Unicode.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        private static Dictionary<string, object> MachineKey(MemoryRegistry registry)
        {
            return registry.Keys[MemoryRegistry.Path(RegistryHive.LocalMachine, RegistryManager.GetFTMSubKey())];
        }

        [Fact]
        public void OnInstall_StoresInstallHashThatGetInstallHashRecomputes()
        {
            var registry = UseMemoryRegistry();
            RegistryManager.Default.OnInstall("123456F30", "1033", "ftm.exe", "1.0", "setup.exe", false);

            FTMInstallEntry entry = RegistryManager.Default.GetFTMInstallEntry(false);
            Assert.Equal("123456", entry.SourceID);
            Assert.Equal("F", entry.RunType);
            Assert.Equal(30, entry.DaysRemaining);
            string expected = Sha512Hex("123456F30|123456|F|" + entry.InstallDate.Ticks);
            Assert.Equal(expected, RegistryManager.Default.GetInstallHash());
            Assert.Equal(expected, entry.InstallHash);
            Assert.True(RegistryManager.Default.IsInstallStillValid());
        }

        [Fact]
        public void IsInstallStillValid_FalseOnceSourceChangedWithoutNewHash()
        {
            var registry = UseMemoryRegistry();
            RegistryManager.Default.OnInstall("123456F30", "1033", "ftm.exe", "1.0", "setup.exe", false);
            MachineKey(registry)[RegistryManager.SourceIDKey] = "999999";

            Assert.False(RegistryManager.Default.IsInstallStillValid());
        }

        [Fact]
        public void GetInstallHash_WithoutInstallEntryHashesTheDefaults()
        {
            UseMemoryRegistry();
            Assert.Null(RegistryManager.Default.GetFTMInstallEntry(false));
            Assert.Equal(Sha512Hex("000000F00|000000|F|" + RegistryManager.InstallDateDefault.Ticks),
                RegistryManager.Default.GetInstallHash());
        }

        [Fact]
        public void OnInstallFromFiles_XorsCodesOfBothFilesAndTakesLanguageOfSecond()
        {
            var files = new MemoryFiles();
            files.Files["build.txt"] = "1.0";
            files.Files["a.bin"] = "x\n000012F10\n1033";
            files.Files["b.bin"] = "x\n000005F03\n1031";
            var registry = UseMemoryRegistry(files);

            RegistryManager.Default.OnInstall("build.txt", "a.bin", "b.bin", "setup.exe");

            var key = MachineKey(registry);
            Assert.Equal("000009F09", key[RegistryManager.ProductCodeKey]);
            Assert.Equal("000009", key[RegistryManager.SourceIDKey]);
            Assert.Equal(9, key[RegistryManager.DaysRemainingKey]);
            Assert.Equal("1031", key[RegistryManager.LanguageCodeKey]);
        }

        [Theory]
        [InlineData("German", "0000", "1031")]
        [InlineData("Klingon", null, "2057")]
        [InlineData("Dutch", "3081", "3081")]
        public void OnInstallFromFiles_MapsInstallerLanguage(string language, string lcid, string expected)
        {
            var files = new MemoryFiles();
            files.Files["build.txt"] = "1.0";
            files.Files["a.bin"] = "x\n000012F10\n1033";
            var registry = UseMemoryRegistry(files);

            RegistryManager.Default.OnInstall("build.txt", "a.bin", null, "setup.exe", false, language, lcid);

            Assert.Equal(expected, MachineKey(registry)[RegistryManager.LanguageCodeKey]);
        }

        [Fact]
        public void OnInstallFromFiles_MissingBuildFileThrowsAndShortCodeWritesNothing()
        {
            var files = new MemoryFiles();
            files.Files["a.bin"] = "x\n0000\n1033";
            var registry = UseMemoryRegistry(files);

            Assert.Throws<Exception>(() => RegistryManager.Default.OnInstall("build.txt", "a.bin", null, "setup.exe"));
            files.Files["build.txt"] = "1.0";
            RegistryManager.Default.OnInstall("build.txt", "a.bin", null, "setup.exe");
            Assert.Empty(registry.Keys);
        }

        [Fact]
        public void UserWorkFlowException_ReadsTypeAndMessageOfErrorReply()
        {
            var ex = new UserWorkFlowException("<Error><Type>Auth</Type><Message>Bad password</Message></Error>", HttpStatusCode.BadRequest);
            Assert.Equal("Auth", ex.FenberaErrorType);
            Assert.Equal("Bad password", ex.FenberaErrorMessage);

            var plain = new UserWorkFlowException("not xml", HttpStatusCode.BadRequest);
            Assert.Equal(string.Empty, plain.FenberaErrorType);
        }
    }
}
