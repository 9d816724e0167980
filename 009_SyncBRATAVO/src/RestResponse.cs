namespace Sync.BRATAVO
{
    using System;
    using System.IO;
    using System.Net;

    /// <summary>
    /// Rest response object
    /// </summary>
    public class RestResponse : IRestResponse
    {
        private string _result;
        private HttpStatusCode _statusCode;
        private string _statusDescription;

        /// <summary>
        /// Copies the status before reading the body. The stream and reader are disposed here, so
        /// the body is read once and kept as a string.
        /// </summary>
        public RestResponse(HttpWebResponse webResponse)
        {
            _statusCode = webResponse.StatusCode;
            _statusDescription = webResponse.StatusDescription;

            using (var stream = webResponse.GetResponseStream())
            {
                using (var reader = new StreamReader(stream))
                {
                    _result = reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Used when only a body stream is available, so the status is taken to be OK. Disposing
        /// the reader also closes the caller's stream.
        /// </summary>
        public RestResponse(Stream stream)
        {
            _statusCode = HttpStatusCode.OK;
            _statusDescription = string.Empty;

            using (var reader = new StreamReader(stream))
            {
                _result = reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Takes the status and the server's Date header from the response and reads the body from
        /// the stream the caller opened.
        /// </summary>
        public RestResponse(HttpWebResponse webResponse, Stream stream) : this(stream)
        {
            SetStatus(webResponse);
        }

        /// <summary>
        /// Takes the status and the server's Date header from the response, with a body already
        /// read (see GetResponseString).
        /// </summary>
        public RestResponse(HttpWebResponse webResponse, string content)
        {
            _result = content;
            SetStatus(webResponse);
        }

        /// <summary>
        /// Reads the whole body of the response as text.
        /// </summary>
        public static async System.Threading.Tasks.Task<string> GetResponseString(HttpWebResponse webResponse)
        {
            using (var stream = webResponse.GetResponseStream())
            {
                using (var reader = new StreamReader(stream))
                {
                    return await reader.ReadToEndAsync().ConfigureAwait(false);
                }
            }
        }

        private void SetStatus(HttpWebResponse webResponse)
        {
            _statusCode = webResponse.StatusCode;
            _statusDescription = webResponse.StatusDescription;

            DateTime serverDateTime;
            if (DateTime.TryParse(webResponse.Headers[HttpResponseHeader.Date], System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out serverDateTime))
            {
                ServerDateTime = serverDateTime;
            }
        }

        /// <summary>
        /// The server's time (UTC) from the Date header; null when it sent none.
        /// </summary>
        public DateTime? ServerDateTime { get; private set; }

        /// <summary>
        /// Response content
        /// </summary>
        public string Content
        {
            get { return _result;}
        }

        /// <summary>
        /// Has response content
        /// </summary>
        public bool HasValue
        {
            get { return !String.IsNullOrEmpty(_result); }
        }

        /// <summary>
        /// Response is successful
        /// </summary>
        public bool IsSuccessful
        {
            // Only 200 counts as success, so other 2xx codes such as 201 or 204 report false.
            get { return _statusCode == HttpStatusCode.OK; }
        }

        /// <summary>
        /// Response status code
        /// </summary>
        public HttpStatusCode StatusCode
        {
            get { return _statusCode; }
        }

        /// <summary>
        /// Response status description
        /// </summary>
        public string StatusDescription
        {
            get { return _statusDescription; }
        }
    }
}
