/*
 * Finds the free space on the ready drive whose name matches the folder's path root, ignoring
 * case. If no drive matches, it returns false and leaves the output at -1.
 */
using System;
using System.IO;

namespace Ixvivex.UI.WinForms.Utilities
{
	public static class FileHelper
	{
		public static bool TryGetTotalFreeDiskSpace(string folderName, out long totalFreeSpace)
		{
			totalFreeSpace = -1;

			// For C:\Data the root is C:\, which matches the drive name C:\ once both are lowered.
			string lowerCasePathRoot = Path.GetPathRoot(folderName).ToLower();

			foreach (DriveInfo driveInformation in DriveInfo.GetDrives())
			{
				if (driveInformation.IsReady == true && driveInformation.Name.ToLower() == lowerCasePathRoot)
				{
					totalFreeSpace = driveInformation.TotalFreeSpace;
					return true;
				}
			}
			return false;
		}
	}
}
