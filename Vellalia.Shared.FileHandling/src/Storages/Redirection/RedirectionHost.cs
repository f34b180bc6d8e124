using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Vellalia.Shared.FileHandling.Exceptions;
using log4net;

namespace Vellalia.Shared.FileHandling.Storages.Redirection
{
    /// <summary>
    /// Receives the browser's redirect at the end of an OAuth2 sign-in on a loopback listener
    /// (http://127.0.0.1:65111/ or one of the next ports). A new sign-in stops the listener of a
    /// sign-in still open, whose wait then ends with an HttpListenerException or
    /// ObjectDisposedException.
    /// </summary>
    internal class RedirectionHost
    {
        private const int FirstPort = 65111;
        private const int NumberOfPorts = 10;
        private static readonly TimeSpan SignInTimeout = TimeSpan.FromMinutes(5);

        private readonly Lazy<ILog> m_Log = new Lazy<ILog>(() => LogManager.GetLogger(nameof(RedirectionHost)));
        private string m_RedirectUri;
        private HttpListener m_Listener;

        /// <summary>
        /// The first loopback address whose port can be listened on.
        /// </summary>
        public string RedirectUri => m_RedirectUri ?? (m_RedirectUri = FindRedirectUri());

        /// <summary>
        /// Opens the url in the system browser and waits for the browser to come back to
        /// RedirectUri; a TimeoutException after five minutes, an AuthenticationFailedException
        /// when no browser can be opened.
        /// </summary>
        public async Task<HttpListenerContext> HandleOAuth2RedirectAsync(string url, StorageType storageType)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(RedirectUri);
            lock (this)
            {
                m_Listener?.Close();
                m_Listener = listener;
            }
            listener.Start();

            m_Log.Value.Info("Opening the sign-in page in the browser");
            try
            {
                Process.Start(url);
            }
            catch (Win32Exception e)
            {
                listener.Close();
                throw new AuthenticationFailedException(storageType, $"The sign-in page cannot be opened in a browser ({e.Message}).");
            }

            var contextTask = listener.GetContextAsync();
            if (await Task.WhenAny(contextTask, Task.Delay(SignInTimeout)) != contextTask)
            {
                listener.Close();
                throw new TimeoutException($"The sign-in was not completed within {SignInTimeout.TotalMinutes} minutes.");
            }

            return await contextTask;
        }

        public Uri GetRedirectUri(HttpListenerContext context)
        {
            return context.Request.Url;
        }

        public void ShowSuccessfulLoginPage(HttpListenerContext context, string storageName)
        {
            ShowPage(context, $"You are signed in to {storageName}. You can close this window and return to the application.");
        }

        public void ShowFailedLoginPage(HttpListenerContext context, string storageName)
        {
            ShowPage(context, $"The sign-in to {storageName} did not succeed. You can close this window and return to the application.");
        }

        private void ShowPage(HttpListenerContext context, string text)
        {
            var buffer = Encoding.UTF8.GetBytes($"<html><head><meta charset=\"utf-8\"></head><body><p>{WebUtility.HtmlEncode(text)}</p></body></html>");
            context.Response.ContentType = "text/html; charset=utf-8";
            context.Response.ContentLength64 = buffer.Length;
            context.Response.OutputStream.Write(buffer, 0, buffer.Length);
            context.Response.Close();
            lock (this)
            {
                m_Listener?.Close();
                m_Listener = null;
            }
        }

        private static string FindRedirectUri()
        {
            Exception lastException = null;
            for (int port = FirstPort; port < FirstPort + NumberOfPorts; port++)
            {
                string uri = $"http://127.0.0.1:{port}/";
                var listener = new HttpListener();
                try
                {
                    listener.Prefixes.Add(uri);
                    listener.Start();
                    return uri;
                }
                catch (Exception e)
                {
                    lastException = e;
                }
                finally
                {
                    listener.Close();
                }
            }

            throw new NoOpenPortsExceptions($"None of the ports {FirstPort} to {FirstPort + NumberOfPorts - 1} can be opened for the sign-in.", lastException);
        }
    }
}
