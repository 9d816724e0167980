using System.Threading;
using System.Threading.Tasks;

namespace System.Net
{
	/// <summary>
	/// Async response for the installer's web requests, honouring the request's Timeout and a
	/// cancellation token (both abort the request).
	/// </summary>
	public static class WebRequestInstallerExtensions
	{
		public static async Task<WebResponse> GetResponseAsyncInstaller(this WebRequest request, CancellationToken token)
		{
			if (request == null)
			{
				throw new ArgumentNullException("request");
			}

			using (token.Register(request.Abort))
			{
				Task<WebResponse> responseTask = request.GetResponseAsync();
				if (request.Timeout != Timeout.Infinite
					&& await Task.WhenAny(responseTask, Task.Delay(request.Timeout)).ConfigureAwait(false) != responseTask)
				{
					request.Abort();
					throw new WebException("No response was received during the time-out period for a request.", WebExceptionStatus.Timeout);
				}
				return await responseTask.ConfigureAwait(false);
			}
		}
	}
}
