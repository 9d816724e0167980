using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System.Security.Policy;
using System.Security.Principal;

namespace SharedFTMSecure
{
    /// <summary>
    /// HashUtil class contains hashing helper functions.
    /// </summary>
    public class HashUtil
    {
        /// <summary>
        /// This enum describe the chosen hash function
        /// </summary>
        public enum HashType 
        { 
            /// <summary>
            /// It is using SHA512 algorithm for MD5 method too. There are a lot of people who advise MD5 to be replaced with SHA-512.
            /// {@see http://stackoverflow.com/questions/227999/is-getting-an-md5-hash-from-.net-fast-enough-not-for-the-server} 
            /// </summary>
            MD5 = 0,
            SHA1,
            SHA256,
            SHA256_UTF8,
            SHA384,
            SHA512,
        };

        /// <summary>
        /// Static hash method to calculate any kind of hash
        /// </summary>
        /// <param name="strPlain">Plain string</param>
        /// <param name="hshType">One of the HashType enum value</param>
        /// <returns>The hash of the string depending on the chosen hash method</returns>
        public static string GetHash(string strPlain, HashType hshType, HashStandard hashStandard = HashStandard.Windows)
        {
            // hashStandard affects only SHA1. MD5 yields a 128-character SHA-512 hex string. A
            // null strPlain throws ArgumentNullException from the encoder.
            switch (hshType)
            {
                case HashType.MD5:
                    return GetSHA512(strPlain); // It is possible to use SHA512 instead MD5 for increased security.
                case HashType.SHA1:
                    return GetSHA1(strPlain, hashStandard);
                case HashType.SHA256:
                    return GetSHA256(strPlain);
                case HashType.SHA256_UTF8:
                    return GetSHA256(strPlain, true);
                case HashType.SHA384:
                    return GetSHA384(strPlain);
                case HashType.SHA512:
                    return GetSHA512(strPlain);
                default:
                    return "Invalid hash type";
            }
        }

        /// <summary>
        /// Static method to check hash
        /// </summary>
        /// <param name="strOriginal">Original plain string</param>
        /// <param name="strHash">New hash. String has to be hashed</param>
        /// <returns>true or false depending on check result</returns>
        public static bool CheckHash(string strOriginal, string strHash, HashType hshType)
        {
            // Compares case-sensitively against lowercase hex and always uses the Windows SHA1
            // standard, so Common or Macintosh SHA1 hashes never match.
            return HashUtil.GetHash(strOriginal, hshType) == strHash;
        }

        /// <summary>
        /// Returns SHA1 hash of a string
        /// </summary>
        /// <param name="strPlain">Plain string</param>
        /// <returns>The SHA1 hash of the string</returns>
        private static string GetSHA1(string strPlain, HashStandard hashStandard = HashStandard.Windows)
        {
            // Each standard hashes different bytes for the same text, so the three results differ
            // for one input.
            switch (hashStandard)
            {
                case HashStandard.Common:
                    return GetSHA1Common(strPlain);
                case HashStandard.Macintosh:
                    return GetSHA1Macintosh(strPlain);
                case HashStandard.Windows:
                default:
                    return GetSHA1Windows(strPlain);
            }
        }

        // This way of writing may be less readable but more easy to improve when need arises (more parameters added)
        private static string GetSHA1Macintosh(string strPlain)
        {   // Macintosh standard funologia :) - OSX expects unicode bom preambule before hashing content
            byte[] bytes_sha1_in;
            using (var hasher = new SHA1CryptoServiceProvider())
                bytes_sha1_in = hasher.ComputeHash(Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes(strPlain)).ToArray());

            return bytes_sha1_in
                .Aggregate(new StringBuilder(), 
                (builder, b) => builder.Append(b.ToString("x2")), 
                builder => builder.ToString());
        }

        // This way of writing may be less readable but more easy to improve when need arises (more parameters added)
        private static string GetSHA1Common(string strPlain)
        {
            byte[] bytes_sha1_in;
            using (var hasher = new SHA1CryptoServiceProvider())
                bytes_sha1_in = hasher.ComputeHash(Encoding.UTF8.GetBytes(strPlain));

            return bytes_sha1_in
                .Aggregate(new StringBuilder(),
                (builder, b) => builder.Append(b.ToString("x2")),
                builder => builder.ToString());
        }

        // Standard MS implementation
        private static string GetSHA1Windows(string strPlain)
        {
            // UTF-16LE without a byte order mark; ASCII "ab" becomes four bytes.
            byte[] bytes_sha1_in = new UnicodeEncoding().GetBytes(strPlain);
            byte[] bytes_sha1_out;
            string str_sha1_out = "";

            using (var hasher = new SHA1CryptoServiceProvider())
                bytes_sha1_out = hasher.ComputeHash(bytes_sha1_in);

            // Two lowercase hex digits per byte, so 20 bytes give a 40-character string.
            foreach (byte b in bytes_sha1_out)
                str_sha1_out += string.Format("{0:x2}", b);

            return str_sha1_out;
        }

        /// <summary>
        /// 32-byte SHA-256 of the owner SID string of the current Windows identity. The result
        /// differs per account and stays the same for one account.
        /// </summary>
        internal static byte[] GetPersonalizeHash()
        {
            byte[] bytes_sha256_in = Encoding.Unicode.GetBytes(WindowsIdentity.GetCurrent().Owner.ToString());
            using (var hasher = new SHA256CryptoServiceProvider())
                return hasher.ComputeHash(bytes_sha256_in);
        }

