namespace Ixvivex.Core.Runtime.IO
{
    /// <summary>
    /// The access to a directory guarded by a <see cref="WeakReaderWriterDirectoryLock"/>.
    /// </summary>
    public enum ReaderWriterDirectoryAccess
    {
        None,
        Read,
        Write
    }
}
