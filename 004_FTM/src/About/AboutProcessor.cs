/*
 * Runs the About screens as a chain of modal dialogs: each closed dialog's State picks the next
 * screen, so About and Credits can alternate until one returns None or any other state breaks the
 * loop.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace FTM.About
{
    public class AboutProcessor
    {
        public static void ShowDialog()
        {
            AboutState state = AboutState.About;
            while (state != AboutState.None)
            {
                if (state == AboutState.About)
                {
                    AboutMain am = new AboutMain();
                    am.ShowDialog();
                    state = am.State;
                }
                else if (state == AboutState.Credits)
                {
                    AboutCredits ac = new AboutCredits();
                    ac.ShowDialog();
                    state = ac.State;
                }
                else
                {
                    break;
                }
            }
        }
    }
}
