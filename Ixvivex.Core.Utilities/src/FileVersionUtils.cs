using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Reflection.Emit;
using System.Security.Cryptography;

namespace Ixvivex.Core.Utilities
{
	public class FileVersionUtils
	{
		/// <summary>
		/// One object per six-element row, in the same name-sorted order.
		/// </summary>
		public static IList<FileVersionInformation> GetFileVersionInformation()
		{
			var list = new List<FileVersionInformation>();
			foreach (string[] fileInfo in GetFileVersionInfoAsListOfStringArray())
			{
				list.Add(FileVersionInformation.FromStringArray(fileInfo));
			}
			return list;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public static IList<string[]> GetFileVersionInfoAsListOfStringArray()
		{
            // Searches all subdirectories too, so libraries in subfolders are included.
            DirectoryInfo dirInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
			FileInfo[] dllFiles = dirInfo.GetFiles("*.dll", SearchOption.AllDirectories);
			FileInfo[] exeFiles = dirInfo.GetFiles("*.exe", SearchOption.AllDirectories);

			var allFiles = new List<FileInfo>();
			allFiles.AddRange(dllFiles);
			allFiles.AddRange(exeFiles);

			// Sorts case-insensitively by file name only. List.Sort is unstable, so same-named
			// files from different subfolders end up adjacent in unspecified relative order.
			allFiles.Sort((FileInfo x, FileInfo y) => {
				return StringComparer.OrdinalIgnoreCase.Compare(x.Name, y.Name);
			});

			var fileInfoList = new List<string[]>();
            foreach (FileInfo file in allFiles)
			{
				if (file.Exists)
				{
					// Indices 0, 1 and 5 come from file metadata. Indices 2 to 4 are filled below,
					// from reflection or from the raw PE header.
					var fileInfoAsStringArray = new string[6];

                    FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(file.FullName);
					fileInfoAsStringArray[0] = file.Name;
					fileInfoAsStringArray[1] = fileVersionInfo.FileVersion;
					// Holds the last write time in UTC, formatted with the current culture.
					fileInfoAsStringArray[5] = file.LastWriteTimeUtc.ToString();

					try
					{
					    Assembly asm;
					    try
					    {
					        // Reflection-only loading reads metadata without running code. The
					        // loaded assembly stays in the AppDomain until the domain unloads.
					        asm = Assembly.ReflectionOnlyLoadFrom(file.FullName);
					    }
					    catch (FileLoadException ex)
					    {
                            // does error because of another instance is currently locking the file, a process cannot load a dll resp. get access to it more than once and other bla bla
                            Trace.TraceError(ex.Message);
                            // A file that cannot be loaded is left out of the result entirely, not
                            // listed with blanks.
                            continue;
					    }
					    PortableExecutableKinds peKind;
					    ImageFileMachine ifMachine;
					    // Supplies the target machine and the IL-only and 32-bit flags that
					    // BootstrapUtils.IsCompatible checks.
					    asm.ManifestModule.GetPEKind(out peKind, out ifMachine);
						// ImageFileMachine names such as I386 and AMD64 match the strings
						// GetDllMachineTypeAsString returns, so managed and native files are
						// judged alike.
						fileInfoAsStringArray[2] = ifMachine.ToString();
						fileInfoAsStringArray[3] = asm.GetName().Version.ToString();
						fileInfoAsStringArray[4] = peKind.ToString();
					}
					catch (BadImageFormatException)
					{
						// that action might throw an error
                        string machineType = GetDllMachineTypeAsString(file.FullName);

						// Native files land here, and their machine type comes from the PE header.
						// A file without the PE signature throws out of this method.
						fileInfoAsStringArray[2] = machineType;
						// This marker is never "ILOnly", so native files pass the bitness check
						// only by machine type.
						fileInfoAsStringArray[3] = "not a .NET Assembly";
						fileInfoAsStringArray[4] = "not a .NET Assembly";
					}

					fileInfoList.Add(fileInfoAsStringArray);
				}
			}
			return fileInfoList;
		}


		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PlainText")]
		public static string GetFileVersionInfoAsPlainTextString()
		{
			return GetFileVersionInfoAsPlainTextString(GetFileVersionInfoAsListOfStringArray());
		}

		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PlainText")]
		public static string GetFileVersionInfoAsPlainTextString(IList<string[]> fileVersionInfoList)
		{
			if (fileVersionInfoList == null)
			{
				throw new ArgumentNullException("fileVersionInfoList");
			}
			var sb = new StringBuilder();
			// The header states the row count and the base directory. Rows follow in the
			// six-column order given on the next line.
			sb.AppendFormat(CultureInfo.InvariantCulture, "# File Version Info of {0} files in directory {1}", fileVersionInfoList.Count, AppDomain.CurrentDomain.BaseDirectory);
			sb.AppendLine();
			sb.AppendLine("# Format: File Name (dll|exe), File Version, Machine Type, Assembly Version, PEKinds, Created");
			sb.AppendLine();

			foreach (string[] s in fileVersionInfoList)
			{
				// Each row needs at least six elements, or indexing throws.
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}, {4}, {5}", s[0], s[1], s[2], s[3], s[4], s[5]);
				sb.AppendLine();
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns an empty string for dynamic assemblies and for files that are not found.
		/// </summary>
		public static string GetFileVersion(Assembly asm)
		{
			if (IsDynamicAssembly(asm))
			{
				return string.Empty;
			}
			var fileVersion = string.Empty;
			try
			{
				// LocalPath removes percent-escaping, so a space stays a space. A file not found
				// is caught below and yields an empty version.
				var uri = new Uri(asm.CodeBase);
				fileVersion = FileVersionInfo.GetVersionInfo(uri.LocalPath).FileVersion;
			}
			catch (FileNotFoundException ex)
			{
				Trace.TraceError(ex.Message);
			}
			return fileVersion;
		}

		/// <summary>	
		/// Indicates where or not an assembly is a DynamicAssembly. Dynamic assemblies, such as those created by
		/// xml serialization support, are assemblies remaining in memory and do not have a "file version" that can
		/// be determined by the FileVersionInfo class. Those types of assemblies are dynamically created with an emitter.
		/// If you attempt to use an assembly of this type with the GetFileVersion method, a file not found exception
		/// will be generated. Use this before calling GetFileVersion to avoid problems with determining versions in
		/// assemblies of this type.
		/// </summary>
		public static bool IsDynamicAssembly(Assembly asm)
		{
			return (asm is AssemblyBuilder);
		}

        #region Machine Type

        /// <summary>
        /// Offset 0x3C holds the file offset of the PE header. That header starts with the
        /// signature "PE\0\0" (0x00004550 read little-endian), followed by the 16-bit machine
        /// field.
        /// </summary>
        internal static MachineType GetDllMachineType(string dllPath)
        {
            MachineType retVal;
            // FileShare.Read lets other readers keep the file open. Opening fails if another
            // process holds it open for writing.
            using (FileStream fileStream = new FileStream(dllPath, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (BinaryReader binaryReader = new BinaryReader(fileStream))
            {
                fileStream.Seek(0x3c, SeekOrigin.Begin);
                Int32 peOffset = binaryReader.ReadInt32();
                fileStream.Seek(peOffset, SeekOrigin.Begin);
                UInt32 peHead = binaryReader.ReadUInt32();

                if (peHead != 0x00004550)
                {
                    throw new InvalidOperationException("Can't find PE header");
                }
                // Values outside the enum are still cast. They map to "Unknown" in
                // GetDllMachineTypeAsString and to null in UnmanagedDllIs64Bit.
                retVal = (MachineType)binaryReader.ReadUInt16();

                binaryReader.Close();
                fileStream.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Checks a dll file to see if it is a 32-bit or a 64-bit managed portable executables dll. Works on all dlls.
        /// </summary>
        /// <param name="dllPath">The path to the dll.</param>
        /// <returns>Return true if it's 64-bit, false if it is 32-bit.
        ///          Returns null in an inconclusive situation (i.e. the machine type set by the portable executable file).</returns>
        public static bool? UnmanagedDllIs64Bit(string dllPath)
        {
            // IA64 and AMD64 give true, I386 gives false, and every other machine gives null.
            MachineType machineType = GetDllMachineType(dllPath);
            switch (machineType)
            {
                case MachineType.IMAGE_FILE_MACHINE_IA64:
                case MachineType.IMAGE_FILE_MACHINE_AMD64:
                    return true;
                case MachineType.IMAGE_FILE_MACHINE_I386:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Unmapped values also return "Unknown". These names must keep matching the strings
        /// IsCompatible compares.
        /// </summary>
        public static string GetDllMachineTypeAsString(string dllPath)
        {
            MachineType machineType = GetDllMachineType(dllPath);
            switch (machineType)
            {
                case MachineType.IMAGE_FILE_MACHINE_UNKNOWN:
                    return "Unknown";
                case MachineType.IMAGE_FILE_MACHINE_AM33:
                    return "AM33";
                case MachineType.IMAGE_FILE_MACHINE_AMD64:
                    return "AMD64";
                case MachineType.IMAGE_FILE_MACHINE_ARM:
                    return "ARM";
                case MachineType.IMAGE_FILE_MACHINE_EBC:
                    return "EBC";
                case MachineType.IMAGE_FILE_MACHINE_I386:
                    return "I386";
                case MachineType.IMAGE_FILE_MACHINE_IA64:
                    return "IA64";
                case MachineType.IMAGE_FILE_MACHINE_M32R:
                    return "M32R";
                case MachineType.IMAGE_FILE_MACHINE_MIPS16:
                    return "MIPS16";
                case MachineType.IMAGE_FILE_MACHINE_MIPSFPU:
                    return "MIPSFPU";
                case MachineType.IMAGE_FILE_MACHINE_MIPSFPU16:
                    return "MIPSFPU16";
                case MachineType.IMAGE_FILE_MACHINE_POWERPC:
                    return "POWERPC";
                case MachineType.IMAGE_FILE_MACHINE_POWERPCFP:
                    return "POWERPCFP";
                case MachineType.IMAGE_FILE_MACHINE_R4000:
                    return "R4000";
                case MachineType.IMAGE_FILE_MACHINE_SH3:
                    return "SH3";
                case MachineType.IMAGE_FILE_MACHINE_SH3DSP:
                    return "SH3DSP";
                case MachineType.IMAGE_FILE_MACHINE_SH4:
                    return "SH4";
                case MachineType.IMAGE_FILE_MACHINE_SH5:
                    return "SH5";
                case MachineType.IMAGE_FILE_MACHINE_THUMB:
                    return "THUMB";
                case MachineType.IMAGE_FILE_MACHINE_WCEMIPSV2:
                    return "WCEMIPSV2";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// ushort because the PE machine field is 16 bits wide.
        /// </summary>
        internal enum MachineType : ushort
        {
            IMAGE_FILE_MACHINE_UNKNOWN = 0x0,
            IMAGE_FILE_MACHINE_AM33 = 0x1d3,
            IMAGE_FILE_MACHINE_AMD64 = 0x8664,
            IMAGE_FILE_MACHINE_ARM = 0x1c0,
            IMAGE_FILE_MACHINE_EBC = 0xebc,
            IMAGE_FILE_MACHINE_I386 = 0x14c,
            IMAGE_FILE_MACHINE_IA64 = 0x200,
            IMAGE_FILE_MACHINE_M32R = 0x9041,
            IMAGE_FILE_MACHINE_MIPS16 = 0x266,
            IMAGE_FILE_MACHINE_MIPSFPU = 0x366,
            IMAGE_FILE_MACHINE_MIPSFPU16 = 0x466,
            IMAGE_FILE_MACHINE_POWERPC = 0x1f0,
            IMAGE_FILE_MACHINE_POWERPCFP = 0x1f1,
            IMAGE_FILE_MACHINE_R4000 = 0x166,
            IMAGE_FILE_MACHINE_SH3 = 0x1a2,
            IMAGE_FILE_MACHINE_SH3DSP = 0x1a3,
            IMAGE_FILE_MACHINE_SH4 = 0x1a6,
            IMAGE_FILE_MACHINE_SH5 = 0x1a8,
            IMAGE_FILE_MACHINE_THUMB = 0x1c2,
            IMAGE_FILE_MACHINE_WCEMIPSV2 = 0x169
        }
        #endregion

	}
}
