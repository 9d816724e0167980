using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using FTM.Shared.Services;

namespace FTM
{
	/// <summary>
	/// Runs work on the UI thread through the dispatcher of the thread that created the main form.
	/// </summary>
	public class FtmExecutionContext : IFtmExecutionContext
	{
		private readonly Dispatcher _dispatcher;

		public FtmExecutionContext(Dispatcher dispatcher)
		{
			_dispatcher = dispatcher;
		}

		public void InvokeInUI(Action action)
		{
			_dispatcher.Invoke(action);
		}

		public T InvokeInUI<T>(Func<T> func)
		{
			return _dispatcher.Invoke(func);
		}

		public Task InvokeInUIAsync(Action action)
		{
			return _dispatcher.InvokeAsync(action).Task;
		}

		public Task<T> InvokeInUIAsync<T>(Func<T> func)
		{
			return _dispatcher.InvokeAsync(func).Task;
		}
	}
}
