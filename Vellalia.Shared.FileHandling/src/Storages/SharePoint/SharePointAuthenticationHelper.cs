/*
 * Gets Microsoft Graph access tokens through one shared MSAL public client and builds Graph
 * clients from them. The static constructor sets up that client once from Configuration, routing
 * MSAL logging into log4net and, when enabled, a persisted token cache. Callers first get an
 * AuthenticationResult, which tries a silent refresh for a cached account with a matching username
 * and falls back to a browser sign-in. They then pass its access token to GetAuthenticatedClient.
 * MSAL failures are turned into the storage layer's own authentication exceptions.
 */
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Exceptions;
using log4net;
using Microsoft.Graph;
using Microsoft.Identity.Client;
using LogLevel = Microsoft.Identity.Client.LogLevel;

namespace Vellalia.Shared.FileHandling.Storages.SharePoint
{
    static class SharePointAuthenticationHelper
    {
        /// <summary>
        /// Delegated permissions requested for every token, both silent and interactive.
        /// </summary>
        static readonly string[] Scopes = { "Files.ReadWrite.All", "User.Read" };
        static readonly Lazy<ILog> Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(SharePointAuthenticationHelper)));

        public static IPublicClientApplication IdentityClientApp;

        static SharePointAuthenticationHelper()
        {
            var builder = PublicClientApplicationBuilder.Create(Configuration.Instance.SharePointClientId)
                .WithRedirectUri("http://localhost")
                .WithAuthority(Configuration.Instance.SharePointClientAuthority);

            // MSAL logging is attached only when this logger has at least Fatal enabled; a null
            // level leaves MSAL unlogged.
            var level = ChoseLogLevel(Log.Value);
            if (level.HasValue)
            {
                builder.WithLogging(LogCallback, level.Value);
            }

            IdentityClientApp = builder.Build();
            if (Configuration.Instance.SharePointMsalUseTokenCache)
            {
                TokenCacheHelper.EnableSerialization(IdentityClientApp.UserTokenCache);
            }
        }

        public static async Task<AuthenticationResult> GetSharePointAccountAuthenticationAsync(string username = null)
        {
            IAccount acc = null;
            // The cache is searched only when caching is on and a username is given; otherwise acc
            // stays null and the call goes straight to interactive sign-in. The match is
            // case-sensitive and ordinal, and since the loop never breaks, the last matching
            // account wins.
            if (Configuration.Instance.SharePointMsalUseTokenCache && !string.IsNullOrEmpty(username))
            {
                var cachedAccounts = await IdentityClientApp.GetAccountsAsync();
                foreach (var cachedAccount in cachedAccounts)
                {
                    if (string.Equals(cachedAccount.Username, username))
                    {
                        acc = cachedAccount;
                    }
                }
            }

            return await GetAuthenticationForUserAsync(acc);
        }

        public static GraphServiceClient GetAuthenticatedClient(string token)
        {
            try
            {
                // The token is captured once, so every request sent by the returned client carries
                // this same bearer value. After it expires, a new client must be built with a
                // fresh token.
                IAuthenticationProvider authProvider = new DelegateAuthenticationProvider(async (requestMessage) =>
                {
                    // Append the access token to the request.
                    requestMessage.Headers.Authorization = new AuthenticationHeaderValue("bearer", token);

                    await Task.CompletedTask;
                });

                return new GraphServiceClient("https://graph.microsoft.com/v1.0", authProvider);
            }
            catch (ServiceException e)
            {
                Log.Value.Error("Failed to get an authenticated client: " + e.Message.Trim());
                throw new GenericStorageException(StorageType.SharePointOneDrive, e.Message, e);
            }
        }

        static async Task<AuthenticationResult> GetAuthenticationForUserAsync(IAccount account = null)
        {
            AuthenticationResult authResult = null;

            if (account != null)
            {
                // MsalUiRequiredException is caught before the broader MsalException it derives
                // from. That case and no_tokens_found leave authResult null so the interactive
                // attempt below runs; any other MSAL error stops here with
                // AuthenticationFailedException.
                try
                {
                    // ForceRefresh makes MSAL request a new token from the identity service
                    // instead of returning a cached access token.
                    authResult = await IdentityClientApp.AcquireTokenSilent(Scopes, account)
                        .WithForceRefresh(true)
                        .WithAuthority(Configuration.Instance.SharePointClientAuthority)
                        .ExecuteAsync();

                    Log.Value.Info("Successfully acquired an access token silent");
                }
                catch (MsalUiRequiredException)
                {
                    // AcquireTokenSilent failed because user interaction is required.
                }
                catch (MsalException e)
                {
                    if (e.ErrorCode == "no_tokens_found")
                    {
                        // AcquireTokenSilent failed because no account user was available.
                        Log.Value.Warn("Failed to acquire an access token - No tokens were found: " + e.Message.Trim());

                    }
                    else
                    {
                        Log.Value.Error("Failed to acquire an access token: " + e.Message.Trim());
                        throw new AuthenticationFailedException(StorageType.SharePointOneDrive, e.Message, e);
                    }
                }

                if (authResult == null)
                {
                    // Don't stop here, just log the issue and try to acquire token interactively
                    Log.Value.Warn($"Failed to acquire an access token using {nameof(IdentityClientApp.AcquireTokenSilent)}");
                }
            }

            if (authResult == null)
            {
                try
                {
                    // Reached when no account was passed or the silent attempt produced nothing.
                    // It opens the system browser rather than an embedded web view.
                    authResult = await IdentityClientApp.AcquireTokenInteractive(Scopes)
                        .WithUseEmbeddedWebView(false)
                        .WithAuthority(Configuration.Instance.SharePointClientAuthority)
                        .ExecuteAsync();

                    Log.Value.Info("Successfully acquired an access token interactive");
                }
                catch (MsalClientException e)
                {
                    // A user cancel becomes AuthenticationCancelledException so callers can tell
                    // it apart from a real failure; any other client error becomes
                    // AuthenticationFailedException.
                    if (e.ErrorCode == "authentication_canceled")
                    {
                        // No access token as the user cancelled the authentication process.
                        Log.Value.Info("Failed to acquire an access token - The user cancelled the authentication process: " + e.Message.Trim());
                        throw new AuthenticationCancelledException(StorageType.SharePointOneDrive, e.Message, e);
                    }
                    else
                    {
                        Log.Value.Error("Failed to acquire an access token: " + e.Message.Trim());
                        throw new AuthenticationFailedException(StorageType.SharePointOneDrive, e.Message, e);
                    }
                }
            }

            return authResult;
        }

        /// <summary>
        /// Returns the most verbose level enabled on the log4net logger, mapped to MSAL's scale:
        /// Debug to Verbose, Info to Info, Warn to Warning, and both Error and Fatal to Error. For
        /// example, a logger set to Warn fails the Debug and Info checks and returns Warning.
        /// </summary>
        static LogLevel? ChoseLogLevel(ILog internalLogger)
        {
            if (internalLogger.IsDebugEnabled)
            {
                return LogLevel.Verbose;
            }

            if (internalLogger.IsInfoEnabled)
            {
                return LogLevel.Info;
            }

            if (internalLogger.IsWarnEnabled)
            {
                return LogLevel.Warning;
            }

            if (internalLogger.IsErrorEnabled)
            {
                return LogLevel.Error;
            }

            if (internalLogger.IsFatalEnabled)
            {
                return LogLevel.Error;
            }

            return null;
        }
        /// <summary>
        /// Forwards MSAL log lines to log4net at the matching level, the reverse of ChoseLogLevel.
        /// Any level outside these four throws ArgumentOutOfRangeException.
        /// </summary>
        static void LogCallback(LogLevel level, string message, bool containsPii)
        {
            // Skip messages that contain personal data
            if (containsPii)
            {
                return;
            }

            switch (level)
            {
                case LogLevel.Error:
                    Log.Value.Error(message);
                    break;
                case LogLevel.Warning:
                    Log.Value.Warn(message);
                    break;
                case LogLevel.Info:
                    Log.Value.Info(message);
                    break;
                case LogLevel.Verbose:
                    Log.Value.Debug(message);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }
    }
}
