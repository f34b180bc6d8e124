namespace Vellalia.Shared.FileHandling
{
    /// <summary>
    /// Process-wide access data of the cloud storages. The host sets the application keys before
    /// the first sign-in; the secrets are passed as SecureString with their checksum.
    /// </summary>
    public sealed class Configuration
    {
        private static readonly Configuration LazyInstance = new Configuration();

        private Configuration()
        {
        }

        public static Configuration Instance => LazyInstance;

        public string DropboxAppKey { get; set; }

        public SecureString DropboxAppSecret { get; set; }

        public bool DropboxOAuth2UseTokenCache { get; set; } = true;

        public string GoogleClientId { get; set; }

        public SecureString GoogleClientSecret { get; set; }

        public bool GoogleDriveOAuth2UseTokenCache { get; set; } = true;

        public string SharePointClientId { get; set; }

        public string SharePointClientAuthority { get; set; } = "https://login.microsoftonline.com/common";

        public bool SharePointMsalUseTokenCache { get; set; } = true;
    }
}
