/*
 * Converts between SecureString and string in both directions and provides a shared, read-only
 * empty SecureString. Null maps to null in either direction. Converting to a string copies the
 * secret into ordinary managed memory, while the unmanaged buffer used along the way is zeroed and
 * freed even if the copy throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace FTM.Shared.Helpers
{
    public static class SecureStringHelper
    {
        public static readonly SecureString EmptySecureString;

        static SecureStringHelper()
        {
            EmptySecureString = new SecureString();
            // Made read-only so the shared instance cannot be appended to or cleared by any
            // caller.
            EmptySecureString.MakeReadOnly();
        }

        public static String DangerousSecureStringToString(SecureString secureString)
        {
            String unsecureString = null;

            if (secureString != null)
            {
                IntPtr unmanagedString = IntPtr.Zero;
                try
                {
                    unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(secureString);
                    unsecureString = Marshal.PtrToStringUni(unmanagedString);
                }
                finally
                {
                    // This runs even when the conversion throws. The buffer may still be
                    // IntPtr.Zero at that point if the allocation itself failed.
                    Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
                }
            }

            return unsecureString;
        }

        public static SecureString StringToSecureString(string str)
        {
            SecureString secureString = null;
            if (str != null)
            {
                secureString = new SecureString();
                foreach (char c in str)
                {
                    secureString.AppendChar(c);
                }

                // The returned SecureString is read-only, so callers cannot alter it.
                secureString.MakeReadOnly();
            }
            return secureString;
        }
    }
}
