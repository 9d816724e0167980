/*
 * Forwards script calls for copilot data, diagnostic reports and URL clicks to ScriptProvider,
 * returning the copilot data string as given.
 */
namespace FTM.Shared.JavaScriptObjects
{
	public partial class JavaScriptBrowserObject
	{
		public string getCopilotData()
		{
			return ScriptProvider.GetCopilotData();
		}

		/// <summary>
		/// The url goes to ScriptProvider unchecked.
		/// </summary>
		public void saveDiagnosticReport(string url)
		{
			ScriptProvider.SaveDiagnosticReport(url);
		}

		public void pageReload(string pageReload)
		{

		}

		public void notifyURLClick(string url)
		{
			ScriptProvider.notifyURLClick(url);
		}
	}
}
