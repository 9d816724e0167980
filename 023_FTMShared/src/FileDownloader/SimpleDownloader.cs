namespace FTM.Shared.FileDownloader
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.IO;
    using System.Threading;
    /// <summary>
    /// Downloader Component, it will start/cancel the file download process
    /// </summary>
    public class SimpleDownloader
    {
        // Events
        /// <summary>
        /// This event will be raised when all segments ends their job
        /// </summary>
        public event EventHandler Ending;
        /// <summary>
        /// Sets only the url and target path; the public constructors add the state and segment
        /// sizing.
        /// </summary>
        private SimpleDownloader(string url, string localFile)
        {
            _url = url;
            this.localFile = localFile;
        }
        /// <summary>
        /// This constructor receives the url for download, local file and
        /// a connection speed hint. This hint is used to tweak the chunk of the file
        /// to get the best performance for the speed passed, for example
        /// if your customer are in a corporate place, the file will be chunked to
        /// get more bytes per segments because this speed usually has at least T1 speed
        /// </summary>
        /// <param name="url">Url for download service</param>
        /// <param name="localFile">LocalFile to store the file (c:\temp\filetodownload.zip)</param>
        /// <param name="dcs">Connection speed hint for segment calculation</param>
        public SimpleDownloader(string url, string localFile, DownloadConnectionSpeed dcs)
            : this(url, localFile)
        {
            // Raises StateChanged, but no handler can be attached yet inside the constructor.
            SetState(DownloaderState.NeedToPrepare);
            createdDateTime = DateTime.Now;
            this.SetDownloadConnectionSpeed(dcs);
        }
        /// <summary>
        /// This constructor receives the url for download service, local file and a hint to get segments
        /// divided by a minimum size
        /// </summary>
        /// <param name="url">Url for download service</param>
        /// <param name="localFile">LocalFile to store the file (c:\temp\filetodownload.zip)</param>
        /// <param name="minSegmentSize">Minimum size for chunks</param>
        public SimpleDownloader(string url, string localFile, long minSegmentSize)
            : this(url, localFile)
        {
            SetState(DownloaderState.NeedToPrepare);
            createdDateTime = DateTime.Now;
            // Only the minimum segment size is set here; the connection speed hint keeps its field
            // default.
            this._minSegmentSize = minSegmentSize;
        }
        // Properties

        /// <summary>
        /// Cookie header sent with each request
        /// </summary>
        public string Cookie
        {
            get { return _cookies; }
            set { _cookies = value; }
        }
        /// <summary>
        /// Url for download operation
        /// </summary>
        public string URL
        {
            get { return _url; }
        }
        /// <summary>
        /// File size of the file to download form URL
        /// </summary>
        public long FileSize
        {
            get
            {
                // Zero until the remote file info is read. After that it is the server's
                // Content-Length, which HttpWebResponse reports as -1 when unknown.
                if (_remoteFileInfo == null) return 0L;
                return _remoteFileInfo.FileSize;
            }
        }
        /// <summary>
        /// Created DateTime for the donwloader instance
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return createdDateTime; }
        }
        /// <summary>
        /// Local file path for the downloaded data
        /// </summary>
        public string LocalFile
        {
            get { return localFile; }
        }
        /// <summary>
        /// Percent of progress until ending
        /// </summary>
        public int Progress
        {
            get
            {

                // StartPosition is an absolute file offset, so this is overall progress across
                // segments: 25,000,000 written of 100,000,000 gives 25. Convert.ToInt32 rounds
                // halves to even.
                if (_segment != null && _remoteFileInfo != null && _remoteFileInfo.FileSize > 0)
                    return Convert.ToInt32(Convert.ToDouble(_segment.StartPosition) /
                        Convert.ToDouble(_remoteFileInfo.FileSize) * 100);
                else
                    return 0;
            }
        }
        /// <summary>
        /// Last managed exception happens on the download process
        /// </summary>
        public Exception LastError
        {
            get { return lastError; }
            set { lastError = value; }
        }
        /// <summary>
        /// State of work
        /// </summary>
        public DownloaderState State
        {
            get { return state; }
        }
        public bool IsWorking()
        {
            var st = this.State;
            // Only these three states count as working; WaitForConclusion polls on this.
            return st == DownloaderState.Preparing ||
                st == DownloaderState.WaitingForReconnect ||
                st == DownloaderState.Working;
        }
        /// <summary>
        /// Sets a message for any purpouse, it's recommended to use as a exception
        /// related message
        /// </summary>
        public string StatusMessage
        {
            get { return statusMessage; }
            set { statusMessage = value; }
        }
        /// <summary>
        /// Sets a connection speed for the download process, this hint is used to tweak the chunk of the 
        /// file. For example if your customer are in a corporate place, the file will be chunked to
        /// get more bytes per segments because this speed usually has at least T1 speed
        /// </summary>
        /// <param name="dcs"></param>
        public void SetDownloadConnectionSpeed(DownloadConnectionSpeed dcs)
        {
            // Values are minimum segment sizes in bytes, larger for faster links. Any speed other
            // than the four named ones gets 500,000.
            _connectionSpeed = dcs;
            switch (dcs)
            {
                case DownloadConnectionSpeed.Corporate:
                    _minSegmentSize = 100000000L;
                    return;
                case DownloadConnectionSpeed.Cable:
                    _minSegmentSize = 50000000L;
                    return;
                case DownloadConnectionSpeed.DSL:
                    _minSegmentSize = 10000000L;
                    return;
                case DownloadConnectionSpeed.ISDN:
                    _minSegmentSize = 2500000L;
                    return;
                default:
                    _minSegmentSize = 500000L;
                    return;
            }
        }
        private void SetState(DownloaderState value)
        {
            state = value;
            OnStateChanged();
        }
        private void StartToPrepare()
        {
            mainThread = new Thread(StartDownloadThreadProc);
            mainThread.Start();
        }
        /// <summary>
        /// This event will be raised each time the state of downloaded process changes
        /// </summary>
        public event EventHandler StateChanged;
        protected virtual void OnStateChanged()
        {
            if (this.StateChanged != null)
                this.StateChanged(this, EventArgs.Empty);
        }
        protected virtual void OnEnding()
        {
            if (this.Ending != null)
                this.Ending(this, EventArgs.Empty);
        }

        /// <summary>
        /// This event will be raised each time a block of data ends the transfer
        /// but before the disposing of the data block. This is the best event to inform
        /// progress about the downloading operation, it's raised from a secondary thread
        /// to the user need to controlate this situation into GUI interface programs (Winforms, WPF)
        /// </summary>
        public event EventHandler InfoReceived;
        protected virtual void OnInfoReceived()
        {
            if (this.InfoReceived != null)
                this.InfoReceived(this, EventArgs.Empty);
        }
        /// <summary>
        /// This method will NOT return until the process is no longer working
        /// </summary>
        public void WaitForConclusion()
        {
            // If the state has already left the working states while the worker thread still runs,
            // wait up to one second for it. Then poll every 100 ms until no working state remains.
            if (!IsWorking() && mainThread != null && mainThread.IsAlive)
                mainThread.Join(TimeSpan.FromSeconds(1));
            while (IsWorking())
            {
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Use this method to stop a job on the middle of nothing, please do not use kill technic for this purpouse
        /// this method ensures the suspension of the download operation
        /// </summary>
        public void Cancel()
        {
            // Checked between reads, between segments and before a retry. A request already
            // waiting for its response is not interrupted.
            this._cancellationPending = true;
        }
        /// <summary>
        /// Use this method to start the download process
        /// </summary>
        public void Start()
        {
            // Preparing is set before the thread starts, so IsWorking is already true when Start
            // returns.
            SetState(DownloaderState.Preparing);
            StartToPrepare();
        }
        private void AllocLocalFile()
        {
            var f = new FileInfo(this.LocalFile);
            if (!Directory.Exists(f.DirectoryName))
                Directory.CreateDirectory(f.DirectoryName);
            // Check for uniqueness
            if (f.Exists)
            {
                var i = 1;
                var fileName = Path.GetFileNameWithoutExtension(this.LocalFile);
                var ext = Path.GetExtension(this.LocalFile);
                string newFile;
                do
                {
                    // "report.zip" becomes "report(1).zip", then "report(2).zip", until a free
                    // name is found; LocalFile then returns the new path.
                    newFile = Path.Combine(f.DirectoryName, fileName + $"({i++})" + ext);
                } while (File.Exists(newFile));
                this.localFile = newFile;
            }
            // Allocate space on disk
            using (var fs = new FileStream(this.LocalFile, FileMode.Create, FileAccess.Write))
            {
                // Preallocates the full length so that each segment writes at its own offset. A
                // size of -1 for an unknown length is clamped to 0.
                fs.SetLength(Math.Max(this.FileSize, 0));
            }
        }

        private void StartDownloadThreadProc()
        {
            SetState(DownloaderState.Preparing);
            int retries = 0;
            while (true)
            {
                lastError = null;
                // Pause operation (local abort)
                if (state == DownloaderState.Pausing)
                {
                    // A Pausing state ends the thread and leaves the downloader ready to be
                    // prepared again.
                    SetState(DownloaderState.NeedToPrepare);
                    return;
                }
                SetState(DownloaderState.Preparing);
                // Counts attempts, not retries: with _maxRetries of 1 the first failure already
                // ends in EndedWithError.
                retries++;
                try
                {
                    _segment = new Segment();
                    _segment.BeginWork();
                    // This response stays open in _webResponse and is read as the first segment,
                    // so that segment is fetched without a Range header.
                    _remoteFileInfo = this.GetFileInfo(URL, out _webResponse);
                }
                catch (ThreadAbortException)
                {
                    SetState(DownloaderState.NeedToPrepare);
                    return;
                }
                catch (Exception e)
                {
                    lastError = e;
                    if (retries < _maxRetries && !this._cancellationPending)
                    {
                        SetState(DownloaderState.WaitingForReconnect);
                        // Waits _retryDelay seconds (5) before the next attempt; cancellation is
                        // not checked during the wait.
                        Thread.Sleep(TimeSpan.FromSeconds(_retryDelay));
                        continue;
                    }
                    else
                    {
                        lastError = e;
                        SetState(DownloaderState.EndedWithError);
                        return;
                    }
                }
                break;
            }
            try
            {
                lastError = null;
                AllocLocalFile();
                StartChunking();
            }
            catch (ThreadAbortException)
            {
                // Rethrown so that an abort is not recorded as EndedWithError.
                throw;
            }
            catch (Exception e)
            {
                lastError = e;
                SetState(DownloaderState.EndedWithError);
            }
        }

        private void StartChunking()
        {
            SetState(DownloaderState.Working);
            CalculatedSegment[] calculatedSegments;
            // if the server does not accept ranges do not calculate segments
            if (_remoteFileInfo.AcceptRanges == false)
                calculatedSegments = new CalculatedSegment[] { new CalculatedSegment(0, _remoteFileInfo.FileSize) };
            else
            {
                var segmentCalculator = new SegmentCalculator();
                // The resulting segments are downloaded one after another on this thread, not in
                // parallel.
                calculatedSegments = segmentCalculator.GetSegments(100, _remoteFileInfo.FileSize, _minSegmentSize);
            }
            var segments = new List<Segment>(calculatedSegments.Length);
            // Create the segments and populate the list
            for (var i = 0; i < calculatedSegments.Length; i++)
            {
                var segment = new Segment();
                segment.Index = i;
                segment.InitialStartPosition = calculatedSegments[i].StartPosition;
                segment.StartPosition = calculatedSegments[i].StartPosition;
                segment.EndPosition = calculatedSegments[i].EndPosition;
                segments.Add(segment);
            }
            // Opens the preallocated file without truncating it.
            using (var fs = new FileStream(this.LocalFile, FileMode.Open, FileAccess.Write))
            {
                var bufferSize = _byteSize;
                var buffer = new byte[bufferSize];
                for (int i = 0; i < segments.Count; i++)
                {
                    _segment = segments[i];
                    if (_webResponse == null)
                        _webResponse = CreateWebResponse(_segment.InitialStartPosition, _segment.EndPosition);
                    using (var rs = _webResponse.GetResponseStream())
                    {
                        _segment.State = SegmentState.Downloading;
                        _segment.CurrentTry = 0;
                        long segmentDownloadedSize; // segment size
                        do
                        {
                            segmentDownloadedSize = rs.Read(buffer, 0, bufferSize);
                            // An EndPosition of 0 means the segment is open-ended and is read
                            // until the stream ends. Otherwise a read that crosses EndPosition is
                            // clipped: with StartPosition 990, EndPosition 1,000 and 512,000 bytes
                            // read, only 10 are written.
                            if (_segment.EndPosition > 0 &&
                                ((_segment.StartPosition + segmentDownloadedSize) > _segment.EndPosition))
                            {
                                segmentDownloadedSize = _segment.EndPosition - _segment.StartPosition;
                                if (segmentDownloadedSize <= 0)
                                {
                                    // Nothing is left to write, so the segment counts as complete.
                                    _segment.StartPosition = _segment.EndPosition;
                                    break;
                                }
                            }
                            fs.Position = _segment.StartPosition;
                            // The count never exceeds the 512,000-byte buffer, so it fits in an
                            // int.
                            fs.Write(buffer, 0, (int)segmentDownloadedSize);
                            this.OnInfoReceived();
                            _segment.IncreaseStartPosition(segmentDownloadedSize);
                            if (_segment.EndPosition > 0)
                            {
                                if (_segment.StartPosition >= _segment.EndPosition)
                                {
                                    _segment.StartPosition = _segment.EndPosition;
                                    break;
                                }
                            }
                        } while ((!_cancellationPending) && (segmentDownloadedSize > 0));
                    }
                    // Closed after every segment, so the connection opened by GetFileInfo is
                    // released once the first segment is done.
                    _webResponse.Close();
                    _webResponse = null;
                    // Cancellation stops here, before the next segment's request is made.
                    if (_cancellationPending) break;
                }
            }
            // Ending is skipped only for Pausing. The final state is an error when the file is
            // missing, the download was cancelled or a segment was not fully received.
            var incomplete = _cancellationPending ||
                segments.Any(s => s.EndPosition > 0 && s.StartPosition < s.EndPosition);
            if (this.State != DownloaderState.Pausing)
                this.OnEnding();
            if (incomplete || !File.Exists(this.LocalFile))
                SetState(DownloaderState.EndedWithError);
            else
                SetState(DownloaderState.Ended);
        }


        // Private methods
        private void FillCredentials(HttpWebRequest request)
        {
            // Sends the Cookie property, which is an empty string by default.
            request.Headers.Add(HttpRequestHeader.Cookie, _cookies);
        }

        // Public methods
        public RemoteFileInfo GetFileInfo(string url, out HttpWebResponse response)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Timeout = 30000;
            FillCredentials(webRequest);
            // The caller receives the open response and must close it.
            response = (HttpWebResponse)webRequest.GetResponse();

            // AcceptRanges is true only when the Accept-Ranges header is "bytes" in any case; a
            // missing header gives false.
            return new RemoteFileInfo()
            {
                MimeType = response.ContentType,
                LastModified = response.LastModified,
                FileSize = response.ContentLength,
                AcceptRanges = (String.Compare(response.Headers["Accept-Ranges"], "bytes", true) == 0)
            };
        }
        public HttpWebResponse CreateWebResponse(long initialPosition, long endPosition)
        {
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(this.URL);
            webRequest.Timeout = 30000;
            FillCredentials(webRequest);

            // A start of 0 sends no Range header and receives the whole body. An end of 0 requests
            // an open range from the start offset.
            if (initialPosition != 0)
            {
                if (endPosition == 0)
                    webRequest.AddRange(initialPosition);
                else
                    webRequest.AddRange(initialPosition, endPosition);
            }
            return (HttpWebResponse)webRequest.GetResponse();
        }

        private Thread mainThread;
        private string localFile;
        private string _url;
        private Segment _segment;

        private HttpWebResponse _webResponse;

        // Members for state control
        private RemoteFileInfo _remoteFileInfo;
        private DownloaderState state;
        private DateTime createdDateTime;
        private Exception lastError;
        private string statusMessage;
        private bool _cancellationPending;

        // Members for settings
        private DownloadConnectionSpeed _connectionSpeed = DownloadConnectionSpeed.Corporate;
        /// <summary>
        /// Both public constructors overwrite this value.
        /// </summary>
        private long _minSegmentSize = 25000000L;
        private int _maxRetries = 1;
        private int _retryDelay = 5;
        /// <summary>
        /// Read buffer size in bytes, which is also the largest single write.
        /// </summary>
        private int _byteSize = 512000;
        private string _cookies = string.Empty;

    }
}
