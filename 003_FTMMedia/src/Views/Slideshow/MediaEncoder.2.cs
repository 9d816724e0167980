/*
 * Drives video export through one shared static VideoExport instance, created and initialised on
 * first use by either GetAudioLength or PrepareVideoExport. An export runs PrepareVideoExport,
 * then AddFrameVideoExport for each slide, then FinalizeVideo. The frame and finalize calls do
 * nothing if no instance exists yet. IsBusy is a static flag that the start and stop handlers set
 * and clear.
 */
using System;
using VideoTool;
using System.Windows.Forms;

namespace FTM.Media.Views.Slideshow
{
    class MediaEncoder
    {
        const uint FPS = 25;

        private static VideoExport _videoToolForExport;

        internal static bool CheckCodecs()
        {
            try
            {
                return true;
            } catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the duration of the audio file, or of the intermediate video when isAudio is
        /// false, divided by 10000. That is the same factor PrepareVideoExport uses to turn a
        /// millisecond delay into the library's units. The result is 0 when audio is requested but
        /// absent or the source never loads.
        /// </summary>
        internal static int GetAudioLength(MovieOptions options, bool isAudio = true)
        {
            int count = 0;
            if (_videoToolForExport == null)
            {
                _videoToolForExport = new VideoExport();
                _videoToolForExport.InitializeMediaInfo();
            }

            if (_videoToolForExport != null)
            {
                if (isAudio && !options.HasAudio)
                {
                    return count;
                }

                _videoToolForExport.OpenMedia(isAudio ? options.Audio : options.Video);
                if (_videoToolForExport.WaitForSourceLoaded())
                {
                    count = (int)(_videoToolForExport.GetSourceDuration() / 10000);
                }
            }
            return count;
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
                var size = options.GetMovieSize();
                _videoToolForExport.PrepareVideoExport(options.Output,
                    (uint)size.Width, (uint)size.Height, FPS);

                if (options.HasAudio)
                {
                    // The sound spans every slide: a Delay of 4000 ms with 10 files gives 40000
                    // ms, passed as 400,000,000.
                    _videoToolForExport.AddSound(options.Audio, 0L,
                        (long)(options.Delay * options.Files.Count * 10000), true);
                }
                _videoToolForExport.InitializeVideoExport(options.Quality == MovieQuality.High);
            }
            return true;
        }

        public static bool AddFrameVideoExport(System.Drawing.Bitmap image, MovieOptions options)
        {
            if (_videoToolForExport != null)
            {
                // Each image is repeated for its delay at 25 frames per second. A Delay of 4000
                // gives 100 identical frames, and a delay under 40 ms gives none.
                for (uint i = 0; i < (uint)(25.0 * options.Delay / 1000.0); i++)
                {
                    _videoToolForExport.WriteImage32bppARGB(image);
                }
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
            IsBusy = true;
        }

        public static void _videoEdit1_OnStop(object sender, EventArgs e)
        {
            IsBusy = false;
        }

        public static bool IsBusy
        {
            get;
            set;
        }

        internal static void Stop()
        {
        }
    }
}
