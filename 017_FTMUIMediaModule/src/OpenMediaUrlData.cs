/*
 * Builds a link label for a media file. It is empty without a filename, the file's directory when
 * openDir is set, a not-found warning when the file is missing, and otherwise the bare file name.
 */
using FTM.Shared;
using FTM.Shared.AlbumWalk;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.MediaModule;
public class OpenMediaUrlData : CommandUrlData
    {
        private readonly IMedia _media;

        public OpenMediaUrlData(IMedia media, bool openDir = false)
        {
            this._media = media;
            bool fileNotFound = !Shared.FileUtils.Exists(_media?.Filename);

            ContentString = 
                string.IsNullOrWhiteSpace(_media?.Filename) ? 
                    string.Empty
                : openDir ?
                    _media.Filename
                : fileNotFound ?
                    string.Format(GlobalStrings.FileNotFoundWarning, _media.Filename.GetFileName()) 
                : _media.Filename.GetFileName();

            // The full path stored above becomes its directory here, e.g. C:\m\a.mp3 shows C:\m.
            if(!string.IsNullOrWhiteSpace(ContentString) && openDir)            
                ContentString = System.IO.Path.GetDirectoryName(ContentString);
            
            if(!fileNotFound) {
                // "dir" is set only for an existing file opened by directory; otherwise the
                // parameter stays null.
                if(openDir) CommandParameter = "dir";
                }
            }
    }
