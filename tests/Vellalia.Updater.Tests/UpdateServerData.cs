using System;
using System.IO;

namespace Vellalia.Updater.Tests
{
    /// <summary>
    /// A data folder for the stand-in update server with the given versions.txt lines.
    /// </summary>
    internal static class UpdateServerData
    {
        public static string Create(params string[] versions)
        {
            string data = Path.Combine(Path.GetTempPath(), "updateserver-" + Guid.NewGuid());
            Directory.CreateDirectory(data);
            File.WriteAllLines(Path.Combine(data, "versions.txt"), versions);
            return data;
        }
    }
}
