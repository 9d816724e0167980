using System;
using System.Runtime.InteropServices;
using System.Data.SQLite;

namespace FTM.SQLiteCustomFunctions
{
    /// <summary>
    /// SQLite collation that compares UTF-8 text case-insensitively under the user's default
    /// locale.
    /// </summary>
    class CollateLocalizedCaseinsensitiveFunction : SQLiteFunction
    {
        /// <summary>
        /// A null locale name selects the user default locale.
        /// </summary>
        private static readonly string LOCALE_NAME_USER_DEFAULT = null; //Windows Vista and later: A NULL lpLocaleName value maps to the user default locale.  
        private static readonly string LOCALE_NAME_INVARIANT = String.Empty;
        private static readonly string LOCALE_NAME_SYSTEM_DEFAULT = "!sys-default-locale";
        private static readonly int NORM_IGNORECASE = 0x00000001;  // ignore case 
        private static readonly int NORM_IGNORENONSPACE = 0x00000002;  // ignore nonspacing chars
        private static readonly int NORM_IGNORESYMBOLS = 0x00000004;  // ignore symbols 
        private static readonly int LINGUISTIC_IGNORECASE = 0x00000010;  // linguistically appropriate 'ignore case' 
        private static readonly int LINGUISTIC_IGNOREDIACRITIC = 0x00000020;  // linguistically appropriate 'ignore nonspace' 
        private static readonly int NORM_IGNOREKANATYPE = 0x00010000;  // do not differentiate between Hiragana and Katakana characters.  
        private static readonly int NORM_IGNOREWIDTH = 0x00020000;  // do not differentiate between wide and narrow characters.  
        private static readonly int NORM_LINGUISTIC_CASING = 0x08000000;  // use linguistic rules for casing 
        private static readonly int SORT_STRINGSORT = 0x00001000;  // use string sort method 
        private static readonly int SORT_DIGITSASNUMBERS = 8; // Treat digits as numbers 
        private static readonly int CP_UTF8 = 65001;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int CompareStringW(string localeName, int cmpFlags, char[] str1, int len1, char[] str2, int len2);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int MultiByteToWideChar(int codePage, int dwFlags, IntPtr str1, int len1, char[] lpWideCharStr, int cchWideChar);

        /// <summary>
        /// len1 and len2 are byte counts. UTF-8 never yields more UTF-16 units than bytes, so
        /// buffers sized by bytes always fit the decoded text.
        /// </summary>
        public override int LowLevelCompare(int len1, IntPtr ptr1, int len2, IntPtr ptr2)
        {
            int unManagedBuffLen = len1;
            char[] chars1 = new char[unManagedBuffLen];
            char[] chars2 = new char[len2];

            int charCount1 = MultiByteToWideChar(CP_UTF8, 0, ptr1, len1, chars1, unManagedBuffLen);
            int charCount2 = MultiByteToWideChar(CP_UTF8, 0, ptr2, len2, chars2, len2);

            // CompareStringW returns 1, 2 or 3 for less, equal or greater. Subtracting 2 gives the
            // -1, 0 or 1 that SQLite expects.
            return CompareStringW(LOCALE_NAME_USER_DEFAULT, NORM_IGNORECASE, chars1, charCount1, chars2, charCount2)-2;
        }
    }
}
