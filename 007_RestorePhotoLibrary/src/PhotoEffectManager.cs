using FTM.Shared.AlbumWalk.Interfaces;
using RestorePhotoLibrary.ViewModel;
using Shared.Media;
using System.Windows.Media.Imaging;
using TaldaTor.Shared.Interfaces;

namespace RestorePhotoLibrary
{
    /// <summary>
    /// The darkroom behind the media viewer: a DarkRoomViewModel whose outcome is handed to the viewer.
    /// </summary>
    public class PhotoEffectManager : IPhotoEffectManager, IDarkRoomParent
    {
        private readonly IPhotoEffectManagerCallback _callback;

        public PhotoEffectManager(IPhotoEffectManagerCallback callback)
        {
            _callback = callback;
            DarkRoom = new DarkRoomViewModel(this);
        }

        /// <summary>
        /// The view model the darkroom panel shows.
        /// </summary>
        public DarkRoomViewModel DarkRoom { get; private set; }

        public void LoadBitmap(IMedia media)
        {
            DarkRoom.Open(media);
        }

        public void ForceDone()
        {
            DarkRoom.Save();
        }

        public void Clear()
        {
            ((IDarkRoom)DarkRoom).Close();
        }

        public void Shutdown()
        {
            DarkRoom.Dispose();
        }

        /// <summary>
        /// The media viewer opens no album-walk tap files in the darkroom (its button is off for them).
        /// </summary>
        public IAlbumWalkTapFilePool AlbumWalkTapFilePool
        {
            get { return null; }
        }

        public bool HasOriginalBitmap(IMedia media)
        {
            return _callback.HasOriginalBitmap(media);
        }

        public void ShowHelp()
        {
            _callback.ShowHelp();
        }

        public void Cancel()
        {
            _callback.Cancel();
        }

        public void RevertToOriginal(IMedia media)
        {
            _callback.RevertToOriginal(media);
        }

        public void ApplyChanges(IMedia media, BitmapSource image, string backupPath)
        {
            _callback.ApplyChanges(media, image);
        }
    }
}
