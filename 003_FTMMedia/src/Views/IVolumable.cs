using System.Linq;

namespace FTM.Media.Views
{
    /// <summary>Standart volume flatform for possitibility set it from different sources</summary>
    public interface IVolumable
    {
        /// <summary>Min volume value</summary>
        double VolumeMin { get; }

        /// <summary>Max volume value</summary>
        double VolumeMax { get; }

        /// <summary>Current volume value</summary>
        double VolumeCurrent { get; set; }
    }
}
