/*
 * Wraps an XML-over-HTTPS account service for the installer. A session call fetches a token, an
 * AES key and a cipher method name, and those values then drive login and trial registration.
 * StartSession must fill SessionKey, DataKey and Method first: IsValid reads SessionKey, and
 * EncryptAES/DecryptAES read DataKey and Method so they match the server's cipher. LoginAccount
 * and RegisterTrialAccount each clear the cached user fields, send an XML body built with LINQ to
 * XML, and parse the reply by lowercased element names. Each reports success by whether a user
 * token came back, and all callers share one object through Instance, so they see the same session
 * and user state.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Authentication;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Net;
using System.Threading;



namespace InstallerLib
{
    /// <summary>
    /// Holds both the service session (key, token, cipher method) and the signed-in user's profile
    /// as mutable properties; every successful call overwrites them in place.
    /// </summary>
    public class UserWorkFlow
    {
        #region Methods

        /// <summary>
        /// Protected, so instances come from Instance or a subclass; it starts with no key, no
        /// session token and AES_Unknown, so IsValid is false and EncryptAES returns null until
        /// StartSession succeeds.
        /// </summary>
        protected UserWorkFlow()
        {
            DataKey = null;
            SessionKey = String.Empty;
            Method = MethodType.AES_Unknown;

            UserLoginName = String.Empty;
            UserPassword = String.Empty;
            UserToken = String.Empty;
        }
        /// <summary>
        /// Sends a GET for session data and copies datakey (Base64-decoded), method and
        /// sessiontoken from the children of a sessiondata root. Any status other than 200 or 201,
        /// any other root, or an empty child leaves the matching property unchanged; an
        /// unrecognised method name resets Method to AES_Unknown.
        /// </summary>
        private void StartSession()
        {
            HttpWebResponse response = null;
            HttpWebRequest request = CreateRequest(new Uri(String.Format("https://api.fenbera.com/account/1.1/session.xml/?apptoken={0}", APPTOKEN)), "GET");
            response = SendRequest(request, CancellationToken.None);

            // Both 200 and 201 count as success; other statuses skip parsing and leave the session
            // fields as they were.
            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
            {
                using (XmlTextReader reader = new XmlTextReader(new StreamReader(response.GetResponseStream())))
                {
                    // Nulling the resolver stops the reader from fetching external DTDs or
                    // entities named in the response.
                    reader.XmlResolver = null;
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);
                    // Comparisons use the lowercased qualified name, so differences in casing are
                    // tolerated while a prefixed element name would not match.
                    if (doc.DocumentElement != null && doc.DocumentElement.Name.ToLower().Equals("sessiondata"))
                    {
                        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                        {
                            if (node.Name.ToLower().Equals("datakey") && !String.IsNullOrEmpty(node.InnerText))
                            {
                                // Convert.FromBase64String throws FormatException on malformed
                                // text, which leaves StartSession with the session only partly
                                // filled.
                                DataKey = Convert.FromBase64String(node.InnerText);
                            }
                            else if (node.Name.ToLower().Equals("method") && !String.IsNullOrEmpty(node.InnerText))
                            {
                                // These wire names map back to MethodType the same way GetMetodID
                                // maps forward; any other value leaves encryption disabled.
                                if (node.InnerText.ToLower().Equals("base64_aes")) { Method = MethodType.AES_Base_64; }
                                else if (node.InnerText.ToLower().Equals("128aes64")) { Method = MethodType.AES_128_64; }
                                else { Method = MethodType.AES_Unknown; }

                            }
                            else if (node.Name.ToLower().Equals("sessiontoken") && !String.IsNullOrEmpty(node.InnerText))
                            {
                                // Setting this is what makes IsValid true.
                                SessionKey = node.InnerText;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Signs in with an encrypted password and, on success, caches the returned profile and the
        /// plain password. A missing session or empty arguments throw ArgumentNullException rather
        /// than returning false; false means the service replied without a usertoken.
        /// </summary>
        public bool LoginAccount(string userLogin, string userPassword)
        {
            if (!IsValid || String.IsNullOrEmpty(userLogin) || String.IsNullOrEmpty(userPassword))
            {
                throw new ArgumentNullException();
            }

            // Since IsValid was already checked above, a null here can only come from Method being
            // AES_Unknown.
            byte[] codedPassword = EncryptAES(userPassword);
            if (codedPassword == null)
            {
                throw new ArgumentNullException();
            }

            // Clearing before the request means a failed or rejected login leaves every user
            // property empty rather than holding the previous account.
            ClearUserData();
            HttpWebResponse response = null;

            XNamespace nsDefault = @"http://api.fenbera.com/";
            // The explicit xmlns attribute matches nsDefault, so the serialized root declares it
            // as the default namespace and the child elements carry no prefix.
            XDocument requestDoc = new XDocument(
                new XElement(nsDefault + "UserLogin",
                    new XAttribute("xmlns", @"http://api.fenbera.com/"),
                    new XElement(nsDefault + "Password",
                        new XElement(nsDefault + "Method", GetMetodID(Method)),
                        new XElement(nsDefault + "Value", Convert.ToBase64String(codedPassword))
                    ),
                    new XElement(nsDefault + "SessionToken", SessionKey),
                    new XElement(nsDefault + "Username", userLogin)
                )
            );
            // The apptoken travels in the query string, and the XML body is written to the request
            // stream before SendRequest asks for the response.
            HttpWebRequest request = CreateRequest(new Uri(String.Format("https://api.fenbera.com/account/1.1/authenticate.xml/login?apptoken={0}", APPTOKEN)), "POST");
            // Disposing the writer flushes and closes the request stream, which must happen before
            // the response is requested.
            using (StreamWriter sw = new StreamWriter(request.GetRequestStream()))
            {
                requestDoc.Save(sw);
            }

            response = SendRequest(request, CancellationToken.None);
            // Any other status falls through to the final check, which returns false because
            // ClearUserData emptied UserToken.
            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
            {
                using (XmlTextReader reader = new XmlTextReader(new StreamReader(response.GetResponseStream())))
                {
                    reader.XmlResolver = null;
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);
                    // Only a root named user is read; each recognised child overwrites its
                    // property, so a later duplicate wins.
                    if (doc != null && doc.DocumentElement != null && !String.IsNullOrEmpty(doc.DocumentElement.Name) && doc.DocumentElement.Name.ToLower().Equals("user"))
                    {
                        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                        {
                            if (node != null && !String.IsNullOrEmpty(node.Name))
                            {
                                if (node.Name.ToLower().Equals("userid") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    UserId = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("usertoken") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    UserToken = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("usertokenexpiration") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    DateTime dtValue;
                                    // The text is parsed with the current culture; if it can't be
                                    // parsed, the epoch value from ClearUserData stays.
                                    if (DateTime.TryParse(node.InnerText, out dtValue)) { UserTokenExpiration = dtValue; }
                                }
                                else if (node.Name.ToLower().Equals("username") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    UserLoginName = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("subscriptionstatus") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    SubscriptionStatus = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("emailaddress") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    UserEmail = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("firstname") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    UserFirstName = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("lastname") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    UserLastName = node.InnerText;
                                }
                            }

                        }
                    }
                }
            }
            // The password is kept only after a token arrives, so an empty UserPassword means this
            // call did not log in.
            if (!String.IsNullOrEmpty(UserToken)) { UserPassword = userPassword; }
            return !String.IsNullOrEmpty(UserToken);
        }

        /// <summary>
        /// Creates a trial account and, on success, caches the returned identity and the
        /// server-issued password, decrypted with the session key. Unlike LoginAccount, an invalid
        /// state or empty arguments return false and clear nothing.
        /// </summary>
        public bool RegisterTrialAccount(string firstName, string lastName, string userEmail)
        {
            if (!IsValid || String.IsNullOrEmpty(firstName) || String.IsNullOrEmpty(lastName) || String.IsNullOrEmpty(userEmail))
            {
                return false;
            }

            // From here on, a failure leaves the user properties empty.
            ClearUserData();
            // Local time; it is sent below as unpadded month, day and year numbers joined by
            // slashes, regardless of culture.
            DateTime contentSubmission = DateTime.Now;

            // 1033 is used when the install entry is missing or its LanguageCode is not an
            // integer; CultureInfo turns it into a name such as en-US for the CultureCode element.
            int cultureID = 1033;
            FTMInstallEntry entry = RegistryManager.Default.GetFTMInstallEntry(false);
            if (entry != null && !String.IsNullOrEmpty(entry.LanguageCode))
            {
                int languageID = 0;
                // A number that is not a known LCID still passes this check and then makes the
                // CultureInfo constructor throw CultureNotFoundException.
                if (int.TryParse(entry.LanguageCode, out languageID))
                { cultureID = languageID;  }
            }
            System.Globalization.CultureInfo myCulture = new System.Globalization.CultureInfo(cultureID);

            HttpWebResponse response = null;

            XNamespace nsDefault = @"http://api.fenbera.com/";
            // Gender, RegistrationSite, CreateDefaultTree and the empty SourcingData and
            // WelcomeEmail are fixed; only the names, email, culture, date and session token vary.
            XDocument requestDoc = new XDocument
                (
                new XElement(nsDefault + "UserNew",
                    new XAttribute("xmlns", @"http://api.fenbera.com/"),
                    new XElement(nsDefault + "ContentSubmission", String.Format("{0}/{1}/{2}", contentSubmission.Month, contentSubmission.Day, contentSubmission.Year)),
                    new XElement(nsDefault + "CultureCode", myCulture.ToString()),
                    new XElement(nsDefault + "EmailAddress", userEmail),
                    new XElement(nsDefault + "FirstName", firstName),
                    new XElement(nsDefault + "LastName", lastName),
                    new XElement(nsDefault + "RegistrationSite", 0),
                    new XElement(nsDefault + "CreateDefaultTree", false),
                    new XElement(nsDefault + "Gender", "Male"),
                    new XElement(nsDefault + "SessionToken", SessionKey),
                    new XElement(nsDefault + "SourcingData", ""),
                    new XElement(nsDefault + "WelcomeEmail", "")
                )
            );

            // PUT, with the same timeout and XML headers as the other calls from CreateRequest.
            HttpWebRequest request = CreateRequest(new Uri(String.Format("https://api.fenbera.com/account/1.1/accountcreation.xml/?apptoken={0}", APPTOKEN)), "PUT");
            using (StreamWriter sw = new StreamWriter(request.GetRequestStream()))
            {
                requestDoc.Save(sw);
            }
            response = SendRequest(request, CancellationToken.None);

            if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
            {
                using (XmlTextReader reader = new XmlTextReader(new StreamReader(response.GetResponseStream())))
                {
                    reader.XmlResolver = null;
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);
                    // The reply root must be usernew; its children mirror the login reply but
                    // carry a password element in place of the name and email fields.
                    if (doc != null && doc.DocumentElement != null && !String.IsNullOrEmpty(doc.DocumentElement.Name) && doc.DocumentElement.Name.ToLower().Equals("usernew"))
                    {
                        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                        {
                            if (node != null && !String.IsNullOrEmpty(node.Name))
                            {
                                if (node.Name.ToLower().Equals("userid") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    UserId = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("usertoken") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    UserToken = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("usertokenexpiration") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    DateTime dtValue;
                                    if (DateTime.TryParse(node.InnerText, out dtValue)) { UserTokenExpiration = dtValue; }
                                }
                                else if (node.Name.ToLower().Equals("username") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    UserLoginName = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("subscriptionstatus") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    SubscriptionStatus = node.InnerText;
                                }
                                else if (node.Name.ToLower().Equals("password") && !String.IsNullOrEmpty(node.InnerText))
                                {
                                    // The password element nests method and value children; both
                                    // are collected before decrypting, so their order in the reply
                                    // does not matter.
                                    string methodID = String.Empty;
                                    byte[] returnedPassword = null;
                                    foreach (XmlNode nodePW in node.ChildNodes)
                                    {
                                        if (nodePW != null && !String.IsNullOrEmpty(nodePW.Name))
                                        {
                                            if (nodePW.Name.ToLower().Equals("method") && !String.IsNullOrEmpty(nodePW.InnerText))
                                            {
                                                methodID = nodePW.InnerText;
                                            }
                                            else if (nodePW.Name.ToLower().Equals("value") && !String.IsNullOrEmpty(nodePW.InnerText))
                                            {
                                                // Value holds the Base64 of the AES ciphertext;
                                                // malformed text throws FormatException out of this
                                                // method.
                                                returnedPassword = Convert.FromBase64String(nodePW.InnerText);
                                            }
                                        }
                                    }
                                    // Without a method name the password is not decrypted and
                                    // UserPassword stays empty; a method that differs from the
                                    // session's also gets empty text back from DecryptAES.
                                    if (!String.IsNullOrEmpty(methodID))
                                    {
                                        // Lowercased to match the lowercase identifiers that
                                        // GetMetodID returns.
                                        UserPassword = DecryptAES(returnedPassword, methodID.ToLower());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The reply is not read for name or email, so the caller's own values are stored, and
            // only when a token came back.
            if (!String.IsNullOrEmpty(UserToken)) 
            {
                UserFirstName = firstName;
                UserLastName = lastName;
                UserEmail = userEmail;
            }
            return !String.IsNullOrEmpty(UserToken);
        }

        #endregion Methods
        #region Security Process
        /// <summary>
        /// Reverses EncryptAES with the same key, zero IV, CBC mode and method-dependent padding.
        /// It returns empty text when there is no session, the cipher is unknown, or the reply
        /// names a different method than the session's.
        /// </summary>
        private string DecryptAES(byte[] codedPassword, string method)
        {
            if (!IsValid || Method == MethodType.AES_Unknown)
            {
                return String.Empty;
            }

            if (!method.Equals(GetMetodID(Method)))
            {
                return String.Empty;
            }

            string restoredPassword = String.Empty;

            AesCryptoServiceProvider aesCSP = new AesCryptoServiceProvider();
            // base64_aes requests a 256-bit key with PKCS7 padding and 128aes64 a 128-bit key with
            // zero padding; assigning Key below resets KeySize to DataKey's length in bits, so the
            // key bytes set the actual key size.
            aesCSP.KeySize = Method == MethodType.AES_Base_64 ? 256 : 128;
            aesCSP.BlockSize = 128;
            // A 128-bit block gives a 16-byte IV, all zeros, the same for every call and on both
            // sides.
            byte[] myIV = new byte[aesCSP.BlockSize / 8];
            System.Array.Clear(myIV, 0, aesCSP.BlockSize / 8);
            aesCSP.Mode = CipherMode.CBC;
            aesCSP.Padding = Method == MethodType.AES_Base_64 ? PaddingMode.PKCS7 : PaddingMode.Zeros;
            aesCSP.Key = DataKey;
            aesCSP.IV = myIV;

            // The decryptor is built from the properties just set, so the key and IV must be
            // assigned first.
            ICryptoTransform ictDecryptor = aesCSP.CreateDecryptor(aesCSP.Key, aesCSP.IV);
            //get the byte data and put it into a memory stream
            using (MemoryStream memoryStream = new MemoryStream(codedPassword))
            {
                //put that stream into a cryptostream
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, ictDecryptor, CryptoStreamMode.Read))
                {
                    using (StreamReader srDecrypt = new StreamReader(cryptoStream))
                    {
                        // Zero padding leaves trailing NUL characters: a 3-character password
                        // fills one 16-byte block as 3 text bytes plus 13 zeros, and stripping the
                        // zeros restores the 3 characters. Any NUL inside the text is removed as
                        // well.
                        restoredPassword = srDecrypt.ReadToEnd().Replace("\0", string.Empty);
                    }
                }
            }
            return restoredPassword;
        }
        /// <summary>
        /// Encrypts the password's UTF-8 bytes with the session key, returning null when there is
        /// no session or the method is unknown.
        /// </summary>
        private byte[] EncryptAES(string password)
        {
            if (!IsValid || Method == MethodType.AES_Unknown)
            {
                return null;
            }

            AesCryptoServiceProvider aesCSP = new AesCryptoServiceProvider();
            aesCSP.KeySize = Method == MethodType.AES_Base_64 ? 256 : 128;
            aesCSP.BlockSize = 128;
            byte[] myIV = new byte[aesCSP.BlockSize / 8];
            System.Array.Clear(myIV, 0, aesCSP.BlockSize / 8);
            aesCSP.Mode = CipherMode.CBC;
            // With PKCS7, 3 bytes of text encrypt to 16 bytes and exactly 16 bytes encrypt to 32,
            // because a full pad block is added; with Zeros, 16 bytes stay 16.
            aesCSP.Padding = Method == MethodType.AES_Base_64 ? PaddingMode.PKCS7 : PaddingMode.Zeros;
            aesCSP.Key = DataKey;
            aesCSP.IV = myIV;

            ICryptoTransform ictEncryptor = aesCSP.CreateEncryptor(aesCSP.Key, aesCSP.IV);

            MemoryStream fs = new MemoryStream();
            // The writer and crypto stream must be disposed before ToArray so the final padded
            // block reaches the memory stream; ToArray still works after that disposal closes the
            // MemoryStream.
            using (CryptoStream cs = new CryptoStream(fs, ictEncryptor, CryptoStreamMode.Write))
            {
                using (StreamWriter sw = new StreamWriter(cs))
                {
                    sw.Write(password);
                }
            }
            return fs.ToArray();
        }
        /// <summary>
        /// Runs the request synchronously by blocking on the task's Result and turns web failures
        /// into typed exceptions. A 401 becomes AuthenticationException, other HTTP error replies
        /// become UserWorkFlowException with the body text and status, and failures with no reply
        /// become UserWorkFlowException with BadRequest.
        /// </summary>
        private HttpWebResponse SendRequest(HttpWebRequest request, CancellationToken cancellationToken)
        {
            try
            {
                return request.GetResponseAsyncInstaller(cancellationToken).Result as HttpWebResponse;
            }
            catch (AggregateException ae)
            {
                // Throwing inside the predicate ends Handle and propagates that exception;
                // returning false for non-web exceptions makes Handle rethrow them wrapped in a
                // new AggregateException.
                ae.Handle((x) =>
                {
                    if (x is WebException && ((WebException)x) != null)
                    {
                        HttpWebResponse response = ((WebException)x).Response as HttpWebResponse;
                        if (response != null)
                        {
                            if (response.StatusCode == HttpStatusCode.Unauthorized)
                            {
                                throw new AuthenticationException(response.StatusDescription, x);
                            }
                            else
                            {
                                // The error body is read before throwing, and the using disposes
                                // the reader as the exception leaves.
                                using (StreamReader readStream = new StreamReader(response.GetResponseStream()))
                                {
                                    throw new UserWorkFlowException(readStream.ReadToEnd(), response.StatusCode);
                                }
                            }
                        }
                        else
                        {
                            throw new UserWorkFlowException(x.Message, HttpStatusCode.BadRequest);
                        }
                    }
                    return false;
                });
            }

            return null;
        }
        /// <summary>
        /// Every call gets a 60-second timeout and XML as both the body type and the accepted reply
        /// type; the caller writes any body after this returns.
        /// </summary>
        private HttpWebRequest CreateRequest(Uri endpoint, string method)
        {
            HttpWebRequest request;
            request = WebRequest.Create(endpoint) as HttpWebRequest;
            request.Timeout = 60000;
            request.Method = method;
            request.ContentType = "application/xml";
            request.Accept = "application/xml";
            return request;
        }
        #endregion Security Process
        #region Fields
        /// <summary>
        /// Created on the first read of Instance and shared from then on.
        /// </summary>
        private static UserWorkFlow _this = null;
        private const string APPTOKEN = "YOUR_APP_TOKEN";
        /// <summary>
        /// GetMetodID's switch uses these numeric values; AES_Unknown turns encryption off.
        /// </summary>
        enum MethodType { AES_Base_64 = 0, AES_128_64 = 1, AES_Unknown = 2 };

        /// <summary>
        /// Returns the one shared object, creating it on first access.
        /// </summary>
        public static UserWorkFlow Instance
        {
            get
            {
                if (_this == null) _this = new UserWorkFlow();
                return _this;
            }
        }

        /// <summary>
        /// The raw key from the session reply; its byte length becomes the AES key length.
        /// </summary>
        private byte[] DataKey { get; set; }
        /// <summary>
        /// The session token sent in every login and registration body; empty means there is no
        /// session.
        /// </summary>
        private string SessionKey { get; set; }
        private MethodType Method { get; set; }
        #endregion Fields
        #region Supporting Methods
        /// <summary>
        /// Maps MethodType to the service's method identifier, or to empty for AES_Unknown;
        /// StartSession parses the same strings back and DecryptAES compares against them.
        /// </summary>
        private string GetMetodID(MethodType method)
        {
            switch((int)method)
            {
                case (int)MethodType.AES_Base_64:
                    return "base64_aes";

                case (int)MethodType.AES_128_64:
                    return "128aes64";

                default:
                    return String.Empty;
            }
        }
        #endregion Supporting Methods
        #region Properties
        /// <summary>
        /// Depends only on the session token, not on DataKey or Method, so a valid session can
        /// still have encryption turned off.
        /// </summary>
        public bool IsValid { get { return !String.IsNullOrEmpty(SessionKey); } }
        #region IUserLoginProperties
        /// <summary>
        /// Profile values filled from login or registration replies; the protected setters let
        /// subclasses change them while outside callers can only read.
        /// </summary>
        public string UserLoginName { get; protected set; }
        public string UserPassword { get; protected set; }
        public string UserToken { get; protected set; }
        public string UserId { get; protected set; }
        public string SubscriptionStatus { get; protected set; }
        public string UserFirstName { get; protected set; }
        public string UserLastName { get; protected set; }
        public string UserEmail { get; protected set; }

        public DateTime UserTokenExpiration { get; protected set; }

        /// <summary>
        /// Resets every profile property to empty text and the expiration to the Unix epoch in UTC,
        /// which is also the value left when a reply omits or garbles the expiration.
        /// </summary>
        public void ClearUserData()
        {
            UserLoginName = String.Empty;
            UserPassword = String.Empty;
            UserToken = String.Empty;
            UserId = String.Empty;
            SubscriptionStatus = String.Empty;
            UserTokenExpiration = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            UserFirstName = String.Empty;
            UserLastName = String.Empty;
            UserEmail = String.Empty;
        }
        #endregion IUserLoginProperties

        #endregion Properties
    } // end class UserWorkFlow
} // end namespace InstallerLib
