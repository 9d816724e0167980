/*
 * Wraps FamilySearch REST calls (HEAD, GET, POST and DELETE) over HttpWebRequest. Each request is
 * built by CreateRequest with GEDCOM X JSON headers and a bearer token read from
 * FamilySearchSecurity credentials. Every request goes out through SendRequest or
 * SendRequestAsync, which route it through the shared throttling managers, turn a 401 into
 * AuthenticationException and, on a 429 with a numeric Retry-After, wait up to 60 seconds and
 * resend a recreated request. The public methods add their own retry loops on top: an
 * AuthenticationException refreshes the token before the next try, and throttling waits do not use
 * up a try. GET work runs on a priority task factory keyed by the endpoint string, and its
 * deserialized results can also be kept in a SQLite-backed dictionary.
 */
using FTM.Data.DF.Utils;
using FTM.Services.FamilySearch;
using FTM.Shared;
using FTM.Shared.Controls.ResearchService;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Authentication;
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.FamilySearch.ServiceAsyncProvider;

namespace WebServiceProxies.FamilySearch
{
  public class FamilySearchAPIProvider : IFamilySearchAPIProvider
  {
    private const int MaxRetryAfter = 60;
    /// <summary>
    /// Shared by every request sent through GetResponseWithThrottling, in both the sync and async
    /// paths; ClearThrottlingManagers empties it.
    /// </summary>
    private readonly ConcurrentDictionary<string, ThrottlingManager> _throttlingManagers;
    /// <summary>
    /// Runs GET work with a priority and holds tasks in a CacheDictionary constructed with 100000,
    /// keyed by the endpoint's original string; ClearTaskCache removes one key so a failed task is
    /// not handed to the next attempt.
    /// </summary>
    private readonly TaskFactoryWithPriority _fsTaskFactory;
    /// <summary>
    /// Deserialized GET results keyed by the endpoint's original string, written only while
    /// UseResourceCaching is on and emptied by ClearResourceCache.
    /// </summary>
    private readonly IDictionary<string, object> _deserializedObjects;
    /// <summary>
    /// Used only for POST bodies; properties whose value is null are left out of the JSON.
    /// </summary>
    private static readonly JsonSerializer _serializer = new JsonSerializer()
    {
      NullValueHandling = NullValueHandling.Ignore
    };
    /// <summary>
    /// Used for every response body, with JsonFsPersonConverter registered for the types it
    /// handles.
    /// </summary>
    private static readonly JsonSerializer _deserializer = JsonSerializer.Create(new JsonSerializerSettings()
    {
      Converters = (IList<JsonConverter>) new JsonConverter[1]
      {
        (JsonConverter) new JsonFsPersonConverter()
      }
    });
    private readonly Func<CancellationToken, Task<string>> _getBearerTask;

    /// <summary>
    /// Reads and writes the task factory's own flag; no state is kept here.
    /// </summary>
    public bool UseTaskCaching
    {
      get => this._fsTaskFactory.UseTaskCaching;
      set => this._fsTaskFactory.UseTaskCaching = value;
    }

    /// <summary>
    /// Only read inside GetResourceAsync, where it decides whether results are stored in and
    /// returned from _deserializedObjects.
    /// </summary>
    public bool UseResourceCaching { get; set; }

    public FamilySearchAPIProvider(Func<CancellationToken, Task<string>> getBearerTask)
    {
      this._getBearerTask = getBearerTask;
      this._throttlingManagers = new ConcurrentDictionary<string, ThrottlingManager>();
      this._fsTaskFactory = new TaskFactoryWithPriority(10, (IDictionary<string, Tuple<Task, TaskPriority>>) new CacheDictionary<string, Tuple<Task, TaskPriority>>(100000), true);
      this._deserializedObjects = (IDictionary<string, object>) new SQLiteDictionary<object>();
    }

