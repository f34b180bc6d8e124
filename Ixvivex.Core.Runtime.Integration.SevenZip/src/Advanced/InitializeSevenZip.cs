/*
 * Sets the path of the native 7z.dll that SevenZipBase loads, once per application domain,
 * choosing the x64 or x86 subfolder of the application base by pointer size.
 */
using System;
using System.IO;

using SevenZip;

// ReSharper disable CheckNamespace
namespace Ixvivex.Core.Runtime.Integration.SevenZip.Advanced
{
  public class InitializeSevenZip
  {
    static InitializeSevenZip()
    {
      var baseDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
      if(baseDirectory == null)
      {
        throw new InvalidOperationException("Path is unassigned.");
      }

      // For example, base C:\App in a 64-bit process gives C:\App\x64\7z.dll.
      SevenZipBase.SetLibraryPath(Path.Combine(Path.Combine(baseDirectory, Is64BitProcess ? "x64" : "x86"), "7z.dll"));
    }

    private static bool Is64BitProcess
    {
      get
      {
        if(IntPtr.Size == 8)
        {
          return true;
        }

        if(IntPtr.Size == 4)
        {
          return false;
        }

        throw new NotSupportedException("Failed to determine if process is 64 or 32 bit.");
      }
    }
  }
}
