using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.Sync.Data;
using FTM.Sync.Shared;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.ServiceProvider;

namespace WebServiceProxies.API3
{
    /// <summary>
    /// Uploads a tree's media files to the online service on several tasks at once. Each file the
    /// service takes gets its online media id (in successMedias, keyed by the local media id, and
    /// as the AmtId of the project's artifact); a file that fails maxFailCount times, or is
    /// missing, goes into failedMediaIDs. A 429 answer lowers the task count and is tried again.
    /// </summary>
    public class API3MediaFilesUploader
    {
        public class TotalMediaCountArgs
        {
            public int TotalCount { get; set; }
        }

        public static API3MediaFilesUploader Instance { get; } = new API3MediaFilesUploader();

        /// <summary>Raised with the number of files processed so far.</summary>
        public event Action<int> MediaFileProcessed;

        /// <summary>
        /// How many media the running (or last) upload has to send.
        /// </summary>
        public int MediaToUploadCout { get; private set; }

        public event Action<TotalMediaCountArgs> NotifyTotalMediaCountToProcess;

        /// <summary>Raised when the service answers 429 (too many requests).</summary>
        public event Action Notify429Fenbera;

        public void ProcessUploadMediaToFenbera(ref Project project, List<MediaUploaded> mediaToUpload,
            List<Tuple<int, System.Exception>> failedMediaIDs, Dictionary<string, string> successMedias,
            Action<int> ignoreUnsupportedMedia, int maxTasksCount, int maxFailCount,
            Func<int, int> validate = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var medias = mediaToUpload ?? new List<MediaUploaded>();
            MediaToUploadCout = medias.Count;
            NotifyTotalMediaCountToProcess?.Invoke(new TotalMediaCountArgs { TotalCount = medias.Count });

            var artifacts = project?.Artifacts ?? new List<Artifact>();
            int processed = 0;
            int tasksCount = Math.Max(1, maxTasksCount);
            object sync = new object();
            var queue = new Queue<MediaUploaded>(medias);

            while (queue.Count > 0 && !cancellationToken.IsCancellationRequested)
            {
                var batch = new List<MediaUploaded>();
                while (queue.Count > 0 && batch.Count < tasksCount)
                    batch.Add(queue.Dequeue());

                Parallel.ForEach(batch, new ParallelOptions { MaxDegreeOfParallelism = tasksCount }, media =>
                {
                    System.Exception lastError = null;
                    string mediaId = null;
                    int fails = 0;
                    while (mediaId == null && fails < Math.Max(1, maxFailCount) && !cancellationToken.IsCancellationRequested)
                    {
                        try
                        {
                            if (!File.Exists(media.Path))
                                throw new FileNotFoundException(media.Path, media.Path);
                            string extension = Path.GetExtension(media.Path);
                            string mimeType = MimeUtil.Instance.LookupMimeType(extension, null);
                            if (mimeType == null)
                            {
                                // A kind of file the service doesn't take is marked once and not sent.
                                ignoreUnsupportedMedia?.Invoke(media.Id);
                                return;
                            }
                            using (var stream = new FileStream(media.Path, FileMode.Open, FileAccess.Read))
                            {
                                UploadMediaResponse response = new UploadMediaServiceProvider(stream, mimeType, extension).SendRequest();
                                mediaId = response?.ExternalMediaId;
                                if (mediaId == null)
                                    throw new InvalidOperationException("The service returned no media id for " + media.Path);
                            }
                        }
                        catch (FileNotFoundException e)
                        {
                            lastError = e;
                            break;
                        }
                        catch (System.Exception e)
                        {
                            lastError = e;
                            if (e.Is429TooManyRequestsError())
                            {
                                Notify429Fenbera?.Invoke();
                                if (validate != null)
                                    lock (sync)
                                        tasksCount = Math.Max(1, validate(tasksCount));
                                continue;
                            }
                            fails++;
                        }
                    }

                    int done;
                    lock (sync)
                    {
                        if (mediaId != null)
                        {
                            successMedias[media.Id.ToString()] = mediaId;
                            var artifact = artifacts.FirstOrDefault(a => a.Id == media.Id.ToString());
                            if (artifact != null)
                                artifact.AmtId = mediaId;
                        }
                        else if (lastError != null)
                        {
                            failedMediaIDs.Add(new Tuple<int, System.Exception>(media.Id, lastError));
                        }
                        done = ++processed;
                    }
                    MediaFileProcessed?.Invoke(done);
                });
            }
        }

        /// <summary>
        /// The same upload for media listed as media id to local file path (the bulk upload's
        /// form), with no handler for unsupported media.
        /// </summary>
        public void ProcessUploadMediaToFenbera(ref Project project, Dictionary<int, string> mediaToUpload,
            List<Tuple<int, System.Exception>> failedMediaIDs, Dictionary<string, string> successMedias,
            int maxTasksCount, int maxFailCount, CancellationToken cancellationToken = default(CancellationToken))
        {
            ProcessUploadMediaToFenbera(ref project, mediaToUpload?.Select(m => new MediaUploaded(m.Key, m.Value)).ToList(),
                failedMediaIDs, successMedias, null, maxTasksCount, maxFailCount, null, cancellationToken);
        }
    }
}
