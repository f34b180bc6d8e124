/*
 * Wraps a native application window handle and throws on IntPtr.Zero, so every instance holds a
 * non-zero handle.
 */
using System;

namespace Vellalia.eSankey.Calculation.UI.Advanced
{
	public class ApplicationWindowHandle : IApplicationWindowHandle
	{
		public ApplicationWindowHandle(IntPtr handle)
		{
			if (handle == IntPtr.Zero)
			{
				throw new ArgumentException("The dialog service has not been initialized.");
			}

			Handle = handle;
		}

		public IntPtr Handle { get; }
	}
}