    /// <summary>
    /// Returns the headers of a 200 response, or null when every attempt fails. num starts at 3 and
    /// the while test post-decrements it, so there are four attempts (num 3, 2, 1, 0) unless a
    /// throttling wait adds one.
    /// </summary>
    public WebHeaderCollection HeadResource(Uri endpoint)
    {
      int num = 3;
      do
      {
        try
        {
          HttpWebRequest request = this.CreateRequest(endpoint, "HEAD", true);
          using (HttpWebResponse httpWebResponse = this.SendRequest(request))
          {
            // A null response, which SendRequest returns for a WebException that is neither 401
            // nor 429, or any non-200 status becomes a ResponseException; the catch below swallows
            // it so the loop tries again.
            if (httpWebResponse == null || httpWebResponse.StatusCode != HttpStatusCode.OK)
              throw new ResponseException(httpWebResponse != null ? httpWebResponse.StatusCode.ToString() : (string) null, httpWebResponse != null ? httpWebResponse.StatusCode.ToString() : (string) null);
            return httpWebResponse.Headers;
          }
        }
        catch (AuthenticationException ex)
        {
          // SendRequest raises this for a 401; after the refresh, CreateRequest reads the
          // credentials again for the next try.
          FamilySearchSecurity.RefreshAuthToken(FamilySearchSecurity.GetCredentials()?.UserName);
        }
        catch (WebException ex)
        {
          if (ex.Status == WebExceptionStatus.ProtocolError)
          {
            if ((ex.Response as HttpWebResponse)?.StatusCode == (HttpStatusCode) 429)
            {
              // Retry-After is parsed as whole seconds and capped at 60, so "120" waits 60 s;
              // ++num cancels the loop's decrement so the wait does not cost an attempt. A missing
              // or non-numeric header rethrows.
              string s = ex.Response.Headers["Retry-After"];
              int result;
              if (!string.IsNullOrEmpty(s) && int.TryParse(s, NumberStyles.Any, (IFormatProvider) CultureInfo.InvariantCulture, out result))
              {
                if (result > 60)
                  result = 60;
                Task.Delay(result * 1000).Wait();
                ++num;
              }
              else
                throw;
            }
          }
        }
        catch (ResponseException ex)
        {
        }
        catch
        {
          // Any other exception is ignored until the final attempt (num 0), where it propagates.
          if (num <= 0)
            throw;
        }
      }
      while (num-- > 0);
      return (WebHeaderCollection) null;
    }

    /// <summary>
    /// Loops like HeadResource with four attempts, but the HTTP work runs inside a task from
    /// _fsTaskFactory keyed by the URI string. Each failure path clears that key so the next
    /// attempt does not get the failed task back from the cache.
    /// </summary>
    public async Task<T> GetResourceAsync<T>(
      Uri endpoint,
      CancellationToken cancellationToken,
      TaskPriority priority)
    {
      string str = endpoint.OriginalString;
      int tries = 3;
      do
      {
        try
        {
          // Checked at the start of every attempt, including the one after a throttling wait.
          cancellationToken.ThrowIfCancellationRequested();
          T result = await this._fsTaskFactory.StartNew<T>((Func<T>) (() =>
          {
            HttpWebRequest request = this.CreateRequest(endpoint, "GET", true);
            using (HttpWebResponse httpWebResponse = this.SendRequest(request))
            {
              // 200, 303 and 204 are accepted; a 303 arrives here as a response because
              // CreateRequest turns automatic redirects off.
              if (httpWebResponse == null || httpWebResponse.StatusCode != HttpStatusCode.OK && httpWebResponse.StatusCode != HttpStatusCode.SeeOther && httpWebResponse.StatusCode != HttpStatusCode.NoContent)
                throw new ResponseException(httpWebResponse != null ? httpWebResponse.StatusCode.ToString() : (string) null, httpWebResponse != null ? httpWebResponse.StatusCode.ToString() : (string) null);
              using (Stream responseStream = httpWebResponse.GetResponseStream())
              {
                using (StreamReader streamReader = new StreamReader(responseStream))
                {
                  using (JsonTextReader jsonTextReader = new JsonTextReader((TextReader) streamReader))
                  {
                    T obj = FamilySearchAPIProvider._deserializer.Deserialize<T>((JsonReader) jsonTextReader);
                    if (this.UseResourceCaching)
                      this._deserializedObjects[str] = (object) obj;
                    return obj;
                  }
                }
              }
            }
          }), cancellationToken, priority, str);
          // With resource caching on, the value comes from the store keyed by the original URI
          // string when present, so it is the value kept for that URI rather than only this call's result.
          object cached;
          return this.UseResourceCaching && this._deserializedObjects.TryGetValue(str, out cached) ? (T) cached : result;
        }
        catch (AuthenticationException ex)
        {
          FamilySearchSecurity.RefreshAuthToken(FamilySearchSecurity.GetCredentials()?.UserName);
          // The cached task ended with the authentication failure, so it is dropped before
          // retrying.
          this._fsTaskFactory.ClearTaskCache(str);
        }
        catch (WebException ex)
        {
          if (ex.Status == WebExceptionStatus.ProtocolError && (ex.Response as HttpWebResponse)?.StatusCode == (HttpStatusCode) 429)
          {
            string s = ex.Response.Headers["Retry-After"];
            int result;
            if (string.IsNullOrEmpty(s) || !int.TryParse(s, NumberStyles.Any, (IFormatProvider) CultureInfo.InvariantCulture, out result))
              throw;
            if (result > 60)
              result = 60;
            // Unlike HeadResource, this wait honors cancellation; the cleared key and ++tries make
            // the next pass a fresh attempt that is not counted.
            await Task.Delay(result * 1000, cancellationToken);
            this._fsTaskFactory.ClearTaskCache(str);
            ++tries;
          }
        }
        catch (ResponseException ex)
        {
          // A rejected status is retried up to the attempt limit and rethrown on the last attempt.
          this._fsTaskFactory.ClearTaskCache(str);
          if (tries <= 0)
            throw;
        }
        catch
        {
          // Other exceptions are retried; in this branch the cache entry is cleared only when
          // giving up.
          if (tries <= 0)
          {
            this._fsTaskFactory.ClearTaskCache(str);
            throw;
          }
        }
      }
      while (tries-- > 0);
      // Reached when the last attempt ends in an AuthenticationException or in a WebException that
      // is not a 429 with a numeric Retry-After.
      return default (T);
    }

