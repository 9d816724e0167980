/*
 * Keeps a DevExpress XRWatermark in step with the inherited image selection controls. ResetControl
 * creates the watermark with defaults. SetImageName, SetTransparency and SetLayout push values
 * into the inherited file name, spinner and position combo. UpdateImageInformation rebuilds the
 * watermark image through a BackgroundImageGadget, sets tiling and alignment from the combo, and
 * then raises WatermarkChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Shared;

namespace FTM.UI.PublishModule.Views.Controls
{
    public class WatermarkEx : ImageSelectionAndLayout
    {
        LayoutPosition layoutPosition;
        /// <summary>
        /// This field is assigned only in ResetControl, so that must run first; until then
        /// Watermark returns null and UpdateImageInformation throws.
        /// </summary>
        private XRWatermark _watermark;

        /// <summary>
        /// Raised at the end of every UpdateImageInformation call, including after an image load
        /// failure, and it carries the current watermark.
        /// </summary>
        public event EventHandler<EventArgs<XRWatermark>> WatermarkChanged;

        public XRWatermark Watermark
        {
            get { return _watermark; }
        }

        public LayoutPosition LayoutPosition
        {
            get { return layoutPosition; }
            set { layoutPosition = value; }
        }

        /// <summary>
        /// Reads and writes the inherited spinner directly; its value sets the gadget transparency
        /// in UpdateImageInformation.
        /// </summary>
        public decimal SpinnerTransparency
        {
            get { return spinTransparency.Value; }
            set { spinTransparency.Value = value; }
        }

        /// <summary>
        /// The base initialization runs first, then the control name is set.
        /// </summary>
        protected override void FurtherInitialization()
        {
            base.FurtherInitialization();

            this.Name = "WatermarkDx";
        }

        protected override void UpdateImageInformation(object sender, ImageSelectionEventArgs eventArgs)
        {
            base.UpdateImageInformation(sender, eventArgs);

            //Try catch around picture loading
            //mean error exception or image format exception
            try
            {
                // A null or empty file name clears the image, but the position settings are still
                // applied and the event is still raised.
                if (String.IsNullOrEmpty(_filename))
                    _watermark.Image = null;
                else
                {
                    // load the image into the watermark 
                    var bitmap = new Bitmap(_filename);
                    // Spinner value becomes a 0 to 1 factor: for example, a spinner value of 30
                    // gives (100 - 30) / 100 = 0.7.
                    ImageGadgetMetaData imd = new ImageGadgetMetaData()
                                                  {
                                                      Transparency = (((float) (100 - spinTransparency.Value))/100),
                                                      BackgroundColor = Color.White,
                                                      FileName = _filename
                                                  };
                    var backgroundImageGadget = new BackgroundImageGadget(bitmap,imd , "");
                    _watermark.Image = backgroundImageGadget.Image;
                }
                //Transparity already take into account in gadget.
                _watermark.ImageTransparency = 0;

                //Image Alignment and Tiling
                if (cbxPosition.Items.Count - 1 == cbxPosition.SelectedIndex)
                {
                    // The last combo entry means tiling. For example, with four items, index 3
                    // tiles from the top left and sets layoutPosition to TILE.
                    _watermark.ImageTiling = true;
                    _watermark.ImageAlign = ContentAlignment.TopLeft;
                    _watermark.ImageViewMode = ImageViewMode.Clip;
                    layoutPosition = LayoutPosition.TILE;
                }
                else
                {
                    //else if Images then they don't tile and have a standard align which is clip...
                    _watermark.ImageTiling = false;
                    _watermark.ImageAlign = ContentAlignment.MiddleCenter;
                    // Any other index is cast straight to both ImageViewMode and LayoutPosition,
                    // so the combo entries must stay in the same order as those enums.
                    _watermark.ImageViewMode = (ImageViewMode)cbxPosition.SelectedIndex;
                    layoutPosition = (LayoutPosition)cbxPosition.SelectedIndex;
                }
            }
            catch
            {
                //Image Mode error. Revert to no image
                MessageBox.Show(GlobalStrings.FileIsNotASupportedImageType, GlobalStrings.BackgroundImageType);
                // Any failure, such as an unreadable or unsupported file, clears the image, and
                // any tiling or alignment already set is kept.
                _watermark.Image = null;
            }
            //update the report...
            if (WatermarkChanged != null)
                WatermarkChanged(this, new EventArgs<XRWatermark>(_watermark));
        }

        public override void ResetControl()
        {
            base.ResetControl();

            // create new control components...
            _watermark = new XRWatermark();
            // Defaults for a fresh watermark: no image, centred, not tiled, clipped.
            _watermark.Image = null;

            _watermark.ImageAlign = ContentAlignment.MiddleCenter;
            _watermark.ImageTiling = false;
            // Overwritten with 0 whenever UpdateImageInformation processes an image, because the
            // gadget then applies the transparency.
            _watermark.ImageTransparency = 128;
            _watermark.ImageViewMode = ImageViewMode.Clip;
            _filename = string.Empty;

            labelCurrentImage.Text = GlobalStrings.None;
        }

        public string BackgroundImagePath
        {
            get { return _filename; }
        }

        /// <summary>
        /// The file name comes only from the metadata, and the label shows it without its
        /// extension. Null metadata or an empty FileName clears the path, and the label shows None.
        /// </summary>
        public void SetImageName(string imageName, ImageGadgetMetaData imageGadget)
        {
            if (imageGadget != null && !String.IsNullOrEmpty(imageGadget.FileName))
            {
                _filename = imageGadget.FileName;
                labelCurrentImage.Text = Utils.FileNameWithoutExtension(imageGadget.FileName);
            }
            else
            {
                _filename = string.Empty;
                labelCurrentImage.Text = GlobalStrings.None;
            }
        }

        /// <summary>
        /// The int is stored as the spinner's decimal value; NumericUpDown throws
        /// ArgumentOutOfRangeException outside its Minimum to Maximum range.
        /// </summary>
        public void SetTransparency(int transparency)
        {
            spinTransparency.Value = transparency;
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
        	((ISupportInitialize) (this.spinTransparency)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// labelTransparent
        	// 
        	this.labelTransparent.BackColor = SystemColors.Window;
        	// 
        	// WatermarkEx
        	// 
        	this.Name = "WatermarkEx";
        	((ISupportInitialize) (this.spinTransparency)).EndInit();
        	this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Note this isn't really used... It would have been if the original watermark had have been taken into account when
        /// the page was first loaded
        /// </summary>
        /// <param name="layout"></param>
        public void SetLayout(LayoutPosition layout)
        {
            // Uses the same index mapping as UpdateImageInformation; an enum value past the last
            // combo item makes the SelectedIndex setter throw ArgumentOutOfRangeException.
            layoutPosition = layout;
            cbxPosition.SelectedIndex = (int) layoutPosition;
        }
    }
}
