/*
 * Uploads a local file to a URL as a series of HTTP POST chunks, and holds the settings, counters
 * and completion flags that FileTransferUpload also uses. UploadFile stores the path and runs
 * OnDoWork synchronously. OnDoWork reads chunks from the file and posts each with its offset. It
 * checks the checksum in the XML reply against GetChecksum and retries a failed chunk from the
 * same position. Every ChunkSizeSampleInterval chunks, CalcAndSetChunkSize times one chunk and
 * rescales ChunkSize toward PreferredTransferDuration, raising ChunkSizeChanged; each confirmed
 * chunk raises TotalBytesTransfered.
 */
using System;
using System.IO;
using System.Net;
using System.IO.Compression;
using System.Security.AccessControl;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Windows.Forms;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Security.Cryptography;
using FTM.Services;

namespace FTM.Shared
{
    public class FileUploader
    {
        #region Data Members

        public int ChunkSize = 1024 * 1024;//1MB
        public int MaxRetries = 50;
        /// <summary>
        /// -1 means no failure recorded yet, since a failed chunk's position is never negative.
        /// </summary>
        public long LastFailedChunkPosition = -1;
        /// <summary>
        /// Checked with a post-increment, so one position allows six failures in a row before the
        /// upload stops.
        /// </summary>
        public int MaxRetriesPerChunk = 5;	
        public int ChunkSizeSampleInterval = 15; //after every this many chunks the ChunkSize will be recalculated
        public bool AutoSetChunkSize = true; //dynamically adjust chunk size - this may override ChunkSize property
        public bool IncludeHashVerification = true;
        public int PreferredTransferDuration = 5000;//target duration in milliseconds, try to make chunk size calculations make packets which take 5 seconds ~.1 MB on a 1.44Mbps line
        /// <summary>
        /// Upper bound applied by CalcAndSetChunkSize; the lower bound there is 40,960 bytes.
        /// </summary>
        public long MaxRequestLength = 4096000; //max size of request to server - max for ASP.NET version 1

        /// <summary>
        /// Raised with the formatted chunk-size message as sender, not with this instance.
        /// </summary>
        public event EventHandler ChunkSizeChanged;
        /// <summary>
        /// Raised after each confirmed chunk; Offset then gives the bytes the server has accepted.
        /// </summary>
        public event EventHandler TotalBytesTransfered;

        /// <summary>
        /// Checked in the loop condition after each chunk, so setting IsCancelling stops the upload
        /// once the chunk in progress is done.
        /// </summary>
        protected bool CancellationPending = false;
        /// <summary>
        /// Counts failures across the whole upload against MaxRetries; OnDoWork does not reset it.
        /// </summary>
        protected int NumRetries;
        public int NumRetriesCurrentChunk;
        protected long _offset = 0;
        protected string LocalFileName;
        protected DateTime StartTime;
        protected Thread HashThread = null;
        public string LocalFileHash = null;
        public string RemoteFileHash = null;
        public string LocalFilePath = "";

        protected bool _uploadSucceeded;
        /// <summary>
        /// Polled by UploadFile and GetAuthorization; stays false on cancellation, so those waits
        /// end through IsCancelling.
        /// </summary>
        protected bool _uploadComplete;

        #endregion

        #region Properties

        public static ITransferService TransferService { get; set; }

        public long Offset
        {
            get {
                return _offset;
            }
        }

        public bool IsCancelling
        {
            get { return CancellationPending; }
            set { this.CancellationPending = value; }
        }

