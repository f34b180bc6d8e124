/*
 * Gets a Dropbox access token for a user. It first tries a cached token and checks it with a live
 * account call, and if there is no usable token it runs an interactive OAuth2 code flow through a
 * local redirection host. A single lazily created instance holds the token cache, which is loaded
 * once in the constructor, along with a state value per user and one redirection host that is
 * reused across logins. GetAccessTokenAsync calls GetAccountAuthenticationAsync only when the
 * cache gives no valid token. When caching is enabled, the new token is stored under the email
 * that Dropbox reports for the account.
 */
using Vellalia.Shared.FileHandling.Exceptions;
using Vellalia.Shared.FileHandling.Properties;
using Vellalia.Shared.FileHandling.Storages.Redirection;
using Vellalia.Shared.FileHandling.Storages.TokenCache;
using log4net;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Threading.Tasks;
using Dropbox.Api;

namespace Vellalia.Shared.FileHandling.Storages.Dropbox
{
    internal sealed class DropboxAuthenticationHelper
    {
        private static readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger("DropboxAuthenticationHelper"));



        #region Public
        public static DropboxAuthenticationHelper Instance
        {
            get => LazyInstance.Value;
        }
        #endregion

        #region Private
        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs the factory once, even when callers race, so
        /// every caller of Instance shares the same cache, sessions and redirection host.
        /// </summary>
        private static readonly Lazy<DropboxAuthenticationHelper> LazyInstance = new Lazy<DropboxAuthenticationHelper>(() => new DropboxAuthenticationHelper());

        /// <summary>
        /// Maps a user key (the email, or an empty string for null) to a state string. The string
        /// is created on the first login for that key and reused for every later login with the
        /// same key.
        /// </summary>
        private readonly Dictionary<string, string> m_OpenAuthenticationSessions = new Dictionary<string, string>();
        /// <summary>
        /// Holds the state of the login in progress. It is set before the authorize URI is built
        /// and passed again to the code exchange, so both steps use the same value.
        /// </summary>
        private string m_Oauth2State = null;
        private RedirectionHost m_RedirectionHost = null;
        private ITokenCache<DropboxAuthenticationHelper> m_TokenCache = null;

        private DropboxAuthenticationHelper()
        {
            // Default Ctor
            m_TokenCache = new TokenCache<DropboxAuthenticationHelper>();
            // Loading here means the first GetAccessTokenAsync call can already find tokens
            // persisted earlier.
            m_TokenCache.LoadTokenCache();
        }
        public async Task<string> GetAccessTokenAsync(string userEmail)
        {
            Log.Value.Info("Start getting a Dropbox access token");
            string accessToken = string.Empty;
            // The cache is used only when an email is given and caching is configured. Otherwise
            // the method always goes to the interactive login.
            if (!string.IsNullOrEmpty(userEmail) && Configuration.Instance.DropboxOAuth2UseTokenCache)
            {
                string cachedAccessToken;
                if (!string.IsNullOrEmpty(cachedAccessToken = m_TokenCache.LoadTokenFromCache(userEmail)))
                {
                    try
                    {
                        var client = new DropboxClient(cachedAccessToken);
                        // A cheap account call checks that the cached token is still accepted.
                        // Only its success matters; the result is discarded.
                        await client.Users.GetCurrentAccountAsync();
                        Log.Value.Info("Found valid cached Dropbox access token");
                        accessToken = cachedAccessToken;
                    }
                    catch (System.Net.Http.HttpRequestException e)
                    {
                        Log.Value.Info($"HttpRequest failed {e.Message.Trim()}");
                        // Network failures are rethrown rather than treated as a bad token, so a
                        // lost connection does not open a browser login.
                        throw;
                    }
                    catch (AuthException)
                    {
                        // Dropbox rejected the token, so it is dropped from the cache and
                        // accessToken stays empty, which leads into the interactive flow below.
                        RemoveTokenFromCache(userEmail);
                    }
                }
            }

            if (string.IsNullOrEmpty(accessToken))
            {
                OAuth2Response accesResponse;
                try
                {
                    if (m_RedirectionHost == null)
                    {
                        // Created only when the first interactive login is needed, then kept for
                        // later logins.
                        m_RedirectionHost = new RedirectionHost();
                    }
                    accesResponse = await GetAccountAuthenticationAsync(userEmail);
                }
                catch (HttpListenerException e)
                {
                    // Error codes from WinError.h
                    if (e.NativeErrorCode == 0x3E3 || e.ErrorCode == 0x3E3)
                    {
                        // Ignore ERROR_OPERATION_ABORTED, as browser login might not be finished but another login task aborts this one via CancellationToken.
                        return null;
                    }
                    // Listener errors other than the abort code still propagate to the caller.
                    throw;
                }
                catch (ObjectDisposedException e)
                {
                    // Only a disposed HttpListener is treated as an aborted login that returns
                    // null. Any other disposed object is rethrown.
                    if (e.ObjectName.Equals(typeof(HttpListener).FullName))
                    {
                        // Ignore the case that the object has been disposed!
                        return null;
                    }
                    throw;
                }
                // accesResponse is always assigned here, because each catch above either returns
                // or rethrows.
                var newAccessToken = accesResponse.AccessToken;
                if (Configuration.Instance.DropboxOAuth2UseTokenCache)
                {
                    var client = new DropboxClient(newAccessToken);
                    var account = await client.Users.GetCurrentAccountAsync();
                    // The cache key is the email Dropbox reports, not the argument. A call with a
                    // null or empty userEmail therefore still caches the token under the real
                    // account's email.
                    userEmail = account.Email;
                    m_TokenCache.UpdateTokenCache(Resources.DisplayNameStorageDropbox, userEmail, newAccessToken);
                }
                accessToken = newAccessToken;
                Log.Value.Info("Generated new Dropbox access token");
            }
            return accessToken;
        }
        /// <summary>
        /// Also called by the controller when an account is disconnected. The result comes straight
        /// from the cache.
        /// </summary>
        internal bool RemoveTokenFromCache(string userEmail) => m_TokenCache.RemoveTokenFromCache(userEmail);

