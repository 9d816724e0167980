using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using FTM.Shared.AlbumWalk.Interfaces;

namespace FTM.Media.Views
{
	/// <summary>
	/// Interface of main AlbumWalk player view model
	/// </summary>
    public interface IAwPlayerVM : IVolumable, INotifyPropertyChanged
    {
        #region properties

        /// <summary>
        /// Current AlbumWalk story file
        /// </summary>
        IAlbumWalkTapFile AlbumWalkTapFile { get; }

        /// <summary>
        /// Is player playing or pausing (not stopped)
        /// </summary>
        bool IsPlaying { get; }

        /// <summary>
        /// Is edit mode available
        /// </summary>
        bool IsEditModeAvailable { get; set; }

        /// <summary>
        /// Command for playing start, resume and spot starting a story without title
        /// </summary>
        ICommand PlayCommand { get; }

        /// <summary>
        /// Command for pausing
        /// </summary>
        ICommand PauseCommand { get; } 

        /// <summary>
        /// Command for stopping
        /// </summary>
        ICommand StopCommand { get; }

	    /// <summary>Changed by VM when switching between slides in storries. UI should select right spot</summary>
		Action<string> AWStorySpotSelectionChanged { set; }

		#endregion

		#region methods

		/// <summary>Called by host or UI, AWPlayer VM should open a new story</summary>
		void DisplayStory(IAlbumWalkTapFile albumStoryTapFile, AwPlayerMode mode = AwPlayerMode.SingleStory);

		/// <summary>Called by host or UI, AWPlayer VM should open a new or drop person</summary>
		void DisplayPerson(IAlbumWalkTapFile albumStoryTapFile, long personId);

		/// <summary>Refresh cached data without UI changing</summary>
		void Refresh();

		/// <summary>Called by UI, update selection on timeline</summary>
		void SelectAWSpot(string spotId, bool showTitle = false);

		/// <summary>
		/// Takes no argument, so it can only switch the setting on. This interface has no member
		/// that switches it back.
		/// </summary>
		void SetIgnoreSleepFails();

		#endregion
    }
}
