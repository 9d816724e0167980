#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Imaging;

using WIALib;

using FTM.Shared;
using FTM.UI.Common;

using FTM.Data;

#endregion

namespace FTM.Media.Views.ScanMedia
{
    /// <summary>
    /// A wrapper around the WIA Scanner interface adding some convenience methods.
    /// </summary>
    public partial class ImageScanner : IDisposable
    {
        #region Static Fields and Constants
        /// <summary>
        /// Gets or sets the current image number.
        /// </summary>
        private static Int32 imageCount = 1;

        #endregion

        #region Instance Fields
        /// <summary>
        /// TWAIN scanner.
        /// </summary>
        private TwainScanner twainScanner;

        /// <summary>
        /// Exception thrown during the last scan.
        /// </summary>
        private DeviceException lastException;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageScanner"/> class.
        /// </summary>
        public ImageScanner()
        {
            this.imageList = new List<string>();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ImageScanner"/> class.
        /// </summary>
        ~ImageScanner()
        {
            // The finalizer also deletes the scanned files still listed.
            this.Dispose(false);
        }
        #endregion

        #region Properties

        private IList<string> imageList;

        /// <summary>
        /// Gets image list.
        /// </summary>
        public IList<string> Images => this.imageList;

        #endregion

        #region Event Declaration
        /// <summary>
        /// Raised when the scan is completed.
        /// </summary>
        public EventHandler ScanningComplete;
        #endregion

        #region Properties
        /// <summary>
        /// Gets a value indicating whether there were errors in the last scan or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if the last scanning had errors; otherwise, <c>false</c>.
        /// </value>
        public Boolean HasErrors => this.lastException != null;

        /// <summary>
        /// Gets a value indicating whether the class has images or not.
        /// </summary>
        public Boolean HasImages => ((this.imageList != null) && (0 < this.imageList.Count));

        /// <summary>
        /// Gets Exception thrown during the last scan, or null if there were no exceptions thrown.
        /// </summary>
        public DeviceException Exception => this.lastException;
        #endregion

        #region Instance Methods
        /// <summary>
        /// Release the scan resource.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release working resources.
        /// </summary>
        /// <param name="disposing">Release all resources.</param>
        private void Dispose(Boolean disposing)
        {
            if (this.twainScanner != null)
            {
                this.twainScanner.Dispose();
                this.twainScanner = null;
            }
            // Every file still in Images is deleted, so callers must copy any image they keep
            // before disposing.
            foreach(string image in this.imageList)
            {
                FileUtils.Delete(image);
            }
        }

        /// <summary>
        /// Launch the scanning process, using WIA when a scanner device is available and TWAIN otherwise.
        /// </summary>
        public void ScanImages()
        {
            // WIA is used only when at least one WIA scanner device is counted; with zero, TWAIN
            // is used instead.
            if (0 < this.GetDeviceCount(WiaDeviceType.ScannerDeviceType))
            {
                this.ScanUsingWia();
            }
            else
            {
                this.ScanUsingTwain();
            }
        }

        /// <summary>
        /// Returns the name of a temporary file.
        /// </summary>
        /// <returns>Temporary file name.</returns>
        public static String GetTempFile(String namePrefix, String fileExtension)
        {
            // imageCount is static and passed by reference, so numbering continues across all
            // scanner instances.
            return FileUtils.CreateNextTempFile(namePrefix, fileExtension, ref imageCount, false);
        }
        #endregion

        #region WIA Library

        /// <summary>
        /// The number of WIA devices of the given type.
        /// </summary>
        private Int32 GetDeviceCount(WiaDeviceType deviceType)
        {
            Int32 count = 0;
            foreach (DeviceInfo info in new DeviceManagerClass().DeviceInfos)
            {
                if (info.Type == deviceType)
                {
                    count++;
                }
            }
            return count;
        }

        private void ScanUsingWia()
        {
            // The type advances as each step succeeds: NotInstalled while the dialog object is
            // created, CannotConnect during acquisition, and ActionFailed while saving. The catch
            // records the last stage reached.
            DeviceException.ErrorType type = DeviceException.ErrorType.NotInstalled;
            CommonDialogClass commonDialog = null;
            ImageFile image = null;

            try
            {
                commonDialog = new CommonDialogClass();
                type = DeviceException.ErrorType.CannotConnect;
                image = commonDialog.ShowAcquireImage(WiaDeviceType.ScannerDeviceType, WiaImageIntent.ColorIntent, WiaImageBias.MinimizeSize, ImageFormat.Jpeg.Guid.ToString("B"), true, false, false);
                // A null image adds no file, but completion is still raised.
                if (image != null)
                {
                    type = DeviceException.ErrorType.ActionFailed;
                    String tempFilename = TwainScanner.GetTempFile(TwainScanner.ImageType.Jpg);
                    image.SaveFile(tempFilename);
                    this.imageList.Add(tempFilename);
                }
                this.ScanComplete();
            }
            catch (Exception exception)
            {
                // Completion is raised on failure too, once the exception is kept, so the caller
                // stops waiting and sees HasErrors.
                this.lastException = new DeviceException(exception, type);
                this.ScanComplete();
            }
            finally
            {
                // The COM objects are released in the finally block whether or not the acquisition
                // succeeded.
                this.FreeObject(image);
                this.FreeObject(commonDialog);
            }
        }
        #endregion

        #region Twain Library

        private void ScanUsingTwain()
        {
            this.twainScanner = new TwainScanner();
            this.twainScanner.OnImageScanned += this.twainScanner_OnImageScanned;
            this.twainScanner.OnScanCompete += this.twainScanner_OnScanCompete;
            // On the TWAIN path results arrive later through the two events, with the main form's
            // handle as the owning window.
            this.twainScanner.ScanImage(FTMApplicationContext.Instance.MainForm.Handle);
        }

        private void twainScanner_OnImageScanned(String filePath, Boolean hasError)
        {
            if (hasError == false)
            {
                // Files that do not exist on disk are skipped without recording an error.
                if (File.Exists(filePath))
                {
                    this.imageList.Add(filePath);
                }
            }
            else
            {
                // On error the string passed as filePath becomes the exception message.
                this.lastException = new DeviceException(new Exception(filePath), DeviceException.ErrorType.ActionFailed);
            }
        }

        private void twainScanner_OnScanCompete()
        {
            this.ScanComplete();
        }
        #endregion

        #region Scan Complete Handling

        /// <summary>
        /// End of scanning cycle.
        /// </summary>
        private void ScanComplete()
        {
            this.ScanningComplete(this, EventArgs.Empty);
        }
        #endregion

        #region Object and Exception Handling
        /// <summary>
        /// Releases WIA Library references to native objects.
        /// </summary>
        /// <param name="source">Native object.</param>
        private void FreeObject(Object source)
        {
            if (source != null)
            {
                Marshal.ReleaseComObject(source);
                source = null;
            }
        }
        #endregion
    }
}
