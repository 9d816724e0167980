/*
 * Adds GoOffline and GoOnline to the command names inherited from the shared UI constants.
 */
namespace FTM.Connectivity.Constants {
	public class CommandNames : FTM.UI.Common.Constants.CommandNames {

		public CommandNames () : base()
		{
		}

		public const string GoOffline = "GoOffline";
		public const string GoOnline = "GoOnline";

	}

}
