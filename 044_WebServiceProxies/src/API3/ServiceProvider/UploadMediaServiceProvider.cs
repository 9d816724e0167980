/*
 * Uploads a media stream as a single request body, written in 51200-byte chunks that are retried
 * one at a time. PrepareRequest supplies an upload request built from the MIME type and the
 * dot-less extension, with the stream wrapped as the body. ProcessResponseStreamForRequest
 * overrides the base send step: it writes the chunks, checks the status, and passes the response
 * stream to the supplied action. SendRequest deserializes the result into an UploadMediaResponse.
 * ReadCallback repeats the chunk loop for an asynchronous request-stream callback and signals the
 * shared static allDone event when it finishes.
 */
using System;
using System.Threading;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Http;
using System.IO;

using Newtonsoft.Json;
using ICSharpCode.SharpZipLib.GZip;
using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using WebServiceProxies.API3.Exception;


namespace WebServiceProxies.API3.ServiceProvider
{
	// This is custom provider, because Upload should not retry send data 4 times with
	// one second waite like in default case
	public class UploadMediaServiceProvider : RestServiceProvider
    {
        /// <summary>
        /// Chunk size in bytes. For example, 120000 bytes are written as 51200, 51200 and 17600.
        /// </summary>
        const int PartSize = 51200;
        #region Nested helpers classes
        /// <summary>
        /// Carries the request, body, retry count and timeout into ReadCallback through the
        /// AsyncState object.
        /// </summary>
        public class RequestState
        {
            public System.Net.WebRequest request;
            public IRestData restData;
            public int triesRemaining;
            public int timeOut;
            public RequestState() { }
        }
        #endregion
        #region Private variables
        private Stream _imageStream;
        private string _contentMimeType;
        private string _extension;
  
        /// <summary>
        /// Static, so one event is shared by every instance; ReadCallback sets it and nothing here
        /// resets it.
        /// </summary>
        static ManualResetEvent allDone = new ManualResetEvent(false);
        #endregion
        #region Constructor
       
        public UploadMediaServiceProvider(Stream imageStream, string contentMimeType, string extension)
            : base("Fenbera")
        {
            _imageStream = imageStream;
            _contentMimeType = contentMimeType;

            // remove '.' from extension
            int dotIndex = extension.IndexOf('.');
            // Strips only a leading dot: ".jpg" becomes "jpg", while "a.jpg" stays unchanged. A
            // null extension throws on IndexOf.
            if (dotIndex != -1 && dotIndex == 0)
            {
                _extension = extension.Substring(1);
            }
            else
            {
                _extension = extension;
            }
        }
        #endregion

