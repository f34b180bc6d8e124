/*
 * Holds the limits for the undo/redo transaction stack: an optional count of visible transactions,
 * an optional process memory threshold in megabytes, and an optional share of free memory the
 * stack may use. FromAppSettings reads three application settings through a reader delegate. It
 * passes the text "Unlimited" as the reader's default and treats that text as no limit, and it
 * logs a warning for text that does not parse. The 32-bit check sits in a static delegate shared
 * by all instances, so one assignment changes it everywhere.
 */
using System;
using System.Globalization;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.UndoRedo
{
	public class TransactionStackConfiguration
	{
		public const string UndoRedoStackCapacitySetting = "Ixvivex.Core.Runtime.UndoRedo.StackCapacity";
		public const string UndoRedoStackMemoryLimitSetting = "Ixvivex.Core.Runtime.UndoRedo.MemoryThresholdMB";
		public const string UndoRedoStackFreeMemoryAllocationFactorSetting = "Ixvivex.Core.Runtime.UndoRedo.StackFreeMemoryAllocationFactor";
		private const string UnlimitedSetting = "Unlimited";

		/// <summary>
		/// Share of free memory applied when no factor is configured and the process is 32-bit.
		/// </summary>
		internal const double DefaultStackFreeMemoryAllocationFactor = 0.8;
		/// <summary>
		/// Static and assignable within the assembly. Is32BitRunning and FromAppSettings call it at
		/// each use rather than caching its result.
		/// </summary>
		internal static Func<bool> m_Is32BitRunningFunction = Is32Bit;

		private readonly bool m_HasCapacityLimit;
		private readonly long m_Capacity;

		private readonly bool m_HasMemoryThreshold;
		private readonly long m_MemoryThresholdInMegabytes;

		private readonly bool m_HasStackFreeMemoryAllocationFactor;
		private readonly double m_StackFreeMemoryAllocationFactor;

		public bool HasCapacityLimit
		{
			get { return m_HasCapacityLimit; }
		}

		public long Capacity
		{
			get { return m_Capacity; }
		}

		public bool HasMemoryThreshold
		{
			get { return m_HasMemoryThreshold; }
		}

		public long MemoryThresholdInMegabytes
		{
			get { return m_MemoryThresholdInMegabytes; }
		}

		public bool HasStackFreeMemoryAllocationFactor
		{
			get { return m_HasStackFreeMemoryAllocationFactor; }
		}

		public double StackFreeMemoryAllocationFactor
		{
			get { return m_StackFreeMemoryAllocationFactor; }
		}

		public bool Is32BitRunning
		{
			get { return m_Is32BitRunningFunction(); }
		}

		internal TransactionStackConfiguration(bool hasCapacityLimit, long capacity, bool hasMemoryThreshold, long memoryThresholdInMegabytes, bool hasStackFreeMemoryAllocationFactor, double stackFreeMemoryAllocationFactor)
		{
			m_HasCapacityLimit = hasCapacityLimit;
			m_Capacity = capacity;
			m_HasMemoryThreshold = hasMemoryThreshold;
			m_MemoryThresholdInMegabytes = memoryThresholdInMegabytes;

			m_HasStackFreeMemoryAllocationFactor = hasStackFreeMemoryAllocationFactor;
			// Factors above 1.0 are clamped, e.g. 1.5 becomes 1.0. Values at or below 1.0,
			// including zero or negative ones, pass through unchanged.
			m_StackFreeMemoryAllocationFactor = stackFreeMemoryAllocationFactor > 1.0 ? 1.0 : stackFreeMemoryAllocationFactor;
		}

		public static TransactionStackConfiguration FromAppSettings(ILog log)
		{
			return FromAppSettings(Utils.ReadAppSetting, log);
		}

		/// <summary>
		/// Each read builds a new instance with every flag off, so no count, memory or factor limit
		/// applies.
		/// </summary>
		public static TransactionStackConfiguration Unlimited
		{
			get { return new TransactionStackConfiguration(false, 0, false, 0, false, 0.0); }
		}

		internal static TransactionStackConfiguration FromAppSettings(Func<string, string, string> readAppSetting, ILog log)
		{
			long capacity;
			var hasCapacityLimit = TryReadLongValue(UndoRedoStackCapacitySetting, "capacity limit", readAppSetting, log, out capacity);

			long memoryThresholdInMegabytes;
			var hasMemoryThreshold = TryReadLongValue(UndoRedoStackMemoryLimitSetting, "memory threshold", readAppSetting, log, out memoryThresholdInMegabytes);

			double stackFreeMemoryAllocationFactor;
			// A factor that is absent and one that does not parse both leave the flag false, so
			// either case picks up the 32-bit default below.
			var hasStackFreeMemoryAllocationFactor = TryReadDoubleValue(UndoRedoStackFreeMemoryAllocationFactorSetting, "stack memory factor", readAppSetting, log, out stackFreeMemoryAllocationFactor);

			if (hasStackFreeMemoryAllocationFactor == false && m_Is32BitRunningFunction()) // automatically activate if not present on a 32-bit version
			{
				stackFreeMemoryAllocationFactor = DefaultStackFreeMemoryAllocationFactor;
				hasStackFreeMemoryAllocationFactor = true;
			}

			return new TransactionStackConfiguration(hasCapacityLimit, capacity, hasMemoryThreshold, memoryThresholdInMegabytes, hasStackFreeMemoryAllocationFactor, stackFreeMemoryAllocationFactor);
		}

		private static bool TryReadLongValue(string key, string description, Func<string, string, string> readAppSetting, ILog log, out long value)
		{
			return TryReadValue(key, description, readAppSetting, long.TryParse, log, out value);
		}

		private static bool TryReadDoubleValue(string key, string description, Func<string, string, string> readAppSetting, ILog log, out double value)
		{
			return TryReadValue(key, description, readAppSetting, double.TryParse, log, out value);
		}

		/// <summary>
		/// Returns false with value left at default(T) both for "Unlimited" and for unparsable
		/// text; only unparsable text is logged. The match with "Unlimited" is case-sensitive, so
		/// "unlimited" goes to the parser, fails and is logged. Parsing uses NumberStyles.Any with
		/// the invariant culture, so "0.5" reads as 0.5 whatever the machine culture.
		/// </summary>
		private static bool TryReadValue<T>(string key, string description, Func<string, string, string> readAppSetting, TryReadValue<T> tryParseFunc, ILog log, out T value)
		{
			value = default(T);

			var settingAsText = readAppSetting(key, UnlimitedSetting);
			var isParsable = false;

			if (settingAsText.Equals(UnlimitedSetting))
				return isParsable;
			
			if (tryParseFunc(settingAsText, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
			{
				isParsable = true;
			}
			else
			{
				const string warnMessage = "Cannot parse value '{0}' of application setting '{1}' as data type '{2}'. Using undo redo stack without {3}.";
				log.WarnFormat(warnMessage, settingAsText, key, typeof(T).Name, description);
			}

			return isParsable;
		}

		/// <summary>
		/// IntPtr.Size is 4 in a 32-bit process, which gives 4 * 8 = 32.
		/// </summary>
		private static bool Is32Bit()
		{
			return IntPtr.Size * 8 == 32;
		}
	}
}
