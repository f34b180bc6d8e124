namespace Ixvivex.Core.Runtime.IO
{
    /// <summary>
    /// Writes the content of a file given relative to a directory.
    /// </summary>
    /// <returns><c>True</c> when the content has been written.</returns>
    public delegate bool WriteHandler(string relativeFilename, byte[] content);
}
