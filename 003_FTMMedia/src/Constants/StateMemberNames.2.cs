/*
 * Reuses the shared state member name class in the media namespace, adding no members.
 */
namespace FTM.Media.Constants
{
	class StateMemberNames : FTM.Shared.Constants.StateMemberNames
	{
	}
}