        /// <summary>
        /// Runs one browser login. It picks the state for the user, builds the authorize URI for
        /// the code response type, waits for the browser to reach the redirection host, then
        /// exchanges the redirected URI for a token using the app key and secret. It shows a
        /// success or failure page on the same request context.
        /// </summary>
        private async Task<OAuth2Response> GetAccountAuthenticationAsync(string userEmail)
        {
            // A null email is keyed as an empty string, because dictionary keys cannot be null.
            var sessionKey = userEmail ?? string.Empty;
            if (!m_OpenAuthenticationSessions.ContainsKey(sessionKey))
            {
                // Format "N" gives 32 hex digits with no hyphens.
                m_OpenAuthenticationSessions.Add(sessionKey, Guid.NewGuid().ToString("N"));
            }
            m_Oauth2State = m_OpenAuthenticationSessions[sessionKey];

            var authorizeUri = DropboxOAuth2Helper.GetAuthorizeUri(OAuthResponseType.Code, Configuration.Instance.DropboxAppKey, m_RedirectionHost.RedirectUri, m_Oauth2State);
            // Completes only when the browser is sent back to the local redirect address.
            var context = await m_RedirectionHost.HandleOAuth2RedirectAsync(authorizeUri.ToString(), StorageType.Dropbox);
            // The redirected URI, not a bare code, goes to the code-flow exchange. That exchange
            // reads the code and state from it, together with the redirect URI and state used in
            // the authorize step.
            var code = m_RedirectionHost.GetRedirectUri(context);
            OAuth2Response accessToken;
            try
            {
                accessToken = await DropboxOAuth2Helper.ProcessCodeFlowAsync(code, Configuration.Instance.DropboxAppKey, Configuration.Instance.DropboxAppSecret.Value, m_RedirectionHost.RedirectUri, m_Oauth2State);
                // The success page is sent only after the token exchange has succeeded.
                m_RedirectionHost.ShowSuccessfulLoginPage(context, Resources.DisplayNameStorageDropbox);
            }
            catch (System.ArgumentException e)
            {
                // Can happen when e.g. http://127.0.0.1:65111/#access_token=... is passed to the redirect uri, which happens on login cancel or denial of access to Dropbox by the user.
                // http://127.0.0.1:65111/?error=access_denied&error_description=The+user+chose+not+to+give+your+app+access+to+their+Dropbox+account. <= the unedited variant of the same uri
                m_RedirectionHost.ShowFailedLoginPage(context, Resources.DisplayNameStorageDropbox);
                Log.Value.Warn($"Authentication got cancelled: {e.Message.Trim()}");
                // Surfaces a cancel or denial as a storage-specific exception that keeps the
                // original as its inner exception.
                throw new AuthenticationCancelledException(StorageType.Dropbox, e.Message, e);
            }
            Log.Value.Info("GetAccountAuthenticationAsync - Authentication succeeded");
            return accessToken;
        }
        #endregion
    }
}
