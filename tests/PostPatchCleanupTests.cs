using System;
using System.IO;
using Xunit;

namespace FTM.Tests
{
    public class PostPatchCleanupTests
    {
        [Fact]
        public void Main_DeletesProcessMarkersAndKeepsOtherFiles()
        {
            string temp = Path.GetTempPath();
            string marker = Path.Combine(temp, "FTMProcess" + Guid.NewGuid().ToString("N") + ".tmp");
            string other = Path.Combine(temp, "Other" + Guid.NewGuid().ToString("N") + ".tmp");
            File.WriteAllText(marker, "x");
            File.WriteAllText(other, "x");
            try
            {
                typeof(PostPatchCleanup.Program).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
                Assert.False(File.Exists(marker));
                Assert.True(File.Exists(other));
            }
            finally
            {
                File.Delete(marker);
                File.Delete(other);
            }
        }
    }
}
