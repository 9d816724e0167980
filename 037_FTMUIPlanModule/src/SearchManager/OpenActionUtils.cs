using System;
using System.IO;
using System.Linq;
using FTM.Shared;

namespace FTM.UI.PlanModule.SearchManager
{
    /// <summary>
    /// What opening a file by its name does: a tree file opens, a backup restores, a file of
    /// GEDCOM, gedzip, an older tree or another program is imported as a new tree; anything else
    /// is not opened.
    /// </summary>
    public static class OpenActionUtils
    {
        private static readonly string[] ImportExtensions =
        {
            ".ged", ".gedzip", ".zip", ".ftw", ".fbk", ".leg", ".fdb", ".tmg", ".pjc", ".paf", ".uds"
        };

        public static OpenAction GetOpenActionForFile(string fileName)
        {
            var ext = Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant();
            if (ext == ".ftm" || ext == "." + Settings.Default.ProjectExtension.ToLowerInvariant())
            {
                return OpenAction.Open;
            }
            if (ext == ".ftmb")
            {
                return OpenAction.Restore;
            }
            if (ImportExtensions.Contains(ext))
            {
                return OpenAction.Import;
            }
            return OpenAction.Abort;
        }
    }
}
