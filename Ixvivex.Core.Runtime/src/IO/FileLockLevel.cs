namespace Ixvivex.Core.Runtime.IO
{
    /// <summary>
    /// How a <see cref="FileLock"/> opens its file.
    /// </summary>
    public enum FileLockLevel
    {
        /// <summary>
        /// Opened for reading and writing.
        /// </summary>
        SelfWriting,
        /// <summary>
        /// Opened for reading; others may read as well.
        /// </summary>
        OthersMayRead
    }
}
