// Stand-in for the Dropbox .NET SDK (Dropbox.Api): the OAuth2 code flow helper. The authorize URI is
// built as the sign-in page expects it; the code exchange is refused, since no Dropbox sign-in
// service is reached: a redirect that carries an error (access denied) or no code gives an
// ArgumentException, a code is answered with AuthException.
using System;
using System.Threading.Tasks;
using System.Web;

namespace Dropbox.Api
{
    public enum OAuthResponseType
    {
        Token,
        Code
    }

    public class OAuth2Response
    {
        public string AccessToken { get; set; }
    }

    public static class DropboxOAuth2Helper
    {
        public static Uri GetAuthorizeUri(OAuthResponseType oauthResponseType, string clientId, string redirectUri, string state)
        {
            string query = "response_type=" + (oauthResponseType == OAuthResponseType.Code ? "code" : "token")
                + "&client_id=" + Uri.EscapeDataString(clientId ?? string.Empty)
                + "&redirect_uri=" + Uri.EscapeDataString(redirectUri ?? string.Empty)
                + "&state=" + Uri.EscapeDataString(state ?? string.Empty);
            return new Uri("https://www.dropbox.com/oauth2/authorize?" + query);
        }

        public static Task<OAuth2Response> ProcessCodeFlowAsync(Uri responseUri, string appKey, string appSecret, string redirectUri, string state)
        {
            var query = HttpUtility.ParseQueryString(responseUri?.Query ?? string.Empty);
            if (query["error"] != null || query["code"] == null)
            {
                return Task.FromException<OAuth2Response>(new ArgumentException("Invalid OAuth 2.0 response: " + (query["error"] ?? "no code"), nameof(responseUri)));
            }
            return Task.FromException<OAuth2Response>(new AuthException("invalid_grant: the sign-in was refused"));
        }
    }
}