        #region Overridden methods

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            restRequest = new Sync.BRATAVO.JSON.API3UploadMediaRequest(_contentMimeType, _extension);
            restData = new StreamRestData(_imageStream);
        }
        protected override void ProcessResponseStreamForRequest
           (IRestRequest restRequest, IRestData restData, Action<HttpWebResponse, Stream> action)
        {
            // update credentials for API if necessary
            if (SecurityContext?.IsRefreshRequired ?? false)
            {
                // Credentials are refreshed only when a security context exists and reports that a
                // refresh is needed.
                UpdateSecurityCredentials();
            }

            // take bytes from steam
            byte[] localBuffer = restData.GetBytes();
            // The whole payload is read into memory first; the chunking only affects how it is
            // written.
            int contentLength = localBuffer.Length;

            // restore the default setting when starting the operation
            int maxNumberOfTries = 3;

            // The auth token is null when there is no security context.
            HttpWebRequest request = (HttpWebRequest)
                PrepareRequest(restRequest, SecurityContext?.AuthToken, storeDefaultCertificate, true);

            // Chunked transfer is enabled even though ContentLength is also set to the full byte
            // count.
            request.SendChunked = true;
            request.ContentLength = localBuffer.Length;
            request.ReadWriteTimeout = 10000;
            int prevTimeout = request.Timeout;
            // 180000 ms applies while the request stream is opened and written; ReadWriteTimeout
            // limits each individual write to 10000 ms.
            request.Timeout = 180000;

            RequestState requestState = new RequestState();
            requestState.request = request;
            requestState.restData = restData;
            requestState.triesRemaining = maxNumberOfTries;
            requestState.timeOut = prevTimeout;

            try
            {
                using (Stream dataStream = request.GetRequestStream())
                {
                    for (int offset = 0; offset < contentLength; offset += PartSize)
                    {
                        // The last chunk takes only the remaining bytes, for example 120000 -
                        // 102400 = 17600.
                        int currentPartSize = (offset + PartSize) > contentLength ? (contentLength - offset) : PartSize;

                        // this invocation can be made asynchronously 
                        // or interrupted by timeout settings
                        try
                        {
                            // prevent error if connection is failed during upload
                            if (dataStream.CanWrite == false)
                            {
                                break;
                            }
                            // After each successful write the retry counter goes back to 3, so the
                            // limit applies per chunk and not per upload.
                            dataStream.Write(localBuffer, offset, currentPartSize);

                            // reset progress and count of tries 
                            // after each succesful upload of the chunk data
                            maxNumberOfTries = 3;
                        }
                        catch (System.Exception)
                        {
                            // Subtracting PartSize cancels the loop increment, so the same offset
                            // is written again. A chunk gets up to 3 retries before the upload
                            // loop stops.
                            if (maxNumberOfTries > 0)
                            {
                                // repeat upload of the same part after failure
                                offset -= PartSize;
                                maxNumberOfTries--;
                            }
                            else
                            {
                                // break upload operation sice tries are run out
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                // force to restore the previous setting to not confuse following requests
                request.Timeout = prevTimeout;
            }

            // By this point the timeout has been restored, so GetResponse runs under the request's
            // previous timeout rather than 180000 ms.
            try
            {
                using (HttpWebResponse httpResponse = (HttpWebResponse)request.GetResponse())
                {
                    // Only 200 and 201 count as success. Any other status throws an
                    // ApplicationException, which is not a WebException and so passes the catch
                    // below unwrapped.
                    if (httpResponse.StatusCode != HttpStatusCode.OK
                        && httpResponse.StatusCode != HttpStatusCode.Created)
                    {
                        throw new ApplicationException(string.Format("Request failed. Received HTTP {0}", httpResponse.StatusCode));
                    }
                    else
                    {
                        using (Stream responseStream = httpResponse.GetResponseStream())
                        {
                            action(httpResponse, responseStream);
                        }
                    }
                }
            }
            catch (System.Net.WebException webException)
            {
                HttpWebResponse serverResp = webException.Response as System.Net.HttpWebResponse;

                if (serverResp != null)
                {
                    // 401 and 429 are rethrown as the original WebException, so callers can tell
                    // authentication and rate-limit failures apart.
                    if (serverResp.StatusCode == HttpStatusCode.Unauthorized
                        || serverResp.StatusCode == (HttpStatusCode)429) // added as 429 is TooManyRequests
                    {
                        throw;
                    }
                }

                // Every other web failure, including those with no HTTP response, is wrapped with
                // an empty message.
                throw new RestServiceProviderException(webException, string.Empty);
            }
        }

        /// <summary>
        /// Reads its inputs from the RequestState passed as AsyncState, ends the pending stream
        /// request, then runs the same chunk loop using that state's retry count and timeout.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            RequestState requestState = ar.AsyncState as RequestState;

            WebRequest request = requestState.request;
            IRestData restData = requestState.restData;

            int remainingTries = requestState.triesRemaining;
            int timeOut = requestState.timeOut;

            // take bytes from steam
            byte[] localBuffer = restData.GetBytes();
            int contentLength = localBuffer.Length;

            // Completes the asynchronous GetRequestStream that triggered this callback before the
            // stream is requested again below.
            request.EndGetRequestStream(ar);

            try
            {
                using (Stream dataStream = request.GetRequestStream())
                {
                    for (int offset = 0; offset < contentLength; offset += PartSize)
                    {
                        int currentPartSize = (offset + PartSize) > contentLength ? (contentLength - offset) : PartSize;

                        // this invocation can be made asynchronously 
                        // or interrupted by timeout settings
                        try
                        {
                            // prevent error if connection is failed during upload
                            if (dataStream.CanWrite == false)
                            {
                                break;
                            }
                            dataStream.Write(localBuffer, offset, currentPartSize);

                            // reset progress and count of tries 
                            // after each succesful upload of the chunk data
                            remainingTries = 3;
                        }
                        catch (System.Exception)
                        {
                            if (remainingTries > 0)
                            {
                                // repeat upload of the same part after failure
                                offset -= currentPartSize;
                                // Here the offset is moved back by currentPartSize, and each
                                // successful write resets the counter to 3.
                                remainingTries--;
                            }
                            else
                            {
                                // break upload operation sice tries are run out
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                // restore the previous setting
                request.Timeout = timeOut;
                // In the finally block, so the event is set even when writing throws.
                allDone.Set();
            }
            
        }

        /// <summary>
        /// Returns null when GetResponse produced no response; otherwise it deserializes the JSON
        /// Content.
        /// </summary>
        public UploadMediaResponse SendRequest()
        {
            UploadMediaResponse deserializedResponse = null;
            RestResponse restResponse = GetResponse();
            if (restResponse != null)
            {
                deserializedResponse = JsonConvert.DeserializeObject<UploadMediaResponse>(restResponse.Content);
            }

            return deserializedResponse;
        }

        #endregion
    }
}
