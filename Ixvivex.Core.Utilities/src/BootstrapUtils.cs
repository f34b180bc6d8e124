/*
 * Startup checks for a host program: runtime version, whether another instance is running, the
 * installed Internet Explorer version, and whether the .dll and .exe records from FileVersionUtils
 * fit this process's bitness. The bitness check passes each record through IsCompatible and
 * collects the ones that fail.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;
using System.Collections;

namespace Ixvivex.Core.Utilities
{
	public static class BootstrapUtils
	{
		public static bool EnsureMinimumFrameworkVersion()
		{
			return Environment.Version >= new Version("2.0.50727.1433");
		}

		public static bool CheckAlreadyRunningByProcessName()
		{
			// The returned list includes the current process itself, so a count above one means
			// another process has the same name.
			return Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1;
		}

		public static bool EnsureMinimumInternetExplorerVersion(Version preferredVersion)
		{
			RegistryKey myKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Internet Explorer");
			var myIeVersionString = myKey.GetValue("Version") as string;
			return new Version(myIeVersionString) >= preferredVersion;
		}

		public static bool EnsureLibrariesHaveCompatibleMachineType()
		{
			IEnumerable<FileVersionInformation> incompatible;
			return EnsureLibrariesHaveCompatibleMachineType(out incompatible);
		}

		public static bool EnsureLibrariesHaveCompatibleMachineType(out IEnumerable<FileVersionInformation> incompatible)
		{
			// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, which gives 32 or 64
			// here.
			int bitSize = IntPtr.Size * 8;

			IList<FileVersionInformation> fileVersionInfo = FileVersionUtils.GetFileVersionInformation();
			var incompatibleAssemblies = new List<FileVersionInformation>();
			foreach (FileVersionInformation fileVersionInfoItem in fileVersionInfo)
			{
				if (!IsCompatible(fileVersionInfoItem.MachineType, fileVersionInfoItem.PortableExecutableKinds, bitSize))
				{
					incompatibleAssemblies.Add(fileVersionInfoItem);
				}
			}
			incompatible = incompatibleAssemblies;
			return incompatibleAssemblies.Count == 0;
		}

		/// <summary>
		/// In a 64-bit process a record passes with machine type "AMD64" or with PE kinds exactly
		/// "ILOnly". A file reporting "I386" with "ILOnly, Required32Bit" fails both tests and is
		/// listed as incompatible.
		/// </summary>
		private static bool IsCompatible(string machineType, string portableExecutableKinds, int bitSize)
		{
			if (bitSize == 32)
				return ((machineType == "I386") || (portableExecutableKinds == "ILOnly"));
			if (bitSize == 64)
				return ((machineType == "AMD64") || (portableExecutableKinds == "ILOnly"));
			throw new ArgumentException(string.Format("Unknown bit size: {0} - Only 32 and 64 is supported.", bitSize));
		}
	}
}
