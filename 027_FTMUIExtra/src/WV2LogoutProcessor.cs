/*
 * Logout handler that needs the UI dispatcher to be set through SetDispatcher first; without it,
 * MakeLogout returns at once. Calls from other threads are marshalled onto that dispatcher. There,
 * LogoutInternal constructs a WebView2WPF and returns an already completed task.
 */
using System;
using System.Security.Permissions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using FTM.UI.Common;
using WebServiceProxies.API3.Authorization;

namespace FTM.UI.Extra
{
  public class WV2LogoutProcessor : IOpenIDLogoutDialog
  {
    

    /// <summary>
    /// Static, so one dispatcher is shared by every instance.
    /// </summary>
    private static Dispatcher _dispatcher
    {
      get;
      set;
    } = null;

    public static void SetDispatcher(Dispatcher dispatcher)
    {
      _dispatcher = dispatcher;
    }

    public async Task MakeLogout(string urlLogout, CancellationToken cancellationToken = default)
    {
      if (_dispatcher == null)
        return;

      if (!_dispatcher.CheckAccess())
      {
        // InvokeAsync yields a DispatcherOperation wrapping the Task from LogoutInternal; the
        // first await gets that Task, the second waits for it.
        await await _dispatcher.InvokeAsync(() => LogoutInternal(urlLogout, cancellationToken));
      }
      else
      {
        await LogoutInternal(urlLogout, cancellationToken);
      }
    }

    private static Task LogoutInternal(string urlLogout, CancellationToken cancellationToken)
    {
      var win = new WebView2WPF();

      return Task.CompletedTask;
    }

    [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    public void DoEvents()
    {
      // Pushes a nested frame that keeps processing dispatcher work until the Background-priority
      // ExitFrame callback stops it, so work queued at higher priority runs first.
      DispatcherFrame frame = new DispatcherFrame();
      Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrame), frame);
      Dispatcher.PushFrame(frame);
    }
    public object ExitFrame(object f)
    {
      ((DispatcherFrame)f).Continue = false;

      return null;
    }

    bool IOpenIDLogoutDialog.ClearCookes(string host)
    {
      // Reports success for any host without using it.
      return true;
    }
  }
}
