/*
 * Reuses the shared command name class in the media namespace, adding no members.
 */
namespace FTM.Media.Constants
{
	class CommandNames : FTM.Shared.Constants.CommandNames
	{
	}
}
