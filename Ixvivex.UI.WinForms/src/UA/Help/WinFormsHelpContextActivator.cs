using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using Ixvivex.UI.UA.Help;
using Ixvivex.UI.Dialogs;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.WinForms.UA.Help
{
    /// <summary>
    /// Represents a help context activator for .NET windows forms.
    /// </summary>
    public abstract class WinFormsHelpContextActivator : HelpContextActivator, ISupportDynamicHelp
    {
        /// <summary>
        /// Taken from DynamicHelpMessageFilter, so every activator switches the same shared filter.
        /// </summary>
        private DynamicHelpMessageFilter m_DynamicHelpMessageFilter;

        /// <summary>
        /// Win32 GetFocus returns the focused window of the calling thread's queue, or zero when
        /// there is none.
        /// </summary>
        [DllImport("user32")]
        private static extern IntPtr GetFocus();

        private IntPtr? m_CurrentHandle;

        /// <summary>
        /// Returns the focused window.
        /// </summary>
        /// <param name="focusedComponent">The object representing the focused window.</param>
        /// <returns><c>true</c> if find a focused component, otherwise <c>false</c>.</returns>
        protected override bool TryGetFocusedComponent(IEnumerable<IParameter> parameters, out object focusedComponent)
        {
            // first check if the focused widget was already parameterized!!!
            //e.g. ContextMenu Help where the selected widget should be the focused widget instead of the ContextMenu window.
            if (!Parameter.TryFindValueForParameter(parameters, "HelpFocusedWidget", out focusedComponent))
            {
                // next find the focused widget for the given Handle (Mono has no user32: there the
                // open forms are asked)...
                m_CurrentHandle = Type.GetType("Mono.Runtime") == null ? GetFocus() : GetFocusedHandle(Application.OpenForms.Cast<Control>());
                // Also maps a child window's handle to its owning control. A zero handle gives
                // null, so the method returns false.
                focusedComponent = Control.FromChildHandle(m_CurrentHandle.GetValueOrDefault());
            }
            return focusedComponent != null;
        }

        private static IntPtr GetFocusedHandle(IEnumerable<Control> controls)
        {
            foreach (Control control in controls)
            {
                IntPtr handle = control.Focused ? control.Handle : GetFocusedHandle(control.Controls.Cast<Control>());
                if (handle != IntPtr.Zero)
                {
                    return handle;
                }
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Builds "Namespace.Name.….ComponentName" from hierarchy[0] down to the component, using
        /// each control's name or, if that is empty, its type name. Example: root "Main" in
        /// namespace N holding "okButton" gives "N.Main.okButton".
        /// </summary>
        protected override bool TryGetPathFromRootToControl(object component, IList<object> hierarchy, out string path)
        {
            path = string.Empty;
            var result = true;
            Control hierarchyItem;

            int index = 0;
            result = TryCastToControl(hierarchy[0], out hierarchyItem);

            if (result)
            {
                path += hierarchyItem.GetType().Namespace + ".";

                while (hierarchyItem != component && index < hierarchy.Count && result)
                {
                    path += GetControlNameOrTypeName(hierarchyItem) + ".";
                    index++;
                    result = TryCastToControl(hierarchy[index], out hierarchyItem);
                }
            }

            IDialog dialog;
            // A dialog's context replaces whatever path was built, even when building failed.
            if (TryCastToDialog(component, out dialog))
            {
                path = dialog.Context;
                return true;
            }

            // if the last item is reached, so return true.
            Control componentAsControl;
            if (result && TryCastToControl(component, out componentAsControl))
            {
                path += GetControlNameOrTypeName(componentAsControl);
                return true;
            }

            // the component is no control, so return false
            return false;
        }

        public string GetControlNameOrTypeName(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            // if the name is not empty.
            if (!string.IsNullOrEmpty(control.Name))
            {
                return control.Name;
            }

            // return the type name.
            return control.GetType().Name;
        }

        public override bool CanActivate(IEnumerable<IParameter> parameters)
        {
            object focusedComponent;
            if (!TryGetFocusedComponent(parameters, out focusedComponent))
            {
                return false;
            }
            Control componentAsControl;
            if (!TryCastToControl(focusedComponent, out componentAsControl))
            {
                return false;
            }
            // Focus inside hosted WPF content reports the ElementHost itself, so such focus never
            // activates this activator.
            if (componentAsControl is ElementHost)
            {
                return false; // Necessary, because the focussed item is not helpful (namely ElementHost)
            }
            // Accepted when the root is in the control's hierarchy or, failing that, is its
            // top-level control.
            if (CreateControlHierarchy(focusedComponent).Any(component => component.Equals(RootComponent)))
            {
                return true;
            }
            if(RootComponent.Equals(componentAsControl.TopLevelControl))
            {
                return true;
            }
            return false;
        }

        protected bool TryCastToControl(object component, out Control control)
        {
            control = component as Control;
            return control != null;
        }

        private bool TryCastToDialog(object component, out IDialog control)
        {
            control = component as IDialog;
            return control != null;
        }

        public void ActivateDynamicHelp()
        {
            // The filter is fetched once and kept. Repeated activation is harmless because
            // Activate also checks Active.
            if (m_DynamicHelpMessageFilter == null)
            {
                if (DynamicHelpMessageFilter.TryGetDynamicHelpMessageFilter(out m_DynamicHelpMessageFilter) == false)
                {
                    return;                    
                }
            }

            if (m_DynamicHelpMessageFilter.Active == false)
            {
                m_DynamicHelpMessageFilter.Activate();
            }
        }

        public void DeactivateDynamicHelp()
        {
            if (m_DynamicHelpMessageFilter != null)
            {
                if (m_DynamicHelpMessageFilter.Active)
                {
                    m_DynamicHelpMessageFilter.Deactivate();
                }
            }
        }
    }
}
