/*
 * Empty subclass exposing the shared state member names under this namespace.
 */
namespace FTM.UI.TreeSharingModule.Constants
{
    class StateMemberNames : FTM.Shared.Constants.StateMemberNames
    {
    }
}
