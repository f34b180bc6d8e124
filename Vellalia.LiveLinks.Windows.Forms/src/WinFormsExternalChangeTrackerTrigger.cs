/*
 * Turns activation of the application into Notify events. The class subclasses the window whose
 * handle the provider supplies and follows that handle as forms are created and destroyed. It
 * raises Notify for each WM_ACTIVATEAPP message that reports activation, but only while handlers
 * are attached. Adding the first handler sets Active, and removing the last one clears it.
 */
using Vellalia.LiveLinks.Advanced;
using System;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Vellalia.LiveLinks.Windows.Forms
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class WinFormsExternalChangeTrackerTrigger : NativeWindow, ITriggerExternalChangeTracker
    {
        private IHandleProvider m_HandleProvider;
        private readonly EventArgs m_Args = new EventArgs();

        public WinFormsExternalChangeTrackerTrigger(IHandleProvider handleProvider)
        {
            m_HandleProvider = handleProvider;

            // A handle the provider already has is adopted at once; later ones arrive through
            // HandleCreated.
            if (handleProvider.TryGetLastHandle(out var handle))
                AssignHandle(handle);

            m_HandleProvider.HandleCreated += (sender, e) => AssignHandle(((Form)sender).Handle);
            m_HandleProvider.HandleDestroyed += (sender, e) =>
            {
                ReleaseHandle();
                // Clearing the provider makes Dispose skip its own ReleaseHandle once the handle
                // is already gone.
                m_HandleProvider = null;
            };
        }

        public void Dispose()
        {
            Deactivate();

            if (m_HandleProvider != null)
            {
                m_HandleProvider = null;
                ReleaseHandle();
            }
        }

        public event EventHandler Notify
        {
            add
            {
                if (InnerNotify == null)
                {
                    Activate();
                }

                InnerNotify += value;
            }

            remove
            {
                InnerNotify -= value;
                if (InnerNotify == null)
                {
                    Deactivate();
                }
            }
        }

        private event EventHandler InnerNotify;

        public bool Active { get; set; }

        private void Activate()
        {
            if (!Active)
            {
                Active = true;
            }
        }
        
        const int m_WmActivateApp = 0x1C;

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            // A nonzero WParam means the application is being activated; deactivation messages
            // pass through without raising Notify. base.WndProc runs for every message.
            if (Active && m.Msg == m_WmActivateApp && (int)m.WParam != 0)
            {
                InnerNotify?.Invoke(this, m_Args);
            }

            base.WndProc(ref m);
        }

        private void Deactivate()
        {
            if (Active)
            {
                Active = false;
            }
        }
    }
}
