/*
 * Extends the shared UI workspace names and adds no names of its own.
 */
namespace FTM.Connectivity.Constants {
	public class WorkspaceNames : FTM.UI.Common.Constants.WorkspaceNames {

		public WorkspaceNames () : base()
		{
		}

	}

}
