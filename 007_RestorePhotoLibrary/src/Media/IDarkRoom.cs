using RestorePhotoLibrary.ViewModel;

namespace Shared.Media
{
    /// <summary>
    /// The darkroom as its host drives it: switch the open tool panel, or close without saving.
    /// </summary>
    public interface IDarkRoom
    {
        void SwitchTo(DarkRoomTool tool);

        /// <summary>
        /// Closes the darkroom and forgets the photo and its undo history.
        /// </summary>
        void Close();
    }
}
