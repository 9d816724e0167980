using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
    /// <summary>
    /// defines the interface to the FindMediaDialog - a custom search dialog for locating media files
    /// </summary>
    public interface IFindMediaDialog
    {
        /// <summary>
        /// SelectedMedia carries the dialog's result.
        /// </summary>
        IList<IMedia> SelectedMedia { get; set; }
        IPerson SelectedPerson { get; set; }
        bool ImagesOnly { get; set; }           // set to true to search only for image files
    }
}
