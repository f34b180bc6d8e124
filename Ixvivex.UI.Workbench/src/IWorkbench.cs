using System;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Window and workbench lifetimes are separate: each has its own opening, opened, closing,
    /// closed and close-canceled events.
    /// </summary>
    [Experimental("This interface is still subject to change in future. Please note this and look at the mailing list(s).")]
    public interface IWorkbench
    {

        #region Window handling

        /// <summary>
        /// Opens the workbench window with the last closed
        /// perspective. If no perspective was closed, then
        /// the default perspective is opened.
        /// </summary>
        void OpenWindow();

        /// <summary>
        /// Opens the workbench window with the specified perspective.
        /// </summary>
        void OpenWindow(string perspectiveId);

        /// <summary>
        /// Opens the workbench window with the passed in perspective
        /// object.
        /// </summary>
        void OpenWindow(IPerspective perspective);

        /// <summary>
        /// Raised before the workbench window is being closed. <see cref="WorkbenchWindowClosingEventArgs"/>
        /// </summary>
        event EventHandler<WorkbenchWindowClosingEventArgs> WindowClosing;

        /// <summary>
        /// Raised after we are informed that the workbench window has closed.
        /// </summary>
        event EventHandler<WorkbenchWindowClosedEventArgs> WindowClosed;

        /// <summary>
        /// Raised when the workbench window is opening.
        /// </summary>
        event EventHandler<WorkbenchWindowOpeningEventArgs> WindowOpening;

        /// <summary>
        /// Raised when the workbench window has been opened.
        /// </summary>
        event EventHandler<WorkbenchWindowOpenedEventArgs> WindowOpened;

        /// <summary>
        /// Raised when closing the workbench window has been cancelled.
        /// </summary>
        event EventHandler<WorkbenchWindowCloseCanceledEventArgs> WindowCloseCanceled;

        /// <summary>
        /// Gets a reference to the active workbench window. There should
        /// be only one - so this property will return null, if no
        /// window is open.
        /// </summary>
        IWorkbenchWindow ActiveWindow { get; }

        #endregion

        #region Workbench lifetime

        /// <summary>
        /// Closes the workbench. When setting parameter forced
        /// to false an internal call of IsClosable is tried.
        /// </summary>
        void Close(bool forced);

        /// <summary>
        /// Raised before the workbench is being closed.
        /// </summary>
        event EventHandler<ClosingEventArgs> Closing;

        /// <summary>
        /// Raised after we are informed that workbench closed.
        /// </summary>
        event EventHandler<ClosedEventArgs> Closed;

        /// <summary>
        /// Opens the Workbench
        /// </summary>
        void Open();

        /// <summary>
        /// Raised when the workbench is opening.
        /// </summary>
        event EventHandler<OpeningEventArgs> Opening;

        /// <summary>
        /// Raised after we are informed that workbench has opened.
        /// </summary>
        event EventHandler<OpenedEventArgs> Opened;

        /// <summary>
        /// Raised when closing the workbench has been cancelled.
        /// </summary>
        event EventHandler<CloseCanceledEventArgs> CloseCanceled;

        #endregion
    }
}
