using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.WinForms.UA.Help;
using Ixvivex.Core.Utilities.Enumerable;

namespace Ixvivex.UI.Workbench.Internal.UA.Help
{
    internal class WorkbenchHelpContextActivator : WinFormsHelpContextActivator
    {
        #region Private Properties
        private IPageService PageService { get; set; }
        /// <summary>
        /// Read on each access, so it follows the currently selected part.
        /// </summary>
        private IWorkbenchPart Root
        {
            get
            {
                return PageService.SelectedPart;
            }
        }
        #endregion
        #region Constructors

        public WorkbenchHelpContextActivator(IPageService pageService)
        {
            PageService = pageService;
        }

        #endregion
        /// <summary>
        /// Creates the initial parameter.
        /// </summary>
        protected override IEnumerable<IParameter> CreateInitialParameter()
        {
            return new EmptyEnumerable<IParameter>();
        }

        protected override IEnumerable<Core.Runtime.Parameterization.IParameter> CreateInitialParameter(IEnumerable<Core.Runtime.Parameterization.IParameter> parameters)
        {
            return parameters;
        }

        /// <summary>
        /// The list runs outermost first. A null or non-Control widget, or one whose top-level
        /// control is not a Form, gives an empty list.
        /// </summary>
        protected override IList<object> CreateControlHierarchy(object focusedWidget)
        {
            IList<object> list = new List<object>();
            Control root;

            if ((focusedWidget != null) && TryCastToControl(focusedWidget, out root))
            {
                Form childForm = root.TopLevelControl as Form;
                // Non-modal forms that are not IDialog are walked up to the selected part's
                // widget. Example: a focused text box inside a panel under Root.Widget gives
                // [Root.Widget, panel, text box].
                if ((childForm != null) && (childForm.Modal == false && !(childForm is IDialog)))
                {
                    // In case if the workbench widget provides a BindingContext which handles
                    // the traversal of the widgets we have to make sure, that after the binding context resolving
                    // the workbench widget is always aded to the control hierarchy. To ensure the priority
                    // of the resolving of the focusedWidget is is traversed first up the hierarchy.
                    while (!root.Equals(Root.Widget))
                    {
                        list.Insert(0, root);
                        // If the chain ends before reaching Root.Widget, everything collected is
                        // dropped, but Root.Widget is still added, so the result is only that
                        // widget.
                        if (root.Parent == null)
                        {
                            list.Clear();
                            break;
                        }
                        root = root.Parent;
                    }
                    list.Insert(0, Root.Widget);
                }
                else if (childForm != null && (childForm.Modal || childForm is IDialog))
                {
                    // Modal forms and dialogs are walked up to their own form instead of the
                    // workbench. A broken parent chain returns an empty list.
                    Control topLevelControl = root.TopLevelControl;
                    while (!root.Equals(topLevelControl))
                    {
                        list.Insert(0, root);
                        root = root.Parent;
                        if (root == null)
                        {
                            return new List<object>();
                        }
                    }
                    list.Insert(0, topLevelControl);
                }
            }
            return list;
        }
    }
}
