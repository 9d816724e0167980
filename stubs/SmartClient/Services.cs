// Stand-in for the module catalog store of the smart-client library
// (Microsoft.Practices.SmartClient.Library.Services). Written from the callers in this project.
using System;
using System.IO;
using Microsoft.Practices.CompositeUI.Services;

namespace Microsoft.Practices.SmartClient.Library.Services
{
    /// <summary>
    /// Reads the module catalog file (ProfileCatalog.xml by default; a relative path is taken
    /// against the application folder). The file lists ModuleInfo elements with an AssemblyFile
    /// attribute, loaded in document order.
    /// </summary>
    public class ProfileCatalogModuleInfoStore : IModuleInfoStore
    {
        public string CatalogFilePath { get; set; } = "ProfileCatalog.xml";

        public string GetModuleListXml()
        {
            string path = Path.IsPathRooted(CatalogFilePath) ? CatalogFilePath : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CatalogFilePath);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }
    }
}
