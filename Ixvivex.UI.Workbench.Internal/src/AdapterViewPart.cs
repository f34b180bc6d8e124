/*
 * Lets a plain WinForms control stand in as a workbench view part. Adapt is the entry point: it
 * accepts only a Control, wraps it in a ViewBase that becomes both Controller and the part's View,
 * and marks the part activated. Control, Adapted and CreateController all read back that one
 * wrapper, so they need Adapt to have run first. Name falls back to the controller's extension
 * name when no name was set.
 */
using System;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI;

namespace Ixvivex.UI.Workbench.Internal
{
    internal class AdapterViewPart: ViewPart, IAdapter
    {
        /// <summary>
        /// Assigned only in Adapt and stays null until then.
        /// </summary>
        private IView m_Controller;

        public AdapterViewPart(ViewConfiguration cfg, IObjectBuilderService objectBuilder, ISelectionService selectionSvc, IPageService pageSvc, ILogProvider logProvider, IUndoRedoManager undoRedoManager)
            : base(cfg, objectBuilder, selectionSvc, pageSvc, logProvider, undoRedoManager)
        {
        }

        public IView Controller
        {
            get { return m_Controller; }
        }

        public Control Control
        {
            // Goes through Controller, so this fails until Adapt has set it.
            get { return Controller.Widget; }
        }

        public IView CreateController()
        {
            // Hands back the wrapper built by Adapt instead of making a new one, so it is null
            // before Adapt.
            return Controller;
        }

        public override string Name
        {
            get
            {
                if (Controller is IExtensionAware && String.IsNullOrEmpty(base.Name))
                {
                    // The name goes through the setter, so later reads find it in base.Name and
                    // skip this branch.
                    Name = ((IExtensionAware)Controller).Extension.Name;
                }

                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        public Type AdaptedType
        {
            get
            {
                return typeof(Control);
            }
        }

        public void Adapt(object adaptee)
        {
            Control control = adaptee as Control;
            if (control != null)
            {
                // Every call makes a new wrapper, so adapting a second control drops the first
                // one. The wrapper is the part's view, so Widget answers the control. The part is
                // marked as activated right away.
                m_Controller = new ViewBase(control);
                View = m_Controller;
                State = WorkbenchPartState.Activated;
                return;
            }

            // A null adaptee also ends here, since null as Control is null.
            throw new NotSupportedException("Adaptee must be of Type System.Windows.Forms.Control.");
        }

        public object Adapted
        {
            get { return Controller.Widget; }
        }
    }
}
