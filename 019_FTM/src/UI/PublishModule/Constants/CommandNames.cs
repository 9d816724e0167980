/*
 * Exposes the common command names under the publish module namespace through empty inheritance.
 */
namespace FTM.UI.PublishModule.Constants
{
    public class CommandNames : FTM.UI.Common.Constants.CommandNames
    {
    }
}