    public async Task<TResponse> PostResourceAsync<TResponse>(
      Uri endpoint,
      object data,
      CancellationToken cancellationToken)
    {
      // tries = 1 gives two attempts. A null response, a status other than 201, 202 or 200, an
      // authentication failure or a WebException falls through to the next attempt, and
      // default(TResponse) comes back after both attempts fail.
      int tries = 1;
      do
      {
        try
        {
          HttpWebRequest req = this.CreateRequest(endpoint, "POST", true);
          // Disposing the writers closes the request stream, which completes the body before
          // SendRequestAsync asks for the response.
          using (Stream requestStream = req.GetRequestStream())
          {
            using (StreamWriter textWriter = new StreamWriter(requestStream))
            {
              using (JsonTextWriter jsonTextWriter = new JsonTextWriter((TextWriter) textWriter))
                FamilySearchAPIProvider._serializer.Serialize((JsonWriter) jsonTextWriter, data);
            }
          }
          using (HttpWebResponse response = await this.SendRequestAsync(req, cancellationToken))
          {
            if (response != null && (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.Accepted || response.StatusCode == HttpStatusCode.OK))
            {
              using (Stream responseStream = response.GetResponseStream())
              {
                using (StreamReader streamReader = new StreamReader(responseStream))
                {
                  using (JsonTextReader jsonTextReader = new JsonTextReader((TextReader) streamReader))
                    return FamilySearchAPIProvider._deserializer.Deserialize<TResponse>((JsonReader) jsonTextReader);
                }
              }
            }
          }
        }
        catch (AuthenticationException ex)
        {
          FamilySearchSecurity.RefreshAuthToken(FamilySearchSecurity.GetCredentials()?.UserName);
        }
        catch (WebException ex)
        {
        }
      }
      while (tries-- > 0);
      return default (TResponse);
    }

    /// <summary>
    /// Returns true for 200, 202 or 204. Any other status, a null response, an authentication
    /// failure or a WebException makes the loop try again, four attempts in all, and false comes
    /// back after the last one.
    /// </summary>
    public bool DeleteResource(Uri endpoint)
    {
      int num = 3;
      do
      {
        try
        {
          HttpWebRequest request = this.CreateRequest(endpoint, "DELETE", true);
          using (HttpWebResponse httpWebResponse = this.SendRequest(request))
          {
            if (httpWebResponse != null && (httpWebResponse.StatusCode == HttpStatusCode.OK || httpWebResponse.StatusCode == HttpStatusCode.Accepted || httpWebResponse.StatusCode == HttpStatusCode.NoContent))
              return true;
          }
        }
        catch (AuthenticationException ex)
        {
          FamilySearchSecurity.RefreshAuthToken(FamilySearchSecurity.GetCredentials()?.UserName);
        }
        catch (WebException ex)
        {
          // Its return value is not used: on a parseable 429 it sleeps and adds a try, and
          // otherwise the WebException is dropped and the loop continues.
          this.IsWaitForThrottling(ex, ref num);
        }
        catch
        {
          if (num <= 0)
            throw;
        }
      }
      while (num-- > 0);
      return false;
    }

