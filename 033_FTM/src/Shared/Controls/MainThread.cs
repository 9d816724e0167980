/*
 * Captures the dispatcher of the thread that calls InitWithinUIThread and marshals actions to it.
 * GetCurrent returns null before that call. Calls already on that thread run inline.
 */
using System;
using System.Windows.Threading;
using System.Threading;

namespace FTM.Shared.Controls
{
    public class MainThread
    {
        private static MainThread _singleton;
        private Dispatcher _dispatcher;

        public static void InitWithinUIThread()
        {
            // Must run on the UI thread, because the constructor captures that thread's
            // dispatcher; calling again replaces the instance.
            _singleton = new MainThread();
        }

        public static MainThread GetCurrent()
        {
            return _singleton;
        }

        private MainThread()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
        }

        public void Invoke(Action act)
        {
            if (_dispatcher == null || _dispatcher.Thread == Thread.CurrentThread)
            {
                act();
            }
            else
            {
                _dispatcher.Invoke(act);
            }
        }

        public void Invoke(Action act, CancellationToken token)
        {
            if (_dispatcher == null || _dispatcher.Thread == Thread.CurrentThread)
            {
                // Inline, cancellation is checked once before running.
                if(!token.IsCancellationRequested)
                    act();
            }
            else
            {
                _dispatcher.Invoke(act, DispatcherPriority.Normal, token);
            }
        }

        public void BeginInvoke(Action act)
        {
            if (_dispatcher == null || _dispatcher.Thread == Thread.CurrentThread)
            {
                act();
            }
            else
            {
                // Queued without waiting, unlike the inline path, which runs before returning.
                _dispatcher.BeginInvoke(act);
            }
        }
    }
}
