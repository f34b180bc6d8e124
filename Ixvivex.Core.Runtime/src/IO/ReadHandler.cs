namespace Ixvivex.Core.Runtime.IO
{
    /// <summary>
    /// Reads the content of a file given relative to a directory.
    /// </summary>
    /// <returns><c>True</c> when the content has been read.</returns>
    public delegate bool ReadHandler(string relativeFilename, out byte[] content);
}