    /// <summary>
    /// Returns the response for any status the request layer did not throw on. For other
    /// WebExceptions it closes their response and returns null, and for a 401 it throws
    /// AuthenticationException.
    /// </summary>
    private HttpWebResponse SendRequest(HttpWebRequest request)
    {
      try
      {
        return request.GetResponseWithThrottling(this._throttlingManagers);
      }
      catch (WebException ex)
      {
        HttpWebResponse response1 = (HttpWebResponse) ex.Response;
        if (response1 != null && response1.StatusCode == HttpStatusCode.Unauthorized)
        {
          // The WebException is kept as the inner exception, and the response is closed before
          // throwing because nothing else disposes it.
          AuthenticationException authException = new AuthenticationException(response1.StatusDescription, (Exception) ex);
          response1.Close();
          throw authException;
        }
        if (response1 != null && response1.StatusCode == (HttpStatusCode) 429)
        {
          string s = ex.Response.Headers["Retry-After"];
          int result;
          if (!string.IsNullOrEmpty(s) && int.TryParse(s, NumberStyles.Any, (IFormatProvider) CultureInfo.InvariantCulture, out result))
          {
            if (result > 60)
              result = 60;
            response1.Close();
            Task.Delay(result * 1000).Wait();
          }
          else
            throw;
          // An HttpWebRequest that has been sent cannot be sent again, so a recreated one is used.
          // The recursion repeats for as long as the server keeps answering 429 with a numeric
          // Retry-After.
          return this.SendRequest(request.ReCreate());
        }
        response1?.Close();
      }
      return (HttpWebResponse) null;
    }

    /// <summary>
    /// Async twin of SendRequest with the same outcomes; its throttling wait is cancellable, so
    /// cancellation during the wait surfaces as a TaskCanceledException.
    /// </summary>
    private async Task<HttpWebResponse> SendRequestAsync(
      HttpWebRequest request,
      CancellationToken cancellationToken)
    {
      try
      {
        return await request.GetResponseWithThrottlingAsync(this._throttlingManagers, cancellationToken);
      }
      catch (WebException ex)
      {
        HttpWebResponse response = (HttpWebResponse) ex.Response;
        if (response != null && response.StatusCode == HttpStatusCode.Unauthorized)
        {
          AuthenticationException authException = new AuthenticationException(response.StatusDescription, (Exception) ex);
          response.Close();
          throw authException;
        }
        if (response != null && response.StatusCode == (HttpStatusCode) 429)
        {
          string s = ex.Response.Headers["Retry-After"];
          int result;
          if (!string.IsNullOrEmpty(s) && int.TryParse(s, NumberStyles.Any, (IFormatProvider) CultureInfo.InvariantCulture, out result))
          {
            if (result > 60)
              result = 60;
            response.Close();
            await Task.Delay(result * 1000, cancellationToken);
          }
          else
            throw;
          return await this.SendRequestAsync(request.ReCreate(), cancellationToken);
        }
        response?.Close();
      }
      return (HttpWebResponse) null;
    }

    /// <summary>
    /// Sets GEDCOM X JSON for both Content-Type and Accept and disables automatic redirects. When
    /// requiresToken is true, GetCredentials() and its AuthToken are dereferenced to build the
    /// Bearer header, so both must be non-null.
    /// </summary>
    private HttpWebRequest CreateRequest(Uri endpoint, string method, bool requiresToken)
    {
      HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create(endpoint);
      httpWebRequest.AddUserAgentHeader().AddAcceptLanguageHeader();
      httpWebRequest.AllowAutoRedirect = false;
      httpWebRequest.Method = method;
      httpWebRequest.ContentType = "application/x-gedcomx-v1+json";
      httpWebRequest.Accept = "application/x-gedcomx-v1+json";
      HttpWebRequest request = httpWebRequest;
      if (requiresToken)
        request.Headers.Add("Authorization", "Bearer " + FamilySearchSecurity.GetCredentials().AuthToken.AccessToken);
      return request;
    }

    /// <summary>
    /// Blocks the calling thread with Thread.Sleep for the capped Retry-After, so "5" sleeps 5000
    /// ms, and increments tries so the caller's loop regains the attempt. It returns false and
    /// leaves tries alone for anything other than a 429 with a numeric header.
    /// </summary>
    private bool IsWaitForThrottling(WebException ex, ref int tries)
    {
      if (ex.Status == WebExceptionStatus.ProtocolError)
      {
        if ((ex.Response as HttpWebResponse)?.StatusCode == (HttpStatusCode) 429)
        {
          string s = ex.Response.Headers["Retry-After"];
          int result;
          if (!string.IsNullOrEmpty(s) && int.TryParse(s, NumberStyles.Any, (IFormatProvider) CultureInfo.InvariantCulture, out result))
          {
            if (result > 60)
              result = 60;
            Thread.Sleep(result * 1000);
            ++tries;
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Empties only the deserialized-object store; tasks held by the task factory are untouched.
    /// </summary>
    public void ClearResourceCache() => this._deserializedObjects.Clear();

    /// <summary>
    /// Later requests start with an empty set of throttling managers.
    /// </summary>
    public void ClearThrottlingManagers() => this._throttlingManagers.Clear();
  }
}
