using FTM.Shared.Controls.WPFControls.ImageViewer2.Enums;

namespace FTM.Media.Views.CropMediaDialog.EventsArgs
{
    ///<summary>
    /// Represents information about zoom factor changes
    ///</summary>
    public class ZoomChangedArgs : System.EventArgs
    {
        /// <summary>
        /// Gets mode from enum Stretch 
        /// </summary>
        public Stretch ZoomBehavior { get; private set; }

        /// <summary>
        /// Gets zoom percent value
        /// </summary>
        public double ZoomPercent { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="zoomBehavior">represents mode from enum Stretch</param>
        /// <param name="zoomPercent">represents scale factor</param>
        public ZoomChangedArgs(Stretch zoomBehavior, double zoomPercent)
        {
            // Stretch here is the ImageViewer2 enum from the using above, not
            // System.Windows.Media.Stretch.
            ZoomBehavior = zoomBehavior;
            ZoomPercent = zoomPercent;
        }
    }
}
