/*
 * Builds the WPF application object by merging the shared resource dictionary first, then at most
 * one platform dictionary chosen by SystemVersion. For duplicate keys, the dictionary merged later
 * wins.
 */
using System;
using System.Windows;

namespace FTM.UI
{
    public class WpfApplication : Application
    {
        public WpfApplication()
        {
            // The application keeps running after its windows close until Shutdown is called
            // explicitly.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;

            AddResources(@"ApplicationResources.xaml");

            if (SystemVersion.Current.IsWindows7)
            {
                AddResources(@"PlatformSpecific/Windows7.xaml");
            }
            else if (SystemVersion.Current.IsWindows8)
            {
                AddResources(@"PlatformSpecific/Windows8.xaml");
            }
            else if (SystemVersion.Current.IsWindows10)
            {
                AddResources(@"PlatformSpecific/Windows10.xaml");
            }
        }

        private void AddResources(string path)
        {
            // The relative URI resolves inside the FTM.UI assembly's Resources folder. The as cast
            // yields null if the loaded root is not a ResourceDictionary.
            Resources.MergedDictionaries.Add(LoadComponent(new Uri(@"FTM.UI;component/Resources/" + path, UriKind.Relative)) as ResourceDictionary);
        }
    }
}
