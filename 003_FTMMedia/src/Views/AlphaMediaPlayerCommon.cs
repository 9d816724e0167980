/*
 * Defines the contract shared by the media players, the display modes they accept, and an ordering
 * of media links by owner. The comparer builds a string key for each owner and compares the two
 * keys as strings.
 */
using System;
using System.Collections.Generic;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views

{
    internal class ItemToStringComparer : IComparer<MediaLink>
    {
        public ItemToStringComparer()
        {
        }

        /// <summary>
        /// Both sides get their key the same way. A person owner gives its family name, or its
        /// whole name when the family name is null. Any other owner gives its ToString. For
        /// example, owners with family names Smith and Taylor sort in that order whatever their
        /// given names are. The result comes from string.CompareTo, which is culture-sensitive.
        /// </summary>
        public int Compare(MediaLink x, MediaLink y)
        {
            var objX = string.Empty;
            var objY = string.Empty;

            if (x.Owner is IPerson)
            {
                if ((x.Owner as IPerson).Name.FamilyName != null)
                {
                    objX = (x.Owner as IPerson).Name.FamilyName.ToString();
                }
                else
                {
                    objX = (x.Owner as IPerson).Name.ToString();
                }
            }
            else
            {
                objX = x.Owner.ToString();
            }

            if (y.Owner is IPerson)
            {
                if ((y.Owner as IPerson).Name.FamilyName != null)
                {
                    objY = (y.Owner as IPerson).Name.FamilyName.ToString();
                }
                else
                {
                    objY = (y.Owner as IPerson).Name.ToString();
                }
            }
            else
            {
                objY = y.Owner.ToString();
            }

            return objX.CompareTo(objY);
        }
    }

    public interface IAlphaMediaPlayer
    {
        Action<string> AWStorySpotSelectionChanged { set; }
        void DisplayMedia(IMedia tapMedia, bool isRefresh = false, AwPlayerMode mode = AwPlayerMode.SingleStory);
        double VolumeMin { get; }
        double VolumeMax { get; }
        double VolumeCurrent { get; set; }

        void Refresh();
    }

    /// <summary>
    /// Chooses how DisplayMedia presents a file. The WPF player uses SinglePage for preview, and
    /// uses SingleSpot together with a stored person id.
    /// </summary>
    public enum AwPlayerMode
    {
        SingleStory,
        AlbumSlideShow,
        SingleSpot,
        Person,
        SinglePage,
        None
    }
}
