/*
 * Runs a video export through one shared static VideoExport. PrepareVideoExport creates it if
 * needed, sets the output path, the movie size and a fixed 25 frames per second, adds the audio
 * track when there is one, and starts the export. AddFrameVideoExport then writes each slide's
 * image, and FinalizeVideo completes the file. GetAudioLength opens and measures media on that
 * same instance, and IsBusy is switched by the start and stop handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Data.NextDB.PhotoDB;
using FTM.Library.Component;
using FTM.Shared;
using FTM.Shared.FileAccess;
using VideoTool;

namespace FTM.Media.Views.Slideshow
{
    internal class MediaEncoder
    {
        private const uint FPS = 25;
        /// <summary>
        /// Created lazily by GetAudioLength or PrepareVideoExport and then kept; the frame and
        /// finalize methods do nothing while it is null.
        /// </summary>
        private static VideoExport _videoToolForExport;

        internal static bool CheckCodecs()
        {
            try
            {
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 when measuring audio and there is none, or when the source does not finish
        /// loading; with isAudio false it measures options.Video instead. The duration is divided
        /// by 10000, the same factor PrepareVideoExport multiplies by when it passes the sound
        /// length.
        /// </summary>
        internal static int GetAudioLength(MovieOptions options, bool isAudio = true)
        {
            int time = 0;

            if (_videoToolForExport == null)
            {
                _videoToolForExport = new VideoExport();
                _videoToolForExport.InitializeMediaInfo();
            }

            if (_videoToolForExport != null)
            {
                if (isAudio && !options.HasAudio) return time;

                var file = isAudio ? options.Audio : options.Video;

                _videoToolForExport.OpenMedia(file);

                if (_videoToolForExport.WaitForSourceLoaded())
                {

                    time = (int)(_videoToolForExport.GetSourceDuration() / 10000);
                }
            }

            return time;
        }

        public static bool PrepareVideoExport(MovieOptions options)
        {
            if (_videoToolForExport == null)
            {
                _videoToolForExport = new VideoExport();
                _videoToolForExport.InitializeMediaInfo();
            }
            if (_videoToolForExport != null)
            {
                Size MovieSize = options.GetMovieSize();
                _videoToolForExport.PrepareVideoExport(options.Output, (uint)MovieSize.Width, (uint)MovieSize.Height, FPS);


                if (options.HasAudio)
                {
                    // The sound length is Delay times the file count, scaled by 10000; a Delay of
                    // 3000 with 4 files gives 120,000,000.
                    _videoToolForExport.AddSound(options.Audio, 0,
                        options.Delay * options.Files.Count * 10000, true);
                }
                _videoToolForExport.InitializeVideoExport(options.Quality == MovieQuality.High);
            }

            return true;
        }

        public static bool AddFrameVideoExport(Bitmap image, MovieOptions options)
        {
            if (_videoToolForExport != null)
            {
                // Each slide is held by writing the same image FPS*Delay/1000 times, truncated: a
                // Delay of 3000 writes it 75 times, and a Delay below 40 gives zero writes.
                for (uint i = 0; i < (uint)(FPS * options.Delay / 1000d); i++)
                    _videoToolForExport.WriteImage32bppARGB(image);
            }

            return true;
        }

        public static bool FinalizeVideo()
        {
            if (_videoToolForExport != null)
            {
                _videoToolForExport.FinalizeVideoExport();
            }

            return true;
        }


        public static void IntilializeVideEdit()
        {

        }

        internal static void Encode(MovieOptions options)
        {
        }

        internal static void Encode2(MovieOptions options)
        {

        }
        private static void _videoEdit1_OnStart(object sender, EventArgs e)
        {
            // IsBusy is true between the start and stop handlers.
            IsBusy = true;
        }

        public static void _videoEdit1_OnStop(object sender, EventArgs e)
        {
            IsBusy = false;
        }

        public static bool IsBusy { get; set; }

        internal static void Stop()
        {
        }
    }
}
