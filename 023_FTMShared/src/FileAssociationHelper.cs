using System;
using System.Text;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace FTM.Shared
{
    /// <summary>
    /// Looks up file-type associations from the registry (icon) and through Shlwapi (executable).
    /// Both methods return an empty string rather than null when nothing is found.
    /// </summary>
    public static class FileAssociationHelper
    {
        /// <summary>
        /// InitByExeName and OpenByExeName share the value 0x2, so they are the same flag under two
        /// names.
        /// </summary>
        [Flags]
        private enum AssocF
        {
            InitNoRemapCLSID = 0x1,
            InitByExeName = 0x2,
            OpenByExeName = 0x2,
            InitDefaultToStar = 0x4,
            InitDefaultToFolder = 0x8,
            NoUserSettings = 0x10,
            NoTruncate = 0x20,
            Verify = 0x40,
            RemapRunDll = 0x80,
            NoFixUps = 0x100,
            IgnoreBaseClass = 0x200
        }

        private enum AssocStr
        {
            Command = 1,
            Executable,
            FriendlyDocName,
            FriendlyAppName,
            NoOpen,
            ShellNewValue,
            DDECommand,
            DDEIfExec,
            DDEApplication,
            DDETopic
        }

        [DllImport("Shlwapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt32 AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra, [Out] StringBuilder pszOut, [In, Out] ref UInt32 pcchOut);

        /// <summary>
        /// Find the default icon associated with the specified file extension.
        /// </summary>
        /// <param name="fileExtension">
        /// File extension on which the query will be based, e.g. ".txt"
        /// </param>
        /// <returns>
        /// The default icon of the application associated with the given file extension or an empty string
        /// if no default icon was found for the given file extension.
        /// </returns>
        public static string FindDefaultIcon(string fileExtension)
        {
            // Stays empty unless every registry level below exists and holds a value.
            string defaultIcon = string.Empty;

            RegistryKey classesRoot = Registry.ClassesRoot;

            // OpenSubKey returns null for a missing key, so each level is null-checked before
            // going deeper.
            using (RegistryKey extensionSubKey = classesRoot.OpenSubKey(fileExtension))
            {
                if (extensionSubKey != null)
                {
                    // Key of the application that to which the file extension will be associated
                    string applicationKeyName = (string)extensionSubKey.GetValue(null);

                    if (!string.IsNullOrEmpty(applicationKeyName))
                    {
                        using (RegistryKey applicationKey = classesRoot.OpenSubKey(applicationKeyName))
                        {
                            // DefaultIcon is itself a subkey, so a ProgID key with no subkeys
                            // cannot have one.
                            if (applicationKey != null && applicationKey.SubKeyCount > 0)
                            {
                                using (RegistryKey defaultIconKey = applicationKey.OpenSubKey("DefaultIcon"))
                                {
                                    if (defaultIconKey != null)
                                    {
                                        defaultIcon = (string)defaultIconKey.GetValue(null);
                                        defaultIconKey.Close();
                                    }
                                }

                                applicationKey.Close();
                            }
                        }
                    }

                    extensionSubKey.Close();
                }
            }

            classesRoot.Close();

            // Remove quotes
            if (!string.IsNullOrEmpty(defaultIcon) &&
                (defaultIcon.StartsWith("\"") && defaultIcon.EndsWith("\"")))
            {
                // Strips one quote from each end, but only when the value both starts and ends
                // with a quote. For "\"app.exe\"" this gives app.exe, while "\"app.exe\",1" is
                // returned unchanged.
                defaultIcon = defaultIcon.Substring(1, defaultIcon.Length - 2);
            }

            return defaultIcon;
        }

        /// <summary>
        /// Find application associated with the specified file extension.
        /// </summary>
        /// <param name="fileExtension">
        /// File extension on which the query will be based, e.g. ".txt"
        /// </param>
        /// <returns>
        /// The name of application associated with the given file extension or an empty string
        /// if no applications were found that are associated with the give file extension.
        /// </returns>
        public static string FindExecutable(string fileExtension)
        {
            try
            {
                // The first call passes a null buffer with a size of 0, so AssocQueryString only
                // reports the required length in pcchOut. That length includes the terminating
                // null.
                UInt32 pcchOut = 0;

                string closeString = null;
                // Verify asks the shell to check that the association data is valid instead of
                // returning whatever is registered.
                AssocF flags = AssocF.Verify;
                AssocQueryString(flags, AssocStr.Executable, fileExtension, closeString, null, ref pcchOut);

                // The buffer is sized from the length reported by the first call, so the second
                // call can write the full path.
                StringBuilder pszOut = new StringBuilder((int)pcchOut);
                AssocQueryString(flags, AssocStr.Executable, fileExtension, closeString, pszOut, ref pcchOut);

                return pszOut.ToString();
            }
            catch
            {
                // Application was not found that is associated with the given file extension
                return string.Empty;
            }
        }
    }
}
