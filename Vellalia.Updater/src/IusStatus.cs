namespace Vellalia.Updater
{
    /// <summary>
    /// Status of an update check. The values rise with importance: UpdateStatusResult.QueryStatus
    /// reports the highest one present, so an error outranks an up-to-date version and an
    /// available update outranks everything.
    /// </summary>
    public enum IusStatus
    {
        Checking,
        VersionOkay,
        UnknownVersion,
        UnknownServerResponse,
        ClientError,
        ServerError,
        UpdateAvailable
    }
}
