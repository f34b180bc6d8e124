namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The severity of an <see cref="IStatus"/>.
    /// </summary>
    public enum StatusSeverity
    {
        None,
        Ok,
        Debug,
        Detailed,
        Info,
        /// <summary>
        /// Same as <see cref="Info"/>.
        /// </summary>
        Information = Info,
        Warning,
        Error,
        Exception
    }
}
