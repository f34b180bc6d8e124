using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Requests;
using Google.Apis.Auth.OAuth2.Responses;
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Properties;
using Vellalia.Shared.FileHandling.Storages.Redirection;

namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
  /// <summary>
  /// step 3 for the AuthenticationCodeFlow.AuthorizeAsync process
  /// A custom code receiver is used to handle the event which is called when the web retrieves the response from it.
  /// </summary>
  internal class CodeReceiver : ICodeReceiver
  {
    #region Attributes

    RedirectionHost m_RedirectionHost;

    #endregion Attributes

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    public CodeReceiver()
    {
      m_RedirectionHost = new RedirectionHost();
    }

    #endregion Constructor

    #region Interface Implementations

    #region ICodeReceiver

    public string RedirectUri => m_RedirectionHost.RedirectUri;

    public async Task<AuthorizationCodeResponseUrl> ReceiveCodeAsync(AuthorizationCodeRequestUrl url, CancellationToken taskCancellationToken)
    {
      // call general redirection handler 
      var context = await m_RedirectionHost.HandleOAuth2RedirectAsync(url.Build().AbsoluteUri, StorageType.GoogleDrive);

      // analyzce context and return the pertinent result
      var uri = m_RedirectionHost.GetRedirectUri(context);

      // extract the authorization code
      string authorizationCode = HttpUtility.ParseQueryString(uri.Query).Get("code");

      // A redirect with no code, for example when the user refuses access, shows the failure page
      // and ends the sign-in with an exception.
      if (authorizationCode == null)
      {
        m_RedirectionHost.ShowFailedLoginPage(context, Resources.DisplayNameStorageGoogleDrive);
        throw new AuthenticationCancelledException(StorageType.GoogleDrive, uri.PathAndQuery);
      }

      // use context to show a confirmation page
      m_RedirectionHost.ShowSuccessfulLoginPage(context, Resources.DisplayNameStorageGoogleDrive);

      // handle the authorization code as described in Google Drive .Net v3 documentation
      AuthorizationCodeResponseUrl result = new AuthorizationCodeResponseUrl { Code = authorizationCode };

      return await Task.FromResult(result);
    }

    #endregion ICodeReceiver

    #endregion Interface Implementations

  }
}
