using WebServiceProxies.API3.Authorization;

namespace WebServiceProxies.TreeVault
{
  /// <summary>
  /// Implementation of the API3 tokens concrete info.
  /// </summary>
  public class TV_Token : IAPI3Token
  {
    /// <summary>
    /// access token as received in accounts service
    /// </summary>
    public string AccessToken { get; set; }
    /// <summary>
    /// all of the allowed actions this token.
    /// </summary>
    public string TokenScope { get { return ""; } }
    /// <summary>
    /// Token type (bearer, mac...)
    /// </summary>
    public string TokenType { get; set; }
    /// <summary>
    /// user to which the token was authorized
    /// </summary>
    public string UserId { get; set; }
    /// <summary>
    /// Written to the registry as is, unlike the access and refresh tokens.
    /// </summary>
    public string DeviceToken { get; set; }
    /// <summary>
    /// the refreshToken to refresh tokens.
    /// </summary>
    public string RefreshToken { get; set; }
    /// <summary>
    /// Written to the registry as is, alongside the token type.
    /// </summary>
    public string Region { get; set; }
  }
}
