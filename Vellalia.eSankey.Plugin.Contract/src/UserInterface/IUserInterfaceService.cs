/*
 * Host window access: the application form as a raw IntPtr, an enabled flag, and the current
 * dimensions as a Rectangle.
 */
using System;
using System.Drawing;

namespace Vellalia.eSankey.Plugin.Contract.UserInterface
{
    public interface IUserInterfaceService
    {
        IntPtr ApplicationForm { get; }
        bool UserInterfaceEnabled { get; }

        Rectangle CurrentWindowDimensions();
    }
}
