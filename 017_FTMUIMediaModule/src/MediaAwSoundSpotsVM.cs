/*
 * Prepares the photo and clickable sound spots for an album-walk tap file. The constructor loads
 * the image from disk into memory, then creates one SpotItemVM for each non-skipped spot, sized
 * against that image. Clicking a spot passes its id to the shared player view model taken from the
 * root work item's state.
 */
using FTM.Media.Views;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

namespace FTM.UI.MediaModule
{
    public class MediaAwSoundSpotsVM : ViewModelBase
    {
        #region Fields

        private MemoryStream _photoImageStream;
        private readonly IAlbumWalkTapFile _tapFile;
        private readonly IAwPlayerVM _alphaPlayerVm;
        private IDictionary<Guid, long> _personCache;

        #endregion

        #region Properties

        public BitmapImage PhotoImage { get => Get<BitmapImage>(); private set => Set(value); }

        public IReadOnlyList<SpotItemVM> SpotItems { get => Get<IReadOnlyList<SpotItemVM>>(); private set => Set(value); }

        public bool IsValid => _tapFile?.IsValid ?? false;
        #endregion

        #region Events

        #endregion

        #region Commands

        #endregion

        #region Constructors

        public MediaAwSoundSpotsVM(IAlbumWalkTapFile tapFile, WorkItem workItem)
        {
            _tapFile = tapFile;
            // Looked up with the interface name as key. The as cast gives null when the entry is
            // absent or of another type, and clicks then do nothing.
            _alphaPlayerVm = workItem.RootWorkItem.State[nameof(IAwPlayerVM)] as IAwPlayerVM;
            this.PhotoImage = this.GetBitmapImage(_tapFile);
            // Skipped spots get no item. Each spot is sized against PhotoImage, so no items are
            // made when the image did not load.
            this.SpotItems = this.PhotoImage == null ? Array.Empty<SpotItemVM>() : _tapFile?.TapData?.TapFile?.Spots?
                .Where(b => !b.Skipped)
                .Select(b => new SpotItemVM(workItem: workItem, tapFile: tapFile, spot: b, imgWidth: PhotoImage.Width, imgHeight: PhotoImage.Height, clickAction: ClickAction)).ToArray();
        }

        #endregion

        private BitmapImage GetBitmapImage(FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFile tapFile)
        {
            var path = tapFile?.ImageFilePath;

            if (string.IsNullOrWhiteSpace(path) || !FileUtils.Exists(path))
            {
                return null;
            }

            // The file is copied into memory so its handle closes when the using block ends. The
            // copy stays in a field, not disposed, as the image's StreamSource.
            _photoImageStream = new MemoryStream();

            using (var fs = File.OpenRead(path))
            {
                fs.Seek(0, SeekOrigin.Begin);
                fs.CopyTo(_photoImageStream);
            }

            // CopyTo leaves the position at the end, so rewinding lets the image read from the
            // first byte.
            _photoImageStream.Seek(0, SeekOrigin.Begin);

            var image = new BitmapImage();
            image.BeginInit();
            image.StreamSource = _photoImageStream;
            image.EndInit();

            return image;
        }


        private void ClickAction(SpotItemVM spotItem)
        {
            _alphaPlayerVm?.SelectAWSpot(spotItem.SpotId, true);
        }
    }
}
