/*
 * Brings the shared state member names into this namespace, adding none of its own.
 */
namespace FTM.UI.PublishModule.Constants
{
    public class StateMemberNames : FTM.Shared.Constants.StateMemberNames
    {
    }
}
