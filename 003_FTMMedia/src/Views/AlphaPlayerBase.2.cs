/*
 * Exposes a subclass-supplied WinForms control as a media player: Name, Visible and Dock read and
 * write that control via ToControl. Subclasses implement DisplayMedia and call OnPageDisplayed to
 * raise PageDisplayed.
 */
#region

using System;
using System.Windows.Forms;

#endregion

namespace FTM.Media.Views
{
    public abstract class AlphaPlayerBase
    {
        protected static string LastAwalkfile { get; set; }

        /// <summary>
        /// Starts with an empty handler, so raising the event works with no subscribers.
        /// </summary>
        public event EventHandler PageDisplayed = (c, e) => { };

        public string Name
        {
            get { return ToControl().Name; }
            set { ToControl().Name = value; }
        }

        public virtual bool Visible
        {
            get { return ToControl().Visible; }
            set { ToControl().Visible = value; }
        }

        public DockStyle Dock
        {
            get { return ToControl().Dock; }
            set { ToControl().Dock = value; }
        }

        protected void OnPageDisplayed()
        {
            PageDisplayed?.Invoke(this, new EventArgs());
        }

        public abstract void DisplayMedia(string mediaPath);

        protected abstract Control ToControl();

        /// <summary>
        /// A null player converts to a null Control instead of throwing.
        /// </summary>
        public static implicit operator Control(AlphaPlayerBase alpaPlayer)
        {
            return alpaPlayer?.ToControl();
        }
    }
}