        /// <summary>
        /// Returns the SHA1 hash of a file, or an empty string if the file cannot be read.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetFileSHA1(string filename)
        {
            // Returns an empty string for a missing file and for any error while opening or
            // reading it, so callers cannot tell the two apart.
            string ret = "";
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            byte[] bytes = null;

            try
            {
                if (File.Exists(filename))
                {
                    // With FileShare.Read, opening fails while another process holds the file open
                    // for writing, and the result is an empty string.
                    using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                        bytes = sha1.ComputeHash(stream);
                    foreach (byte b in bytes)
                        ret += string.Format("{0:x2}", b);
                }
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Hashes the stream PartialStream builds from offset 0 and lastBytes relative to
        /// SeekOrigin.End. A missing file or any failure returns an empty string.
        /// </summary>
        public static string GetFileSHA1(string filename, long lastBytes)
        {
            string ret = "";
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            byte[] bytes = null;

            try
            {
                if (File.Exists(filename))
                {
                    using (var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (var partialStream = new PartialStream(fileStream, 0, lastBytes, SeekOrigin.End))
                        bytes = sha1.ComputeHash(partialStream);
                    foreach (byte b in bytes)
                        ret += string.Format("{0:x2}", b);
                }
            }
            catch
            {
            }

            return ret;
        }

        public static string GetFileMd5(string filename)
        {
            return GetFileMd5(filename, true);
        }

        /// <summary>
        /// With lockToDelete true, other processes cannot delete the file while it is read; false
        /// also allows deletion. A missing file or any error returns an empty string.
        /// </summary>
        public static string GetFileMd5(string filename, bool lockToDelete)
        {
            FtmMd5.FtmMd5 ftmMd5 = new FtmMd5.FtmMd5();
            try
            {
                var share = FileShare.Read;
                if (!lockToDelete)
                {
                    share = share | FileShare.Delete;
                }
                if (File.Exists(filename))
                {
                    using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, share))
                        return ftmMd5.ComputeHash(stream);
                }
                return string.Empty;
            }
            catch
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Same contract as GetFileSHA1; the result is 64 lowercase hex characters.
        /// </summary>
        public static string GetFileSHA256(string filename)
        {
            string ret = "";
            SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
            byte[] bytes = null;

            try
            {
                if (File.Exists(filename))
                {
                    using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                        bytes = sha256.ComputeHash(stream);
                    foreach (byte b in bytes)
                        ret += string.Format("{0:x2}", b);
                }
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Returns SHA256 hash of a string
        /// </summary>
        /// <param name="strPlain">Plain string</param>
        /// <returns>The SHA256 hash of the string</returns>
        private static string GetSHA256(string strPlain, bool useUTF8 = false)
        {
            Encoding enc_converter;
            // The default UTF-16LE and UTF-8 give different hashes for the same text, even plain
            // ASCII.
            if (useUTF8)
            {
                enc_converter = new UTF8Encoding();
            }
            else
            {
                enc_converter = new UnicodeEncoding();
            }
            var bytes_sha256_in = enc_converter.GetBytes(strPlain);

            byte[] bytes_sha256_out;
            string str_sha256_out = "";

            using (var hasher = new SHA256CryptoServiceProvider())
                bytes_sha256_out = hasher.ComputeHash(bytes_sha256_in);

            foreach (byte b in bytes_sha256_out)
                str_sha256_out += string.Format("{0:x2}", b);

            return str_sha256_out;
        }

        /// <summary>
        /// Returns SHA384 hash of a string
        /// </summary>
        /// <param name="strPlain">Plain string</param>
        /// <returns>The SHA384 hash of the string</returns>
        private static string GetSHA384(string strPlain)
        {
            // Hashes UTF-16LE bytes; the result is 96 hex characters.
            var bytes_sha384_in = new UnicodeEncoding().GetBytes(strPlain);

            byte[] bytes_sha384_out;
            string str_sha384_out = "";

            using (var hasher = new SHA384CryptoServiceProvider())
                bytes_sha384_out = hasher.ComputeHash(bytes_sha384_in);

            foreach (byte b in bytes_sha384_out)
                str_sha384_out += string.Format("{0:x2}", b);

            return str_sha384_out;
        }

        /// <summary>
        /// Returns SHA512 hash of a string
        /// </summary>
        /// <param name="strPlain">Plain string</param>
        /// <returns>The SHA512 hash of the string</returns>
        private static string GetSHA512(string strPlain)
        {
            // Hashes UTF-16LE bytes; the result is 128 hex characters. HashType.MD5 also uses this
            // method.
            var bytes_sha512_in = new UnicodeEncoding().GetBytes(strPlain);

            byte[] bytes_sha512_out;
            string str_sha512_out = "";

            using (var hasher = new SHA512CryptoServiceProvider())
                bytes_sha512_out = hasher.ComputeHash(bytes_sha512_in);

            foreach (byte b in bytes_sha512_out)
                str_sha512_out += string.Format("{0:x2}", b);

            return str_sha512_out;
        }
    }
}
