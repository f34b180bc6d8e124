/*
 * Obtains Google Drive user credentials through the Google OAuth2 web authorization flow. Each
 * instance creates one token storage and one code receiver and reuses them on every call: the
 * storage serves as the broker's data store, and the receiver handles the browser redirect. After
 * a successful authorization the token cache is updated before the credential is returned.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;
using Vellalia.Shared.FileHandling.Exceptions;
using log4net;

namespace Vellalia.Shared.FileHandling.Storages.GoogleDrive
{
  internal sealed class GoogleDriveAuthenticationHelper : IGoogleDriveAuthenticationHelper
  {
    /// <summary>
    /// Lazy creates the single shared instance on the first access of Instance; the public
    /// constructor still allows further instances.
    /// </summary>
    private static readonly Lazy<GoogleDriveAuthenticationHelper> LazyInstance =
      new Lazy<GoogleDriveAuthenticationHelper>(() => new GoogleDriveAuthenticationHelper());

    private static readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger("GoogleDriveAuthenticationHelper"));

    public static GoogleDriveAuthenticationHelper Instance => LazyInstance.Value;

    private IGoogleTokenStorage m_GoogleTokenStorage;
    private CodeReceiver m_CodeReceiver;

    public GoogleDriveAuthenticationHelper()
    {
      m_GoogleTokenStorage = new GoogleTokenStorage();
      m_CodeReceiver = new CodeReceiver();
    }

    public async Task<UserCredential> GetAccessTokenAsync(string userEmail)
    {
      Log.Value.Info($"Start getting a Google Drive access token for user email ({userEmail})");
      try
      {
        // Requests read-only Drive access, access to files the app opens or creates, and read-only
        // metadata.
        string[] scopes = {
        Google.Apis.Drive.v3.DriveService.Scope.DriveReadonly,
        Google.Apis.Drive.v3.DriveService.Scope.DriveFile,
        Google.Apis.Drive.v3.DriveService.Scope.DriveMetadataReadonly };

        UserCredential credentials = await GoogleWebAuthorizationBroker.AuthorizeAsync(
          new ClientSecrets
          {
            ClientId = Configuration.Instance.GoogleClientId,
            ClientSecret = Configuration.Instance.GoogleClientSecret?.Value
          },
            scopes,
            userEmail,
            CancellationToken.None,
            m_GoogleTokenStorage,
            m_CodeReceiver);

        await m_GoogleTokenStorage.UpdateTokenCacheAsync(credentials);

        Log.Value.Info("Generated new Google Drive access token");
        return credentials;
      }
      catch (HttpListenerException e)
      {
        // Listener error code 995 ends the attempt with null instead of an exception; other
        // listener errors propagate.
        if (e.NativeErrorCode == 995 || e.ErrorCode == 995)
          return null;
        throw;
      }
      catch (ObjectDisposedException e)
      {
        // A disposed HttpListener also yields null; any other disposed object rethrows.
        if (e.ObjectName.Equals(typeof(HttpListener).FullName))
          return null;
        throw;
      }
      catch (AuthenticationCancelledException e)
      {
        // Cancellation is only logged here; the exception still reaches the caller.
        Log.Value.Warn($"Authentication got cancelled: {e.Message.Trim()}");
        throw;
      }
    }

    public bool RemoveTokenFromCache(string userEmail)
    {
      m_GoogleTokenStorage.DeleteAsync<IGoogleTokenStorage>(userEmail);

      Log.Value.Info("RemoveTokenFromCache: could not find token to remove");
      return false;
    }
  }
}