        /// <summary>
        /// OnDoWork runs synchronously and sets either _uploadComplete or leaves a cancel pending,
        /// so this wait normally ends at once. It throws if the file does not exist, and with the
        /// last error once the retries run out.
        /// </summary>
        public void UploadFile(string path, string url)
        {
            this.LocalFilePath = path;
            OnDoWork(0, url);
            while (!_uploadComplete && !IsCancelling)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Set by OnDoWork from the file length before the first chunk is sent.
        /// </summary>
        public long FileSize { get; private set; }

        public string FileSizeDescription { get; private set; }

        #endregion

        /// <summary>
        /// Keeps the file open read-only for the whole upload, and throws if it is missing or once
        /// retries run out.
        /// </summary>
        private void OnDoWork(long offset, string url)
        {
            bool succeed = true;
            _offset = offset;

            // Send
            int chunkNum = 0;
            LocalFileName = Path.GetFileName(LocalFilePath);

            if (!File.Exists(LocalFilePath))
                throw new Exception(string.Format(GlobalStrings.CouldNotFindTheFile, LocalFilePath));

            this.FileSize = new FileInfo(LocalFilePath).Length;
            this.FileSizeDescription = FileUploader.CalcFileSize(this.FileSize);
            byte[] chunk = new Byte[ChunkSize];
            using (FileStream fs = new FileStream(LocalFilePath, FileMode.Open, FileAccess.Read))
            {
                fs.Position = _offset;
                int bytesRead;
                do
                {
                    bytesRead = fs.Read(chunk, 0, ChunkSize);
                    if (bytesRead != chunk.Length)
                    {
                        // With AutoSetChunkSize off, a 2,500,000-byte file and 1,048,576-byte
                        // chunks, the third read returns 402,848 bytes, which becomes both the
                        // last chunk and the new ChunkSize.
                        if (bytesRead > 0)
                            ChunkSize = bytesRead;
                        Byte[] tmpChunk = new Byte[bytesRead];
                        Array.Copy(chunk, tmpChunk, bytesRead);
                        chunk = tmpChunk;
                    }

                    if (chunk.Length == 0) //then we are done
                        break;

                    try
                    {
                        // The offset is appended after "&", so it joins a query string already
                        // present in url.
                        WebRequest request = WebRequest.Create(url + "&offset=" + _offset.ToString());
                        request.Method = "POST";

                        using (Stream requestStream = request.GetRequestStream())
                        {
                            requestStream.Write(chunk, 0, chunk.Length);
                            requestStream.Close();
                        }

                        //Upload binary chunk to the server
                        string strResponse;
                        using (WebResponse webResponse = request.GetResponse())
                        using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                        {
                            strResponse = reader.ReadToEnd();
                        }

                        UploadResponse response = new UploadResponse(strResponse);
                        int recvChecksum = response.checksum;

                        int sentChecksum = this.GetChecksum(chunk);
                        if (recvChecksum != sentChecksum)
                            throw new Exception("checksum failed");

                        //adjust chunk size
                        if (AutoSetChunkSize)
                        {
                            // The clock starts after chunk 0 of each interval is confirmed, and
                            // the resize follows chunk 1, so one chunk's round trip is measured.
                            int remainder = chunkNum % ChunkSizeSampleInterval;
                            if (remainder == 0)
                            {
                                this.StartTime = DateTime.Now;
                            }
                            else if (remainder == 1)
                            {
                                CalcAndSetChunkSize();
                                chunk = new byte[ChunkSize];
                            }
                        }

                        // Only confirmed chunks advance _offset, so it equals the bytes the server
                        // accepted.
                        _offset += bytesRead;
                        OnTotalBytesTransfered();
                        string message = string.Format(GlobalStrings.Transferred, FileUploader.CalcFileSize(_offset), this.FileSizeDescription);

                    }

                    #region Catch exception
                    catch (Exception)
                    {
                        //rewind and resend
                        fs.Position -= bytesRead;

                        // The stream was rewound to the chunk's start, so equal positions mean the
                        // same chunk failed again.
                        bool excessiveRetries = false;
                        if (fs.Position == this.LastFailedChunkPosition)
                        {
                            if (this.NumRetriesCurrentChunk++ >= this.MaxRetriesPerChunk)
                                excessiveRetries = true;
                        }
                        else
                        {
                            this.LastFailedChunkPosition = fs.Position;
                            this.NumRetriesCurrentChunk = 1;
                        }

                        // throw rethrows the last failure unchanged; a failure below the limits
                        // falls through and the loop resends the chunk.
                        if (this.NumRetries++ >= this.MaxRetries || excessiveRetries)
                        {
                            fs.Close();
                            succeed = false;
                            // The last failure goes on to the caller, so a failed upload is not
                            // taken as sent.
                            throw;
                        }
                    }
                    #endregion

                    chunkNum++;
                } 
                while (bytesRead > 0 && !this.CancellationPending);
            }

            _uploadSucceeded = succeed;
            // Reached only on a normal end or on cancellation, since an exhausted retry throws
            // before this.
            _uploadComplete = !CancellationPending;
        }

        #region Get chunks of a file

        protected virtual void OnTotalBytesTransfered()
        {
            // Update progress
            if (TotalBytesTransfered != null)
                TotalBytesTransfered(this, EventArgs.Empty);
        }

        /// <summary>
        /// XORs the buffer as 32-bit integers read with BitConverter. Buffers under 1024 bytes are
        /// zero-padded to 1024, so a 10-byte chunk gives 256 integers of which only the first three
        /// carry data.
        /// </summary>
        protected int GetChecksum(byte[] Buffer)
        {
            // make sure this is the correct length (use with ASP.NET version of upload page)
            if (Buffer.Length < 1024)
            {
                byte[] newBuffer = new byte[1024];
                Buffer.CopyTo(newBuffer, 0);
                Buffer = newBuffer;
            }

            int checksum = 0;
            int byteCount;

            MemoryStream memStream = new System.IO.MemoryStream(Buffer);

            // The stream reads from Buffer into Buffer itself, so each pass copies the next 1024
            // bytes to the front and the XOR works on indexes 0 to 1023; a 2048-byte chunk gives
            // two passes of 256 integers.
            while ((byteCount = memStream.Read(Buffer, 0, 1024)) > 0)
            {
                //clear unused bytes - important for last chunk
                //otherwise erroneous information contaminates the checksum
                if (byteCount < 1024)
                    Array.Clear(Buffer, byteCount, 1024 - byteCount);

                for (int i = 0; i < byteCount; i = i + 4)
                    checksum ^= BitConverter.ToInt32(Buffer, i);
            }

            return checksum;
        }
        #endregion

        public static string CalcFileSize(long numBytes)
        {
            string repr = "";
            // The thresholds use a strict >, so exactly 1,048,576 bytes prints as "1024 KB", and
            // 3,145,728 bytes as "3.00 MB".
            if (numBytes > Math.Pow(1024, 3))
                repr = string.Format("{0:0.00} GB", numBytes / Math.Pow(1024, 3));
            else if (numBytes > Math.Pow(1024, 2))
                repr = string.Format("{0:0.00} MB", numBytes / Math.Pow(1024, 2));
            else
                repr = string.Format("{0:0} KB", numBytes / Math.Pow(1024, 1));

            // Small counts round down to zero, e.g. 100 bytes gives 0.1 KB, formatted "0 KB" and
            // shown as "1 KB".
            if (repr == "0 KB")
                repr = "1 KB";

            return repr;
        }

        protected void CalcAndSetChunkSize()
        {
            //calculate best chunk size
            TimeSpan elapsed = DateTime.Now.Subtract(this.StartTime);
            double elapsedTotalMs = elapsed.TotalMilliseconds;
            // Scales the size to the target time: 1,048,576 bytes in 2,000 ms with a 5,000 ms
            // target gives 2,621,440 bytes.
            double calcSize = this.ChunkSize / (double)elapsedTotalMs * this.PreferredTransferDuration;
            // The result is clamped between 40,960 and MaxRequestLength. A zero elapsed time
            // divides to infinity and gives MaxRequestLength.
            this.ChunkSize = (int)Math.Min(this.MaxRequestLength, Math.Max(1024 * 40, calcSize));

            //notify event handler
            string message = string.Format(GlobalStrings.ChunkSize, CalcFileSize(this.ChunkSize), this.ChunkSize == this.MaxRequestLength ? GlobalStrings.Max : "");
            if (this.ChunkSizeChanged != null)
                this.ChunkSizeChanged(message, EventArgs.Empty);
        }

    }
}
