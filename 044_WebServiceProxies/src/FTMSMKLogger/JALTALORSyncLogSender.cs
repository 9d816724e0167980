/*
 * Creates remote log records and uploads log files to a log collector. A caller first calls
 * CreateLog on a singleton provider. It sends the user's details as JSON through a REST provider
 * and returns the server's log id. The caller then passes that id to UploadSyncLog, which sends
 * the file as an HTTP POST body and reports percent progress through ProgressableStreamContent.
 * The manual variants differ only in the request type they create and the upload URL template. A
 * missing create response gives an empty log id, and upload failures give an empty string instead
 * of an exception.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.FTMSMKLogger.JSON;
using Sync.BRATAVO.FTMSMKLogger.Model;
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.API3;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.FTMSMKLogger.Authorization;

namespace WebServiceProxies.FTMSMKLogger
{
    /// <summary>
    /// Request body that copies a wrapped stream to the HTTP request stream in buffer-sized chunks
    /// and raises OnProgressChange with the cumulative percentage after each chunk.
    /// </summary>
    class ProgressableStreamContent : HttpContent
    {
        private const int kDefaultBufferSize = 4096;
        private Stream _streamContent;
        private long _bufferSize;
        private bool _contentConsumed;

        /// <summary>
        /// Starts with an empty handler so the event can be raised without a null check even when
        /// nobody subscribes.
        /// </summary>
        public event Action<double> OnProgressChange = (c) => { };

        public ProgressableStreamContent(Stream contentStream) : this(contentStream, kDefaultBufferSize) { }

        public ProgressableStreamContent(Stream contentStream, int bufferSize)
        {
            if (contentStream == null)
            {
                throw new ArgumentNullException("content");
            }
            if (bufferSize <= 0)
            {
                throw new ArgumentOutOfRangeException("bufferSize");
            }
            _streamContent = contentStream;
            _bufferSize = bufferSize;
        }
        protected override Task SerializeToStreamAsync(Stream stream, System.Net.TransportContext context)
        {
            PrepareContent();

            // The copy uses blocking Read and Write calls, so it runs on a thread-pool task; the
            // using block disposes the wrapped stream when the copy ends.
            return Task.Run(() =>
            {
                var dataLength = _streamContent.Length;
                int stepIndex = 0;
                // Caps the buffer at the stream length; a zero-length stream gives an empty
                // buffer, the first Read returns 0 and no progress is reported.
                _bufferSize = Math.Min(_bufferSize, dataLength);
                byte[] data = new byte[_bufferSize];
                using (_streamContent)
                {
                    while (true)
                    {
                        var chunk = _streamContent.Read(data, 0, data.Length);
                        if (chunk <= 0)
                            break;

                        stepIndex += chunk;
                        stream.Write(data, 0, chunk);
                        // Example: a 10,000-byte file with the 4096-byte default buffer is read as
                        // 4096, 4096 and 1808 bytes, reporting about 40.96, 81.92 and 100 percent.
                        var completePerc = stepIndex * 100.0 / dataLength;
                        OnProgressChange(completePerc);
                    }
                }
            });
        }

        /// <summary>
        /// Reporting the stream length lets HttpClient send a Content-Length header instead of
        /// chunked encoding; the wrapped stream must support Length.
        /// </summary>
        protected override bool TryComputeLength(out long length)
        {
            length = _streamContent.Length;
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _streamContent.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The first call only marks the content as consumed. Later calls rewind a seekable stream
        /// to the start or throw for a non-seekable one.
        /// </summary>
        private void PrepareContent()
        {
            if (_contentConsumed)
            {
                if (_streamContent.CanSeek)
                {
                    _streamContent.Position = 0;
                }
                else
                {
                    throw new InvalidOperationException("http_content_stream_already_read");
                }
            }

            _contentConsumed = true;
        }
    }

    /// <summary>
    /// Send log file for analyze
    /// </summary>
    public class JALTALORSyncLogSenderCreateProvider : RestServiceProvider
    {
        /// <summary>
        /// Values captured at construction and copied into the request body by PrepareRequest.
        /// </summary>
        string _description;
        string _email;
        string _firstName;
        string _lastName;
        string _version;
        string _localization;
        string _platform = "win";

        /// <summary>
        /// Supplies the user id for the body and the credentials used when the web request is
        /// built.
        /// </summary>
        JALTALORSyncLogSenderToken _token;

        public JALTALORSyncLogSenderCreateProvider(string email, string firstName, string lastName, string description, string version, string localization, string platform = "win") : base("Fenbera")
        {
            _email = email;
            _firstName = firstName;
            _lastName = lastName;
            _description = description;
            _version = version;
            _platform = platform;
            _localization = localization;
            _token = new JALTALORSyncLogSenderToken();
        }

        /// <summary>
        /// Prepare WEB request 
        /// </summary>
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            // Gets the request object through the virtual factory, so subclasses change its type
            // while reusing this field mapping.
            var logdataReq = GetLogDataRequest();
            logdataReq.Email = this._email;
            logdataReq.FirstName = this._firstName;
            logdataReq.LastName = this._lastName;
            logdataReq.Desc = this._description;
            logdataReq.Platform = _platform;
            logdataReq.Build = this._version;
            // Empty when the registry instance id cannot be read.
            logdataReq.Uid = _token.UserId;
            // The same object is serialized to JSON as the request body and also returned as the
            // request description.
            restData = new BaseRestData(JsonConvert.SerializeObject(logdataReq));
            restRequest = logdataReq;
        }

        /// <summary>
        /// Request process and parsing answer from JALTALOR.Sync.Logger web
        /// </summary>
        public LogDataResponse SendRequest()
        {
            LogDataResponse ret = null;
            // A null response leaves the result null, which CreateLog turns into an empty log id.
            var restResponse = GetResponse();
            if(restResponse != null)
            {
                ret = JsonConvert.DeserializeObject<LogDataResponse>(restResponse.Content);
            }
            return ret;
        }

        protected override void ProcessResponseStreamForRequest(IRestRequest restRequest, IRestData restData, Action<System.Net.HttpWebResponse, System.IO.Stream> action)
        {
            // Builds the HttpWebRequest with this provider's token and the base class's default
            // certificate store. It then passes it, with the same request data and callback, to
            // the base overload.
            System.Net.HttpWebRequest httpRequest = this.PrepareRequest(restRequest, _token, storeDefaultCertificate, true);
            this.ProcessResponseStreamForRequest(httpRequest, restRequest, restData, action);
        }

        /// <summary>
        /// Factory hook: the manual provider overrides it to send JALTALORManualLogDataRequest
        /// instead.
        /// </summary>
        protected virtual JALTALORLogDataRequest GetLogDataRequest()
        {
            return new JALTALORLogDataRequest();
        }
    }

    public class JALTALORSyncLogSenderProvider
    {
        /// <summary>
        /// Lazy singleton built on first access to Instance; the protected constructor lets the
        /// manual subclass create its own separate instance.
        /// </summary>
        private static Lazy<JALTALORSyncLogSenderProvider> _instance = new Lazy<JALTALORSyncLogSenderProvider>(new Func<JALTALORSyncLogSenderProvider>(() => { return new JALTALORSyncLogSenderProvider(); }));
        public static JALTALORSyncLogSenderProvider Instance
        {
            get { return _instance.Value; }
        }

        protected JALTALORSyncLogSenderProvider()
        {
        }

        /// <summary>
        /// Returns the server-assigned log id, or an empty string when no response or no id comes
        /// back. That id fills the {0} placeholder of the upload URL.
        /// </summary>
        public virtual string CreateLog(string email, string firstName, string secondName, string description, string version, string localization)
        {
            var logDataRequest = new JALTALORSyncLogSenderCreateProvider(email, firstName, secondName, description, version, localization);
            var response = logDataRequest.SendRequest();
            return response?.LogId ?? string.Empty;
        }

        /// <summary>
        /// Upload URL template whose {0} is replaced by the log id. The manual provider overrides
        /// it, so its UploadSyncLog posts to a different path.
        /// </summary>
        protected virtual string GetUrl()
        {
            return "https://logcollector.example/logs/upload/{0}";
        }
        public string UploadSyncLog(string logId, string filenameToUpload, CancellationToken cancelToken, Action<double> onProgress)
        {
            try
            {
                // Blocks on the async upload; any exception, including one wrapped in
                // AggregateException, is swallowed and reported as an empty string.
                return UploadSyncLogAsync(logId, filenameToUpload, cancelToken, onProgress).Result;
            }
            catch { }
            return string.Empty;
        }
        private async Task<string> UploadSyncLogAsync(string logId, string filenameToUpload, CancellationToken cancelToken, Action<double> onProgress)
        {
            string authorizationHeader = "Authorization";
            string url = GetUrl();
            // Returns empty without any network call when the log id or file name is missing, the
            // file does not exist, or the URL template is blank.
            if(string.IsNullOrEmpty(logId) || string.IsNullOrEmpty(filenameToUpload) || !File.Exists(filenameToUpload) || string.IsNullOrWhiteSpace(url))
                return string.Empty;
            string answerMessage = string.Empty;
            try
            {
                using (var httpClientHandler = new HttpClientHandler())
                {
                    // Routes the upload through the system's default proxy settings.
                    httpClientHandler.Proxy = System.Net.WebRequest.DefaultWebProxy;
                    using (var client = new HttpClient(httpClientHandler))
                    {
                        JALTALORSyncLogSenderToken token = new JALTALORSyncLogSenderToken();
                        // Header value is "Bearer " followed by the token's access token.
                        client.DefaultRequestHeaders.Add(authorizationHeader, string.Format("{0} {1}", token.TokenType, token.AccessToken));
                        using (var fileStream = new FileStream(filenameToUpload, FileMode.Open, FileAccess.Read))
                        {
                            using (var streamContent = new ProgressableStreamContent(fileStream))
                            {
                                // The caller's progress callback receives percentages up to 100 as
                                // the file is written to the request.
                                streamContent.OnProgressChange += onProgress;
                                using (var response = await client.PostAsync(string.Format(url, logId), streamContent, cancelToken))
                                {
                                    // The body is read whatever the HTTP status code; only the
                                    // Message of non-blank JSON is returned.
                                    var contents = await response.Content.ReadAsStringAsync();

                                    if (!string.IsNullOrWhiteSpace(contents))
                                    {
                                        var respObj = JsonConvert.DeserializeObject<LogUploadResponse>(contents);
                                        answerMessage = respObj?.Message ?? string.Empty;
                                    }
                                    return answerMessage;
                                }

                            }
                        }
                    }
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception)
            {
            }
            // Reached after cancellation or any error, returning the still-empty message.
            return answerMessage;
        }
    }

    /// <summary>
    /// Alternative uploader that checks its log id and file in the constructor, throwing
    /// ArgumentNullException for either, then posts to the upload URL.
    /// </summary>
    public class JALTALORSyncLogSenderStreamProvider
    {
        HttpClient _client;
        CancellationToken _cancelToken;
        string kHeaderName = "Authorization";
        readonly string url = "https://logcollector.example/logs/upload/{0}";
        string _fullUrl = string.Empty;
        string _filenameToUpload = string.Empty;

        public JALTALORSyncLogSenderStreamProvider(string logId, string filenameToUpload, CancellationToken cancelToken, Action<double> onProgress)
        {
            if(string.IsNullOrEmpty(logId))
                throw new ArgumentNullException("Illegal logID");
            // Formats the upload URL once; for log id "abc" the template's {0} becomes "abc".
            _fullUrl = string.Format(url, logId);

            if (string.IsNullOrEmpty(filenameToUpload) || !File.Exists(filenameToUpload))
                throw new ArgumentNullException("Illegal filename");
            _filenameToUpload = filenameToUpload;

            _cancelToken = cancelToken;
        }

        public string UploadSyncLog()
        {
            string ret = string.Empty;
            try
            {
                // Blocks on the async call; any exception becomes an empty string, and a non-blank
                // result is parsed for its Message.
                var jsonData = UploadSyncLogAsync().Result;
                if(!string.IsNullOrWhiteSpace(jsonData))
                {
                    ret = JsonConvert.DeserializeObject<LogUploadResponse>(jsonData)?.Message ?? string.Empty;
                }
            }
            catch 
            {
                return string.Empty;
            }
            return ret;
        }

        private async Task<string> UploadSyncLogAsync()
        {
            var token = new JALTALORSyncLogSenderToken();
            // Uses the default proxy with the process's default credentials and lets the handler
            // pick a client certificate automatically.
            var handler = new HttpClientHandler() { Proxy = System.Net.WebRequest.DefaultWebProxy, UseDefaultCredentials = true, UseProxy = true, ClientCertificateOptions = ClientCertificateOption.Automatic };
            // A new client is created on each upload and kept in the field.
            _client = new HttpClient(handler);

            
            _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue(token.TokenType, token.AccessToken);
            // Asks the server to close the connection after this request.
            _client.DefaultRequestHeaders.ConnectionClose = true;

            // Posts with no body, and the response is not read.
            await _client.PostAsync(_fullUrl, null, _cancelToken);


            return String.Empty;
        }

    }

    public class JALTALORSyncManualLogSenderCreateProvider : JALTALORSyncLogSenderCreateProvider
    {
        public JALTALORSyncManualLogSenderCreateProvider(string email, string firstName, string lastName, string description, string version, string localization, string platform = "win") : base(email, firstName, lastName, description, version, localization, platform)
        {
        }

        /// <summary>
        /// Switches the request body type to the manual-report request while keeping the base field
        /// mapping.
        /// </summary>
        protected override JALTALORLogDataRequest GetLogDataRequest()
        {
            return new JALTALORManualLogDataRequest();
        }
    }
    public class JALTALORSyncManualLogSenderProvider : JALTALORSyncLogSenderProvider
    {
        /// <summary>
        /// Separate lazy singleton for the manual variant.
        /// </summary>
        private static Lazy<JALTALORSyncManualLogSenderProvider> _instance = new Lazy<JALTALORSyncManualLogSenderProvider>(new Func<JALTALORSyncManualLogSenderProvider>(() => { return new JALTALORSyncManualLogSenderProvider(); }));
        /// <summary>
        /// Hides the base Instance. JALTALORSyncLogSenderProvider.Instance still returns the base
        /// singleton, so the manual one must be reached through this type's name.
        /// </summary>
        public static new JALTALORSyncManualLogSenderProvider Instance
        {
            get { return _instance.Value; }
        }

        protected JALTALORSyncManualLogSenderProvider()
        {
        }

        /// <summary>
        /// Same as the base CreateLog but creates the log through the manual request type.
        /// </summary>
        public override string CreateLog(string email, string firstName, string secondName, string description, string version, string localization)
        {
            var logDataRequest = new JALTALORSyncManualLogSenderCreateProvider(email, firstName, secondName, description, version, localization);
            var response = logDataRequest.SendRequest();
            return response?.LogId ?? string.Empty;
        }

        /// <summary>
        /// Upload path for manual reports; the inherited UploadSyncLog picks it up through the
        /// virtual GetUrl call.
        /// </summary>
        protected override string GetUrl()
        {
            return "https://logcollector.example/logs/report/upload/{0}";
        }
    }
}
