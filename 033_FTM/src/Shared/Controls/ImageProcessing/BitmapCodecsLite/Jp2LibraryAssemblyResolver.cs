using System;
using System.IO;
using System.Reflection;

namespace FTM.Shared.Controls.ImageProcessing.BitmapCodecsLite
{
    /// <summary>
    /// jp2lib is built per platform: when it is not found beside the program, it is loaded from the
    /// x64 or x86 folder there that matches the process.
    /// </summary>
    public static class Jp2LibraryAssemblyResolver
    {
        private const string Jp2LibraryName = "jp2lib";
        private static bool _started;

        public static void Start()
        {
            if (_started)
            {
                return;
            }

            _started = true;
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (!string.Equals(new AssemblyName(args.Name).Name, Jp2LibraryName, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Environment.Is64BitProcess ? "x64" : "x86", Jp2LibraryName + ".dll");
            return File.Exists(path) ? Assembly.LoadFrom(path) : null;
        }
    }
}
