using System;
using System.IO;
using Xunit;

namespace FTM.Tests
{
    public class StartTests
    {
        // The command line: languages, the file to open, and /P which stops the launch.
        [Fact]
        public void CommandLine_ReadsLanguagesAndFileWords()
        {
            var parser = new CommandLineParser();
            Assert.True(parser.ParseCommanLine(new[] { "/L1033", "/U-2057", "/Lxyz", "/F", "My", "Tree.ftm" }));
            Assert.Equal(1033, parser.Lcid);
            Assert.Equal(2057, parser.LcUIid);
            Assert.Equal("My Tree.ftm", parser.StartProject);
        }

        [Fact]
        public void CommandLine_ExistingPathBecomesFullPathAndPStopsLaunch()
        {
            string file = Path.GetRandomFileName();
            File.WriteAllText(file, "");
            try
            {
                var parser = new CommandLineParser();
                Assert.True(parser.ParseCommanLine(new[] { file }));
                Assert.Equal(Path.GetFullPath(file), parser.StartProject);
                Assert.False(new CommandLineParser().ParseCommanLine(new[] { "/P" }));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The time-limit period: each build keeps its own period, read back only under its own key.
        [Fact]
        public void CoPilotPeriod_NewBuildOpensItsOwnPeriod()
        {
            DateTime end = DateTime.UtcNow + TimeSpan.FromHours(48);
            string stored = CoPilotPeriod.Serialize(CoPilotPeriod.StartNew(end), "build1");

            CoPilotPeriod read = null;
            Assert.True(CoPilotPeriod.TryDeserialize(stored, ref read, "build1"));
            Assert.Equal(end, read.EndTime);

            CoPilotPeriod other = null;
            Assert.False(CoPilotPeriod.TryDeserialize(stored, ref other, "build2"));
            Assert.False(CoPilotPeriod.TryDeserialize("not a period", ref other, "build1"));
            Assert.Null(other);
        }

        [Fact]
        public void CoPilotPeriod_ExpiredPeriodResetsOnceAndLaterEndWins()
        {
            var expired = CoPilotPeriod.StartNew(DateTime.UtcNow - TimeSpan.FromHours(1));
            var open = CoPilotPeriod.StartNew(DateTime.UtcNow + TimeSpan.FromHours(1));
            Assert.True(expired < open);
            Assert.False(expired < null);

            Assert.True(DateTime.UtcNow > expired.EndTime);
            expired.Reset();
            CoPilotPeriod read = null;
            Assert.True(CoPilotPeriod.TryDeserialize(CoPilotPeriod.Serialize(expired, "k"), ref read, "k"));
            Assert.False(DateTime.UtcNow > read.EndTime);
            Assert.True(open < read);
        }

        // Module loading: the plug-in manager loads only plug-ins signed with the host's own key.
        [Fact]
        public void PluginSecurity_RefusesUnsignedAndOtherPublishersAssemblies()
        {
            string name;
            Assert.False(FTM.Plugins.PluginSecurityManager.IsAuthorized(typeof(StartTests).Assembly, out name, out bool old, out string message,
                out var pluginList, out var assemblyList));
            Assert.Equal(typeof(StartTests).Assembly.GetName().Name, name);
            Assert.False(old);
            Assert.Null(pluginList);

            Assert.False(FTM.Plugins.PluginSecurityManager.IsAuthorized(typeof(object).Assembly, out name, out old, out message,
                out pluginList, out assemblyList));
        }
    }
}
