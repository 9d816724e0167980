/*
 * String name of the workspace that holds modal windows.
 */
namespace FTM.Shared.Constants
{
    public class WorkspaceNames
    {
        public const string ModalWindows = "ModalWindows";
    }
}
