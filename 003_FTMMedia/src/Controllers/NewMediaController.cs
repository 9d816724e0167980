/*
 * Adds new media files, taken from work item state or a file selection dialog, after first
 * expanding album archives into their member files. Each album is unzipped into its own folder
 * under a fresh temp folder and the list of names is rewritten in place. The final list then goes
 * through the base class's CopyFiles and AddItems. MediaAddCancelled is set false at the start and
 * true when nothing was chosen or no media ended up selected. The temp folder is deleted at the
 * end, and errors from that are ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Utility;
using ICSharpCode.SharpZipLib.Zip;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Constants;
using FTM.Data.Commands.Media;


namespace FTM.Media.Controllers
{
    public class NewMediaController : AddMediaController
    {
        [State(StateMemberNames.MediaAllowLinking)]
        public bool AllowLinking { get; set; }

        public override void Run()
        {
            string tempPath = FileUtils.GetNextTempDir(true);

            WorkItem.State[StateMemberNames.MediaAddCancelled] = false;

            // Names preset in state skip the dialog, and an empty preset list counts as cancelled
            // rather than opening it.
            IList<string> selectedNames = WorkItem.State["SelectedMediaFiles"] as IList<string>;

            if (selectedNames == null)
            {
                SelectMediaHelper helper = new SelectMediaHelper();

                // A missing or non-bool MediaImagesOnly value falls back to false.
                helper.ImagesOnly = WorkItem.State[StateMemberNames.MediaImagesOnly] as bool? ?? false;

                selectedNames = helper.SelectFiles();
             }

            if (selectedNames != null && selectedNames.Count > 0)
            {
                // disable events while copying the items into the appropriate folder
                IList<IMedia> savedItems = SelectedMedia;

                SelectedMedia = null;

                // locate any album files then extract and add to the list
                for (int i = 0; i < selectedNames.Count; i++)
                {
                    string current = selectedNames[i];

                    if (ImageUtils.IsAlbum(current))
                    {
                        try
                        {
                            string dirOnly = Path.GetDirectoryName(current);

                            // An album path without a directory part stays in the list unchanged.
                            if (string.IsNullOrEmpty(dirOnly))
                            {
                                continue;
                            }

                            FastZip fz = new FastZip();

                            string ignore = "\\.tap$";

                            // Each album is extracted into its own folder under the temp folder.
                            string albumPath = Path.Combine(tempPath, Guid.NewGuid().ToString("N"));

                            Directory.CreateDirectory(albumPath);

                            using (FileStream fs = System.IO.File.OpenRead(current))
                            {
                                fz.ExtractZip(fs, albumPath, FastZip.Overwrite.Always, null, ignore, null, false, true);
                            }

                            // Only the files extracted from this album are taken.
                            string[] items = Directory.GetFiles(albumPath);

                            // remove the album file itself and replace it with the actual media items
                            selectedNames.RemoveAt(i);
                            // Stepping back makes the loop revisit index i, which now holds the
                            // next name. For example, [a.jpg, b.album, c.jpg], with b giving
                            // x.jpg, becomes [a.jpg, c.jpg, x.jpg], and c.jpg is checked next.
                            // Appended files are checked too, so an album inside an album is
                            // expanded in turn.
                            i--;

                            // GetFiles above is not recursive, so files in subfolders of the
                            // extracted album are not added.
                            foreach (string item in items) selectedNames.Add(item);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                IList<string> filenames = CopyFiles(selectedNames, !AllowLinking);

                if (filenames != null)
                {
                    // The base class's category list is stored in root state before AddItems runs.
                    WorkItem.RootWorkItem.State[StateMemberNames.SelectedCategories] = categoryList;
                    AddItems(filenames);
                }

                // restore items
                if (SelectedMedia == null)
                {
                    SelectedMedia = savedItems;

                    WorkItem.State[StateMemberNames.MediaAddCancelled] = true;
                }
            }
            else
            {
                WorkItem.State[StateMemberNames.MediaAddCancelled] = true;
            }

            try
            {
                Directory.Delete(tempPath, true);
            }
            catch (Exception)
            {
            }
        }
    }
}
