/*
 * Exposes FamilySearch account and tree operations through IFamilySearchServices. The constructor
 * builds one API provider, hands it GetBearerAsync as its token source, and the download service
 * reuses that provider, so their calls share one credential path. Person lookups and person
 * creation build their URIs from BaseURL, and the current-user call builds its URI from BaseFSURL.
 * Login state lives in FamilySearchSecurity, and the login members forward to it.
 * CreatePersonAsync and GetCurrentUserAsync log in first and return null if that fails.
 */
using FTM.Data.DB;
using FTM.Shared.Controls.ResearchService;
using FTM.Shared.Controls.ResearchService.Sync;
using FTM.Services.FamilySearch;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Gx.Conclusion;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using TaldaTor.Shared.LocationConfiguration;
using WebServiceProxies.FamilySearch.ServiceProvider;

namespace WebServiceProxies.FamilySearch
{
    public class FamilySearchServices : IFamilySearchServices
    {
        private readonly WorkItem _workItem;
        private readonly IFamilySearchAPIProvider _familySearchAPIProvider;

        private static readonly TraceSource MyTraceSource = new TraceSource("WebServiceProxies.FamilySearch");
        public static string FSHost = "familysearch.org";
        /// <summary>
        /// Computed once when the class is initialized, so assigning FSHost later changes BaseFSURL
        /// and BaseURL but not FSLink.
        /// </summary>
        public static string FSLink = $"https://www.{FSHost}";

        /// <summary>
        /// Rebuilt on every read, so switching the debug-server setting takes effect on the next
        /// request: the host prefix becomes "apibeta" instead of "api".
        /// </summary>
        public static string BaseFSURL => $"https://{(Utils.IsUseDebugFSServer() ? "apibeta" : "api")}.{FSHost}/platform/";
        /// <summary>
        /// Same host choice as BaseFSURL with "tree/" appended; person URIs are formed by adding
        /// "persons/" and an ID.
        /// </summary>
        public static string BaseURL => $"https://{(Utils.IsUseDebugFSServer() ? "apibeta" : "api")}.{FSHost}/platform/tree/";
        public static string GetFSHistoricalRecordsURL(string fsPersonId)
        {
            return LocationProvider.Current.GetFamilySearchHintsURLWithPersonID(fsPersonId).AbsoluteUri;
        }
        public IFamilySearchDownloadService DownloadService { get; }
        public IFamilySearchUploadService UploadService { get; }
        public IFamilySearchSyncService SyncService { get; }

        public event EventHandler<FTM.Shared.EventArgs<FTM.Shared.LoginViewModel>> NeedCredentials;

        public FamilySearchServices(WorkItem workItem)
        {
            _workItem = workItem;
            // The provider receives GetBearerAsync itself rather than a token value, and
            // DownloadService below shares this same provider instance.
            _familySearchAPIProvider = new FamilySearchAPIProvider(GetBearerAsync);
            DownloadService = new FamilySearchDownloadService(_familySearchAPIProvider);
        }

        public async Task<string> GetFSPersonName(string fsId)
        {
            var uri = new Uri(BaseURL + "persons/" + fsId);
            var result = await _familySearchAPIProvider
                .GetResourceAsync<GetGXPersonResponse>(uri, CancellationToken.None);
            // Takes the first person in the response and the first of its names marked Preferred;
            // any missing link in that chain yields null instead of throwing.
            return result?.persons?.FirstOrDefault()?.Names?.FirstOrDefault(name => name.Preferred)?.NameForm?.FullText;
        }

