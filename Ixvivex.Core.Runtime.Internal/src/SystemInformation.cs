using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Internal.Resources;
using Ixvivex.Core.Runtime.Internal.Windows;
using Ixvivex.Core.Utilities;
using Trace = System.Diagnostics.Trace;

namespace Ixvivex.Core.Runtime.Internal
{
	/// <summary>
	/// Provides information about the current environment, aka the sum of
	/// <see cref="PlatformID">platform</see>, operating system and the CLR and how it was
	/// constructed.
	/// </summary>
	/// <seealso cref="Environment"/>
	/// <seealso cref="IPlatform.System"/>
	/// <note>
	/// This is an experimental member that may change between releases.
	/// </note>
	[Experimental]
	public class SystemInformation : ISystemInformation, IEnvironment
	{
		/// <summary>
		/// These are compared against SYSTEM_INFO.processorArchitecture from GetNativeSystemInfo in
		/// DetectWindows.
		/// </summary>
		internal const ushort PROCESSOR_ARCHITECTURE_INTEL = 0;
		internal const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
		internal const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;
		internal const ushort PROCESSOR_ARCHITECTURE_UNKNOWN = 0xFFFF;
		private readonly ILog m_Log;
		/// <summary>
		/// Keys are full four-part versions. Version equality compares all four parts, so only an
		/// exact build and revision gets a friendly label, and several revisions share one label.
		/// </summary>
		private readonly IDictionary<Version, string> m_KnownNetClrVersions = new Dictionary<Version, string>
		{
			{ new Version(2, 0, 50727, 42), "2.0 RTM" },
			{ new Version(2, 0, 50727, 312), "2.0 RTM" },
			{ new Version(2, 0, 50727, 832), "2.0 KB928365" },
			{ new Version(2, 0, 50727, 1433), "2.0 Service Pack 1 (SP1)" },
			{ new Version(2, 0, 50727, 1434), "2.0 Service Pack 1 (SP1)" },
			{ new Version(2, 0, 50727, 3053), "2.0 Service Pack 2 (SP2)" },
			{ new Version(2, 0, 50727, 3082), "2.0 Service Pack 2 (SP2)" },
			{ new Version(2, 0, 50727, 4016), "2.0 Service Pack 2 (SP2)" },
			{ new Version(2, 0, 50727, 4918), "2.0 Service Pack 2 (SP2)" },
			{ new Version(2, 0, 50727, 4927), "2.0 Service Pack 2 (SP2)" }
		};
		/// <summary>
		/// Keys are the values returned by GetProductInfo32 or GetProductInfo64 and looked up in
		/// GetWindowsProductType. A missing key gives "(unknown product type)".
		/// </summary>
		private readonly Dictionary<long, string> m_WindowsProductTypes = new Dictionary<long, string>
		{
			{ 0xABCDABCD, "(unlicensed - not activated)" },
			{ 0x6, "Business" },
			{ 0x10, "Business N" },
			{ 0x12, "HPC Edition" },
			{ 0x8, "Server Datacenter (full installation)" },
			{ 0xC, "Server Datacenter (core installation)" },
			{ 0x27, "Server Datacenter without Hyper-V (core installation)" },
			{ 0x25, "Server Datacenter without Hyper-V (full installation)" },
			{ 0x4, "Enterprise" },
			{ 0x46, "Enterprise E" },
			{ 0x1B, "Enterprise N" },
			{ 0xA, "Server Enterprise (full installation)" },
			{ 0xE, "Server Enterprise (core installation)" },
			{ 0x29, "Server Enterprise without Hyper-V (core installation)" },
			{ 0xF, "Server Enterprise for Itanium-based Systems" },
			{ 0x26, "Server Enterprise without Hyper-V (full installation)" },
			{ 0x2, "Home Basic" },
			{ 0x43, "Home Basic E" },
			{ 0x5, "Home Basic N" },
			{ 0x3, "Home Premium" },
			{ 0x44, "Home Premium E" },
			{ 0x1A, "Home Premium N" },
			{ 0x2A, "Hyper-V Server" },
			{ 0x1E, "Essential Business Server Management Server" },
			{ 0x20, "Essential Business Server Messaging Server" },
			{ 0x1F, "Essential Business Server Security Server" },
			{ 0x30, "Professional" },
			{ 0x45, "Professional E" },
			{ 0x31, "Professional N" },
			{ 0x18, "for Windows Essential Server Solutions" },
			{ 0x23, "without Hyper-V for Windows Essential Server Solutions" },
			{ 0x21, "Server Foundation" },
			{ 0x9, "Small Business Server" },
			{ 0x7, "Server Standard (full installation)" },
			{ 0xD, "Server Standard (core installation)" },
			{ 0x28, "Server Standard without Hyper-V (core installation)" },
			{ 0x24, "Server Standard without Hyper-V (full installation)" },
			{ 0xB, "Starter" },
			{ 0x42, "Starter E" },
			{ 0x2F, "Starter N" },
			{ 0x17, "Storage Server Enterprise" },
			{ 0x14, "Storage Server Express" },
			{ 0x15, "Storage Server Standard" },
			{ 0x16, "Storage Server Workgroup" },
			{ 0x0, "(unknown product)" },
			{ 0x1, "Ultimate" },
			{ 0x47, "Ultimate E" },
			{ 0x1C, "Ultimate N" },
			{ 0x11, "Web Server (full installation)" },
			{ 0x1D, "Web Server (core installation)" }
		};
		private readonly Dictionary<string, PropertyInfo> m_Properties = new Dictionary<string, PropertyInfo>();

