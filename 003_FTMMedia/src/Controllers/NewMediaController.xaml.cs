/*
 * Adds new media files taken from work item state, from downloaded items or from a file picker.
 * Album files are unpacked into a temporary folder and replaced in the list by their extracted
 * .tap entries before the whole list is copied and attached through the inherited AddItems.
 * MediaAddCancelled is set false at the start and true whenever no new media results. The
 * temporary folder is deleted at the end in every case.
 */
using FTM.Shared;
using FTM.Shared.AlbumWalk;
using FTM.UI.Common;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FTM.Media.Controllers
{
    /// <summary>
    /// NewMediaController.
    /// </summary>
    public class NewMediaController : AddMediaController
    {
        #region State Dependencies...

        /// <summary> Gets or sets flag allowing linking media.</summary>
        [State("MediaAllowLinking")]
        public bool AllowLinking { get; set; }

        #endregion // State Dependencies...

        #region Public Methods

        /// <summary> Runs the sequence.</summary>
        public override void Run()
        {
            // Declared outside the try block so the cleanup below can delete it; if creating the
            // folder fails it stays null, and the delete then throws and the error is ignored.
            string tempDir = null;

            try
            {
                tempDir = FileUtils.GetNextTempDir(true);
                WorkItem.State["MediaAddCancelled"] = false;

                //
                // Need to capture the file list in case we've selected from downloaded items
                //
                var state = WorkItem.State["SelectedMediaFromTV"];
                // The same state entry is tried both as tuple items and as AwTvItem objects; the
                // tuple form is checked first below.
                var fileListFromTV = state as IList<(string fileName, string descr, string cat, string year)>;
                var awItems = state as IList<AwTvItem>;

                //
                // Unless we selected already
                //

                var fileList = WorkItem.State["SelectedMediaFiles"] as IList<string>;
                // The picker is shown only when no source is in state; multiple selection defaults
                // to true and images-only to false when those entries are not bools.
                if (null == fileList && null == fileListFromTV && null == awItems)
                {
                    var selectMedia = new SelectMediaHelper(WorkItem.State["MediaAllowMultiple"] as bool? ?? true)
                    {
                        ImagesOnly = WorkItem.State["MediaImagesOnly"] as bool? ?? false
                    };
                    fileList = selectMedia.SelectFiles();
                }

                //
                // We selected some files, now we need to copy it over
                //
                if (fileListFromTV != null)
                {
                    AddDownloadItemsFromTV(fileListFromTV, fileList);
                }
                else if (awItems != null)
                {
                    AddDownloadItemsFromTV(awItems);
                }
                else if (fileList != null && fileList.Count > 0)
                {
                    //
                    // Remeber what we had - we'll pick up new files
                    //
                    var previousMedia = SelectedMedia;
                    // Cleared so the check after AddItems can tell whether any new media was
                    // produced.
                    SelectedMedia = null;
                    //
                    // Unzip any zip files (tap) and add all the files.
                    //
                    for (int i1 = 0; i1 < fileList.Count; i1++)
                    {
                        string fileItem = fileList[i1];
                        // Album files are expanded in place. Example: for [A, B (album), C], at
                        // index 1 B is removed, the index steps back to 0, the extracted T1 and T2
                        // are appended to give [A, C, T1, T2], and the loop goes on with C and
                        // then the appended files.
                        if (ImageUtils.IsAlbum(fileItem))
                        {
                            try
                            {
                                // An entry with no directory part is left in the list untouched.
                                if (string.IsNullOrEmpty(Path.GetDirectoryName(fileItem)))
                                {
                                    continue;
                                }

                                var fz = new ICSharpCode.SharpZipLib.Zip.FastZip();
                                string fileFilter = @"\.tap$";
                                // A fresh subfolder for each album keeps entries with equal names
                                // from different albums apart.
                                string albumDir = Path.Combine(tempDir, Guid.NewGuid().ToString("N"));
                                Directory.CreateDirectory(albumDir);
                                using (var fsOut = File.OpenRead(fileItem))
                                {
                                    // Extracts only entries whose names end in .tap into a folder
                                    // of this album under the temp folder, overwriting existing files.
                                    fz.ExtractZip(fsOut, albumDir, ICSharpCode.SharpZipLib.Zip.FastZip.Overwrite.Always, null, fileFilter, null, false, true, false);
                                }

                                string[] tapFiles = Directory.GetFiles(albumDir);
                                // The album entry is removed only after extraction has succeeded;
                                // if anything above throws, the entry stays in the list and is
                                // copied as it is.
                                fileList.RemoveAt(i1);
                                i1--;
                                fileList.AddRange(tapFiles);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    // Item1 of the result holds the copied files that AddItems then attaches to
                    // the owner.
                    var copyResult = CopyFiles(fileList, !AllowLinking);

                    if (copyResult?.Item1 != null)
                    {
                        WorkItem.RootWorkItem.State["SelectedCategories"] = categoryList;

                        //
                        // Associate media files with owner.
                        //
                        AddItems(copyResult.Item1);
                    }

                    // If adding produced no media, the earlier selection is restored and the add
                    // counts as cancelled.
                    if (SelectedMedia is null)
                    {
                        SelectedMedia = previousMedia;
                        WorkItem.State["MediaAddCancelled"] = true;
                    }
                }
                else
                {
                    WorkItem.State["MediaAddCancelled"] = true;
                }
            }
            catch (Exception)
            {
                WorkItem.State["MediaAddCancelled"] = true;
            }

            try
            {
                // The temp folder is deleted recursively, including the extracted album entries,
                // and any error is ignored.
                Directory.Delete(tempDir, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the given file list with false as the second argument and attaches Item2 of the
        /// result as downloaded items, after publishing the categories to root state.
        /// </summary>
        private void AddDownloadItemsFromTV(IList<(string fileName, string descr, string cat, string year)> tvList, IList<string> fileList)
        {
            var copyResult = CopyFiles(fileList, false);

            if (copyResult?.Item2 != null)
            {
                WorkItem.RootWorkItem.State["SelectedCategories"] = categoryList;

                //
                // Associate media files with owner.
                //
                AddDownloadedItems(copyResult.Item2);
            }
        }

        private void AddDownloadItemsFromTV(IList<AwTvItem> awTvItems)
        {
            // Copies the files of the AwTvItem objects; nothing is attached when Item2 of the
            // result is null.
            var copyResult = CopyAwTvFiles(awTvItems);

            if (copyResult?.Item2 == null)
            {
                return;
            }
            
            WorkItem.RootWorkItem.State["SelectedCategories"] = categoryList;

            //
            // Associate media files with owner.
            //
            AddDownloadedItems(copyResult.Item2);
        }
        #endregion // Public Methods...
    }
}