        [Obsolete("Used API is obsolete and may work incorrectly")]
        public Task<GetPersonResponse> GetPersonAsync(string id, CancellationToken cancellationToken,
            PersonView view = PersonView.Summary, int generations = 4, bool extendedFamily = false)
        {
            // Query parameters are appended in a fixed order. Example: view FamilytreeGenerations,
            // generations 3 and extendedFamily true give
            // "persons/{id}?view=familytreegenerations&generations=3&extendedFamily=True", with
            // the bool formatted with a capital T.
            var url = BaseURL + "persons/" + id;
            if (view != PersonView.Summary)
            {
                url += "?" + ("view=" + view.ToString().ToLower());
            }

            // Generations and extendedFamily are added only for the FamilytreeGenerations view,
            // which is never Summary, so a "?" always precedes these "&" parts; the default of 4
            // is left implicit.
            if (generations != 4 && view == PersonView.FamilytreeGenerations)
            {
                url += "&" + ("generations=" + generations);
            }

            if (extendedFamily && view == PersonView.FamilytreeGenerations)
            {
                url += "&" + ("extendedFamily=" + extendedFamily);
            }

            var uri = new Uri(url);
            var task = new Task<GetPersonResponse>(() =>
            {
                var result = null as GetPersonResponse;
                return result;
            });

            task.Start();
            return task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    if (t.Exception != null)
                    {
                        t.Exception.Flatten().Handle(ex => ex is WebException exception &&
                            (((HttpWebResponse)exception.Response).StatusCode == HttpStatusCode.NotFound ||
                             ((HttpWebResponse)exception.Response).StatusCode == HttpStatusCode.Gone ||
                             ((HttpWebResponse)exception.Response).StatusCode == HttpStatusCode.MovedPermanently));
                    }

                    return null;
                }
                else
                {
                    return t.Result;
                }
            }, cancellationToken);
        }

        public async Task<CreatePersonResponse> CreatePersonAsync(CreatePersonRequest request,
            CancellationToken cancellationToken)
        {
            var uri = new Uri(BaseURL + "persons");
            // If login fails, no request is sent and the caller receives null rather than an
            // exception.
            if (LogInIfNotLoggedIn())
            {
                return await _familySearchAPIProvider.PostResourceAsync<CreatePersonResponse>(uri, request,
                    cancellationToken);
            }

            return null;
        }
        public async Task<GetCurrentUserResponse> GetCurrentUserAsync(CancellationToken cancellationToken)
        {
            var uri = new Uri(BaseFSURL + "users/current");
            return LogInIfNotLoggedIn() ? await _familySearchAPIProvider.GetResourceAsync<GetCurrentUserResponse>(uri, cancellationToken, TaskPriority.High) : null;
        }

        private async Task<string> GetBearerAsync(CancellationToken cancelToken = default(CancellationToken))
        {
            // Credentials are established on a worker task first; the token is then read, and null
            // comes back if there are no credentials or no token.
            await EstablishCredentialsAsync(cancelToken);
            return FamilySearchSecurity.GetCredentials()?.AuthToken?.AccessToken;
        }
        public Task EstablishCredentialsAsync(CancellationToken cancellationToken)
        {
            // The token only stops the work from starting; once EstablishCredentials runs it is
            // not interrupted.
            return Task.Factory.StartNew(()=> FamilySearchSecurity.EstablishCredentials(false, true), cancellationToken);
        }
        private bool LogInIfNotLoggedIn()
        {
            // Short-circuits when already logged in; otherwise the result of a Login attempt
            // decides.
            return FamilySearchSecurity.IsLoggedIn ? FamilySearchSecurity.IsLoggedIn : FamilySearchSecurity.Login();
        }
        public Task<bool> LoginAsync(CancellationToken cancellationToken)
        {
            // Runs the same check-then-login logic on a worker task so callers can await it.
            return Task.Factory.StartNew(LogInIfNotLoggedIn, cancellationToken);
        }
        public bool Login()
        {
            return FamilySearchSecurity.Login();
        }
        public void Logout()
        {
            FamilySearchSecurity.Logout();
        }

        public bool IsLoggedIn => FamilySearchSecurity.IsLoggedIn;
        public bool AuthenticationFailed { get; }
        public bool CanLogin()
        {
            return FamilySearchSecurity.CanLogin();
        }

        public Task<bool> DownloadTree(FsTreeDownloadArgs args, CancellationToken token = default(CancellationToken))
        {
            return DownloadService.DownloadTreeAsync(args, token);
        }
    }
}
