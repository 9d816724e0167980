/*
 * Shows tap files in an embedded WinForms WebBrowser that runs a bundled HTML player. The
 * constructor unpacks the player from an embedded zip into the temp directory. Showing a file
 * empties the player's resources folder, unzips the file there and loads index.html. When a page
 * has loaded from disk, Data.json is read from the resources and given to the page as a JavaScript
 * string variable named story. Volume and spot selection throw NotSupportedException.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using ICSharpCode.SharpZipLib.Zip;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
    [Obsolete]
    public class AlphaMediaPlayerWeb : AlphaPlayerBase
    {
        #region Fields

        private readonly WebBrowser _webBrowser;

        #endregion

        #region AlphaPlayer

        /// <summary>
        /// Static, so all instances share one directory and each new instance reassigns it. It is
        /// null when unpacking the player failed.
        /// </summary>
        protected static string PlayerDirectory { get; private set; }

        public string PlayerResourcesPath => Path.Combine(PlayerDirectory, "resources");

        public AlphaMediaPlayerWeb()
        {
            _webBrowser = new WebBrowser();
            _webBrowser.ScriptErrorsSuppressed = true;

            PlayerDirectory = ExtractAlphaPlayer(FileUtils.TempDirectory)
                              ? FileUtils.TempDirectory
                              : null;

            _webBrowser.DocumentCompleted += OnDocumentCompleted;
        }

        protected override Control ToControl() => _webBrowser;

        private void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs webBrowserDocumentCompletedEventArgs)
        {
            // Only pages loaded from a file, such as index.html, get the data; the about:blank
            // page loaded during cleaning is skipped.
            if (!webBrowserDocumentCompletedEventArgs.Url.IsFile)
            {
                return;
            }

            // A missing or unreadable Data.json leaves this empty, and the script still runs with
            // an empty story.
            var awalkFileJson = string.Empty;

            try
            {
                using (var st = new StreamReader(Path.Combine(PlayerResourcesPath, "Data.json")))
                {
                    awalkFileJson = st.ReadToEnd();
                }
            }
            catch (Exception)
            {
            }

            var htmlDocument = _webBrowser.Document;
            // Escapes the JSON so it can sit inside a single-quoted JavaScript literal.
            // Backslashes are doubled first, so the ones added afterwards are not doubled again.
            // Then quotes, CR, LF and U+2028/U+2029 are escaped, since JavaScript treats the last
            // four as line ends. For example, a'b becomes a\'b.
            var escapedJson = awalkFileJson.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r")
                .Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
            htmlDocument?.InvokeScript("eval", new object[1] { "var story = '" + escapedJson + "'" });
        }

        public override double VolumeMin => throw new NotSupportedException();

        public override double VolumeMax => throw new NotSupportedException();

        public override double VolumeCurrent
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        public override void DisplayMedia(IMedia tapMedia, bool isRefresh = false,
            AwPlayerMode mode = AwPlayerMode.SingleStory)
        {
            // Only tap files are accepted; isRefresh and mode are not used.
            if (ImageUtils.IsTap(tapMedia.Filename))
            {
                DisplayAwalk(tapMedia.Filename);
            }
            else
            {
                throw new NotSupportedException("Displaying is not supported for this file type.");
            }
        }


        public override Action<string> AWStorySpotSelectionChanged
        {
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// The path passed always equals LastAwalkfile, so DisplayAwalk takes its reload branch and
        /// only navigates to index.html again.
        /// </summary>
        public override void Refresh() => DisplayAwalk(LastAwalkfile);

        private void DisplayAwalk(string awalkFilePath)
        {
            // The last shown file is still unpacked, so only the page is reloaded. Otherwise the
            // resources are cleared and the new file is unpacked into them before the page loads.
            if (LastAwalkfile == awalkFilePath)
            {
                _webBrowser.Navigate(Path.Combine(PlayerDirectory, "index.html"));
            }
            else
            {
                // On success the previous file's resources are gone, so it is forgotten. On
                // failure LastAwalkfile keeps its value, but extraction is still attempted.
                if (CleanResources())
                {
                    LastAwalkfile = null;
                }

                try
                {
                    new FastZip().ExtractZip(awalkFilePath, PlayerResourcesPath, null);
                    LastAwalkfile = awalkFilePath;
                    _webBrowser.Navigate(Path.Combine(PlayerDirectory, "index.html"));
                }
                catch (Exception)
                {
                    // With no current file recorded, the next display of any path unpacks again.
                    LastAwalkfile = null;
                }
            }
        }

        /// <summary>
        /// Returns false instead of throwing, so the constructor falls back to a null
        /// PlayerDirectory. Any exception gives false, including one caused by a missing resource
        /// stream.
        /// </summary>
        private bool ExtractAlphaPlayer(string unpackDirectory)
        {
            try
            {
                // The code page is static in SharpZipLib, so this setting applies to all zip
                // handling in the process.
                ZipStrings.CodePage = 850; // http://forum.icsharpcode.net/topic605.html

                var fastZip = new FastZip();

                using (var stream =
                    Assembly.GetExecutingAssembly().GetManifestResourceStream("FTM.Media.Resources.AlphaPlayer.zip"))
                {
                    // Overwrite.Always replaces player files left by an earlier run; the null
                    // filters let every entry be extracted.
                    fastZip.ExtractZip(stream, unpackDirectory, FastZip.Overwrite.Always, null, null, null, false, true, false);
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool CleanResources()
        {
            try
            {
                // Navigating away first means the player page no longer shows the files being
                // deleted. Only top-level files are deleted; subfolders remain.
                _webBrowser.Navigate("about:blank");

                if (Directory.Exists(PlayerResourcesPath))
                {
                    foreach (var file in Directory.GetFiles(PlayerResourcesPath))
                    {
                        File.Delete(file);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
    }
}
