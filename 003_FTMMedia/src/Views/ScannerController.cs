using FTM.Media.Controllers;
using FTM.Media.Properties;
using FTM.Media.Views.ScanMedia;
using FTM.Shared;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FTM.Media.Views
{
	/// <summary>
	/// Runs a scan, passes the scanned images through the rename-and-copy picker, then adds the
	/// files the user kept.
	/// </summary>
	internal class ScannerController : AddMediaController
    {
        #region Private properties

        // Lock to prevent more than 1 scan at a time
        private static bool isScanning = false;

        #endregion

        #region Public properties

        /// <summary>
        /// Read-only view of the shared flag, so callers can see whether a scan is in progress.
        /// </summary>
        public static bool IsScanning { get { return isScanning; } }

        #endregion

        #region Constructor

        public ScannerController() { }

        #endregion

        #region Public methods

        public override void Run()
        {
            bool ownsScan = false;
            try
            {
				// Ensure only one scan is occuring at any given time
				if (isScanning == false)
				{
                    // Scan Images
					ImageScanner scanner = new ImageScanner();
                    using (scanner)
                    {
						// Set flag that scanning is occuring
						isScanning = true;
						ownsScan = true;
						// The scanner clears the flag when it finishes, which ends the wait loop
						// below.
						scanner.ScanningComplete += (sender, args) => { isScanning = false; };

						scanner.ScanImages();

						// Block, waiting for scanning thread to finish.
						while (isScanning)
						{
							// Pumps the message queue so the window stays responsive and the
							// completion event can be delivered while this method waits.
							Application.DoEvents();
						}

						// Process images
						if (scanner.HasErrors == true)
						{
							// Errors are checked before images, so a failed scan adds nothing.
							ProcessError(scanner.Exception);
						}
						else if (scanner.HasImages == true)
						{
							// The base AddMediaController may need to know which
							// forms it sends results to, so use a controller sub-
							// class for converting WIA Image objects to actual
							// media files.
							var controller = WorkItem.WorkItems.AddNew<ControlledWorkItem<RenameAndCopyMediaController>>();

							// Yes, the normal media picker takes an IList<string>
							// inside a State object.
							controller.State["SelectedMediaFiles"] = scanner.Images;

							// Show the media picker class
							controller.Run();

							// Keep the categories that were referenced in the media
							// picker for use when adding the items.
							categoryList = controller.State["SelectedCategories"] as IList<string>;

							// Check result before attempting to use it.
							IList<string> selectedMediaFiles = controller.State["SelectedMediaFiles"] as IList<string>;
							// Terminated only after both results have been read from its State.
							controller.Terminate();

							// Add images to FTM
                            if (selectedMediaFiles != null)
                            {
                                // The list is null when the picker left no usable result, and then
                                // nothing is added.
                                this.AddItems(selectedMediaFiles);
                            }
                        }
                    }
                }
            }
			catch (Exception ex)
			{
				ProcessError(ex);
			}
			finally
			{
				// Turn off scanning state
				if (ownsScan)
					isScanning = false;
			}
        }
        #endregion

        /// <summary>
        /// Unless a DeviceException names a connect or action failure, the install message is
        /// shown.
        /// </summary>
        private void ProcessError(Exception exception)
        {
            String message = GlobalStrings.DeviceErrorInstall;

            if (exception is DeviceException)
            {
                DeviceException de = exception as DeviceException;

                if (de.Error == DeviceException.ErrorType.CannotConnect)
                    message = GlobalStrings.DeviceErrorConnect;
                else if (de.Error == DeviceException.ErrorType.ActionFailed)
                    message = GlobalStrings.DeviceErrorFailed;
            }

            MessageBox.Show(FTMApplicationContext.Instance.MainForm, message
                , GlobalStrings.DeviceErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
	}
}
