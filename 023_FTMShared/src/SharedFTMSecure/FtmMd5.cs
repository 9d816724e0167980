using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace FtmMd5
{
    /// <summary>
    /// The MD5 checksum of a file's content as 32 lowercase hex digits.
    /// </summary>
    public class FtmMd5
    {
        public string ComputeHash(Stream stream)
        {
            using (var md5 = MD5.Create())
            {
                var sb = new StringBuilder(32);
                foreach (byte b in md5.ComputeHash(stream))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }
    }
}
