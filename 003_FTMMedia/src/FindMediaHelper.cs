using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using Microsoft.Practices.CompositeUI;

using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.UI.Common;
using static FTM.Data.BusinessRules;

namespace FTM.Media
{
	/// <summary>
	/// Functions to help find and fix media filename links
	/// </summary>
	public class FindMediaHelper
	{
		/// <summary>
		/// Function to find the media file
		/// </summary>
		/// 
		/// <param name="workItem">WorkItem class that has the access to send events</param>
		/// <param name="mediaFile">Filename that was not found</param>
		/// 
		/// <returns>True if a good filename was found, otherwise false</returns>
		public static bool FindMedia( WorkItem workItem, IMedia mediaFile )
		{
			// The single-argument overload drops the replaced flag and only reports whether a
			// usable file now exists.
			bool flag = false;

			return FindMedia( workItem, mediaFile, out flag );
		}

		/// <summary>
		/// Function to find the media file
		/// </summary>
		/// 
		/// <param name="workItem">WorkItem class that has the access to send events</param>
		/// <param name="mediaFile">Filename that was not found</param>
		/// <param name="wasReplaced">Indicates whether the media file was replaced or not</param>
		/// 
		/// <returns>True if a good filename was found, otherwise false</returns>
		public static bool FindMedia( WorkItem workItem, IMedia mediaFile, out bool wasReplaced )
		{
			// Assigned before the try so the out value is set on every return path, including the
			// catch.
			wasReplaced = false;

			// Any exception from the dialogs, the search or the file system ends as false.
			try {
				if ( workItem == null || mediaFile == null )
					return false;

				// A link that already resolves returns true with wasReplaced still false, and no
				// dialog is shown.
				if ( System.IO.File.Exists( mediaFile.Filename ) )
					return true;

				bool foundTheFile = false;

				using ( FileNotFoundDialog fnfDlg = new FileNotFoundDialog( mediaFile.Filename ) ) {
					DialogResult fnfResult;
					bool useManualSelect = false;

					// The dialog is shown again after a failed automatic search, with AutoSearch
					// cleared, so the user can choose manual selection next.
					while ( true ) {
						fnfResult = fnfDlg.ShowDialog( FTMApplicationContext.Instance.MainForm );
						if ( fnfResult != DialogResult.OK )
							break;

						useManualSelect = !fnfDlg.AutoSearch;

						if ( useManualSelect )
							break;

						using ( SearchingForDialog searchDlg = new SearchingForDialog( mediaFile.Filename ) ) {
							fnfResult = searchDlg.ShowDialog( FTMApplicationContext.Instance.MainForm );

							// Retry means the search gave up without a match.
							if ( fnfResult == DialogResult.Retry ) {
								MessageBox.Show( String.Format( Shared.GlobalStrings.CouldNotFindFile, mediaFile.Filename ), Shared.GlobalStrings.FileNotFound, MessageBoxButtons.OK );

								fnfDlg.AutoSearch = false;

								continue;
							}

							// No means the user asked to pick the file by hand; that happens after
							// the loop, once the search dialog is closed.
							if ( fnfResult == DialogResult.No ) {
								useManualSelect = true;
							}
							else if ( fnfResult == DialogResult.OK ) {
								// FixFileLink returns an empty string when the user cancels the
								// copy prompt; the link is then left as it was and the result is
								// false.
								string copiedFile = FixFileLink( workItem, searchDlg.Filename );

								if ( !String.IsNullOrEmpty( copiedFile ) ) {
									mediaFile.Filename = copiedFile;

									wasReplaced = true;

									foundTheFile = true;

									// update the global thumbnail cache
									FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail( mediaFile );
								}
							}

							// Every result except Retry ends the loop, including Cancel.
							break;
						}
					}

					if ( useManualSelect ) {
						SelectMediaHelper helper = new SelectMediaHelper();
						helper.Title = GlobalStrings.Find + Path.GetFileName( mediaFile.Filename );

						helper.Filename = mediaFile.Filename;

						helper.SelectFiles();

						// An empty result, as when the user cancels the copy prompt, leaves the link
						// as it was and the result false.
						string copiedFile = String.IsNullOrEmpty( helper.Filename ) ? "" : FixFileLink( workItem, helper.Filename );

						if ( !String.IsNullOrEmpty( copiedFile ) ) {
							mediaFile.Filename = copiedFile;

							wasReplaced = true;

							foundTheFile = true;

							// update the global thumbnail cache
							FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail( mediaFile );
						}
					}
				}

				// force caption info to be re-read later
				if ( foundTheFile ) {
					// Assigning Date to itself runs its setter; dropping it as a no-op would lose
					// whatever the setter does.
					mediaFile.Date = mediaFile.Date;

					try {
						// Failing to touch the file, for example when it is read-only, is ignored
						// so a found file still counts as found.
						File.SetLastWriteTimeUtc( mediaFile.Filename, DateTime.UtcNow );
					}
					catch {
					}
				}

				return foundTheFile;
			}
			catch {
				return false;
			}
		}

