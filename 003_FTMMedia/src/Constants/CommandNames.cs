using System.Collections.Generic;

namespace FTM.Media.Constants
{
	/// <summary>
	/// List of command names registered for this module.
	/// </summary>
	internal class CommandNames : FTM.Shared.Constants.CommandNames
	{
		/// <summary>
		/// Module command name. It inherits the shared names, so both sets are reachable here.
		/// </summary>
		public const string ViewPicture = "ViewPicture";
	}
}