		/// <summary>
		/// Creates a new system information instance.
		/// </summary>
		/// <note>
		/// This is an experimental member that may change between releases.
		/// </note>
		public SystemInformation()
		{
			// Without a platform instance a NullLog is used, so the Unix detection error paths
			// always have a log.
			m_Log = Ixvivex.Core.Runtime.Internal.Platform.Instance == null ? new NullLog() : Ixvivex.Core.Runtime.Internal.Platform.Instance.Log;

			// Only names registered here are visible through TryGetValue; the value is read by
			// reflection on each call.
			m_Properties.Add("OSVersion", GetType().GetProperty("OSVersion"));

			Initialize();
		}

		/// <summary>
		/// Order matters: the OS and architecture steps branch on IsUnix and Platform, so
		/// DetectPlatform runs first. GetWindowsProductType reads ClrType and Is32Bit, so DetectClr
		/// and BitSize must precede DetectOperatingSystem.
		/// </summary>
		private void Initialize()
		{
			// This is the pointer size of the running process, not of the OS. 4 bytes gives 32 and
			// 8 gives 64, so a 32-bit process on 64-bit Windows reports 32.
			BitSize = IntPtr.Size * 8;
			DetectPlatform();
			DetectClr();
			DetectOperatingSystem();
			DetectProcessorArchitecture();
			DetectCulture();
		}

