/*
 * Static helpers for Base64 decoding and UTF-8 encoding. GetBytes matches Cryptographer.GetBytes,
 * so bytes produced by either agree.
 */
using System;
using System.Text;

namespace FTM.Services
{

    public static class Utilities
    {
        public static byte[] DecodeString(string value)
        {
            return Convert.FromBase64String(value);
        }

        public static byte[] GetBytes(string value)
        {
            return UTF8Encoding.UTF8.GetBytes(value);
        }
    }
}
