/*
 * Internal contract between AlphaMediaPlayerWpf and its view model. It covers the play commands,
 * the volume range and the shown tap file with change notification. It also has methods that show
 * a file as an album, a story or a person's spots, and one that selects a spot.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using FTM.Shared.AlbumWalk.Interfaces;

namespace FTM.Media.Views
{
    internal interface IAwPlayerVM : INotifyPropertyChanged
    {
        bool IsPlaying { get; }
        ICommand StopCommand { get; }
        ICommand PlayCommand { get; }
        ICommand PauseCommand { get; }
        Action<string> AWStorySpotSelectionChanged { get; set; }
        IAlbumWalkTapFile AlbumWalkTapFile { get; }

        void DisplayAlbum(IAlbumWalkTapFile awFile);

        /// <summary>
        /// Displays AW story from the beginning to the end
        /// </summary>
        void DisplayStory(IAlbumWalkTapFile awFile, AwPlayerMode mode = AwPlayerMode.SingleStory);

        /// <summary>
        /// Displays AW spots associated with person
        /// </summary>
        void DisplayPerson(IAlbumWalkTapFile awFile, long? person);

        double VolumeMin { get; }
        double VolumeMax { get; }
        double VolumeCurrent { get; set; }
        /// <summary>
        /// AlphaMediaPlayerWpf calls this after each display to select the last chosen spot again.
        /// </summary>
        void SelectAWSpot(string spotId, bool isVisible);

        void SetIgnoreSleepFails();

        void Refresh();
    }
}