		/// <summary>
		/// Fix the filename link
		/// </summary>
		/// 
		/// <param name="foundFilename">new file name</param>
		/// 
		/// <returns>Path of fixed filename</returns>
		static string FixFileLink( WorkItem workItem, string foundFilename )
		{
			// Returns the copied path, the found path, or an empty string when the user cancels
			// the prompt or the setting matches none of the three modes.
			string fixedFilename = "";

			if ( Settings.Default.CopyMediaFiles == CopyMediaFilesWarning.AlwaysCopy ) {
				fixedFilename = CopyFile( workItem, foundFilename );
			}
			else if ( Settings.Default.CopyMediaFiles == CopyMediaFilesWarning.DontCopy ) {
				fixedFilename = foundFilename;
			}
			else if ( Settings.Default.CopyMediaFiles == CopyMediaFilesWarning.AskEachTime ) {
				if ( SelectSaveTypeDlg( workItem ) )
					fixedFilename = CopyFile( workItem, foundFilename );
			}

			return fixedFilename;
		}

		/// <summary>
		/// Show the user whether we should copy the files
		/// </summary>
		/// 
		/// <param name="wi">Current workitem</param>
		/// <returns>True if they say yes</returns>
		public static bool SelectSaveTypeDlg( WorkItem wi )
		{
			using ( FTM.Media.Views.CopyAndCategorizeView copyAndCategorizeView = new FTM.Media.Views.CopyAndCategorizeView() ) {
				copyAndCategorizeView.Height = 160;

				// Copy is preselected when copying is always on or the user chose copy last time.
				copyAndCategorizeView.CopyFiles = ( Settings.Default.CopyMediaFiles == CopyMediaFilesWarning.AlwaysCopy || Settings.Default.CopyMediaFilesDefault );

				// Returns true whenever OK is pressed; the copy-or-link choice itself goes to
				// CopyMediaFilesDefault.
				if ( copyAndCategorizeView.ShowDialog( FTMApplicationContext.Instance.MainForm ) == DialogResult.OK ) {
					Settings.Default.CopyMediaFilesDefault = copyAndCategorizeView.CopyFiles;

					// With the always-use box ticked, the prompt is turned off by switching the
					// setting to AlwaysCopy or DontCopy.
					if ( copyAndCategorizeView.AlwaysUseOptions ) {
						Settings.Default.CopyMediaFiles = ( copyAndCategorizeView.CopyFiles ? CopyMediaFilesWarning.AlwaysCopy : CopyMediaFilesWarning.DontCopy );
					}

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Indicates whether a given media filename exists in the current database
		/// </summary>
		/// <param name="fileName">Name of the file to test</param>
		/// <returns>The Media record in the database, or null if not found</returns>
		public static IMedia IsFileInDatabase( WorkItem workItem, string fileName )
		{
			return workItem.Services.Get<IDataService>().Media.Find( media => {
				// Exact, case-sensitive comparison of the full path.
				return media.Filename == fileName;
			} );
		}

		/// <summary>
		/// Determines if the file has been replaced in the database previously. If so, the
		/// current file record is renamed to that of the previously
		/// replaced media file
		/// </summary>
		/// <param name="workItem">WorkItem class that has the access to send events</param>
		/// <param name="mediaFile">Missing file info</param>
		/// <returns>True if linking to file replaced in database</returns>
		public static bool IsMediaInDatabase( WorkItem workItem, IMedia mediaFile )
		{
			bool foundFile = false;

			//
			// Make sure this file is not someplace else in the filesystem, it may
			// be because there are two copies of FT on the machine, both pointing
			// to the same db.
			//
			var newFile = workItem.Services.Get<IDataService>().Media.Find( media => {
				// Matches on the file name alone, ignoring the folder; the first record with that
				// name is used.
				return Path.GetFileName(media.Filename) == Path.GetFileName(mediaFile.Filename);
			} );

			if ( newFile != null && !String.IsNullOrEmpty( newFile.Filename ) ) {
				// Renames only when the other record's file is present on disk.
				if ( File.Exists( newFile.Filename ) ) {
					foundFile = Data.BusinessRules.Media.Rename( mediaFile, newFile.Filename );
				}
			}

			return foundFile;
		}

		/// <summary>
		/// Copy a file to the media directory, if needed
		/// </summary>
		/// 
		/// <param name="filename">Filename to copy</param>
		/// 
		/// <returns>New path of file</returns>
		static string CopyFile( WorkItem workItem, string filename )
		{
			// The controller copies lists, so the single file is wrapped in one.
			IList<string> files = new List<string>(1);
			files.Add( filename );

			Controllers.CopyMediaController copyCtrl = new Controllers.CopyMediaController();
			copyCtrl.DataService = workItem.Services.Get<IDataService>( true );

			copyCtrl.CopyFilesToMediaDirectory( files );

			// When nothing was copied the original path is returned, so the file is linked where
			// it is.
			return ( copyCtrl.CopiedFiles.Count > 0 ) ? copyCtrl.CopiedFiles[0] : filename;
		}
	}
}
