/*
 * Holds the settings for one slideshow movie and the paths of its files. Relative names given to
 * Video and Output are placed in the temp directory as .avi and .m4v files. Any getter that finds
 * a relative path expands it to a full path and keeps the expanded form. The object owns the
 * caption font and the intermediate video file. Dispose and the finalizer delete that file and
 * dispose the font but leave the output file in place.
 */
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

using FTM.Media.Properties;
using FTM.Shared;

namespace FTM.Media.Views.Slideshow
{
    public class MovieOptions : IDisposable
    {
        internal MovieSize Size { get; set; }
        internal MovieQuality Quality { get; set; }
        internal IList<IMedia> Files { get; set; }
        internal string Title { get; set; }
        internal int Rate { get; set; }
        internal CaptionType Captions { get; set; }
        internal Color FontColor { get; set; }
        internal bool IncludeFactMedia { get; set; }
        internal bool IncludeRelationMedia { get; set; }

        internal const string ProfileHighAudioVideo = "HighAudioVideo.prx";
        internal const string ProfileLowAudioVideo = "LowAudioVideo.prx";
        internal const string ProfileHighVideo = "HighVideo.prx";
        internal const string ProfileLowVideo = "LowVideo.prx";

        internal Color Color
        {
            get { return System.Drawing.Color.Black; }
        }

        /// <summary>
        /// Unlike Video and Output, the setter stores the value as given, and it is made absolute
        /// only when read.
        /// </summary>
        internal string Audio
        {
            get
            {
                if (!Path.IsPathRooted(audioFile))
                {
                    audioFile = Path.GetFullPath(audioFile);
                }
                return audioFile;
            }
            set
            {
                audioFile = value;
            }
        }

        internal bool HasAudio
        {
            get { return !string.IsNullOrEmpty(audioFile) && File.Exists(audioFile); }
        }


        /// <summary>
        /// For a relative value the setter keeps only the file name, so "Movie" or "x\Movie.wmv"
        /// both become Movie.avi in the temp directory. Null or empty values are ignored and the
        /// previous path stays.
        /// </summary>
        internal string Video
        {
            get
            {
                if (!Path.IsPathRooted(videoFile))
                {
                    videoFile = Path.GetFullPath(videoFile);
                }
                return videoFile;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    videoFile = !Path.IsPathRooted(value) ?
                        Path.Combine(tempDirectory, string.Format(AviFormat, Path.GetFileNameWithoutExtension(value))) : value;
                }
            }
        }

        /// <summary>
        /// Tests the output file rather than the intermediate video, and requires it to exist with
        /// a length above zero.
        /// </summary>
        internal bool HasVideo
        {
            get
            {
                string path = string.Empty;
                path = outputFile;
                if (!string.IsNullOrEmpty(path))
                {
                    FileInfo info = new FileInfo(path);
                    return info.Exists && info.Length > 0;
                }
                return false;
            }
        }


        /// <summary>
        /// A relative value keeps its whole text and gains .m4v, so "Movie" becomes Movie.m4v in
        /// the temp directory. A rooted value is stored unchanged.
        /// </summary>
        internal string Output
        {
            get
            {
                if (!Path.IsPathRooted(outputFile))
                {
                    outputFile = Path.GetFullPath(outputFile);
                }
                return outputFile;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    outputFile = !Path.IsPathRooted(value) ?
                        Path.Combine(tempDirectory, string.Format(M4Vformat, value)) : value;
                }
            }
        }

        internal bool HasOutput
        {
            get { return !string.IsNullOrEmpty(outputFile) && File.Exists(outputFile); }
        }

        /// <summary>
        /// Delay is in milliseconds, and negative values are clamped to 0.
        /// </summary>
        internal int Delay
        {
            get { return transitionDelay; }
            set
            {
                transitionDelay = value;
                if (transitionDelay < 0)
                {
                    transitionDelay = 0;
                }
            }
        }

        /// <summary>
        /// Seconds per slide divided by Rate, rounded up. The division by 1000 is integer, so Delay
        /// 4000 at Rate 1 gives 4. Delay 4500 also gives 4 because the fraction is dropped before
        /// Math.Ceiling.
        /// </summary>
        internal int Frames
        {
            get { return (int)Math.Ceiling((Delay / (int)1000) / (double)Rate); }
        }

        /// <summary>
        /// Setting a new font disposes the previous one. A font handed in here is therefore owned
        /// by this object and must not be used after it is replaced or disposed.
        /// </summary>
        internal Font Font
        {
            get { return captionFont; }
            set
            {
                DeleteFont();
                captionFont = value;
            }
        }

        /// <summary>
        /// tempDirectory is assigned first because the Video and Output setters combine relative
        /// names with it.
        /// </summary>
        internal MovieOptions()
        {
            tempDirectory = FileUtils.TempDirectory;
            Size = MovieSize.Large;
            Quality = MovieQuality.High;
            Rate = DefaultFrameRate;
            Delay = DefaultTransitionDelay;
            Video = DefaultName;
            Output = DefaultName;
            Captions = CaptionType.None;
        }

        ~MovieOptions()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            DeleteVideo();
            DeleteFont();
        }

        internal void DeleteOutput()
        {
            DeleteFile(Output);
        }

        internal void ClearOutput()
        {
            outputFile = string.Empty;
        }

        internal void DeleteVideo()
        {
            DeleteFile(Video);
        }

        /// <summary>
        /// Calls FileUtils.Delete three times, sleeping 250 ms after each call that throws. All
        /// exceptions are swallowed, so a file that stays locked is left behind without error.
        /// </summary>
        private void DeleteFile(string filename)
        {
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    FileUtils.Delete(filename);
                }
                catch
                {
                    System.Threading.Thread.Sleep(250);
                }
            }
        }

        private void DeleteFont()
        {
            if (captionFont != null)
            {
                captionFont.Dispose();
                captionFont = null;
            }
        }

        /// <summary>
        /// Small gives 320x240 and every other size gives 800x600. Both the AVI writer and the
        /// exporter take their frame size from here.
        /// </summary>
        internal Size GetMovieSize()
        {
            if (Size == MovieSize.Small)
            {
                return new Size(320, 240);
            }
            else
            {
                return new Size(800, 600);
            }
        }

        /// <summary>
        /// Picks one of four profile files next to the executing assembly, by quality and by
        /// whether an audio file exists.
        /// </summary>
        internal string GetQualityProfile()
        {
            string path = Assembly.GetExecutingAssembly().Location;

            string filename;
            if (Quality == MovieQuality.High)
            {
                if (HasAudio)
                {
                    filename = ProfileHighAudioVideo;
                }
                else
                {
                    filename = ProfileHighVideo;
                }
            }
            else
            {
                if (HasAudio)
                {
                    filename = ProfileLowAudioVideo;
                }
                else
                {
                    filename = ProfileLowVideo;
                }
            }
            return Path.Combine(Directory.GetParent(path).FullName, filename);
        }

        private const string DefaultName = "Movie";
        private const string AviFormat = "{0}.avi";
        private const string WmvFormat = "{0}.wmv";
        private const string M4Vformat = "{0}.m4v";
        private const int DefaultTransitionDelay = 4000;
        private const int DefaultFrameRate = 1;
        private Font captionFont;
        private string videoFile;
        private string audioFile;
        private string outputFile;
        private string tempDirectory;
        private int transitionDelay;
    }
}
