using System.Windows.Controls;

namespace FTM.Shared.Controls.WPFControls
{
    /// <summary>
    /// The busy indicator shown over the tree list while trees are read or downloaded: a progress
    /// bar that runs without an end.
    /// </summary>
    public class CircularProgressBar : ProgressBar
    {
        public CircularProgressBar()
        {
            IsIndeterminate = true;
            Width = 48;
            Height = 48;
        }
    }
}
