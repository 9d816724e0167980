/*
 * Names the source of a failed tree-file operation, such as opening or importing.
 */
namespace FTM.Shared.Instrumentation
{
    public enum AppFileSourceFailedSource
    {
        NewTree,
        OpenTree,
        Import,
        Restore,
        Fenbera,
        TreeVault,
        FamilySearch
    }
}
