using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace FTM.Tests
{
    /// <summary>convert.exe runs in its own process: a bad command line ends it with Environment.Exit.</summary>
    public class ConvertTests
    {
        private static int RunConvert(string dir, params string[] args)
        {
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "convert.exe") + "\" " + string.Join(" ", args))
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var process = Process.Start(info))
            {
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private static string MakeTree(string dir)
        {
            string tree = Path.Combine(dir, "in.ftm");
            using (var connection = new SQLiteConnection("Data Source=" + tree + ";Pooling=False"))
            {
                connection.Open();
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandText = "CREATE TABLE DynamicFilter (ID INTEGER PRIMARY KEY, ResultSetIsReady INTEGER);" +
                        "CREATE TABLE DynamicFilterResultSet (ID INTEGER PRIMARY KEY, DynamicFilterID INTEGER, PersonID INTEGER, ColorIndex INTEGER, UID TEXT);" +
                        "INSERT INTO DynamicFilter (ID) VALUES (7);" +
                        "INSERT INTO DynamicFilterResultSet (DynamicFilterID, PersonID, ColorIndex, UID) VALUES (7, 3, 1, 'u3');" +
                        "PRAGMA user_version = 20190614;";
                    cmd.ExecuteNonQuery();
                }
            }
            return tree;
        }

        private static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "Convert" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void Main_ConvertsCopyTo20190522AndFlagsHeader()
        {
            string dir = NewDir();
            try
            {
                MakeTree(dir);
                Assert.Equal(0, RunConvert(dir, "in.ftm", "out.ftm", "/iv", "20190614", "/ov", "20190522"));

                string output = Path.Combine(dir, "out.ftm");
                byte[] bytes = File.ReadAllBytes(output);
                Assert.Equal(32, bytes[21]);
                // Stock SQLite reads only the standard header value.
                bytes[21] = 64;
                File.WriteAllBytes(output, bytes);
                using (var connection = new SQLiteConnection("Data Source=" + output + ";Pooling=False"))
                {
                    connection.Open();
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "SELECT PersonID || ':' || ColorIndex || ':' || UID FROM ResultSet_7";
                        Assert.Equal("3:1:u3", cmd.ExecuteScalar());
                        cmd.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE name = 'DynamicFilterResultSet'";
                        Assert.Equal(0L, cmd.ExecuteScalar());
                        cmd.CommandText = "PRAGMA user_version";
                        Assert.Equal(20190522L, cmd.ExecuteScalar());
                    }
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void Main_BadVersionOrNoRouteFailsWithoutOutput()
        {
            string dir = NewDir();
            try
            {
                MakeTree(dir);
                Assert.Equal(255, RunConvert(dir, "in.ftm", "out.ftm", "/iv", "2019x", "/ov", "20190522"));
                Assert.Equal(254, RunConvert(dir, "in.ftm", "out.ftm", "/iv", "20190614", "/ov", "20100406"));
                Assert.False(File.Exists(Path.Combine(dir, "out.ftm")));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
