/*
 * Creates WebClient instances that use the system default proxy with the current user's default
 * credentials and send a User-Agent header, either the fixed default or one supplied by the
 * caller.
 */
using System.Net;

namespace Vellalia.Updater
{
    public class WebClientFactory
    {
        public static WebClient CreateWebClient()
        {
            return CreateWebClient("IUS 2.0.1");
        }

        public static WebClient CreateWebClient(string userAgentId)
        {
            var defaultWebProxy = WebRequest.DefaultWebProxy;
            defaultWebProxy.Credentials = CredentialCache.DefaultCredentials;
            var client = new WebClient() { Proxy = defaultWebProxy };
            client.Headers.Add("User-Agent", userAgentId);
            return client;
        }
    }
}
