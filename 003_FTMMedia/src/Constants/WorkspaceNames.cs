using System.Collections.Generic;

namespace FTM.Media.Constants
{
	/// <summary>
	/// List of workspace names registered for this module.
	/// </summary>
	internal class WorkspaceNames : FTM.Shared.Constants.WorkspaceNames
	{
	}
}
