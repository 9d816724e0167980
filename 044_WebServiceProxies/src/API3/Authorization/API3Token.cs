/*
 * Holds the fields of an OAuth token response, with property names that mirror the response's
 * field names, plus the UTC time the token was obtained. Access and refresh expiry are worked out
 * as the obtained time plus each lifetime. Lifetimes are stored as longs but exposed as strings,
 * and their setters enforce minimums. Refresh overwrites values from a newer token.
 * PrepareSubAuthzRequest builds the SOAP FindSubscriptions request for the token's user.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using FTM.Shared;
using FTM.UI;
using Microsoft.Win32;
using Microsoft.Practices.CompositeUI;

namespace WebServiceProxies.API3.Authorization
{
  public class API3Token : IAPI3Token
  {
    /// <summary>
    /// The minimum and fallback lifetimes: 60 seconds for access and 86400 seconds for refresh.
    /// </summary>
    private static readonly long DefaultExpireTime = (long)TimeSpan.FromSeconds(60).TotalSeconds;
    private static readonly long DefaultRefreshExpireTime = (long)TimeSpan.FromDays(1).TotalSeconds;

    protected DateTime ObtainedTime;
    private long _expires_in = DefaultExpireTime;
    private long _refresh_expires_in = DefaultRefreshExpireTime;

    /// <summary>
    /// Converts the current UTC time to binary form, so both constructors restore it the same way.
    /// </summary>
    public API3Token() : this(DateTime.UtcNow.ToBinary()) { }
    /// <summary>
    /// tokenObtainedAt is a DateTime.ToBinary value, such as a stored obtained_at.
    /// </summary>
    public API3Token(long tokenObtainedAt)
    {
      ObtainedTime = DateTime.FromBinary(tokenObtainedAt);
    }

    #region Properties

    public string access_token { get; set; }
    public string token_type { get; set; }
    public string expires_in
    {
      get
      {
        return _expires_in.ToString(CultureInfo.InvariantCulture);
      }
      set
      {
        // TryParse writes straight into the field, and then anything blank, unparseable or at most
        // 60 is reset to 60. For example, "3600" stays 3600, while "30", "60" and "abc" all become
        // 60.
        if (string.IsNullOrWhiteSpace(value)
            || !long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _expires_in)
            || _expires_in <= DefaultExpireTime)
        {
          _expires_in = DefaultExpireTime;
        }
      }
    }
    public string scope { get; set; }
    public string refresh_token { get; set; }
    public string refresh_expires_in
    {
      get
      {
        return _refresh_expires_in.ToString(CultureInfo.InvariantCulture);
      }
      set
      {
        // Same rule with a floor of 86400: "172800" is kept, and "3600" becomes 86400.
        if (string.IsNullOrWhiteSpace(value)
           || !long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _refresh_expires_in)
           || _refresh_expires_in <= DefaultRefreshExpireTime)
        {
          _refresh_expires_in = DefaultRefreshExpireTime;
        }
      }
    }
    public string user_id { get; set; }
    public string id_token { get; set; }
    public string user_email { get; set; }
    public string user_givenName { get; set; }
    public string user_familyName { get; set; }
    public string user_phone { get; set; }
    public long obtained_at => ObtainedTime.ToBinary();    
    /// <summary>
    /// For example, obtained at 10:00:00 UTC with expires_in 3600 gives an expiry of 11:00:00.
    /// </summary>
    protected DateTime AccessExpiresAt => ObtainedTime.AddSeconds(_expires_in);
    protected DateTime RefreshExpiresAt => ObtainedTime.AddSeconds(_refresh_expires_in);

    public string AccessToken => access_token;
    public string UserId => user_id;
    public string TokenType => token_type;
    public string TokenScope => scope;

    #endregion Properties

    public override string ToString()
    {
      return $"{token_type} {access_token}";
    }

    public bool IsValid
    {
      get
      {
        if (String.IsNullOrEmpty(AccessToken))
        {
          return false;
        }
        else
        {
          // Valid only with a non-empty access token and when Utils.Between places the current UTC
          // time between the obtained time and the access expiry.
          return Utils.Between(DateTime.UtcNow, ObtainedTime, this.AccessExpiresAt);
        }
      }
    }

    public bool Refreshable
    {
      get
      {
        if (String.IsNullOrEmpty(refresh_token))
        {
          return false;
        }
        else
        {
          return Utils.Between(DateTime.UtcNow, ObtainedTime, this.RefreshExpiresAt);
        }
      }
    }

    public void Refresh(API3Token freshToken)
    {
      // The obtained time restarts at now rather than copying the fresh token's time.
      // refresh_token and user_id are not copied, so the existing ones are kept.
      ObtainedTime = DateTime.UtcNow;
      _expires_in = freshToken._expires_in;
      _refresh_expires_in = freshToken._refresh_expires_in;
      access_token = freshToken.access_token;
      scope = freshToken.scope;
      token_type = freshToken.token_type;
    }

    public string PrepareSubAuthzRequest()
    {
      // Without a user id there is nothing to search on, so callers get an empty string instead of
      // a request.
      if (String.IsNullOrEmpty(UserId))
      {
        return String.Empty;
      }
      StringBuilder request = new StringBuilder();

      request.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
      request.Append("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
      request.Append("<soap:Body>");
      request.Append("<FindSubscriptions xmlns=\"http://tempuri.org/\">");
      request.Append("<request>");
      // OrderLineId and SKU are sent empty, so only UserId narrows the search.
      request.Append("<OrderLineId xmlns=\"http://schemas.datacontract.org/2004/07/Fenbera.ISShared.SubAuthz35\"/>");
      request.Append("<SKU xmlns=\"http://schemas.datacontract.org/2004/07/Fenbera.ISShared.SubAuthz35\" />");
      request.AppendFormat("<UserId xmlns=\"http://schemas.datacontract.org/2004/07/Fenbera.ISShared.SubAuthz35\">{0}</UserId>", this.UserId);
      request.Append("</request>");
      request.Append("</FindSubscriptions>");
      request.Append("</soap:Body>");
      request.Append("</soap:Envelope>");

      return request.ToString();
    }
  }
}