		private void DetectProcessorArchitecture()
		{
			if (Platform == PlatformID.Unix) {
				DetectProcessorArchitectureOnUnix();
				return;
			}

			ProcessorArchitecture = Utils.GetProcessorArchitecture();
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void DetectProcessorArchitectureOnUnix()
		{
			try {
				// GNU specific
				Process uname = StartRedirectedProcess("uname", "-p");
				// Only the first line of output is used. Any exception, such as a missing uname,
				// leaves "unknown".
				ProcessorArchitecture = uname.StandardOutput.ReadLine();
			}
			catch (Exception e) {
				Log.Error("Detecting Processor Architecture via uname failed.", e);
				ProcessorArchitecture = "unknown";
			}
		}

		private void DetectClr()
		{
			ClrVersion = Environment.Version;
			// HACK: The relevant data comes via reflection for Mono
			ClrType = Type.GetType("Mono.Runtime") == null ? ClrType.NET : ClrType.Mono;
			Clr = ClrType == ClrType.NET ? GetFriendlyNetClrString() : GetFriendlyMonoClrString();
		}

		private static string GetFriendlyMonoClrString()
		{
			// GetDisplayName is non-public, so it is reached by reflection with NonPublic and
			// Static flags. DetectClr calls this only after finding the Mono.Runtime type.
			object ret = Type.GetType("Mono.Runtime").GetMethod("GetDisplayName", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			return (string) ret;
		}

		private string GetFriendlyNetClrString()
		{
			string friendlyString = ".NET Framework ";

			// Unlisted versions fall back to the raw version, e.g. ".NET Framework
			// 4.0.30319.42000".
			if (m_KnownNetClrVersions.ContainsKey(Environment.Version)) {
				friendlyString += m_KnownNetClrVersions[Environment.Version];
			}
			else {
				friendlyString += ClrVersion;
			}

			return friendlyString;
		}

		private void DetectPlatform()
		{
			// Must fall back to System.Environment and don't use mono key. The normal PlatformID
			// is only good enough (as of 2.4.3) for Unix on the desktop and wrongly reports CE and/or
			// Xbox.
			switch ((int) Environment.OSVersion.Platform) {
				// The switch is on the raw integer, so values with no named PlatformID member
				// still count as Unix. Any value not listed is treated as Windows.
				case 4:
				case 6:
				case 128:
					IsUnix = true;
					Platform = PlatformID.Unix;
					break;
			}

			// IsWindows is just the complement of IsUnix, so every non-Unix platform goes to
			// DetectWindows.
			IsWindows = !IsUnix;

			if (IsWindows) {
				// Detected already
				Platform = Environment.OSVersion.Platform;
			}
		}

		private void DetectOperatingSystem()
		{
			// Environment.OSVersion appears to correctly report version numbers. The Console.OSVersion
			// property is less reliable.
			OSVersion = Environment.OSVersion.Version;

			if (IsUnix) {
				DetectUnix();
				return;
			}

			if (IsWindows) {
				DetectWindows();
				return;
			}

			OS = Platform.ToString();
		}

		private void DetectWindows()
		{
			// Trace.Assert reports to the trace listeners but does not throw, so execution
			// continues below even on a non-NT platform.
			Trace.Assert(Environment.OSVersion.Platform == PlatformID.Win32NT, "Can only detect Windows NT compatible versions.");

			StringBuilder osBuilder = new StringBuilder();
			osBuilder.Append("Microsoft Windows");
			osBuilder.Append(" ");

			// GetVersionEx and GetNativeSystemInfo are used only for NT 5.0 and later; older
			// versions fall back to OSVersion.VersionString.
			if (OSVersion.Major >= 5) {
				OSVERSIONINFOEX osvi = new OSVERSIONINFOEX();
				// GetVersionEx requires the structure size to be set before the call. The API uses
				// it to tell which OSVERSIONINFO variant was passed.
				osvi.dwOSVersionInfoSize = Marshal.SizeOf(osvi);
				NativeMethods.GetVersionEx(ref osvi);

				SYSTEM_INFO si = new SYSTEM_INFO();
				NativeMethods.GetNativeSystemInfo(ref si);

				if (OSVersion.Major == 5) {
					if (OSVersion.Minor == 0) {
						osBuilder.Append("2000");
						osBuilder.Append(" ");

						if (osvi.wProductType == Convert.ToByte(VerNT.VER_NT_WORKSTATION)) {
							osBuilder.Append("Professional");
						}
						else if (osvi.wSuiteMask == Convert.ToByte(SuiteBits.VER_SUITE_DATACENTER)) {
							osBuilder.Append("Datacenter Server");
						}
						else if (osvi.wSuiteMask == Convert.ToByte(SuiteBits.VER_SUITE_ENTERPRISE)) {
							osBuilder.Append("Advanced Server");
						}
						else {
							osBuilder.Append("Server");
						}
					}
					else if (OSVersion.Minor == 1) {
						osBuilder.Append("XP");
						osBuilder.Append(" ");

						if (osvi.wSuiteMask == SuiteBits.VER_SUITE_PERSONAL) {
							osBuilder.Append("Home Edition");
						}
						else if (NativeMethods.GetSystemMetrics(SystemMetric.SM_MEDIACENTER) > 0) {
							osBuilder.Append("Media Center Edition");
						}
						else if (NativeMethods.GetSystemMetrics(SystemMetric.SM_STARTER) > 0) {
							osBuilder.Append("Starter Edition");
						}
						else if (NativeMethods.GetSystemMetrics(SystemMetric.SM_TABLETPC) > 0) {
							osBuilder.Append("Tablet PC Edition");
						}
						else {
							osBuilder.Append("Professional");
						}
					}
					else if (OSVersion.Minor == 2) {
						// GetNativeSystemInfo reports the architecture of the OS rather than of
						// the process, so a 32-bit process on x64 still sees AMD64 here.
						if (osvi.wProductType == VerNT.VER_NT_WORKSTATION && si.processorArchitecture == PROCESSOR_ARCHITECTURE_AMD64) {
							osBuilder.Append("Professional x64 Edition");
						}
						else if (osvi.wSuiteMask == SuiteBits.VER_SUITE_WH_SERVER) {
							osBuilder.Append("Home Server");
						}
						else if (NativeMethods.GetSystemMetrics(SystemMetric.SM_SERVERR2) != 0) {
							osBuilder.Append("Server 2003 R2");
						}
						else {
							osBuilder.Append("Server 2003");
						}

						// Only server editions get an edition suffix; workstation builds of NT 5.2
						// end after the product name.
						if (osvi.wProductType != VerNT.VER_NT_WORKSTATION) {
							osBuilder.Append(" ");

							if (si.processorArchitecture == PROCESSOR_ARCHITECTURE_IA64) {
								if (osvi.wSuiteMask == SuiteBits.VER_SUITE_DATACENTER) {
									osBuilder.Append("Datacenter Edition for Itanium-based Systems");
								}
								else if (osvi.wSuiteMask == SuiteBits.VER_SUITE_ENTERPRISE) {
									osBuilder.Append("Enterprise Edition for Itanium-based Systems");
								}
							}
							else if (si.processorArchitecture == PROCESSOR_ARCHITECTURE_AMD64) {
								if (osvi.wSuiteMask == SuiteBits.VER_SUITE_DATACENTER) {
									osBuilder.Append("Datacenter x64 Edition");
								}
								else if (osvi.wSuiteMask == SuiteBits.VER_SUITE_ENTERPRISE) {
									osBuilder.Append("Enterprise x64 Edition");
								}
								else {
									osBuilder.Append("Standard x64 Edition");
								}
							}
							else if (osvi.wSuiteMask == SuiteBits.VER_SUITE_COMPUTE_SERVER) {
								osBuilder.Append("Compute Cluster Edition");
							}
							else if (osvi.wSuiteMask == SuiteBits.VER_SUITE_DATACENTER) {
								osBuilder.Append("Datacenter Edition");
							}
							else if (osvi.wSuiteMask == SuiteBits.VER_SUITE_ENTERPRISE) {
								osBuilder.Append("Enterprise Edition");
							}
							else if (osvi.wSuiteMask == SuiteBits.VER_SUITE_BLADE) {
								osBuilder.Append("Web Edition");
							}
							else {
								osBuilder.Append("Standard Edition");
							}
						}
					}
					else {
						// Unknown minor versions get a generic name, e.g. minor 3 yields
						// "Microsoft Windows NT 5.3".
						osBuilder.AppendFormat("NT 5.{0}", OSVersion.Minor);
					}
				}
				else if (OSVersion.Major == 6) {
					if (OSVersion.Minor == 0) {
						osBuilder.Append(osvi.wProductType == VerNT.VER_NT_WORKSTATION ? "Vista" : "Server 2008");
						osBuilder.Append(" ");
						osBuilder.Append(GetWindowsProductType(osvi));
					}
					else if (OSVersion.Minor == 1) {
						osBuilder.Append(osvi.wProductType == VerNT.VER_NT_WORKSTATION ? "7" : "Server 2008 R2");
						osBuilder.Append(" ");
						osBuilder.Append(GetWindowsProductType(osvi));
					}
					else {
						osBuilder.AppendFormat("NT 6.{0}", OSVersion.Minor);
					}
				}
				else {
					// Any other major version, e.g. 10.0, is shown as "Microsoft Windows NT 10.0".
					osBuilder.AppendFormat("NT {0}.{1}", OSVersion.Major, OSVersion.Minor);
				}

				// The service pack is appended only when present, e.g. "Microsoft Windows 7
				// Ultimate Service Pack 1".
				if (!string.IsNullOrEmpty(Environment.OSVersion.ServicePack)) {
					osBuilder.Append(" ");
					osBuilder.Append(Environment.OSVersion.ServicePack);
				}
			}
			else {
				osBuilder.Append(Environment.OSVersion.VersionString);
			}

			OS = osBuilder.ToString();
		}

		private string GetWindowsProductType(OSVERSIONINFOEX osvi)
		{
			// The call to GetNativeSystemInfo crashes Mono 2.4.3
			if (ClrType == ClrType.Mono) {
				// The caller has already appended a space, so on Mono OS ends with it, e.g.
				// "Microsoft Windows 7 ".
				return string.Empty;
			}

			// Is32Bit follows the process bitness from BitSize, not the OS bitness.
			long productInfo = Is32Bit ? NativeMethods.GetProductInfo32(osvi) : NativeMethods.GetProductInfo64(osvi);

			return m_WindowsProductTypes.ContainsKey(productInfo) ? m_WindowsProductTypes[productInfo] : "(unknown product type)";
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void DetectUnix()
		{
			// IsKnownUnix sets OS as a side effect when it recognises the distribution, hence an
			// assert here instead of an assignment.
			if (IsKnownUnix()) {
				Trace.Assert(!string.IsNullOrEmpty(OS), "OS should have been set.");
				return;
			}

			try {
				// GNU specific
				Process uname = StartRedirectedProcess("uname", "-s");
				// Only the first output line is kept; if uname prints nothing, ReadLine yields
				// null. If uname cannot be started, OS becomes "Unix".
				OS = uname.StandardOutput.ReadLine();
			}
			catch (Exception e) {
				Log.Error("Detecting Unix via uname failed.", e);
				OS = "Unix";
			}
		}

		private bool IsKnownUnix()
		{
			// Only Debian is recognised; other systems are named from uname -s.
			return IsDebianLinux();
		}

		/// <summary>
		/// Detect Debian Linux.
		/// </summary>
		private bool IsDebianLinux()
		{
			FileInfo debianVersion = new FileInfo("/etc/debian_version");

			if (!debianVersion.Exists) {
				return false;
			}

			// Only the first line is read. For "5.0.3" OS becomes "Debian 5.0.3 (Lenny)", while
			// other versions keep a trailing space, e.g. "Debian 9.4 ". An empty file returns
			// false, so DetectUnix falls back to uname.
			using (StreamReader reader = debianVersion.OpenText()) {
				var version = reader.ReadLine();
				if (version == null) {
					return false;
				}

				OS = "Debian " + version;

				OS += " ";

				if (version.StartsWith("4")) {
					OS += "(Etch)";
				}
				else if (version.StartsWith("5")) {
					OS += "(Lenny)";
				}

				return true;
			}
		}

		/// <summary>
		/// UseShellExecute must be false for RedirectStandardOutput to be allowed. The caller gets
		/// the running process and reads its output. Start throws if the file is not found, and
		/// both callers catch that.
		/// </summary>
		private static Process StartRedirectedProcess(string fileName, string arguments)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo {
				FileName = fileName,
				Arguments = arguments,
				UseShellExecute = false,
				RedirectStandardOutput = true
			};

			Process process = new Process {
				StartInfo = startInfo
			};

			process.Start();

			return process;
		}

		private void DetectCulture()
		{
			// The cultures are captured once, from the thread that constructs the instance; later
			// culture changes are not reflected.
			Culture = Thread.CurrentThread.CurrentCulture;
			UICulture = Thread.CurrentThread.CurrentUICulture;
		}

		/// <summary>
		/// Gets the type of the CLR the platform was started on.
		/// </summary>
		/// <value>The type of the CLR.</value>
		/// <note>
		/// This is an experimental member that may change between releases.
		/// </note>
		public ClrType ClrType { get; private set; }

		/// <summary>
		/// Gets the version of the CLR the platform was started on.
		/// </summary>
		/// <value>The CLR version.</value>
		public Version ClrVersion { get; private set; }

		/// <summary>
		/// Gets the type of the CLR and its version default ToString information.
		/// </summary>
		public string Clr { get; private set; }

		/// <summary>
		/// Gets size of a pointer in bits.
		/// </summary>
		/// <value>The size of the pointer in bits.</value>
		/// <note>
		/// This is an experimental member that may change between releases.
		/// </note>
		public int BitSize { get; private set; }

		/// <summary>
		/// Gets a value indicating whether the platform is 32 bit.
		/// </summary>
		/// <value><c>true</c> if platform is 32 bit; otherwise, <c>false</c>.</value>
		/// <note>
		/// This is an experimental member that may change between releases.
		/// </note>
		public bool Is32Bit {
			get { return BitSize == 32; }
		}

		/// <summary>
		/// Gets a value indicating whether the platform is 64 bit.
		/// </summary>
		/// <value><c>true</c> if platform is 64 bit; otherwise, <c>false</c>.</value>
		/// <note>
		/// This is an experimental member that may change between releases.
		/// </note>
		public bool Is64Bit {
			get { return BitSize == 64; }
		}

		/// <summary>
		/// Gets a value indicating whether the platform is using Mono.
		/// </summary>
		/// <value><c>true</c> if running Mono; otherwise, <c>false</c>.</value>
		public bool IsMono {
			get { return ClrType == ClrType.Mono; }
		}

		/// <summary>
		/// Gets a value indicating whether the platform is using .NET.
		/// </summary>
		/// <value><c>true</c> if running NET; otherwise, <c>false</c>.</value>
		public bool IsNet {
			get { return ClrType == ClrType.NET; }
		}

		/// <summary>
		/// Gets the architecture of the processor, such as "x86" or "x86_64" or similarly.
		/// </summary>
		/// <value>The architecture.</value>
		public string ProcessorArchitecture { get; private set; }

		/// <summary>
		/// Gets the operating system, such as "Debian 4.0 (Etch)".
		/// </summary>
		/// <value>The operating system.</value>
		public string OS { get; private set; }

		/// <summary>
		/// Gets the version of the operating system.
		/// </summary>
		/// <value>The OS version.</value>
		public Version OSVersion { get; private set; }

		/// <summary>
		/// Gets the platform the operating system runs on.
		/// </summary>
		/// <value>The platform.</value>
		public PlatformID Platform { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is unix.
		/// </summary>
		/// <value><c>true</c> if this instance is unix; otherwise, <c>false</c>.</value>
		public bool IsUnix { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is Windows.
		/// </summary>
		/// <value><c>true</c> if this instance is windows; otherwise, <c>false</c>.</value>
		public bool IsWindows { get; private set; }

		/// <summary>
		/// Gets the culture of the current thread.
		/// </summary>
		/// <value>The culture.</value>
		/// <seealso cref="Thread.CurrentThread"/>
		/// <seealso cref="Thread.CurrentCulture"/>
		public CultureInfo Culture { get; private set; }

		/// <summary>
		/// Gets the UI culture of the current thread.
		/// </summary>
		/// <value>The UI culture.</value>
		/// <seealso cref="Thread.CurrentThread"/>
		/// <seealso cref="Thread.CurrentUICulture"/>
		public CultureInfo UICulture { get; private set; }

		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("--- Environment ---");

			// Any CLR type other than .NET is printed as Mono.
			string clrType = ClrType == ClrType.NET ? ".NET" : "Mono";

			stringBuilder.AppendLine(string.Format("CLR:          {0}", Clr));
			stringBuilder.AppendLine(string.Format("CLR Type:     {0}", clrType));
			stringBuilder.AppendLine(string.Format("CLR Version:  {0}", ClrVersion));
			stringBuilder.AppendLine(string.Format("Platform:     {0}", Platform));
			stringBuilder.AppendLine(string.Format("OS:           {0}", OS));
			stringBuilder.AppendLine(string.Format("OS Version:   {0}", OSVersion));
			stringBuilder.AppendLine(string.Format("ARCH:         {0}", ProcessorArchitecture));
			stringBuilder.AppendLine(string.Format("Culture:      {0}", Culture));
			stringBuilder.AppendLine(string.Format("UI Culture:   {0}", UICulture));
			stringBuilder.AppendLine(string.Format("Running with {0}-bit.", BitSize));

			return stringBuilder.ToString();
		}

		/// <summary>
		/// Tries to get a value.
		/// </summary>
		/// <param name="name">
		/// The name of the value. See <see cref="System.Environment"/> and
		/// <see cref="ISystemInformation"/> for type properties. Dependent on implementation
		/// allowing to extend the set of available names.
		/// </param>
		/// <param name="value">The value.</param>
		/// <returns><c>true</c> in case of success, otherwise <c>false</c>.</returns>
		public bool TryGetValue(string name, out object value)
		{
			PropertyInfo info;

			// The default string comparer is used, so names are case-sensitive. Unknown names
			// return false with a null value.
			if (m_Properties.TryGetValue(name, out info)) {
				value = info.GetValue(this, null);
				return true;
			}

			value = null;
			return false;
		}

		private ILog Log {
			get { return m_Log; }
		}
	}
}
