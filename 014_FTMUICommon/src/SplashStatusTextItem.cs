/*
 * Holds a splash status text and a minimum display time span, both readonly and fixed at
 * construction.
 */
using System;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    public class SplashStatusTextItem
    {
        public readonly TimeSpan MinimumTimeSpanDisplayed;
        public readonly string Text;

        /// <summary>
        /// The text-only form passes TimeSpan.Zero as the minimum display time.
        /// </summary>
        public SplashStatusTextItem(string text)
            : this(text, TimeSpan.Zero)

        { }

        public SplashStatusTextItem(string text, TimeSpan minimumTimeSpanDisplayed)
        {
            this.Text = text;
            this.MinimumTimeSpanDisplayed = minimumTimeSpanDisplayed;
        }
    }
}
