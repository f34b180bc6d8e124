/*
 * Builds a string dictionary of runtime facts for telemetry events. It always holds the executing
 * assembly's version; on request it also holds process and GC memory in kilobytes, and OS,
 * runtime, bitness, culture and CPU details. GetData creates a new dictionary on each call and
 * passes it through the Add helpers in a fixed order. Every helper uses Add, so no key may already
 * be present. Callers such as TrackApplicationRuntime append their own entries before handing the
 * result to the tracker.
 */
namespace Vellalia.Feedback.Telemetry.Advanced
{
    using System;
    using System.CodeDom;
    using System.Collections.Generic;
    using System.Management;
    using static Constants;

    /// <summary>
    /// CollectSystemData retrieves system data which are used by telemetry tracking or other modules.
    /// </summary>
    internal static class CollectSystemData
    {
        #region Methods

        /// <summary>
        /// Gets a dictionary with system data.
        /// </summary>
        /// <param name="includeMemoryRelatedData">If <c>true</c> memory-related system data are included; otherwise <c>false</c>.</param>
        /// <param name="includeOperatingSystemRelatedData">If <c>true</c> operating-system-related system data are included; otherwise <c>false</c>.</param>
        /// <returns>The dictionary with system data dependent on parameters.</returns>
        public static IDictionary<string, string> GetData(bool includeMemoryRelatedData, bool includeOperatingSystemRelatedData)
        {
            var data = new Dictionary<string, string>();

            // The version is added whatever the flags are, so GetData(false, false) still returns
            // exactly one entry.
            AddEsankeyRelatedData(data);

            if (includeMemoryRelatedData)
            {
                AddMemoryRelatedData(data);
            }

            if (includeOperatingSystemRelatedData)
            {
                AddOperatingSystemData(data);
            }

            return data;
        }
        
        private static void AddEsankeyRelatedData(IDictionary<string, string> data)
        {
		    data.Add(Telemetry.Tracking.Data.Version, GetVersion());
        }
        
        private static void AddMemoryRelatedData(IDictionary<string, string> data)
        {            
            // GetTotalMemory(true) forces a full collection before it measures, which can pause
            // the process; integer division truncates, so 1,535 bytes reports as 1.
            var gc = GC.GetTotalMemory(true) / 1024;
            var privateMemorySize64 = System.Diagnostics.Process.GetCurrentProcess().PrivateMemorySize64 / 1024;
            var workingSet64 = System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / 1024;

            data.Add(Telemetry.Tracking.Data.MemoryAllocatedGCKB, gc.ToString());
            data.Add(Telemetry.Tracking.Data.PrivateBytesKB, privateMemorySize64.ToString());
            data.Add(Telemetry.Tracking.Data.WorkingSetKB, workingSet64.ToString());
        }

        private static void AddOperatingSystemData(IDictionary<string, string> data)
        {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, giving 32 or 64; this is
            // the bitness of the process, not of the OS.
            var bitness = IntPtr.Size * 8;

            data.Add(Telemetry.Tracking.Data.OS, Environment.OSVersion.ToString());
            data.Add(Telemetry.Tracking.Data.CLRVersion, Environment.Version.ToString());
            data.Add(Telemetry.Tracking.Data.BitSize, bitness.ToString());
            data.Add(Telemetry.Tracking.Data.Culture, System.Threading.Thread.CurrentThread.CurrentCulture.ToString());
            data.Add(Telemetry.Tracking.Data.UICulture, System.Threading.Thread.CurrentThread.CurrentUICulture.ToString());
            // Runs a WMI query through System.Management; nothing here catches its exceptions, so
            // a failed query propagates out of GetData.
            data.Add(Telemetry.Tracking.Data.CPU, ReadManagementObjectName("Win32_Processor"));
        }

        private static string ReadManagementObjectName(string key)
        {
            var name = string.Empty;

            using (var searcher = new ManagementObjectSearcher("select * from " + key))
            {
                foreach (var baseObject in searcher.Get())
                {
                    // Falls back to the management object's own string when it has no Name value
                    // or that value is null.
                    var caption = baseObject["Name"]?.ToString() ?? baseObject.ToString();

                    // Several results, such as two processors, are joined as "A\B"; if there are
                    // no results, an empty string is returned.
                    if (!string.IsNullOrEmpty(name)) name += @"\";
                    name += caption;
                }
            }

            return name;
        }

        public static string GetVersion()
        {
            // Reads the version of the assembly that contains this code, not the entry assembly of
            // the host application.
            var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            // Revision is the whole fourth part, so a revision of 131077 prints as 131077,
            // not 2.
            return $"{version.Major}.{version.Minor}.{version.Build}.{version.Revision}";
        }

        #endregion
    }
}
