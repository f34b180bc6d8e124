/*
 * Holds one file's details as six strings and converts them to and from a six-element array in a
 * fixed order: name, file version, machine type, assembly version, PE kinds and creation time.
 */
using System;

namespace Ixvivex.Core.Utilities
{
	public class FileVersionInformation
	{
		public static FileVersionInformation FromStringArray(string[] fileVersionInfo)
		{
			if (fileVersionInfo == null)
			{
				throw new ArgumentNullException("fileVersionInfo");
			}
			// FileVersionUtils.GetFileVersionInfoAsListOfStringArray fills its arrays in this same
			// order, with index 5 holding the file's last write time in UTC.
			if (fileVersionInfo.Length != 6)
			{
				throw new ArgumentException("Array must contain exactly 6 string elements for conversion.");
			}
			var fileVersionInformation = new FileVersionInformation
			{
				Name = fileVersionInfo[0],
				FileVersion = fileVersionInfo[1],
				MachineType = fileVersionInfo[2],
				AssemblyVersion = fileVersionInfo[3],
				PortableExecutableKinds = fileVersionInfo[4],
				CreationDateTime = fileVersionInfo[5]
			};
			return fileVersionInformation;
		}

		public static string[] ToStringArray(FileVersionInformation fileVersionInformation)
		{
			// Uses the same index order as FromStringArray, so converting an array in and back out
			// returns the same six values.
			var fileInfoAsStringArray = new string[6]
			{
				fileVersionInformation.Name,
				fileVersionInformation.FileVersion,
				fileVersionInformation.MachineType,
				fileVersionInformation.AssemblyVersion,
				fileVersionInformation.PortableExecutableKinds,
				fileVersionInformation.CreationDateTime
			};
			return fileInfoAsStringArray;
		}

		public string[] ToStringArray()
		{
			return ToStringArray(this);
		}

		public string Name { get; set; }
		public string FileVersion { get; set; }
		public string MachineType { get; set; }
		public string AssemblyVersion { get; set; }
		public string PortableExecutableKinds { get; set; }
		public string CreationDateTime { get; set; }
	}
}
