/*
 * Reuses the shared workspace name class in the media namespace, adding no members.
 */
namespace FTM.Media.Constants
{
	class WorkspaceNames : FTM.Shared.Constants.WorkspaceNames
	{
	}
}
