/*
 * Checks a hash and a six-character numeric code from the command line against the installer
 * registry entry, then asks the server to validate the install, returning 0 on success and -1 on
 * any exception.
 */
using InstallerLib;
using System;

namespace Upgrade
{
    class Program
    {
        static int Main(string[] args)
        {
            try
            {
                // Fewer than two arguments throws here, which ends in -1.
                string f = args[0];
                string v = args[1];

                if (v.Length != 6)
                {
                    throw new ArgumentException();
                }

                int temp;
                // Int32.TryParse accepts a sign, so "-12345" passes both checks.
                if (!Int32.TryParse(v, out temp))
                {
                    throw new ArgumentException();
                }

                // 3. 使用RegistryManager类实现读取Installer的注册表实体
                FTMInstallEntry entry = RegistryManager.Default.GetFTMInstallEntry(false);
                // The hash below is computed from the entry, so these two fields are set first.
                entry.RunType = FTMInstallEntry.RunTypeFull;
                entry.SourceID = v;
                string hashsum = RegistryManager.Default.GetInstallHash(entry);

                if (f != hashsum)
                {
                    throw new ArgumentException();
                }

                RegistryManager.Default.CheckServerForValidInstall(entry);
                return 0;

            }
            catch (Exception)
            {
                return -1;
            }
        }
    }
}
