/*
 * Declares the Windows structures, metric indexes and kernel32 and user32 imports used to read the
 * version, processor and edition of the running system. The structures are filled in place through
 * ref calls, so their field order and sizes follow the native layouts, and moving a field shifts
 * every later one. Product type and suite values are compile-time copies of constants in Versions.
 * The native GetProductInfo is private and is reached through GetProductInfo32 and
 * GetProductInfo64, which take their arguments from a filled OSVERSIONINFOEX.
 */
namespace Ixvivex.Core.Runtime.Internal.Windows
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Windows version information as filled by GetVersionEx; dwOSVersionInfoSize must be set
    /// before the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct OSVERSIONINFOEX
    {
        public int dwOSVersionInfoSize;
        public int dwMajorVersion;
        public int dwMinorVersion;
        public int dwBuildNumber;
        public int dwPlatformId;
        /// <summary>
        /// An inline buffer of 128 characters; with CharSet.Unicode that is 256 bytes, which puts
        /// the service pack fields after it at the offsets the native call writes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
        public ushort wServicePackMajor;
        public ushort wServicePackMinor;
        public ushort wSuiteMask;
        /// <summary>
        /// One byte each, like the native fields; a wider type would shift wReserved and change the
        /// structure size.
        /// </summary>
        public byte wProductType;
        public byte wReserved;
    }

    /// <summary>
    /// Processor information as filled by GetNativeSystemInfo.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SYSTEM_INFO
    {
        public ushort processorArchitecture;
        public ushort reserved;
        public uint pageSize;
        /// <summary>
        /// IntPtr and UIntPtr take the pointer size of the process, so this structure is larger in
        /// a 64-bit process than in a 32-bit one.
        /// </summary>
        public System.IntPtr minimumApplicationAddress;
        public System.IntPtr maximumApplicationAddress;
        public System.UIntPtr activeProcessorMask;
        public uint numberOfProcessors;
        public uint processorType;
        public uint allocationGranularity;
        public ushort processorLevel;
        public ushort processorRevision;
    }

    /// <summary>
    /// The GetSystemMetrics indexes read by the Windows detection.
    /// </summary>
    internal enum SystemMetric
    {
        SM_TABLETPC = 86,
        SM_MEDIACENTER = 87,
        SM_STARTER = 88,
        SM_SERVERR2 = 89
    }

    /// <summary>
    /// Product types of OSVERSIONINFOEX.wProductType, taken from <see cref="Versions"/>.
    /// </summary>
    internal static class VerNT
    {
        /// <summary>
        /// These are compile-time copies, so they change only when this code is rebuilt against new
        /// values in Versions.
        /// </summary>
        public const byte VER_NT_WORKSTATION = Versions.VER_NT_WORKSTATION;
        public const byte VER_NT_DOMAIN_CONTROLLER = Versions.VER_NT_DOMAIN_CONTROLLER;
        public const byte VER_NT_SERVER = Versions.VER_NT_SERVER;
    }

    /// <summary>
    /// Suite flags of OSVERSIONINFOEX.wSuiteMask, taken from <see cref="Versions"/>.
    /// </summary>
    internal static class SuiteBits
    {
        public const short VER_SUITE_ENTERPRISE = Versions.VER_SUITE_ENTERPRISE;
        public const short VER_SUITE_DATACENTER = Versions.VER_SUITE_DATACENTER;
        public const short VER_SUITE_PERSONAL = Versions.VER_SUITE_PERSONAL;
        public const short VER_SUITE_BLADE = Versions.VER_SUITE_BLADE;
        /// <summary>
        /// Typed uint, unlike the short suite values above, so these two need a wider type when
        /// combined with them.
        /// </summary>
        public const uint VER_SUITE_COMPUTE_SERVER = Versions.VER_SUITE_COMPUTE_SERVER;
        public const uint VER_SUITE_WH_SERVER = Versions.VER_SUITE_WH_SERVER;
    }

    /// <summary>
    /// The Windows calls of the system information; only called on Windows.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// With CharSet.Unicode the runtime binds the Unicode form of GetVersionEx, which matches
        /// the Unicode layout of the structure. The call returns false when it fails.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        [DllImport("kernel32.dll")]
        public static extern void GetNativeSystemInfo(ref SYSTEM_INFO systemInfo);

        /// <summary>
        /// The enum is passed as its underlying int, so any value from SystemMetric reaches the
        /// call unchanged.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(SystemMetric index);

        [DllImport("kernel32.dll", EntryPoint = "GetProductInfo")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetProductInfo(int osMajorVersion, int osMinorVersion, int servicePackMajor, int servicePackMinor, out uint productType);

        /// <summary>
        /// Goes through the same import as GetProductInfo64 and returns the same value.
        /// </summary>
        public static long GetProductInfo32(OSVERSIONINFOEX osvi)
        {
            return GetProductInfo64(osvi);
        }

        public static long GetProductInfo64(OSVERSIONINFOEX osvi)
        {
            uint productType;
            // Only the out value is used, and the returned bool is not checked. The uint is
            // widened to long on return, so the result is never negative.
            GetProductInfo(osvi.dwMajorVersion, osvi.dwMinorVersion, osvi.wServicePackMajor, osvi.wServicePackMinor, out productType);
            return productType;
        }
    }
}
