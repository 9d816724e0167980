/*
 * Enumerations for tree lists: the file group, the tree's location, the open action and the file
 * format.
 */
using FTM.Shared;
using FTM.UI.PlanModule.SearchManager.Interfaces;

namespace FTM.UI.PlanModule.SearchManager
{
    public enum LocalTreeGroup
    {
        Document,
        Backup,
        Gedcom
    }

    public enum TreeLocation
    {
        Recent,
        FtmFolder,
        Fenbera,
        TreeVault,
        Local
    }

    public enum OpenAction
    {
        Import,
        Open,
        Restore,
        Abort
    }

    public enum FTMFileVersion
    {
        OLD_NONSQLVERSION,
        NONFTM_GEDCOM,
        OLD_SQLITEVERSION,
        DDA,
        DDA3,
        FTM2014,
        FTM2014_1,
        FTM2017,
        FTM2019,
        FTM2022,
        /// <summary>
        /// LAST_VERSION shares value 9 with FTM2022, so comparisons against it follow the newest
        /// format, but ToString on 9 may give either name.
        /// </summary>
        LAST_VERSION = FTM2022
    }
}
