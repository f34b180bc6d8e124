using System.IO;
using System.Reflection;

namespace Ixvivex.Core.Utilities.IO
{
    /// <summary>
    /// Provides helper function to work easily with embedded resource in assemblies.
    /// </summary>
    public static class EmbeddedResourceExtensions
    {
        public static void CopyEmbeddedResourceToFile(this Assembly assembly, string resourceName, string filename)
        {
            // FileMode.Create overwrites an existing file, and the file is created before the
            // resource is looked up, so a missing resource still leaves an empty file behind.
            using (var fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                CopyEmbeddedResourceToStream(assembly, resourceName, fileStream);
            }
        }

        private static void CopyEmbeddedResourceToStream(Assembly assembly, string resourceName, Stream stream)
        {
            using (Stream manifestResourceStream = assembly.GetManifestResourceStream(resourceName))
            {
                if (manifestResourceStream == null)
                {
                    throw new System.InvalidOperationException(
                        "Failed to read manifest resource '" + 
                            resourceName + 
                            "' from assembly '" +
                            assembly.Location + "'.");
                }

                // Copies in 256-byte chunks.
                var bytes = new byte[256];

                int readbytes;

                do
                {
                    readbytes = manifestResourceStream.Read(bytes, 0, 256);
                    stream.Write(bytes, 0, readbytes);
                }
                while (readbytes == 256);
            }
        }

        /// <summary>
        /// Reads the text file as string which is stored as embedded resource in the specified assembly.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns>The text file content as string.</returns>
        public static string ReadEmbeddedResourceAsString(Assembly assembly, string resourceName)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                {
                    throw new System.NotSupportedException("Assembly " + assembly.FullName + " does not contain a resource named " + resourceName);
                }

                // StreamReader uses UTF-8 by default and also detects a byte order mark.
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
