/*
 * Wraps the FamilySearch tree and identity REST APIs for the rest of the program. The tree and
 * search methods build an endpoint under BaseURL and start a task that calls EstablishCredentials,
 * then GetResource, CreateResource or DeleteResource; those build an HttpWebRequest with
 * CreateRequest and send it through SendRequest. The access token, signed-in user and credentials
 * are instance state that every call shares. SendRequest turns a 401 into an
 * AuthenticationException, which the Get and Create helpers answer by getting a new token and
 * trying once more. When no usable credentials exist, PromptLogin raises NeedCredentials until the
 * handler supplies working ones or cancels, and saved credentials go through DPAPI in Protect and
 * Unprotect.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Fenbera.PersonModel;
using FTM.Services;
using FTM.Services.FamilySearch;
using FTM.Shared;
using FTM.Shared.Services;
using Newtonsoft.Json;

namespace WebServiceProxies.FamilySearch
{
    /// <summary>
    /// Represents a proxy to the FamilySearch service
    /// </summary>
    public class FamilySearchService : IFamilySearchService
    {
        /// <summary>
        /// Receives the trace messages written when saved settings can't be encrypted or decrypted.
        /// </summary>
        private static readonly TraceSource MyTraceSource = new TraceSource("WebServiceProxies.FamilySearch");
        /// <summary>
        /// Bearer token sent by CreateRequest; null or empty means no login yet, and IsLoggedIn and
        /// EstablishCredentials test exactly that.
        /// </summary>
        private string _accessToken;
        /// <summary>
        /// User returned with the last token; GetCurrentUserAsync and UserHasOrdinanceAccess read
        /// it, and Logout clears it.
        /// </summary>
        private FsUser _user;
        private string _username;
        private string _password;
        /// <summary>
        /// Static and writable; BaseURL reads it on every access, but FSLink below is built once
        /// from its value at type initialization, so later changes don't reach FSLink.
        /// </summary>
        public static string FSHost = "familysearch.org";
        public static string FSLink = "https://www." + FSHost;

        /// <summary>
        /// Serializes request bodies with default settings; responses go through _deserializer
        /// instead.
        /// </summary>
        static readonly JsonSerializer _serializer = new JsonSerializer();
        /// <summary>
        /// Set in the static constructor so every response is read with JsonFsPersonConverter
        /// registered.
        /// </summary>
        static JsonSerializer _deserializer = null;

        /// <summary>
        /// Fixed extra entropy passed to both Protect and Unprotect; values saved with one entropy
        /// can't be read back with another.
        /// </summary>
        static readonly byte[] _entropy = Encoding.UTF8.GetBytes("<entropy-placeholder>");

        /// <summary>
        /// Gets the base URL
        /// </summary>
        public static string BaseURL => "https://" + (Utils.IsUseDebugFSServer() ? "apibeta" : "api") + "." + FSHost + "/platform/tree/";

        /// <summary>
        /// Gets the authentication URL
        /// </summary>
        public static string AuthURL => Utils.IsUseDebugFSServer()
            ? @"https://identbeta.familysearch.org/cis-web/oauth2/v3/"
            : @"https://ident.familysearch.org/cis-web/oauth2/v3/";

        /// <summary>
        /// Initializes the <see cref="FamilySearchService" />
        /// </summary>
        static FamilySearchService()
        {
            // Runs once before first use of the type, so _deserializer is ready before any
            // instance makes a request.
            _deserializer = JsonSerializer.Create(new JsonSerializerSettings
            {
                Converters = new JsonConverter[] { new JsonFsPersonConverter() }
            });
        }

        /// <summary>
        /// Decrypts the stored name on each read; an undecryptable value yields an empty string.
        /// </summary>
        public string UserName => Unprotect(Properties.Settings.Default.FSUN);

        #region Implementation of IFamilySearchService

        /// <summary>
        /// Lets only one login prompt run at a time when several request tasks need credentials
        /// together.
        /// </summary>
        private object _sync = new object();

        /// <summary>
        /// Raised by PromptLogin, possibly on a worker thread; the handler fills in the view model
        /// and sets Cancelled or RememberPassword.
        /// </summary>
        public event EventHandler<EventArgs<LoginViewModel>> NeedCredentials;

        /// <summary>
        /// Holds the credentials in memory only; no token is requested until the first call needs
        /// one.
        /// </summary>
        public FamilySearchService(string username, string password)
        {
            _username = username;
            _password = password;
        }

        /// <summary>
        /// Uses the encrypted credentials from settings; an empty result from Unprotect makes the
        /// first call prompt for login.
        /// </summary>
        public FamilySearchService() : this(Unprotect(Properties.Settings.Default.FSUN),
            Unprotect(Properties.Settings.Default.FSPD))
        { }

        public Task<GetPersonResponse> GetPersonAsync(string id, CancellationToken cancellationToken, PersonView view = PersonView.Standard, int generations = 4, bool extendedFamily = false)
        {
            // Example: a Descendants view with generations 6 gives
            // "persons/{id}?view=descendants&generations=6"; with the Standard view neither
            // generations nor extendedFamily is added.
            string uri = $"{BaseURL}persons/{id}";
            if (view != PersonView.Standard)
                uri += $"?view={view.ToString().ToLower()}";
            if (generations != 4 && view == PersonView.Descendants)
                uri += $"&generations={generations}";
            if (extendedFamily && view == PersonView.Descendants)
                uri += $"&extendedFamily={extendedFamily}";

            var endpoint = new Uri(uri);

            var task = new Task<GetPersonResponse>(() =>
            {
                // A null result means the user could not or would not log in.
                return !EstablishCredentials() ? null : GetResource<GetPersonResponse>(endpoint, cancellationToken);
            });

            task.Start();

            return task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    // Flatten unwraps the AggregateException that SendRequest rethrows inside the
                    // task's own one. Handle throws again, faulting the returned task, unless
                    // every inner error is a 404, 410 or 301, which the caller sees as a null
                    // person.
                    t.Exception?.Flatten().Handle(ex =>
                        ex is WebException exception && exception.Response is HttpWebResponse webResponse &&
                        (webResponse.StatusCode == HttpStatusCode.NotFound ||
                         webResponse.StatusCode == HttpStatusCode.Gone ||
                         webResponse.StatusCode == HttpStatusCode.MovedPermanently));
                    return null;
                }

                return t.Result;
            }, cancellationToken);
        }

        public Task<ExportPersonResponse> ExportTreeAsync(string id, CancellationToken cancellationToken, IProgress<Tuple<int, string>> progress, int generations = 4, bool extendedFamily = false)
        {
            // Export is a server-side job: a POST starts it and its "self" link is polled until it
            // finishes.
            var exportUri = $"{BaseURL}persons/{id}/exports";
            var exportRequest = new ExportPersonRequest()
            {
                Generations = generations,
                IncludeExtendedFamily = extendedFamily,
                PersonId = id
            };

            var endpoint = new Uri(exportUri);
            var task = new Task<ExportPersonResponse>(() =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (!EstablishCredentials())
                    return null;

                var response = CreateResource<ExportPersonResponse>(endpoint, exportRequest, cancellationToken);
                if (response != null)
                {
                    try
                    {
                        var tries = 0;
                        // Polling stops once the status is Complete or data has arrived, whichever
                        // comes first.
                        while (response.EntityState.Status != ResponseStatusType.Complete && response.Data == null)
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (progress != null)
                                progress.Report(new Tuple<int, string>(response.EntityState.ProgressPercentage, response.EntityState.Description));
                            try
                            {
                                // If GetResource returns null after its retry, the previous
                                // response is kept and polled again.
                                response = GetResource<ExportPersonResponse>(new Uri(response.Links.First(l => l.Rel == "self").Href), cancellationToken) ?? response;
                            }
                            catch 
                            {
                                // Up to five failed polls are retried right away, since continue
                                // skips the wait below; the sixth failure is rethrown.
                                if (tries++ < 5)
                                    continue;
                                throw; 
                            }
                            if (response.EntityState.Status == ResponseStatusType.Cancelled ||
                                response.EntityState.Status == ResponseStatusType.Aborted)
                                throw new OperationCanceledException("Export cancelled or aborted by the server");
                            // Returns early when cancellation is signalled, and the next loop turn
                            // then throws.
                            cancellationToken.WaitHandle.WaitOne(2500);
						}
                        progress?.Report(new Tuple<int, string>(response.EntityState.ProgressPercentage, response.EntityState.Description));
                    }
                    catch (Exception)
                    {
                        // On any failure, cancellation included, a job the server hasn't already
                        // stopped is cancelled through its cancel link, so it isn't left running.
                        if (response.EntityState != null && response.EntityState.Status != ResponseStatusType.Cancelled && response.EntityState.Status != ResponseStatusType.Aborted)
                        {
                            var link = response.Links.FirstOrDefault(l => l.Rel == "http://service.familytreemaker.com/api/fs/rels#cancel");
                            if (link != null)
                                DeleteResource<FsResponse>(new Uri(link.Href));

                        }
                        throw;
                    }
                }
                return response;
            });

            task.Start();

            return task.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    // Only a 404 becomes a null result here; every other error faults the returned
                    // task.
                    t.Exception.Flatten().Handle(ex =>
                        ex is WebException exception &&
                        (exception.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound);
                    return null;
                }

                return t.Result;
            }, cancellationToken);
        }

        public Task<FindPersonResponse> FindPersonMatchesAsync(FindPersonRequest request, CancellationToken cancellationToken)
        {
            var task = new Task<FindPersonResponse>(() =>
            {
                // Sends the search criteria as a POST and returns the server's match list, or null
                // without credentials.
                return !EstablishCredentials() ? null : CreateResource<FindPersonResponse>(new Uri($"{BaseURL}persons/search"), request, cancellationToken);
            });

            task.Start();
            return task;
        }

        public Task<CreatePersonResponse> CreatePersonAsync(CreatePersonRequest request, CancellationToken cancellationToken)
        {
            var task = new Task<CreatePersonResponse>(() =>
            {
                // POSTs the new person; null means no credentials or a non-success status after
                // the retry.
                return !EstablishCredentials() ? null : CreateResource<CreatePersonResponse>(new Uri($"{BaseURL}persons"), request, cancellationToken);
            });

            task.Start();
            return task;
        }

        public Task<GetCurrentUserResponse> GetCurrentUserAsync(CancellationToken cancellationToken)
        {
            // _user is filled only by CreateToken, so after any login the cached user is returned
            // with no request.
            if (_user != null)
            {
                return Task.Factory.StartNew(() => { return new GetCurrentUserResponse() { User = _user }; }, cancellationToken);
            }

            var endpoint = new Uri($"{BaseURL}users/current");
            var task = new Task<GetCurrentUserResponse>(() =>
            {
                // The user fetched here is returned but not stored in _user.
                return !EstablishCredentials() ? null : GetResource<GetCurrentUserResponse>(endpoint, cancellationToken);
            });

            task.Start();
            return task;
        }

        public bool IsSufficientDataForSearch(Person person, Container container)
        {
            // Requires a name, a non-null gender and at least two of the six inner facts;
            // Skip(1).Any() is true only for two or more. Example: a dated birth plus a named
            // mother passes, a birth alone fails. Every entry is evaluated because the arrays are
            // built eagerly.
            return
                new[]
                {
                    person.Names.Any(), person.Genders.Any(g => g != null),
                    new[]
                    {
                        person.Events
                            .Any(e => e.Type == EventType.Birth && (e.Date != null || e.Place != null)),
                        person.Events
                            .Any(e => e.Type == EventType.Christening && (e.Date != null || e.Place != null)),
                        person.Family.Where(f => f.Type == FamilyRelationType.Mother)
                            .Select(f => container.GetPerson(f.TargetGid))
                            .Any(p => p != null && p.Names.Any()),
                        person.Family.Where(f => f.Type == FamilyRelationType.Father)
                            .Select(f => container.GetPerson(f.TargetGid))
                            .Any(p => p != null && p.Names.Any()),
                        person.Family.Where(f => f.Type == FamilyRelationType.Spouse)
                            .Select(f => container.GetPerson(f.TargetGid))
                            .Any(p => p != null && p.Names.Any()),
                        person.Family.Where(f => f.Type == FamilyRelationType.Child)
                            .Select(f => container.GetPerson(f.TargetGid))
                            .Any(p => p != null && p.Names.Any())
                    }.Where(x => x).Skip(1).Any()
                }.All(b => b);
        }

        public bool IsSufficientDataForAdd(Person person)
        {
            // Needs a name, a non-null gender and one birth or christening event with a date or
            // place.
            return
                new[]
                {
                    person.Names.Any(), person.Genders.Any(g => g != null),
                    new[]
                    {
                        person.Events
                            .Any(e => e.Type == EventType.Birth && (e.Date != null || e.Place != null)),
                        person.Events
                            .Any(e => e.Type == EventType.Christening && (e.Date != null || e.Place != null))
                    }.Where(x => x).Any()
                }.All(b => b);
        }

        /// <summary>
        /// Null until a token response has supplied the user.
        /// </summary>
        public bool? UserHasOrdinanceAccess => _user?.CanAccessOrdinances;

        private string CreateToken(string un, string pwd)
        {
            // The token request carries no Authorization header, since no token exists yet.
            var request = CreateRequest(new Uri($"{AuthURL}token"), "POST", false);
            using (var jw = new JsonTextWriter(new StreamWriter(request.GetRequestStream())))
            {
                _serializer.Serialize(jw, new CreateTokenRequest()
                {
                    Credentials = new PasswordCredentials() {Username = un, Password = pwd}
                });
            }

            var response = SendRequest(request, CancellationToken.None);
            // Accepts 200 or 201; a 401 arrives earlier as an AuthenticationException from
            // SendRequest.
            if (response.StatusCode != HttpStatusCode.Created && response.StatusCode != HttpStatusCode.OK)
                throw new AuthenticationException($"Login failed for user {un}");

            using (var jr = new JsonTextReader(new StreamReader(response.GetResponseStream())))
            {
                var createTokenResponse = _deserializer.Deserialize<CreateTokenResponse>(jr);
                // Stores the signed-in user as a side effect, which GetCurrentUserAsync and
                // UserHasOrdinanceAccess depend on.
                _user = createTokenResponse.User;
                return createTokenResponse.Token;
            }
        }

        private T GetResource<T>(Uri endpoint, CancellationToken cancellationToken)
        {
            // The do-while with tries-- > 0 runs the body at most twice: once, then again after a
            // 401 or a non-OK status.
            var tries = 1;
            do
            {
                try
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    // A new request is built each attempt so it carries the token refreshed in the
                    // catch below.
                    var request = CreateRequest(endpoint, "GET", true);
                    var response = SendRequest(request, cancellationToken);
                    // A 303 SeeOther response is read as JSON too.
                    if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.SeeOther)
                    {
                        using (var jr = new JsonTextReader(new StreamReader(response.GetResponseStream())))
                        {
                            return _deserializer.Deserialize<T>(jr);
                        }
                    }
                }
                catch (AuthenticationException)
                {
                    // If this token request fails with a 401 too, its AuthenticationException
                    // leaves the method.
                    _accessToken = CreateToken(_username, _password);
                }
            } while (tries-- > 0);

            // Reached when both attempts returned a status other than 200 or 303.
            return default(T);
        }

        private T CreateResource<T>(Uri endpoint, object data, CancellationToken cancellationToken)
        {
            var tries = 1;
            do
            {
                try
                {
                    // HttpWebRequest can't be sent twice, so the body is serialized again on each
                    // attempt.
                    var request = CreateRequest(endpoint, "POST", true);
                    using (var jw = new JsonTextWriter(new StreamWriter(request.GetRequestStream())))
                    {
                        _serializer.Serialize(jw, data);
                    }

                    var response = SendRequest(request, cancellationToken);
                    // 200, 201 and 202 all count as success; 202 is what an accepted,
                    // still-running export returns.
                    if (response.StatusCode == HttpStatusCode.Created ||
                        response.StatusCode == HttpStatusCode.Accepted ||
                        response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var jr = new JsonTextReader(new StreamReader(response.GetResponseStream())))
                        {
                            return _deserializer.Deserialize<T>(jr);
                        }
                    }
                }
                catch (AuthenticationException)
                {
                    _accessToken = CreateToken(_username, _password);
                }
            } while (tries-- > 0);

            return default(T);
        }

        private T DeleteResource<T>(Uri endpoint)
        {
            // Single attempt with no token refresh; ExportTreeAsync calls it during cleanup.
            var request = CreateRequest(endpoint, "DELETE", true);

            // CancellationToken.None keeps the caller's already-cancelled token from aborting the
            // cancel request.
            var response = SendRequest(request, CancellationToken.None);
            if (response.StatusCode != HttpStatusCode.Accepted && response.StatusCode != HttpStatusCode.OK)
                return default(T);

            using (var jr = new JsonTextReader(new StreamReader(response.GetResponseStream())))
            {
                return _deserializer.Deserialize<T>(jr);
            }
        }

        private HttpWebResponse SendRequest(HttpWebRequest request, CancellationToken cancellationToken)
        {
            try
            {
                // Started off the caller's context: a sign-in on the UI thread waits here, and the
                // wait would block the response's continuation posted to that thread.
                return (HttpWebResponse) Task.Run(() => request.GetResponseAsync(cancellationToken)).Result;
            }
            catch (AggregateException ae)
            {
                // A 401 becomes an AuthenticationException for the retry logic. Every other error
                // makes Handle throw a new AggregateException, since the predicate never returns
                // true.
                ae.Handle(x =>
                {
                    if (x is WebException)
                    {
                        var response = (HttpWebResponse) ((WebException) x).Response;
                        if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
                            throw new AuthenticationException(response.StatusDescription, x);
                    }

                    return false;
                });
            }

            return null;
        }

        private HttpWebRequest CreateRequest(Uri endpoint, string method, bool requiresToken)
        {
            var request = (HttpWebRequest) WebRequest.Create(endpoint);

            request.AddUserAgentHeader()
                .AddAcceptLanguageHeader();
            // 180000 ms, three minutes, before the request times out.
            request.Timeout = 180000;

            request.Method = method;
            request.ContentType = "application/json";
            request.Accept = "application/json";
            if (requiresToken)
                request.Headers.Add("Authorization", "Bearer " + _accessToken);

            return request;
        }

        private bool EstablishCredentials()
        {
            // An existing token is trusted with no network check; an expired one is replaced only
            // when a request gets a 401.
            if (string.IsNullOrEmpty(_accessToken))
            {
                if (string.IsNullOrEmpty(_username) || string.IsNullOrEmpty(_password))
                {
                    PromptLogin();
                }
                else
                {
                    try
                    {
                        // Errors other than AuthenticationException, such as network failures,
                        // propagate to the caller's task.
                        _accessToken = CreateToken(_username, _password);
                    }
                    catch (AuthenticationException)
                    {
                        PromptLogin();
                    }
                }
            }

            // False when the user cancelled the prompt and no token was obtained.
            return !string.IsNullOrEmpty(_accessToken);
        }

        private void PromptLogin()
        {
            lock (_sync)
            {
                // Starts from the current credentials so the dialog can show them.
                var loginViewModel = new LoginViewModel()
                {
                    Username = _username,
                    Password = _password
                };

                do
                {
                    NeedCredentials.Raise(this, new EventArgs<LoginViewModel>(loginViewModel));
                    if (!loginViewModel.Cancelled)
                    {
                        // Cleared before the attempt so only a failure below repeats the prompt.
                        loginViewModel.IsRetry = false;
                        try
                        {
                            _accessToken = CreateToken(loginViewModel.Username, loginViewModel.Password);
                            // The new credentials are kept only after the token request succeeds.
                            _username = loginViewModel.Username;
                            _password = loginViewModel.Password;

                            if (loginViewModel.RememberPassword)
                            {
                                Properties.Settings.Default.FSUN = Protect(_username);
                                Properties.Settings.Default.FSPD = Protect(_password);
                            }
                            else
                                Properties.Settings.Default.FSPD = null;

                            AuthenticationFailed = false;
                        }
                        catch
                        {
                            // Any failure re-raises NeedCredentials with the same view model, now
                            // marked as a retry.
                            loginViewModel.IsRetry = true;
                        }
                    }
                    else
                    {
                        loginViewModel.IsRetry = false;
                        // Cancelling leaves _accessToken unset, so EstablishCredentials returns
                        // false.
                        AuthenticationFailed = true;
                    }
                } while (loginViewModel.IsRetry);
            }
        }

        static string Protect(string data)
        {
            try
            {
                if (string.IsNullOrEmpty(data))
                    return data;
                // Encrypts with DPAPI for the current Windows user and the fixed entropy, then
                // stores Base64 text; null or empty input is returned as is.
                return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(data), _entropy,
                    DataProtectionScope.CurrentUser));
            }
            catch
            {
                MyTraceSource.TraceInformation("Unable to encrypt data");
            }

            // An encryption failure stores an empty string instead of the plaintext.
            return string.Empty;
        }

        static string Unprotect(string data)
        {
            try
            {
                if (string.IsNullOrEmpty(data))
                    return data;
                // Reverses Protect; data saved by another Windows user or with other entropy fails
                // here and yields an empty string.
                var bytes = ProtectedData.Unprotect(Convert.FromBase64String(data), _entropy,
                    DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(bytes);
            }
            catch
            {
                MyTraceSource.TraceInformation("Unable to decrypt data");
            }

            return string.Empty;
        }

        /// <summary>Logs the user in</summary>
        /// <param name="cancellationToken"></param>
        /// <returns>true if login was successful, otherwise false</returns>
        public Task<bool>LoginAsync(CancellationToken cancellationToken)
        {
            // Runs on a pool thread, so NeedCredentials may be raised off the UI thread.
            return Task<bool>.Factory.StartNew(() => EstablishCredentials(), cancellationToken);
        }

        public bool Login()
        {
            // Runs on the caller's thread and may block while a login prompt is shown.
            return EstablishCredentials();
        }

        /// <summary>Logs the user out</summary>
        public void Logout()
        {
            // The username in memory and in settings is kept so the next login can prefill it.
            _accessToken = null;
            _password = null;
            _user = null;
            Properties.Settings.Default.FSPD = null;
            // Save failures are ignored; the in-memory logout still takes effect.
            try { Properties.Settings.Default.Save(); } catch (Exception) { }
            AuthenticationFailed = true;
        }

        /// <summary>
        /// Is the current user logged in somewhere
        /// </summary>
        /// <remarks>
        /// True if the user logged in here now, or had logged in from the saved credentials
        /// </remarks>
        public bool IsLoggedIn => !string.IsNullOrEmpty(_accessToken);

        /// <summary>
        /// True if the last login attempt failed
        /// </summary>
        public bool AuthenticationFailed { get; private set; }

        #endregion

    }
}
