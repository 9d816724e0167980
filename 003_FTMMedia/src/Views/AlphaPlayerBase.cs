/*
 * Shared base for media player controls: derived classes supply the volume bounds, the current
 * volume, media display and refresh, while the base keeps the playing flag and raises
 * PageDisplayed through OnPageDisplayed.
 */
using System;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Controls.WPFUtils;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
    /// <inheritdoc />
    public abstract class AlphaPlayerBase : WpfControlWrapper, IVolumable
    {
        /// <summary>
        ///     Минимально возможное значение громкости.
        /// </summary>
        public abstract double VolumeMin { get; }

        /// <summary>
        ///     Максимально возможное значение громкости.
        /// </summary>
        public abstract double VolumeMax { get; }

        /// <summary>
        ///     Текущее значение громкости.
        /// </summary>
        public abstract double VolumeCurrent { get; set; }

        public abstract void DisplayMedia(IMedia tapMedia, bool isRefresh = false, AwPlayerMode mode = AwPlayerMode.SingleStory);

        public virtual event EventHandler<IAWTapSpot> SoundSpotChanged;

        /// <summary>
        /// Starts with an empty handler, so raising it needs no subscribers.
        /// </summary>
        public event EventHandler PageDisplayed = (s, e1) => { };

        public virtual event EventHandler StateChanged;

        public abstract Action<string> AWStorySpotSelectionChanged { set; }

        public bool IsPlaying { get; protected set; }

        /// <summary>
        /// Static, so this value and LastAwalkSelectedSpot are shared by every player instance
        /// rather than kept per control.
        /// </summary>
        protected static string LastAwalkfile { get; set; }

        protected static string LastAwalkSelectedSpot { get; set; }

        public abstract void Refresh();

        protected void OnPageDisplayed()
        {
            PageDisplayed?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Does nothing here; it is virtual so a derived class can add its own detaching.
        /// </summary>
        internal virtual void Unsubscribe()
        {
        }
    }
}
