using System.Windows.Media.Imaging;
using TaldaTor.Shared.Interfaces;

namespace RestorePhotoLibrary
{
    /// <summary>
    /// The darkroom as the media viewer drives it: open a photo, finish or drop the edit, shut down.
    /// </summary>
    public interface IPhotoEffectManager
    {
        void LoadBitmap(IMedia media);

        /// <summary>
        /// Finishes an open edit as the Done button would.
        /// </summary>
        void ForceDone();

        /// <summary>
        /// Forgets the open photo without saving.
        /// </summary>
        void Clear();

        void Shutdown();
    }

    /// <summary>
    /// The darkroom's host (the media viewer): it owns the media file and receives the outcome of an edit.
    /// </summary>
    public interface IPhotoEffectManagerCallback
    {
        void ApplyChanges(IMedia media, BitmapSource newBitmap);
        void Cancel();
        void ShowHelp();
        void RevertToOriginal(IMedia media);
        bool HasOriginalBitmap(IMedia media);
        BitmapSource GetOriginalBitmap(IMedia media);
    }
}
