// Stands in for the cloud-sync client's sticky-note API, tree-size and document-limit checks, upload
// service, and the error its API clients throw (the online tree backup), web services that can't be
// had: every call to the server fails as an unreachable server does; no account means no upload to
// continue.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Sync.SMK
{
    /// <summary>
    /// Why the server would not take another tree; None when it would.
    /// </summary>
    public enum CannotCreateDocumentReason
    {
        None,
        DocumentLimitReached,
        MediaLimitReached
    }

    /// <summary>
    /// A tree's size as the document limits count it.
    /// </summary>
    public class TreeSize
    {
        public long DbSize { get; set; }
        public long MediaSize { get; set; }
        public long TotalRecordCount { get; set; }
    }

    public class StickyNotePersonItem
    {
        public long PersonId { get; set; }
        public string FullName { get; set; }
        public string BirthDate { get; set; }
    }

    public class StickyNoteGetPersonsListResponse
    {
        public string ProjectId { get; set; }
        public List<StickyNotePersonItem> Persons { get; set; }
    }

    public class StickyNotesApi
    {
        /// <summary>
        /// The people of an online tree that have sticky notes.
        /// </summary>
        public Task<StickyNoteGetPersonsListResponse> GetListOfPersonsInStickyNotesAsync(string syncId, CancellationToken cancellationToken)
        {
            throw new HttpRequestException("The sticky-note service can't be reached.");
        }
    }
}

namespace Sync.SMK.SydeNor.Model
{
    /// <summary>
    /// The error a cloud service sends back with a failed answer.
    /// </summary>
    public class Error
    {
        public enum CodeEnum
        {
            FORBIDDEN,
            L2300150,
            ServiceUnderMaintenance,
            ClosedTreeOnGrace
        }

        public CodeEnum Code { get; set; }

        /// <summary>
        /// The page explaining the error (a maintenance notice).
        /// </summary>
        public string ExplanationURL { get; set; }
    }
}

namespace Sync.SMK.SydeNor.Client
{
    /// <summary>
    /// A failed answer of a cloud service.
    /// </summary>
    public class HttpApiException : Exception
    {
        /// <summary>
        /// The HTTP status code of the answer.
        /// </summary>
        public int ErrorCode { get; }

        /// <summary>
        /// The error the service sent back, when it sent one.
        /// </summary>
        public object ErrorContent { get; }
    }
}

namespace Sync.SMK.Utils
{
    using Sync.SMK.SydeNor.Client;
    using Sync.SMK.SydeNor.Model;

    public static class HttpApiExceptionExtensions
    {
        /// <summary>
        /// Whether the exception is a cloud service's answer carrying this error.
        /// </summary>
        public static bool HasErrorCode(this Exception e, Error.CodeEnum code)
        {
            return e is HttpApiException api && api.ErrorContent is Error error && error.Code == code;
        }

        /// <summary>
        /// Whether the service could not be reached or did not answer (a 5xx answer, or none).
        /// </summary>
        public static bool IsServerUnavailableError(this HttpApiException e)
        {
            return e.ErrorCode == 0 || e.ErrorCode >= 500;
        }

        /// <summary>
        /// Whether the service failed in its database layer.
        /// </summary>
        public static bool HasSequelizeError(this Exception e)
        {
            return e is HttpApiException api && api.ErrorContent is string text && text.Contains("Sequelize");
        }

        /// <summary>
        /// The id of the server job the error names, when it names one (the stand-in's errors
        /// name none).
        /// </summary>
        public static bool TryGetJobId(this Exception e, out string jobId)
        {
            jobId = null;
            return false;
        }
    }
}
