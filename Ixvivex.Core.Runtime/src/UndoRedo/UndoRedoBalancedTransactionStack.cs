/*
 * Keeps undo/redo stacks in push order and drops the oldest entries from the bottom when a
 * configured limit is hit. Each entry carries a weight, its nested entry count, and every add and
 * remove keeps a running sum of those weights in step. Push is the only place limits are checked.
 * Invisible transactions skip the checks, and trimming drops leading invisible entries along with
 * each visible one. The memory figures come from virtual members that a subclass can override.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Ixvivex.Core.Runtime.UndoRedo
{
	public class UndoRedoBalancedTransactionStack : IUndoRedoTransactionStack
	{
		private const double OneMegabyte = 1048576.0;
		/// <summary>
		/// Private-memory ceiling assumed for a 32-bit process. The memory usable by the stack is
		/// this value minus the current private memory.
		/// </summary>
		private const int MaxPrivateMbFor32Bit = 1300;
		internal const int StackObjectsByteMultiplicator = 4;

		private readonly TransactionStackConfiguration m_Configuration;
		/// <summary>
		/// Index 0 is the oldest entry and the last index is the top of the stack.
		/// </summary>
		private readonly IList<WeightedStack> m_Elements = new List<WeightedStack>();
		/// <summary>
		/// Sum of all entry weights. It stays 0 when no free-memory factor is configured, because
		/// every weight is then 0.
		/// </summary>
		private int m_OverallStackSizeWeight;

		public int Count
		{
			get { return m_Elements.Count; }
		}

		public UndoRedoBalancedTransactionStack(TransactionStackConfiguration configuration)
		{
			m_Configuration = configuration;
		}

		/// <summary>
		/// Yields the newest entry first through Enumerable.Reverse, leaving the list order
		/// untouched.
		/// </summary>
		public IEnumerator<IUndoRedoStack> GetEnumerator()
		{
			return (from s in m_Elements.Reverse() select s.UndoRedoStack).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// The top is the last list element; an empty stack throws.
		/// </summary>
		public IUndoRedoStack Peek()
		{
			return m_Elements.ElementAt(m_Elements.Count - 1).UndoRedoStack;
		}

		public void Clear()
		{
			m_OverallStackSizeWeight = 0;
			m_Elements.Clear();
		}

		public IUndoRedoStack Pop()
		{
			var element = Peek();
			RemoveElementAt(m_Elements.Count - 1);
			return element;
		}

		public void Push(IUndoRedoStack element)
		{
			var stackSizeWeight = GetStackWeight(element);
			// Invisible transactions bypass both limits and are added as they come.
			if (element.Transaction.GetIsInvisible() == false)
			{
				// The count and memory limit removes at most one visible transaction per push,
				// plus the invisible ones next to it.
				if (IsLimitReached())
					RemoveLeadingTransactions();

				// The loop ends at the latest when the list is empty, because
				// IsStackSizeThresholdReached returns false for zero entries.
				if (CheckStackMemorySize)
					while (IsStackSizeThresholdReached(stackSizeWeight))
						RemoveLeadingTransactions();
			}
			AddStack(element, stackSizeWeight);
		}

		/// <summary>
		/// Weight is the entry count plus, recursively, the weight of every nested IUndoRedoStack.
		/// Example: a stack with 3 entries, one of them a nested stack of 2, weighs 3 + 2 = 5.
		/// </summary>
		internal int GetStackWeight(IUndoRedoStack undoRedoStack)
		{
			return CheckStackMemorySize == false
				? 0
				: undoRedoStack.Count + undoRedoStack.Stack.OfType<IUndoRedoStack>().Sum(stack => GetStackWeight(stack));
		}

		protected virtual double GetMemoryAvailableForStacksInMb
		{
			get
			{
				// On 32-bit this is 1300 minus the current private MB, e.g. 1300 - 900 = 400.
				// Otherwise it is the process's current virtual memory size in MB.
				return Configuration.Is32BitRunning ? MaxPrivateMbFor32Bit - GetUsedMemoryInMegabytes() : GetVirtualMemoryInMegabytes();
			}
		}

		protected virtual int StackObjectBytes
		{
			get
			{
				// Four times the pointer size in bits: 256 bytes per entry on 64-bit (4 * 8 * 8)
				// and 128 bytes on 32-bit.
				return StackObjectsByteMultiplicator * IntPtr.Size * 8;
			}
		}

		protected virtual double GetUsedMemoryInMegabytes()
		{
			return Process.GetCurrentProcess().PrivateMemorySize64 / OneMegabyte;
		}

		private void AddStack(IUndoRedoStack element, int stackSizeWeight)
		{
			m_OverallStackSizeWeight += stackSizeWeight;
			m_Elements.Add(new WeightedStack(element, stackSizeWeight));
		}

		/// <summary>
		/// Invisible entries at the bottom go first so that a visible one is next. Invisible
		/// entries that then reach the bottom are dropped too.
		/// </summary>
		private void RemoveLeadingTransactions()
		{
			RemoveLeadingInvisibleTransactions();

			RemoveLeadingVisibleTransaction();

			RemoveLeadingInvisibleTransactions();
		}

		private void RemoveLeadingVisibleTransaction()
		{
			if (m_Elements.Count <= 0)
				return;

			if (m_Elements[0].UndoRedoStack.Transaction.GetIsInvisible())
				throw new InvalidOperationException("Leading transaction should be a visible transaction");

			RemoveElementAt(0);
		}

		private void RemoveLeadingInvisibleTransactions()
		{
			while (m_Elements.Count > 0 && m_Elements[0].UndoRedoStack.Transaction.GetIsInvisible())
				RemoveElementAt(0);
		}

		/// <summary>
		/// The weight is subtracted before removal so the running total matches the list.
		/// </summary>
		private void RemoveElementAt(int index)
		{
			m_OverallStackSizeWeight -= m_Elements[index].Weight;
			m_Elements.RemoveAt(index);
		}

		/// <summary>
		/// Example on 64-bit: a total of 10,000 plus a new weight of 1,000 gives 11,000 * 256 /
		/// 1,048,576, about 2.69 MB. This is compared with available MB times the factor, e.g.
		/// 2,000 * 0.8 = 1,600. A new weight of zero never triggers.
		/// </summary>
		private bool IsStackSizeThresholdReached(int stackSizeWeight)
		{
			if (m_Elements.Count == 0 || stackSizeWeight == 0)
				return false;

			if ((m_OverallStackSizeWeight + stackSizeWeight) * StackObjectBytes / OneMegabyte > GetMemoryAvailableForStacksInMb * Configuration.StackFreeMemoryAllocationFactor)
				return true;

			return false;
		}

		/// <summary>
		/// With one limit configured, that limit decides. With both, the limit is reached only when
		/// memory is over the threshold and the visible count is at capacity. With neither, it is
		/// never reached.
		/// </summary>
		private bool IsLimitReached()
		{
			var isLimitReached = false;
			if (Configuration.HasCapacityLimit && Configuration.HasMemoryThreshold == false)
				isLimitReached = IsCapacityExceeded();
			
			else if (Configuration.HasMemoryThreshold && Configuration.HasCapacityLimit == false)
				isLimitReached = IsMemoryExceeded();
			
			else if (Configuration.HasCapacityLimit && Configuration.HasMemoryThreshold)
				isLimitReached = IsMemoryExceeded() && IsCapacityExceeded();

			return isLimitReached;
		}

		/// <summary>
		/// Counts only visible transactions. The limit is reached at equality too, e.g. 50 visible
		/// entries with Capacity 50.
		/// </summary>
		private bool IsCapacityExceeded()
		{
			return
				(from s in m_Elements select s.UndoRedoStack).Count(s => s.Transaction.GetIsInvisible() == false) >=
				Configuration.Capacity;
		}

		private bool IsMemoryExceeded()
		{
			// Compares the whole process's private memory, not the stack's own size, with the
			// threshold.
			return Configuration.HasMemoryThreshold && GetUsedMemoryInMegabytes() > Configuration.MemoryThresholdInMegabytes;
		}

		private double GetVirtualMemoryInMegabytes()
		{
			return Process.GetCurrentProcess().VirtualMemorySize64 / OneMegabyte;
		}

		private bool CheckStackMemorySize
		{
			get { return Configuration.HasStackFreeMemoryAllocationFactor; }
		}

		protected TransactionStackConfiguration Configuration
		{
			get { return m_Configuration; }
		}

		/// <summary>
		/// Pairs a stack with the weight computed at push time, so removal subtracts exactly what
		/// was added.
		/// </summary>
		private struct WeightedStack
		{
			private readonly IUndoRedoStack m_UndoRedoStack;
			private readonly int m_Weight;

			public WeightedStack(IUndoRedoStack undoRedoStack, int weight)
			{
				m_UndoRedoStack = undoRedoStack;
				m_Weight = weight;
			}

			public IUndoRedoStack UndoRedoStack
			{
				get { return m_UndoRedoStack; }
			}

			public int Weight
			{
				get { return m_Weight; }
			}
		}
	}
}
