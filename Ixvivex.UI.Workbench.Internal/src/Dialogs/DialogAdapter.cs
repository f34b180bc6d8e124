#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

#endregion

namespace Ixvivex.UI.Workbench.Internal.Dialogs
{
    /// <summary>
    /// This registers the class as the adapter extension that hosts a plain control as dialog
    /// content.
    /// </summary>
    [Extension("ixvivex.ui.dialogControlAdapter",
               "ixvivex.ui.workbench.internal",
               "ixvivex.core.runtime.adapter",
               typeof(DialogAdapter),
               Name = "Dialog Control Adapter")]
    internal sealed class DialogAdapter : Panel, IDialogContentAdapter
    {
        /// <summary>
        ///   Creates a new instance of the <see cref="DialogAdapter"/> class.
        /// </summary>
        /// <param name="logProvider">
        ///   The log provider to use for logging.
        /// </param>
        public
        DialogAdapter(ILogProvider logProvider)
        {
            this.m_LogProvider = logProvider;
        }

        /// <summary>
        ///   Configures the instance to hand in the specified owning Dialog.
        /// </summary>
        /// <param name="owningDialog">
        ///   The Dialog instance to pass to the underlying framework UI control.
        /// </param>
        /// <exception cref="ArgumentNullException">
        ///   Thrown if <paramref name="owningDialog"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="WriteOnceViolatedException">
        ///   Thrown if the instance has already been configured once.
        /// </exception>
        public void
        Configure (IDialog owningDialog)
        {
            if (owningDialog == null) throw new ArgumentNullException("owningDialog");

            // OwningDialog can be assigned once only; a second call throws, even when the same
            // dialog is passed.
            if (this.OwningDialog == null)
            {
                this.OwningDialog = owningDialog;
            }
            else
            {
                throw new WriteOnceViolatedException("OwningDialog");
            }
        }

        #region Non-Public API

        /// <summary>
        ///   Gets a reference to the "adapted" object which should be used
        ///   as the content of the Dialog.
        /// </summary>
        public object
        Control
        {
            get
            {
                Control ctrl;

                // Adaptees that wrap a widget are unwrapped so that the widget itself is hosted;
                // any other adaptee is cast directly, and a non-Control adaptee throws
                // InvalidCastException here.
                IWidgetAdapter wa = (this.m_Adaptee as IWidgetAdapter);
                if (wa != null)
                {
                    ctrl = (Control) wa.Widget;
                }
                else
                {
                    ctrl = (Control) this.m_Adaptee;
                }

                Trace.Assert(ctrl != null, "Control is null. Cannot continue...");

                // Transfer size details
                this.Size = ctrl.Size;
                // The panel takes over the control's size limits so that the dialog sizes itself
                // by the hosted control rather than by the panel's defaults.
                this.MinimumSize = ctrl.MinimumSize;
                this.MaximumSize = ctrl.MaximumSize;

                // Every read of this property re-adds the control and re-applies the sizes, so
                // callers should read it once per dialog.
                ctrl.Dock = DockStyle.Fill;

                // add control
                this.Controls.Add(ctrl);

                // set filling dock style for this panel itself
                this.Dock = DockStyle.Fill;

                // The panel itself is returned, not the adaptee, so the dialog hosts the wrapper
                // that carries the size limits.
                return this;
            }
        }

        /// <summary>
        ///   Gets a reference to the <see cref="IDialog"/> the content is hosted in.
        /// </summary>
        /// <seealso cref="IDialogAware"/>
        public IDialog
        OwningDialog
        {
            get { return this.m_OwningDialog; }
            private set { this.m_OwningDialog = value; }
        }

        #endregion

        #region IAdaptable (by IDialogContentAdapter) Members

        /// <summary>
        ///   The Type of the the object which can be adapted by the adapter.
        /// </summary>
        /// <remarks>
        ///   For this implementation the Type is allways <see cref="Control"/>; the adapter can
        ///   only adapt instances of this type.
        /// </remarks>
        public Type
        AdaptedType
        {
            get { return typeof (Control); }
        }

        /// <summary>
        ///   Adapts the specified object which must be an instance of <see cref="Control"/>.
        /// </summary>
        /// <param name="adaptee">
        ///   An instance of <see cref="Control"/>.</param>
        /// <exception cref="ArgumentNullException">
        ///   <paramref name="adaptee"/> is <c>null</c>.
        /// </exception>
        public void
        Adapt (object adaptee)
        {
            // Non-Control adaptees are still accepted and only logged here; they fail later when
            // Control is read.
            if (adaptee == null) throw new ArgumentNullException("adaptee");

            // We allow any objects as the adaptee as some workbench parts
            // (which are mainly ASP.NET parts) need to be able to host objects like Images, for example.
            if (adaptee as Control == null)
            {
                // But log a warning because of possibly unwanted behavior afterwards.
                if (this.Log.IsWarnEnabled)
                {
                    this.Log.WarnFormat("Adaptee object of Type '{0}' to adapt is not a Control. Cannot use it with this adapter.",
                                        adaptee.GetType().FullName);
                }
            }

            this.m_Adaptee = adaptee;
        }

        public object
        Adapted
        {
            get { return this.m_Adaptee; }
        }

        #endregion

        #region Non-public implementation

        private object m_Adaptee;
        private readonly ILogProvider m_LogProvider;
        private IDialog m_OwningDialog;
        private ILog m_Log;

        /// <summary>
        ///   Gets a reference to a <see cref="ILog"/> object to use for logging purposes.
        /// </summary>
        private ILog
        Log
        {
            get
            {
                if (this.m_Log == null)
                {
                    // The logger is created lazily on first use, so a null log provider only
                    // matters once a warning is actually written.
                    this.m_Log = this.m_LogProvider.GetLogger(this.GetType());
                }

                return this.m_Log;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent ()
        {
            SuspendLayout();
            ResumeLayout(false);
        }

        #endregion
    }
}
