/*
 * Base for commands that act on a navigator shown in a view. Execute first finds the target view
 * part. It uses a "navigatorViewId" taken from the arguments or from an action argument, or else
 * the page's selected part. It then checks that the view implements INavigatorAware and has a
 * non-null navigator. On success it stores the arguments for subclasses and runs DoWork between
 * BeginUpdate and EndUpdate. Each failed check returns an aborted result with its own message.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Navigator.Internal.Resources;
using Ixvivex.UI.Workbench;

namespace Ixvivex.UI.Navigator.Internal.Commands
{
    internal abstract class NavigatorAwareCommand : IExecutable
    {
        private readonly IPageService m_PageService;

        protected NavigatorAwareCommand(IPageService pageService)
        {
            m_PageService = pageService;
        }

        protected abstract void DoWork(INavigator navigator);

        protected IPageService PageService
        {
            get { return m_PageService; }
        }

        /// <summary>
        /// Set just before DoWork runs, so subclasses can read extra arguments such as "depth". It
        /// keeps the last call's arguments afterwards.
        /// </summary>
        protected IExecutionArguments ExecutionArguments
        {
            get; private set;
        }

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            IViewPart viewPart;
            if(TryGetViewPart(arguments, out viewPart))
            {
                var navigatorAware = viewPart.View as INavigatorAware;
                if(navigatorAware != null)
                {
                    if(navigatorAware.Navigator != null)
                    {
                        ExecutionArguments = arguments;
                        try
                        {
                            // It is critical that we use the nested update function and that all our traversal/modification operations occure
                            // inside the batch update block to make sure the navigator state is handled correctly every time
                            navigatorAware.Navigator.BeginUpdate();
                            DoWork(navigatorAware.Navigator);
                        }
                        finally
                        {
                            // Runs even if DoWork throws, so every BeginUpdate is matched and the
                            // navigator is not left inside an update block.
                            navigatorAware.Navigator.EndUpdate();
                        }
                        return ExecutionResult.CreateSuccess();
                    }

                    return ExecutionResult.CreateAbortedDueToInvalidArguments(Messages.ExecuteNavigatorAwareCommandNoNavigator);
                }

                return ExecutionResult.CreateAbortedDueToInvalidArguments(Messages.ExecuteNavigatorAwareCommandIsNotNavigatorAwarePart);
            }

            return ExecutionResult.CreateAbortedDueToInvalidArguments(Messages.ExecuteNavigatorAwareCommandNotAViewPart);
        }

        /// <summary>
        /// Returns false when nothing matches. When an id is given, the selected part is checked
        /// first, then AvailableViews in order, and the first part whose Id equals the id exactly
        /// is taken.
        /// </summary>
        private bool TryGetViewPart(IExecutionArguments executionArguments, out IViewPart viewPart)
        {
            viewPart = null;

            var currentViewPart = PageService.SelectedPart as IViewPart;

            // If the command was triggered by an action that has the view id defined in its parameters...
            IParameter navigatorViewIdParameter;
            if(!TryGetNavigatorViewIdParameter(executionArguments, out navigatorViewIdParameter))
            {
                // We use the currently selected part
                viewPart = currentViewPart;
                // With no id, success depends only on the selected part being a view part.
                return viewPart != null;
            }
            else
            {
                var viewId = navigatorViewIdParameter.AsString;
                // If a view with that id was found...
                if(currentViewPart != null && currentViewPart.Id == viewId)
                {
                    // OK
                    viewPart = currentViewPart;
                }
                else
                {
                    // If an id is given but no view part has it, the command aborts with the
                    // not-a-view-part message, even when a view is selected.
                    foreach(IViewPart availableViewPart in PageService.AvailableViews)
                    {
                        if(availableViewPart.Id == viewId)
                        {
                            // OK
                            viewPart = availableViewPart;
                            break;
                        }
                    }
                }
            }

            return viewPart != null;
        }

        /// <summary>
        /// A direct "navigatorViewId" argument wins over one carried by an "action" argument whose
        /// value is an IAction. Any other action value is ignored.
        /// </summary>
        private bool TryGetNavigatorViewIdParameter(IExecutionArguments executionArguments, out IParameter navigatorViewIdParameter)
        {
            if(executionArguments.TryGetParameter("navigatorViewId", out navigatorViewIdParameter))
            {
                return true;
            }

            IParameter actionParameter;
            if(executionArguments.TryGetParameter("action", out actionParameter))
            {
                var action = actionParameter.Value as IAction;
                if(action != null)
                {
                    if(action.TryGetParameter("navigatorViewId", out navigatorViewIdParameter))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
