using System.IO;


namespace Vellalia.Shared.FileHandling {
    public interface IUniversalFile : IUniversalItem {

        /// <summary>
        /// This is the name only; FullPath and ResourceUrl carry the location.
        /// </summary>
        string FileNameWithoutPath { get; }

        /// <summary>
        /// Implementation depends on the Storage:
        /// Local = Path
        /// </summary>
        string ResourceUrl { get; }
    }
}
