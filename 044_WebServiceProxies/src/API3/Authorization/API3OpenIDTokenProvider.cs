/*
 * Handles OpenID sign-in, token refresh and subscription lookup for one user. ReceivingToken logs
 * out first, then shows a login dialog on an authorize URL built from the current location host.
 * It exchanges the code the dialog returns for a token, using Basic client credentials, fills the
 * user fields from the userinfo endpoint and saves the token. RefreshToken and HasSubscription
 * post to the older token endpoint. HasSubscription caches a list of subscription dictionaries in
 * _subscriptions. GetSubscriptionInfo reads that cache and fills it on demand, and Logout clears
 * it. ReceivingToken does nothing until SetOpenIDLoginDialog supplies a dialog factory.
 */
using FTM.Shared;
using Microsoft.Practices.CompositeUI.Utility;
using TaldaTor.Shared;
using TaldaTor.Shared.LocationConfiguration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SharedFTMSecure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace WebServiceProxies.API3.Authorization {
	public class API3OpenIDTokenProvider : BaseOAuthProvider {
		/// <summary>
		/// Factory that is called once per ShowLoginDialog; while it is null, ReceivingToken
		/// returns null and HaveOpenIDLoginDialog returns false.
		/// </summary>
		private Func<IOpenIDLoginDialog> _getLoginDialog;
		/// <summary>
		/// Optional; Logout reaches it through a null-conditional call, but WaitForLogout calls
		/// DoEvents on it directly.
		/// </summary>
		private IOpenIDLogoutDialog _logoutDialog;
		private Task _lastLogoutTask;
		/// <summary>
		/// Subscription cache: null means not loaded yet. HasSubscription replaces it with entries
		/// holding StatusType, SubscriptionType and, when known, EndDate.
		/// </summary>
		private List<IDictionary<string, string>> _subscriptions;

		private readonly string kContentTypeURLEncoded = "application/x-www-form-urlencoded";
		private readonly string kContentTypeUTF8 = "application/x-www-form-urlencoded;charset=UTF-8";
		private readonly string kContentTypeXML = "text/xml";
        private readonly string kContentTypeJsonUTF8 = "application/json; charset=UTF-8";
        private readonly string kContentTypeJson = "application/json";

        /// <summary>
        /// The {0} placeholder is filled with the host of LocationProvider.Current.FenberaURL in
        /// ReceivingToken.
        /// </summary>
        private readonly string kAuthorizationURLForOpenID = "https://{0}/sso/oidc/authorize";
        private readonly string kAuthorizationURLForToken = "https://www.fenbera.com/sso/oidc/token";
        private readonly string kAuthorizationURLUserInfo = "https://gateway.fenbera.com/openid/userinfo";
        private readonly string kAuthorizationURLSubscriptionInfo = "https://gateway.fenbera.com/catalog/api/v2/offers";
        private readonly string kAuthorizationURLsignout = "https://{0}/account/signout";

        /// <summary>
        /// Passed to the login dialog and also sent URL-encoded as redirect_uri, so both sides use
        /// the same value.
        /// </summary>
        private readonly string PreconditionStringURL = "https://auth.vendor.example/fenbera/login/";
		private readonly string PreconditionStringURLLogout = "https://auth.vendor.example/fenbera/login/";
        private readonly string kAuthorizationURL_OLD = "https://auth.fenbera.com/oauth20/tokens";
		private readonly string kSubscriptionURLFormat = "{2}/subauthz/service?client={0}:{1}";

        /// <summary>
        /// Client credentials are decoded once here and reused in the Basic header, the authorize
        /// query, and the refresh and subscription request bodies.
        /// </summary>
        public API3OpenIDTokenProvider(IAPI3TokenDataService dataService) : base(dataService) {
			ClientId = SecureUtils.UnPrivatizeSMK("CLIENT_ID_PLACEHOLDER", false, false);
			ClientSecret = SecureUtils.UnPrivatizeSMK("CLIENT_SECRET_PLACEHOLDER", false, false);
		}

		/// <summary>
		/// Receives the OpenID token from the server and returns it.
		/// </summary>
		/// <param name="login">The login.</param>
		/// <param name="password">The password.</param>
		/// <returns></returns>
		public override IAPI3Token ReceivingToken(string login, string password) {
			// Returning before Logout means that without a dialog factory the current session and
			// cache are left untouched.
			if (_getLoginDialog == null) {
				return null;
			}
			// Clears cached subscriptions, site cookies and base state, so the dialog starts a
			// fresh session.
			Logout();

			var URLLocation = LocationProvider.Current.FenberaURL.Host;
            API3Token token = null;
            // The dialog's result is treated as the authorization code; an empty result leaves
            // token null and nothing is saved.
            var openIDToken = ShowLoginDialog(string.Empty, MakeURLWithScope(string.Format(kAuthorizationURLForOpenID, URLLocation)) ?? "");
            if (!string.IsNullOrEmpty(openIDToken)) {
                token = MakeAuthWithAccessCode(openIDToken);
                if (token != null) {
                    SaveToken(token);
                }
            }
            return token;
        }

		/// <summary>
		/// Makes authentication with access code.
		/// </summary>
		/// <param name="openIDCode">code.</param>
		/// <returns>Token.</returns>
		private API3Token MakeAuthWithAccessCode(string openIDCode)
		{
			// Exchanges the dialog's code for a token at the token endpoint. It returns null when
			// the response status is neither 200 nor 201.
			var result = string.Empty;
			API3Token token = null;
            // A pseudo-token carries the client credentials as the request's authorization. For
            // example, id "a" and secret "b" become "a:b", which is base64 "YTpi".
            var authentication = new API3Token();
            authentication.token_type = "Basic";
            // convert ClientId:ClientSecret to base64
            authentication.access_token = Convert.ToBase64String(Encoding.UTF8.GetBytes(ClientId + ":" + ClientSecret));

            HttpWebRequest request = PrepareRequest(kAuthorizationURLForToken, "POST", kContentTypeURLEncoded, kContentTypeJson, authentication, null, true, true);
			var requestString = PrepareTokenRequestWithCode(openIDCode);
			// The body is written after PrepareRequest has set the method and headers; it is
			// passed by ref, so WriteRequestData may replace the request object.
			WriteRequestData(ref request, requestString);

			using (var response = SendRequest(request)) {
				if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
					using (var stream = new StreamReader(response.GetResponseStream())) {
						result = stream.ReadToEnd();
					}
					token = JsonConvert.DeserializeObject<API3Token>(result);
					// The new token authorizes its own userinfo call. The user fields are written
					// into the same object before it is returned and saved.
					GetUserInfo(token);
					return token;
				}
			}
			return token;
        }

		/// <summary>
		/// Fills the token's user fields from the standard OpenID claims sub, email, given_name,
		/// family_name and phone_number. The token is left unchanged when the status is not 200 or
		/// 201.
		/// </summary>
		private void GetUserInfo(API3Token token) {
            string result = string.Empty;
            HttpWebRequest request = PrepareRequest(kAuthorizationURLUserInfo, "GET", kContentTypeURLEncoded, kContentTypeJson, token, null, true, true);
            using (var response = SendRequest(request)) {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                    using (var stream = new StreamReader(response.GetResponseStream())) {
                        result = stream.ReadToEnd();
                    }
                    dynamic jsonObj = JsonConvert.DeserializeObject(result);
                    token.user_id = jsonObj["sub"];
                    token.user_email = jsonObj["email"];
                    token.user_givenName = jsonObj["given_name"];
                    token.user_familyName = jsonObj["family_name"];
                    token.user_phone = jsonObj["phone_number"];
            }
            }
        }

        public override void SetOpenIDLoginDialog(Func<IOpenIDLoginDialog> getLoginDialogFunc) {
			_getLoginDialog = getLoginDialogFunc;
		}

        public override bool HaveOpenIDLoginDialog() {
            return _getLoginDialog != null;
        }

        public override void SetOpenIDLogoutDialog(IOpenIDLogoutDialog dialog) {
			_logoutDialog = dialog;
		}

		/// <summary>
		/// Returns an empty string when there is no factory or the factory yields null. Otherwise
		/// it returns whatever GetResult produces.
		/// </summary>
		private string ShowLoginDialog(string context, string responseUrl = "") {
			if (_getLoginDialog == null) {
				return string.Empty;
			}
			var dialog = _getLoginDialog();
			if (dialog == null) {
				return string.Empty;
			}

			dialog.SetContext(
				context,
				PreconditionStringURL,
				responseUrl,
				isFamilySearch: false,
				refreshOnFirstStart: true);

			var result = dialog.GetResult();

			return result;
		}

		/// <summary>
		/// Builds an authorization-code request. response_type=code is what makes the dialog's
		/// result a code that MakeAuthWithAccessCode can exchange.
		/// </summary>
		private string MakeURLWithScope(string kAuthorizationURL)
		{
            // The scope list comes from the base class for this mask, joined with spaces.
            // UrlEncode later turns each space into '+'.
            var scope = GetScope(0x17ff, " ");
            return kAuthorizationURL + "?response_type=code" +
                       "&client_id=" + ClientId +
                       "&redirect_uri=" + HttpUtility.UrlEncode(PreconditionStringURL) +
                       "&scope=" + HttpUtility.UrlEncode(scope) +
                       "&src=ftm";
        }

        private void ProcessError(string errorCode) {
		}

		/// <summary>
		/// Logouts
		/// </summary>
		public override void Logout() {
			// Dropping the cache makes the next GetSubscriptionInfo query the server again instead
			// of showing the previous user's data.
			ResetSubscriptions();
            var URLLocation = LocationProvider.Current.FenberaURL.Host;
            // Cookies are cleared for the root of the location host, the same host used to build
            // the authorize URL.
            var urlToLogout = "https://" + URLLocation;
			_logoutDialog?.ClearCookes(urlToLogout);
			base.Logout();
		}

		/// <summary>
		/// Waits for the last logout.
		/// </summary>
		private void WaitForLogout() {
			// Returns at once when there is no pending task. Otherwise it spins, pumping dialog
			// events until the task finishes.
			if (_lastLogoutTask == null) {
				return;
			}

			while (!_lastLogoutTask.IsCompleted) {
				_logoutDialog.DoEvents();
			}
		}

        /// <summary>
        /// Refreshes the given token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns></returns>
        public override IAPI3Token RefreshToken(IAPI3Token token)
        {
            var result = string.Empty;
            var t = token as API3Token;
            // A certificate from the default store is passed to PrepareRequest together with the
            // current token.
            X509Certificate2 cert = CertificateHelper.GetCertificateFromStoreDefault();
            
            HttpWebRequest request = PrepareRequest(kAuthorizationURL_OLD, "POST", kContentTypeURLEncoded,
                                                               kContentTypeURLEncoded, t, cert);
            // The body carries the refresh data together with the client id and secret.
            var requestString = PrepareTokenRequestForRefreshOneID(t, ClientId, ClientSecret);
            WriteRequestData(ref request, requestString);

            using (var response = SendRequest(request))
            {
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    using (var stream = new StreamReader(response.GetResponseStream()))
                    {
                        result = stream.ReadToEnd();
                    }
                    var t1 = JsonConvert.DeserializeObject<API3Token>(result);
                    // The existing token object is updated in place from the response and saved,
                    // so callers keep the same instance. On a non-OK status it is returned
                    // unchanged.
                    t.Refresh(t1);
                    SaveToken(t);
                }
            }
            return t;
        }

        public override bool HasSubscription(IAPI3Token token)
        {
            var t = token as API3Token;
            // The subscription query needs the user id, which GetUserInfo fills during login.
            if (t == null || string.IsNullOrEmpty(t.UserId))
            {
                return false;
            }
            try
            {
                // f_tok is a client token taken from the older endpoint. If that request does not
                // return 200 or 201, it stays null and is still passed to the later requests.
                API3Token f_tok = null;
                var result = string.Empty;
                HttpWebRequest request = PrepareRequest(kAuthorizationURL_OLD, "POST", kContentTypeUTF8, kContentTypeURLEncoded);
                string requestParams = PrepareDataRequestForSubscriptionToken(ClientId, ClientSecret);
                WriteRequestData(ref request, requestParams);
                using (var response = SendRequest(request)) {
                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                        using (var stream = new StreamReader(response.GetResponseStream()))
                        {
                            result = stream.ReadToEnd();
                        }
                        f_tok = JsonConvert.DeserializeObject<API3Token>(result);
                    }
                }
                X509Certificate2 cert = CertificateHelper.GetCertificateFromStoreDefault();
                // reference_date_utc is the current UTC time in round-trip ("o") format,
                // URL-concatenated without encoding.
                request = PrepareRequest(FTM.Shared.Utils.Fenbera_API_URL + "/subscriptions?user_id=" + t.UserId +
                                "&reference_date_utc=" + DateTime.UtcNow.ToString("o"), "GET", kContentTypeXML,
                    kContentTypeJson, f_tok, cert);
                var productTypes = new List<(string offer_id, DateTime? end_date_utc)>();
                using (var response = SendRequest(request)) {
                    if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                        using (var stream = new StreamReader(response.GetResponseStream()))
                        {
                            result = stream.ReadToEnd();
                        }
                        // An entry counts as active only if its current_interval has a non-empty
                        // offer_id and a total_interval_remaining_days that is a double greater
                        // than zero. For example, 12.5 is kept and 0.0 is dropped.
                        if (JObject.Parse(result) is JObject jso && jso.TryGetValue("subscriptions", out JToken jToken) && jToken is JArray jsoArray && jsoArray != null && jsoArray.Any())
                            foreach (var jr in jsoArray)
                                if (jr is JObject jo && jo.TryGetValue("current_interval", out JToken jtoken1) && jtoken1 is JObject jo1 &&
                                    jo1.TryGetValue("offer_id", out JToken jtoken2) && !string.IsNullOrEmpty(jtoken2?.ToString()) &&
                                    jo1.TryGetValue("total_interval_remaining_days", out JToken jtoken3) && jtoken3 is JValue jvalue1 &&
                                    jvalue1?.Value is double days_left && days_left > 0) {
                                    DateTime? end_date_utc = null;
                                    // end_date_utc is kept only when Json.NET parsed the value as
                                    // a DateTime; otherwise it stays null.
                                    if (jo1.TryGetValue("end_date_utc", out JToken jtoken4) && jtoken4 is JValue jvalue2)
                                        end_date_utc = jvalue2?.Value as DateTime?;
                                    productTypes.Add((jtoken2.ToString(), end_date_utc));
                                }
                    }
                }
                // The cache is rebuilt on every call, replacing any earlier list, before the
                // offers are fetched.
                _subscriptions = new List<IDictionary<string, string>>();
                // Each active offer gets one catalog lookup. With no active offers, the cache gets
                // a single entry with StatusType Expired and SubscriptionType Registered Guest.
                if (productTypes.Any()) {
                    foreach (var pid in productTypes) {
                        request = PrepareRequest($"{kAuthorizationURLSubscriptionInfo}/{pid.offer_id}", "GET", kContentTypeJsonUTF8,
                    kContentTypeJsonUTF8, f_tok, cert);
                        using (var response = SendRequest(request)) {
                            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK) {
                                using (var stream = new StreamReader(response.GetResponseStream())) {
                                    result = stream.ReadToEnd();
                                }
                                if (JObject.Parse(result) is JObject jso && jso.TryGetValue("Markets", out JToken jToken) && jToken is JArray jsoArray) {
                                    // The US market is preferred, with the first market as a
                                    // fallback. Descriptions are chosen the same way, preferring
                                    // en_US.
                                    var jsoArrElement = jsoArray.Where(x => x is JObject jo1 && jo1.TryGetValue("MarketId", out JToken jtoken1) && jtoken1.ToString() == "US")
                                        .FirstOrDefault() ?? jsoArray.FirstOrDefault();
                                    if (jsoArrElement is JObject jo && jo.TryGetValue("Descriptions", out JToken jtoken) && jtoken is JArray jArrDesc) {
                                        var jArrDescElement = jArrDesc.Where(x => x is JObject joCulture && joCulture.TryGetValue("CultureId", out JToken jtokenCulture) && jtokenCulture.ToString() == "en_US")
                                            .FirstOrDefault() ?? jArrDesc.FirstOrDefault();
                                        // An entry is added only when a non-empty Title exists.
                                        // EndDate uses the sortable "s" format,
                                        // yyyy-MM-ddTHH:mm:ss.
                                        if (jArrDescElement is JObject jo1 && jo1.TryGetValue("Title", out JToken jtoken1) && !string.IsNullOrEmpty(jtoken1?.ToString())) {
                                            var subscription = new Dictionary<string, string> {
                                                ["StatusType"] = "Active",
                                                ["SubscriptionType"] = jtoken1.ToString()
                                            };
                                            if (pid.end_date_utc.HasValue)
                                                subscription["EndDate"] = pid.end_date_utc.Value.ToString("s");
                                            _subscriptions.Add(subscription);
                                        }
                                    }
                                }
                            }
                        }
                    }
                } else
                    _subscriptions.Add(new Dictionary<string, string> {
                        ["StatusType"] = "Expired",
                        ["SubscriptionType"] = "Registered Guest"
                    });
                // Returns true when any active offer was found, even if none of its catalog
                // lookups produced an entry.
                return productTypes.Any();
            }
            catch
            {
            }
            // Any exception ends here with false. _subscriptions may then hold a partly built
            // list, or the previous value if the exception came before it was replaced.
            return false;
        }

        private void ResetSubscriptions()
        {
            _subscriptions = null;
        }
        /// <inheritdoc />
        public override IList<IDictionary<string, string>> GetSubscriptionInfo(IAPI3Token token)
        {
            // With no usable token or user id, the cache is cleared and null is returned.
            var t = token as API3Token;
            if (t == null || string.IsNullOrEmpty(t.UserId))
            {
                ResetSubscriptions();
                return _subscriptions;
            }
            // Loads lazily. If HasSubscription fails before rebuilding the list, null is returned.
            if (_subscriptions == null)
                HasSubscription(token);
            return _subscriptions;
        }
    }
}
