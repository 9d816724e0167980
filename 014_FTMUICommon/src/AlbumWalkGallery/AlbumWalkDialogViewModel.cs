using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;

namespace FTM.UI.Common.AlbumWalkGallery
{
    /// <summary>
    /// The album-walk gallery dialog's model: the account's albums and their stories online, the
    /// one the user picks, and the stories already downloaded (server id -> local .tap file).
    /// </summary>
    public class AlbumWalkDialogViewModel : ViewModelBase
    {
        private readonly WorkItem _workItem;

        public AlbumWalkDialogViewModel(WorkItem workItem)
        {
            _workItem = workItem;
        }

        public IDictionary<string, string> CachedTaps { get; } = new Dictionary<string, string>();

        public ObservableCollection<AWGalleryItemVM> GalleryItems { get; } = new ObservableCollection<AWGalleryItemVM>();

        public AWGalleryItemVM SelectedGalleryItem
        {
            get { return Get<AWGalleryItemVM>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Lists each album, then its stories. Signed out, or with the gallery service out of
        /// reach, the gallery stays empty.
        /// </summary>
        public void Load()
        {
            GalleryItems.Clear();
            var cloudService = _workItem.RootWorkItem.Services.Get<ICloudSyncService>();
            if (cloudService?.AlbumWalkGallery == null || !cloudService.IsLoggedIn)
            {
                return;
            }

            IList<IAWTapAlbum> albums;
            try
            {
                albums = Task.Run(() => cloudService.AlbumWalkGallery.GetGalleryAsync(CancellationToken.None)).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                return;
            }

            foreach (var album in albums ?? new List<IAWTapAlbum>())
            {
                var albumItem = new AWGalleryAlbumItemVM(album);
                GalleryItems.Add(albumItem);
                foreach (var tap in album.Taps ?? new IAWTapDataJSON[0])
                {
                    GalleryItems.Add(new AWGalleryStoryItemVM(tap, albumItem));
                }
            }
        }
    }
}
