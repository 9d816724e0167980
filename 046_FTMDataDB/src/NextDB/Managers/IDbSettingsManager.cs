using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the file settings of the tree file.
    /// </summary>
    public interface IDbSettingsManager : IDbDataManager<IDbSetting>
    {
        /// <summary>
        /// The setting of that name.
        /// </summary>
        IDbSetting Get(string name);

        /// <summary>
        /// Writes the setting, making it when the file has none of that name.
        /// </summary>
        void Set(string name, string value);
        string ProjectId { get; set; }
        int HomePerson { get; set; }

        /// <summary>
        /// The task list's category filter, kept in numbered settings TasksFilteredCategoriesList0, 1, ...
        /// (read up to the first empty one) and given back joined.
        /// </summary>
        string TasksFilteredCategoriesList { get; }

        /// <summary>
        /// How many changes the file's change log (and so undo) keeps; 5000 until set.
        /// </summary>
        int ChangeMacroCommandMaxCount { get; set; }

        /// <summary>
        /// The name the tree file was renamed to in the program, and which places (flags of
        /// RenameToFileNameRedBy) have since seen the rename; blank and 0 when none is pending.
        /// </summary>
        string RenameToFileName { get; set; }
        int RenameToFileNameRedBy { get; set; }

        /// <summary>
        /// Whether the user was told that the restored tree's guest list was restored with it.
        /// </summary>
        bool RestoreGuestListAlertWasShown { get; set; }

        /// <summary>
        /// The family circle level the Connect workspace's people lists last showed.
        /// </summary>
        int ConnectWorkspaceLastCircleLevel { get; set; }

        /// <summary>
        /// The living adults (or people with an e-mail) of the tree when the Connect workspace last
        /// listed them, by id.
        /// </summary>
        IList<int> ConnectWorkspaceLastLivingPersonsList { get; set; }

        /// <summary>
        /// The Setting table's provider, to commit its pending writes.
        /// </summary>
        FTM.Data.DF.DataObjectProvider.ISettingsProvider SettingsProvider { get; }

        /// <summary>
        /// The tree's automatic reference numbers (RIN) for people and unions: enabled as 1 or 0,
        /// the numbering option and its value, kept in the file so they follow the tree.
        /// </summary>
        int AutoRinPersonEnabled { get; set; }
        int AutoRinPersonOption { get; set; }
        string AutoRinPersonValue { get; set; }
        int AutoRinUnionEnabled { get; set; }
        int AutoRinUnionOption { get; set; }
        string AutoRinUnionValue { get; set; }

        /// <summary>
        /// The online tree an initial upload made and has not finished; blank when none.
        /// </summary>
        string FenberaTempTree { get; set; }

        /// <summary>
        /// Raised with the time (UTC) of each change saved to the file.
        /// </summary>
        event EventHandler<FTM.Shared.EventArgs<DateTime>> LatestDateTimeLocalChanged;
    }
}
