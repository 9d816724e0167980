using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;

using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.UI.Common.Categories;
using FTM.Media.Controllers;

namespace FTM.Media.Views
{
	/// <summary>
	/// Handles copy media
	/// </summary>
	public class CopyMediaViewController : CopyMediaController
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CopyMediaViewController() : base()
		{
		}

		/// <summary>
		/// Initializes the category manager
		/// </summary>
		public override void Run()
		{
			// initializes the category Manager
			this.InitializeCategoryManager();
		}

		/// <summary>
		/// Save the selected categories
		/// </summary>
		protected void SaveSelectedCategories()
		{
			// When there are no categories, any earlier SelectedCategories entry is left
			// unchanged.
			if (categoryManager != null && categoryManager.HasCategories)
			{
				WorkItem.State[ "SelectedCategories" ] = categoryManager.Categories;
			}
		}

		/// <summary>
		/// Track the list of selected files to copy
		/// </summary>
		/// <param name="fileList">List of copied files</param>
		protected void CopySelectedFiles( IList<string> fileList )
		{
			// copy files to the media directory with the new media size
			this.CopyFilesToMediaDirectory( fileList );

			// The selection is replaced with the copied paths, so later steps see the copies, not
			// the originals.
			WorkItem.State[ "SelectedMediaFiles" ] = this.CopiedFiles;
		}

		/// <summary>
		/// Track which files were canceled
		/// </summary>
		protected void CopyFilesCancelled()
		{
			// Set to null, not an empty list.
			WorkItem.State[ "SelectedMediaFiles" ] = null;
		}

		/// <summary>
		/// Inform the user that they are copying files to a removale media
		/// </summary>
		/// <param name="sourceFile">File to query</param>
		protected override bool CheckRemovableDrive( string sourceFile )
		{
			bool isRemovable = base.CheckRemovableDrive( sourceFile );

			if ( isRemovable ) {
				// Answering No turns a removable result into false; what false leads to is up to
				// the caller.
				if ( 
					MessageBox.Show( GlobalStrings.RemovableMediaWarning, 
						GlobalStrings.ProgramOptionsCopyMediaCopy, 
						MessageBoxButtons.YesNo ) == DialogResult.No )
				{
					isRemovable = false;
				}
			}

			return isRemovable;
		}

		/// <summary>
		/// Have the user enter in a new file name
		/// </summary>
		/// <param name="fileName">Original file to find a new file for</param>
		/// <returns>New file info or null</returns>
		protected override FileInfo RenameFile( string fileName )
		{
			// we have to loop through the rename dialog because we need to check the filename against .net's valid filename
			try {
				string newFile = fileName;

				// A name that is already valid is returned without a dialog. Each time round, the
				// dialog starts again from the original name, and Cancel returns null.
				while ( !RenameFileDialog.IsValidFileName( newFile ) ) {
					using ( RenameFileDialog renFileDlg = new RenameFileDialog( fileName ) ) {
						if ( renFileDlg.ShowDialog( FTMApplicationContext.Instance.MainForm ) == DialogResult.Cancel )
							return null;

						newFile = renFileDlg.FileName;
					}
				}

				return new FileInfo( newFile );
			}
			catch {
			}

			// Reached only when the loop or the FileInfo constructor throws.
			return base.RenameFile( fileName );
		}
	}
}
