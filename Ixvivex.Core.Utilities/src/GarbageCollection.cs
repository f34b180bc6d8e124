/*
 * Collects twice around waiting for finalizers, so objects freed by finalizers are also reclaimed.
 */
using System;

namespace Ixvivex.Core.Utilities
{
	public class GarbageCollection
	{
		public static void FullGarbageCollect()
		{
			GC.Collect(GC.MaxGeneration);
			GC.WaitForPendingFinalizers();
			GC.Collect(GC.MaxGeneration);
		}
	}
}
