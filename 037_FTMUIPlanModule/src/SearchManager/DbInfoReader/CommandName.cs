/*
 * Names the values a database info reader can request; Icon and HomePersonSex each also have a
 * separate OlderVersion entry.
 */
namespace FTM.UI.PlanModule.SearchManager.DbInfoReader
{
    enum CommandName
    {
        ErrorCode,
        FenberaState,
        DateModification,
        FamilySearchState,
        FilePath,
        Icon,
        IconOlderVersion,
        MediaCount,
        PeopleCount,
        PersonHome,
        TreeName,
        TreeVaultState,
        HomePersonSex,
        HomePersonSexOlderVersion,
        FenberaTreeName,
        FenberaTreeId
    }
}
