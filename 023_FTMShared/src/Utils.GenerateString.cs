using System;
using System.Security.Cryptography;
using System.Text;

namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// A random password between minLength and maxLength characters long holding at least one
        /// digit, one upper-case and one lower-case letter.
        /// </summary>
        public static string GenerateString(int minLength, int maxLength)
        {
            const string lower = "abcdefghijkmnopqrstuvwxyz", upper = "ABCDEFGHJKLMNPQRSTUVWXYZ", digits = "23456789";
            string[] sets = { lower, upper, digits };
            using (var rng = new RNGCryptoServiceProvider())
            {
                Func<int, int> next = n =>
                {
                    var b = new byte[4];
                    rng.GetBytes(b);
                    return (int)(BitConverter.ToUInt32(b, 0) % (uint)n);
                };
                int length = minLength + next(maxLength - minLength + 1);
                var sb = new StringBuilder();
                for (int i = 0; i < length; i++)
                {
                    string set = i < sets.Length ? sets[i] : sets[next(sets.Length)];
                    sb.Insert(next(sb.Length + 1), set[next(set.Length)]);
                }
                return sb.ToString();
            }
        }
    }
}
