/*
 * Specializes the image selection control for an image gadget: each change to the chosen file,
 * position or transparency is turned into an ImageGadgetMetaData and raised through ImageChanged.
 * Before raising it, a named file is test-loaded as a Bitmap and released at once, so a file that
 * will not load brings up a message and raises nothing. SetImageName, SetTransparency and
 * SetLayout load saved settings back into the controls, and the Get methods read them out again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Controls
{


    public class ImageGadgetSelector : ImageSelectionAndLayout
    {
        /// <summary>
        /// Raised only after a successful update; with no file chosen it still fires, carrying the
        /// empty or null file name.
        /// </summary>
        public event EventHandler<FTM.Shared.EventArgs<ImageGadgetMetaData>> ImageChanged;

        /// <summary>
        /// Copied into each metadata object that UpdateImageInformation builds; it is write-only
        /// from outside, and setting it raises no update.
        /// </summary>
        protected Color imageBackgroundColor = Color.White;

        public Color ImageBackgroundColor
        {
            set
            {
                imageBackgroundColor = value;
            }
        }

        protected override void FurtherInitialization()
        {
            base.FurtherInitialization();
            Name = "ImageGadgetSelector";
        }

        protected override void UpdateImageInformation(object sender, ImageSelectionEventArgs eventArgs)
        {
            // While SuppressUpdatingTheImage is set, changes made through SetTransparency or
            // through the controls raise nothing.
            if (!SuppressUpdatingTheImage)
            {
                bool bOkImageSelected = false;
                base.UpdateImageInformation(sender, eventArgs);

                Image oBackgroundImage = null;
                ImageGadgetMetaData imgMetaData = null;

                try
                {
                    if (!String.IsNullOrEmpty(_filename))
                    {
                        // Load image from file (throws if the file selected is not a correct image)
                        oBackgroundImage = new Bitmap(_filename);
                    }
                    // Also reached with an empty file name, so clearing the image still yields
                    // metadata. A spinner value of 30 gives Transparency 1 - 30/100 = 0.7.
                    imgMetaData = new ImageGadgetMetaData();
                    imgMetaData.Transparency = (1 - (float)spinTransparency.Value / 100);
                    imgMetaData.FileName = _filename;
                    imgMetaData.BackgroundColor = imageBackgroundColor;
                    try
                    {
                        // Looks the position up by its index among the enum's declared values; if
                        // that fails, for example with no selection (index -1), the error is
                        // swallowed and LayoutPosition keeps whatever the new metadata starts
                        // with.
                        imgMetaData.LayoutPosition = (LayoutPosition)Enum.GetValues(typeof(LayoutPosition)).GetValue(cbxPosition.SelectedIndex);
                    }
                    catch
                    { }

                    bOkImageSelected = true;
                }
                catch
                {
                    MessageBox.Show(GlobalStrings.FileIsNotASupportedImageType, GlobalStrings.BackgroundImageType);
                    imgMetaData = null;
                }
                finally
                {
                    // The bitmap only proves that the file loads; it is released straight away so
                    // the file is not held open.
                    if (oBackgroundImage != null)
                    {
                        oBackgroundImage.Dispose();
                        oBackgroundImage = null;
                    }
                }

                if (ImageChanged != null)
                {
                    if (bOkImageSelected)
                    {
                        ImageChanged(this, new FTM.Shared.EventArgs<ImageGadgetMetaData>(imgMetaData));
                    }
                }
            }
        }

        public override void ResetControl()
        {
            base.ResetControl();
        }

        public void SetImageName(string imageName, ImageGadgetMetaData bckgrndImgMetaData)
        {
            if (bckgrndImgMetaData != null)
            {
                if (!String.IsNullOrEmpty(bckgrndImgMetaData.FileName))
                {
                    if (System.IO.File.Exists(bckgrndImgMetaData.FileName))
                    {
                        // _filename is set before the label because the label's TextChanged
                        // handler reads it to enable the position and transparency controls and to
                        // set the tooltip.
                        _filename = bckgrndImgMetaData.FileName;
                        labelCurrentImage.Text = FTM.Shared.Utils.FileNameWithoutExtension(bckgrndImgMetaData.FileName);
                    }
                    else
                    {
                        // A saved file that no longer exists on disk is treated as no image.
                        _filename = string.Empty;
                        labelCurrentImage.Text = GlobalStrings.None;
                    }
                }
                else
                {
                    _filename = string.Empty;
                    labelCurrentImage.Text = GlobalStrings.None;
                }
            }
            else
            {
                _filename = string.Empty;
                labelCurrentImage.Text = GlobalStrings.None;
            }
        }

        public void SetTransparency(float transparency)
        {
            decimal originalSpinnerValue = spinTransparency.Value;
            try
            {
                // Inverse of GetTransparency: 0.7 gives 100 - 70 = 30. A value the spinner rejects
                // throws, and the old value is put back.
                float spinnerValue = 100f - 100f * transparency;
                spinTransparency.Value = (decimal)spinnerValue;
            }
            catch
            {
                spinTransparency.Value = originalSpinnerValue;
            }
        }

        public void SetLayout(LayoutPosition layout)
        {
            // Selects the item whose text equals the enum name, so this depends on the combo's
            // items being spelled like the enum members.
            cbxPosition.Text = layout.ToString();
        }

        public void SetHasBackgroundImageMetaData(bool value)
        {
        }

        internal LayoutPosition GetLayout()
        {
            // The index is cast straight to LayoutPosition, so the combo order must match that
            // enum.
            return (LayoutPosition)cbxPosition.SelectedIndex;
        }

        internal string GetImageName()
        {
            // Returns the displayed name without extension, or the None string, not the full path.
            return labelCurrentImage.Text;
        }

        internal float GetTransparency()
        {
            return (1 - (float)spinTransparency.Value / 100);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.spinTransparency)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTransparent
            // 
            this.labelTransparent.BackColor = System.Drawing.SystemColors.Window;
            // 
            // ImageGadgetSelector
            // 
            this.Name = "ImageGadgetSelector";
            ((System.ComponentModel.ISupportInitialize)(this.spinTransparency)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
