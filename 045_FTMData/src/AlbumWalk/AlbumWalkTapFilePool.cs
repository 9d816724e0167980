using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FTM.Shared.AlbumWalk;
using FTM.Shared.AlbumWalk.Interfaces;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.AlbumWalk
{
    /// <summary>
    /// The open tree's tap files, one per tap media file path: made on first request, kept until
    /// the pool (or that path) is cleared. A media item that is no tap file gives null.
    /// </summary>
    public class AlbumWalkTapFilePool : IAlbumWalkTapFilePool
    {
        private readonly Dictionary<string, IAlbumWalkTapFile> _files = new Dictionary<string, IAlbumWalkTapFile>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<IAlbumWalkTapFile, IMedia> _media = new Dictionary<IAlbumWalkTapFile, IMedia>();

        public IAlbumWalkTapFile this[IMedia tapMedia]
        {
            get
            {
                string path = tapMedia?.Filename;
                if (string.IsNullOrEmpty(path) || !path.IsTap())
                    return null;
                lock (_files)
                {
                    if (!_files.TryGetValue(path, out var tapFile))
                    {
                        tapFile = new AlbumWalkTapFile(path, null);
                        _files[path] = tapFile;
                        _media[tapFile] = tapMedia;
                    }
                    return tapFile;
                }
            }
        }

        public IAlbumWalkTapFile CreateTemporary(string tapFilePath, IAWTapAlbum album = null, IReadOnlyList<Task<IAlbumWalkTapFile>> albumStoriesLazy = null, int indexInAlbum = 0)
        {
            return new AlbumWalkTapFile(tapFilePath, null, album, albumStoriesLazy, indexInAlbum);
        }

        public IMedia GetAssociatedMedia(IAlbumWalkTapFile tapFile)
        {
            lock (_files)
                return tapFile != null && _media.TryGetValue(tapFile, out var media) ? media : null;
        }

        public void Clear()
        {
            lock (_files)
            {
                foreach (var tapFile in _files.Values)
                    (tapFile as IDisposable)?.Dispose();
                _files.Clear();
                _media.Clear();
            }
        }

        public void Clear(string tapFilePath)
        {
            lock (_files)
            {
                if (tapFilePath == null || !_files.TryGetValue(tapFilePath, out var tapFile))
                    return;
                _files.Remove(tapFilePath);
                _media.Remove(tapFile);
                (tapFile as IDisposable)?.Dispose();
            }
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
