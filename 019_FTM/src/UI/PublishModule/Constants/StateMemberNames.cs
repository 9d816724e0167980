/*
 * Exposes the shared state member names under the publish module namespace by empty inheritance.
 */
using FTM.Shared.Constants;

namespace FTM.UI.PublishModule.Constants
{
    public class StateMemberNames : FTM.Shared.Constants.StateMemberNames
    {
    }
}
