/*
 * Runs an action against a WinForms control on that control's UI thread, or queues it until the
 * control's handle exists. ProcessWithDeferred returns true when the action ran or was posted, and
 * false when the control is null or disposed or the action was deferred. ControlOnHandleCreated is
 * subscribed per control when the first action is deferred; it drains that control's queue in
 * order and then removes the entry. One lock guards lookups and changes of the shared storage.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FTM.Shared.Controls.WinForm
{
    public static class UiActionHelper
    {
        /// <summary>
        /// Holds a reference to each control until its handle is created and its queue is drained.
        /// </summary>
        private static readonly IDictionary<Control, Queue<Action>> DeferredActionStorage = new ConcurrentDictionary<Control, Queue<Action>>();

        private static readonly object DeferredActionLock = new object();

        public static bool ProcessWithDeferred(Control contextControl, Action uiAction)
        {
            if (contextControl == null || contextControl.IsDisposed)
            {
                return false;
            }

            // For controls that don't have a handle, we can't invoke, need to defer this process
            lock (DeferredActionLock)
            {
                // Checked under the lock, so a deferral and the handler's lookup of the same
                // control don't interleave.
                if (!contextControl.IsHandleCreated)
                {
                    if (DeferredActionStorage.TryGetValue(contextControl, out var actions))
                    {
                        actions.Enqueue(uiAction);
                    }
                    else
                    {
                        // The handler is attached only when the control's first action is queued,
                        // giving one subscription per queued control.
                        DeferredActionStorage.Add(contextControl, new Queue<Action>(new[]{uiAction}));
                        contextControl.HandleCreated += ControlOnHandleCreated;
                    }

                    return false;
                }
            }

            // From another thread the action is posted asynchronously; otherwise it runs inline
            // before this method returns. A null action with a live handle still returns true.
            if (contextControl.InvokeRequired && uiAction != null)
            {
                contextControl.BeginInvoke(uiAction);
            }
            else
            {
                uiAction?.Invoke();
            }

            return true;
        }

        private static void ControlOnHandleCreated(object sender, EventArgs e)
        {
            var control = sender as Control;
            if (control == null)
            {
                return;
            }

            // Detached at once, so a later handle recreation doesn't drain again.
            control.HandleCreated -= ControlOnHandleCreated;

            Queue<Action> actions;
            lock (DeferredActionLock)
            {
                if (!DeferredActionStorage.TryGetValue(control, out actions))
                {
                    return;
                }
            }

            // Make sure the deferred action was removed even it's failed
            try
            {
                // Looking for BeginInvoke on purpose, since if the handle has just created, it needs some time for initializing
                if (control.InvokeRequired)
                {
                    // Actions are posted in the order they were queued; nulls are skipped.
                    while (actions.Count > 0)
                    {
                        Action action = actions.Dequeue();
                        if (action != null)
                        {
                            control.BeginInvoke(action);
                        }
                    }

                    return;
                }

                while (actions.Count > 0)
                {
                    actions.Dequeue()?.Invoke();
                }
            }
            finally
            {
                // The entry is removed even when an action throws, so a later deferral starts a
                // new queue and subscription.
                DeferredActionStorage.Remove(control);
            }
        }
    }
}
