/*
 * Decides whether the media paths held in WorkItem state under "SelectedMediaFiles" are copied
 * into the media directory or left as links. With AskEachTime it shows CopyAndCategorizeView and
 * saves the choice and categories; otherwise the stored setting decides without a dialog. After a
 * copy the state list holds the copied paths; on cancel or copy failure it is set to null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;

using FTM.Shared;
using FTM.UI.Common.Categories;
using FTM.Media.Views;

namespace FTM.Media.Views
{
    /// <summary>
    /// Handles copy and categorize
    /// </summary>
    public class CopyAndCategorizeViewController : CopyMediaViewController
    {
	    /// <summary>
	    /// Constructor
	    /// </summary>
	    public CopyAndCategorizeViewController()
	    {
	    }

	    /// <summary>
	    /// Asks whether to copy or link the selected media files, then copies them if required
	    /// </summary>
	    public override void Run()
	    {
		    // base.Run must come first because it initializes the categoryManager that the dialog
		    // uses.
		    base.Run();
		
		    IList<string> mediaFiles = WorkItem.State["SelectedMediaFiles"] as IList<string>;
		    if ((mediaFiles != null) && (mediaFiles.Count > 0))
		    {
			    bool copyProceed = false;
			    if (Settings.Default.CopyMediaFiles == CopyMediaFilesWarning.AskEachTime)
			    {
				    using (CopyAndCategorizeView copyAndCategorizeView = new CopyAndCategorizeView(categoryManager))
				    {
					    // A null state value converts to false, which disables the link option.
					    copyAndCategorizeView.AllowLinking = Convert.ToBoolean(WorkItem.State["MediaAllowLinking"]);

					    copyAndCategorizeView.CopyFiles = ( Settings.Default.CopyMediaFiles == CopyMediaFilesWarning.AlwaysCopy || Settings.Default.CopyMediaFilesDefault );

					    if ( mediaFiles.Count > 1 )
						    copyAndCategorizeView.ShowMultipleItemText();

					    if ( copyAndCategorizeView.ShowDialog( FTMApplicationContext.Instance.MainForm ) == DialogResult.OK )
					    {
						    // The chained assignment both remembers the choice as the next default
						    // and decides whether to copy.
						    copyProceed = Settings.Default.CopyMediaFilesDefault = copyAndCategorizeView.CopyFiles;

						    if ( copyAndCategorizeView.AlwaysUseOptions )
						    {
							    // Ticking the box replaces AskEachTime with a fixed setting, so
							    // later runs skip the dialog.
							    Settings.Default.CopyMediaFiles = ( copyAndCategorizeView.CopyFiles ? CopyMediaFilesWarning.AlwaysCopy : CopyMediaFilesWarning.DontCopy );
						    }

						    SaveSelectedCategories();
					    }
					    else
					    {
						    CopyFilesCancelled();

						    mediaFiles = null;
					    }
				    }
			    }
			    else
			    {
				    // With DontCopy, copyProceed stays false and the state list keeps the original
				    // paths, so the files are linked where they are.
				    copyProceed = ( Settings.Default.CopyMediaFiles == CopyMediaFilesWarning.AlwaysCopy );
			    }

			    if ((mediaFiles != null) && (mediaFiles.Count > 0))
			    {
				    if (copyProceed)
				    {
					    try
					    {
						    CopySelectedFiles( mediaFiles );
					    }
					    catch (Exception)
					    {
						    // A failed copy clears the state list, just as a cancel does.
						    MessageBox.Show( Properties.Resources.CopyFailedMessage, Properties.Resources.CopyFailedTitle );

						    CopyFilesCancelled();

						    mediaFiles = null;
					    }
				    }
			    }
		    }
	    }
    }
}
