using System.Collections.Generic;

namespace FTM.Media.Constants
{
	/// <summary>
	/// List of state member names registered for this module.
	/// </summary>
	internal class StateMemberNames : FTM.Shared.Constants.StateMemberNames
	{
	}
}
