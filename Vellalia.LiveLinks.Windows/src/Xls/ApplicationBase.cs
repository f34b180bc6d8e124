using System;
using System.Runtime.InteropServices;

namespace Vellalia.LiveLinks.Windows.Xls
{
    /// <summary>
    ///     Used to determine if the applications allow use of the
    ///     Running Object Table (ROT) when issuing GetObject calls.
    /// </summary>
    public enum ROTUsage
    {
        /// <summary>
        ///     Excel will not look if there is a running instance of Excel
        ///     it will not attempt to attach to the running instance.
        ///     This may result in the creation of a second instance of Excel.
        /// </summary>
        None,

        /// <summary>
        ///     Excel will look for a running instance of Excel but will
        ///     start a new instance if it cannot to find one.
        /// </summary>
        IfAvailable,

        /// <summary>
        ///     Excel will NOT start a new instances of Excel if it cannot find an
        ///     existing instance to attach to. In this case it will fail and throw
        ///     an exception
        /// </summary>
        Only,

        /// <summary>
        ///     <para>
        ///         Excel will NOT start a new instance of Excel if it cannot find an
        ///         open/visible instance to attach to. In this case it will fail and
        ///         throw an exception.
        ///     </para>
        ///     <para>
        ///         This option is only useful when combined with other InteropUsages
        ///         options. No ROT existing instance visible will fail to find a not
        ///         existing instance to connect to. Attaching to hidden running
        ///         instances is a major source of problems due to the ambiguity as to
        ///         what role the running instance may have and its control transfered
        ///         to your application.
        ///     </para>
        /// </summary>
        OnlyVisible,

        UseForOpenBooks = Only, ExistsReadOnly = Only, UseForVisibleBooksOnly = OnlyVisible,
    }

    /// <summary>
    ///     Used to determine how the methods should interpret
    ///     the usage of Excel (iOffice.ApplicationNet). The
    ///     interpretation will change according to the options selected.
    /// </summary>
    public enum InteropUsage
    {
        /// <summary>
        ///     Do not Access the (iOffice.ApplicationNet). Note that there may be valid and spreadsheet
        ///     component related options that are still available.
        /// </summary>
        None,

        /// <summary>
        ///     Only Attach to an existing instance of Excel (iOffice.ApplicationNet) based
        ///     an the ROTUsage options selected. If a ROTUsage instance is not found
        ///     the method will throw an exception.
        /// </summary>
        Only,

        /// <summary>
        ///     Attach to an existing instance of Excel (iOffice.ApplicationNet) based
        ///     an the ROTUsage options selected. If a ROTUsage instance is not found
        ///     and there are component options that will provide the equivalent functionality
        ///     it will use them.
        ///
        ///     If there is no alternate option it will throw an exception.
        /// </summary>
        OnlyIfAvailable,

        /// <summary>
        ///     Attach to an existing instance (iOffice.ApplicationNet) based
        ///     an the ROTUsage options selected. If a ROTUsage instance is not found
        ///     and there are component options that will provide the equivalent functionality
        ///     it will use them. If there is no alternate option some may return
        ///     NotImplementedException and MissingDataExceptions to various options
        ///     based on their design.
        ///
        ///     This is like OnlyIfAvailable except exceptions are not thrown and
        ///     their is no alternate used.
        /// </summary>
        Smart,
    }
}
