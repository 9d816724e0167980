using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FTM.Shared.AlbumWalk.Interfaces
{
	/// <summary>
	/// Inherits IDisposable and the backup members, so each tap file instance must be disposed by
	/// whoever owns it.
	/// </summary>
	public interface IAlbumWalkTapFile : IAlbumWalkTapFileBackup, IDisposable
	{
		/// sets AutoPlay file property
		bool AutoPlay { get; set; }

		/// <summary>AlbumWalk spot change keeper</summary>
		IAlbumWalkSpotChangeAggregator SpotChangeAggregator { get; }

		/// set if tap file association is single
		IAWTapAlbum Album { get; }

		/// other stories related to current album (non-empty collection implies multiple stories variant, when Album non-null)
		IReadOnlyList<Task<IAlbumWalkTapFile>> AlbumStoriesLazy { get; }

		/// index of story related to story in current album (when album is set); 0 otherwise
		int IndexInAlbum { get; }

		/// the story file data/json
		IAWTapDataJSON TapData { get; }

		/// the story image file path
		string ImageFilePath { get; }

        /// <summary>Gets the file name of the background audio associated with this story</summary>
        string BackgroundAudioFilePath { get; } 
		
		/// Signals that the story file content is valid (as much as possible checked).
        /// Use this property after reading of a story file
        /// (use with IAlbumWalkTapFilePool.EnsureAlbumStoryFiles(..))
		bool IsValid { get; }

		/// <summary>"Safely" gets the FTM temporary audio file path associated with specific spot audio file.</summary>
		string GetSpotAudioFilePath(string spotId);

		/// <summary>"Safely" gets the FTM temporary audio file path associated with specific audio fragment file</summary>
		string GetSpotAudioFragmentFilePath(string audioFragmentId);

		/// <summary>Gets the path to a transcription file related to a spot with specified Id</summary>
		string GetSpotTranscriptionFilePath(string spotId);

        /// <summary>Saves the story into its owning tap file.</summary>
        void Save();

        /// <summary>Saves only the altered image and transcription files. </summary>
        void SaveStoryImageFile();

        /// <summary>Saves the story image file into the task file. </summary>
        void SaveStory();

        /// <summary>Changes source image file definition as taken from passed path.
        /// Actual file placing in cache folder will happen in SaveImageFile</summary>
        void SetStoryImageFile(string imageFilePath);
		
		/// <summary>
		/// save defaults to true when left out. Pass false to defer saving.
		/// </summary>
		void SetStorySpotCenter(string spotId, string centerValues, bool save = true);
		/// <summary>
		/// radius is nullable here, matching IAWTapSpot.Radius, while the aggregator records radius
		/// changes as plain doubles.
		/// </summary>
		void SetStorySpotRadius(string spotId, double? radius, bool save = true);
		void SetStorySpotLinkedPerson(string spotId, IPerson person, bool save = true);

		/// <summary>
		/// AlbumWalk Sound sport changed event (e.g. when transcription file name changed)
		/// </summary>
		event EventHandler<IAWTapSpot> SoundSpotChanged;

        /// <summary>
        /// Gets a transcript from story's sound file
        /// </summary>
        string GetStoryTranscript();
    }

    /// <summary>
    /// According to the member docs, the order is CreateBackup before editing, then RestoreBackup
    /// on cancel or RemoveBackup otherwise. HasBackup tells whether backup files are present.
    /// </summary>
    public interface IAlbumWalkTapFileBackup
    {
		/// <summary>path to story image file backup copy, used to restore story image file after cancel operation</summary>
        string BackupStoryImageFilePath { get; }

        /// <summary>whether backup files are set</summary>
        bool HasBackup { get; }

        /// <summary>creation of backup files, if possible</summary>
        void CreateBackup();

        /// <summary>removal of backup files, if exists</summary>
        void RemoveBackup();

        /// <summary>recovering data from backup files, if exists</summary>
        void RestoreBackup();
    }
}
