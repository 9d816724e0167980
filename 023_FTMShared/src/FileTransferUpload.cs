/*
 * Uploads a local file in chunks after getting an authorization from an ITransferService, then
 * asks the service to finalize it. GetAuthorization clears the completion flags inherited from
 * FileUploader and requests authorization. On success, the callback stores the Authorization and
 * runs OnDoWork. OnDoWork posts each chunk to the authorized location, checks the checksum parsed
 * from the XML reply by UploadResponse, and sets the flags. GetAuthorization polls those flags
 * every 100 ms, calls FinalizeUpload, and polls again for its callback. Unlike the base upload
 * loop, running out of retries here ends with a false result instead of an exception.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using FTM.Services;
using Authorization = FTM.Services.Authorization;

namespace FTM.Shared
{
    /// <summary>
    /// Reuses the base class's chunk settings, retry counters, checksum and chunk-size tuning, but
    /// sends to the authorized location rather than to a caller-given URL.
    /// </summary>
    public class FileTransferUpload : FileUploader
    {
        public string MimeType { get; set; }
        /// <summary>
        /// Set only by the success callback of AuthorizeUpload and null until then; OnDoWork reads
        /// its Location and the finalize step reads its FileID.
        /// </summary>
        Authorization _authz = null;

        /// <summary>
        /// Get an authorization from the server to upload files and upload the file.
        /// </summary>
        /// <param name="dest">Upload destination.</param>
        /// <returns>True if the upload succeeded; otherwise, false.</returns>
        public bool GetAuthorization(Destination dest, ITransferService svc)
        {
            // A null service returns false at once, before any flag or file is touched.
            if (svc == null)
                return false;

            // Both flags are cleared because the wait below ends on _uploadComplete; a value left
            // over from an earlier call would skip the wait.
            _uploadComplete = false;
            _uploadSucceeded = false;

            // send a request to get authorization
            long numBytes = new FileInfo(LocalFilePath).Length;
            // The whole upload runs inside the success callback, so whether it finishes before
            // AuthorizeUpload returns or on another thread depends on the service; the polling
            // loop below covers both cases.
            svc.AuthorizeUpload(dest, numBytes, (bool success, Authorization auth) =>
            {
                if (success)
                {
                    _authz = auth;

                    // start transferring data                    
                    OnDoWork(0);
                }
                else
                {
                    // Marking the upload complete without success ends the wait and makes the
                    // method return false without finalizing.
                    _uploadComplete = true;
                    _uploadSucceeded = false;
                }
            });

            // wait for done
            while (!_uploadComplete && !IsCancelling)
            {
                // Setting IsCancelling also ends this wait; finalizing only happens when both
                // flags are set, so a cancelled or failed upload is never finalized.
                Thread.Sleep(100);
            }

            // notify the server we are finished
            if (_uploadSucceeded && _uploadComplete)
            {
                // _uploadComplete is reused as the done flag for the finalize callback, so it must
                // be cleared before FinalizeUpload is called.
                _uploadComplete = false;

                switch (dest)
                {
                    // For these two destinations, the finalize result alone becomes the return
                    // value.
                    case Destination.MEDIA:
                    case Destination.INSTRUMENTATION:
                        svc.FinalizeUpload(_authz.FileID, MimeType, Path.GetFileName(LocalFilePath), dest, (bool succeed, FTM.Services.Endpoint ep) =>
                        {
                            _uploadSucceeded = succeed;
                            _uploadComplete = true;
                        });
                        break;

                    // Any other destination opens the returned endpoint's Location in the browser
                    // on success; on failure the result turns false.
                    default:
                        svc.FinalizeUpload(_authz.FileID, MimeType, Path.GetFileName(LocalFilePath), dest, (bool succeed, FTM.Services.Endpoint ep) =>
                        {
                            if (succeed)
                                Utils.OpenUrlInBrowser(ep.Location);
                            else
                                _uploadSucceeded = false;
                            _uploadComplete = true;
                        });
                        break;
                }

                // wait for done
                while (!_uploadComplete)
                {
                    // This wait has no cancellation check, so it lasts until the finalize callback
                    // runs.
                    Thread.Sleep(100);
                }
            }

            return _uploadSucceeded;
        }

        public Authorization AuthorizationInfo
        {
            get { return _authz; }
        }

        /// <summary>
        /// Reads the file from offset onward and sends one chunk per POST. _offset advances only
        /// after the server echoes a matching checksum.
        /// </summary>
        private void OnDoWork(long offset)
        {
            bool succeed = true;
            _offset = offset;

            // send
            int chunkNum = 0;
            LocalFileName = Path.GetFileName(LocalFilePath);

            if (!File.Exists(LocalFilePath))
                throw new Exception(string.Format(GlobalStrings.CouldNotFindTheFile, LocalFilePath));

            string fileSize = CalcFileSize(new FileInfo(LocalFilePath).Length);
            byte[] chunk = new Byte[ChunkSize];
            using (FileStream fs = new FileStream(LocalFilePath, FileMode.Open, FileAccess.Read))
            {
                fs.Position = _offset;
                int bytesRead;
                do
                {
                    bytesRead = fs.Read(chunk, 0, ChunkSize);
                    // A read shorter than the buffer happens at the end of the file: the chunk is
                    // trimmed to bytesRead and ChunkSize follows it. For example, 300 KB left with
                    // a 1 MB ChunkSize sends a 300 KB chunk. A read of 0 leaves an empty chunk,
                    // which ends the loop.
                    if (bytesRead != chunk.Length)
                    {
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
                        // The offset names the chunk's start; it is unchanged after a failure, so
                        // a resend carries the same value.
                        WebRequest request = WebRequest.Create(_authz.Location.Location + "&offset=" + _offset.ToString());
                        request.Method = "POST";
                        using (Stream requestStream = request.GetRequestStream())
                        {
                            requestStream.Write(chunk, 0, chunk.Length);
                        }
                        string strResponse;
                        using (WebResponse webResponse = request.GetResponse())
                        using (StreamReader reader = new StreamReader(webResponse.GetResponseStream()))
                        {
                            strResponse = reader.ReadToEnd();
                        }

                        UploadResponse response = new UploadResponse(strResponse);
                        int recvChecksum = response.checksum;

                        // A mismatch, an unparsable reply or a network error all land in the catch
                        // and count as one failed try.
                        int sentChecksum = GetChecksum(chunk);
                        if (recvChecksum != sentChecksum)
                            throw new Exception("checksum failed");

                        //adjust chunk size
                        if (AutoSetChunkSize)
                        {
                            // With an interval of 15, chunks 0, 15, 30 restart the clock once
                            // confirmed, and chunks 1, 16, 31 then resize, so each sample times
                            // one chunk's round trip.
                            int remainder = chunkNum % ChunkSizeSampleInterval;
                            if (remainder == 0)
                            {
                                StartTime = DateTime.Now;
                            }
                            else if (remainder == 1)
                            {
                                CalcAndSetChunkSize();
                                // The buffer is reallocated to the new size; the next Read fills
                                // it.
                                chunk = new byte[ChunkSize];
                            }
                        }

                        _offset += bytesRead;
                        OnTotalBytesTransfered();
                        string message = string.Format(GlobalStrings.Transferred, CalcFileSize(_offset), fileSize);
                    }
                    catch (Exception)
                    {
                        //rewind and resend
                        fs.Position -= bytesRead;

                        // The rewind above makes the next pass read the same bytes. The first
                        // failure at a position records it with count 1; with MaxRetriesPerChunk
                        // 5, the sixth failure in a row at that position stops the upload.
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

                        // NumRetries counts every failure of the upload, so with MaxRetries 50 the
                        // 51st failure ends it. Here the loop breaks, and the upload reports false
                        // instead of throwing.
                        if (this.NumRetries++ >= this.MaxRetries || excessiveRetries)
                        {
                            fs.Close();
                            succeed = false;
                            break;
                        }
                    }

                    chunkNum++;
                }
                while (bytesRead > 0 && !CancellationPending);
            }

            // A cancelled upload is never finalized, so it does not count as succeeded.
            _uploadSucceeded = succeed && !CancellationPending;
            // A cancelled upload leaves _uploadComplete false, so GetAuthorization's wait ends
            // through IsCancelling instead.
            _uploadComplete = !CancellationPending;
        }
    }

    /// <summary>
    /// Holds the server's XML reply to one chunk; a field keeps its default when the reply lacks
    /// that element.
    /// </summary>
    public struct UploadResponse
    {
        public string fileid;
        public int offset;
        public int bytes;
        public int checksum;
        public string time;

        public UploadResponse(string responseString)
        {
            fileid = "";
            offset = 0;
            bytes = 0;
            checksum = 0;
            time = "";

            System.Xml.XmlTextReader xmlTextReader = new System.Xml.XmlTextReader(new System.IO.StringReader(responseString));
            // With no resolver, the reader fetches no external resources while parsing the reply.
            xmlTextReader.XmlResolver = null;
            while (!xmlTextReader.EOF)
            {
                string data = "";
                if (xmlTextReader.NodeType == System.Xml.XmlNodeType.Element)
                {
                    switch (xmlTextReader.Name)
                    {
                        case "fileid":
                            // ReadInnerXml moves the reader past the element onto the next node,
                            // so the loop reads that node without a Read.
                            data = xmlTextReader.ReadInnerXml();
                            this.fileid = data;
                            break;
                        case "offset":
                            data = xmlTextReader.ReadInnerXml();
                            // Convert.ToInt32 throws on empty or non-numeric text; in the upload
                            // loops this surfaces as a failed chunk.
                            this.offset = Convert.ToInt32(data);
                            break;
                        case "bytes":
                            data = xmlTextReader.ReadInnerXml();
                            this.bytes = Convert.ToInt32(data);
                            break;
                        case "checksum":
                            data = xmlTextReader.ReadInnerXml();
                            this.checksum = Convert.ToInt32(data);
                            break;
                        case "time":
                            data = xmlTextReader.ReadInnerXml();
                            this.time = data;
                            break;
                        default:
                            // Unknown elements are stepped over one node at a time, so their
                            // children are still visited and can still match.
                            xmlTextReader.Read();
                            break;
                    } //end switch
                } //end if
                else
                    xmlTextReader.Read();
            } //end while
        } //end ctor
    } //end struct
}
