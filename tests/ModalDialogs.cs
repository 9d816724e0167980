using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// Modal dialogs in the tests: shown on an STA thread with a loop of their own, handled by a timer once up.
    /// </summary>
    internal static class ModalDialogs
    {
        // The view, its presenter and the dialog live on an STA thread of their own, as on the
        // program's UI thread (a view's event subscriptions run on the thread that made it).
        internal static void OnUiThread(Action body)
        {
            Exception error = null;
            var thread = new System.Threading.Thread(() =>
            {
                try { body(); } catch (Exception ex) { error = ex; }
                // A form left open here would stay the first open form with no loop to answer it.
                foreach (var form in Application.OpenForms.Cast<Form>().Where(f => !f.InvokeRequired).ToList())
                    try { form.Dispose(); } catch (Exception) { }
            });
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw error;
        }

        // Runs open, which shows a modal dialog, with the dialog handled by atShow once it is up.
        internal static void Modal(Action open, Action<Form> atShow)
        {
            bool shown = false;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form == null)
                    return;
                timer.Stop();
                shown = true;
                try { atShow(form); }
                finally { if (form.Visible) form.Close(); }
            };
            timer.Start();
            open();
            timer.Dispose();
            Assert.True(shown);
        }
    }
}
