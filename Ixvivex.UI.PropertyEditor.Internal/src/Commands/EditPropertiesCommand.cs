/*
 * Opens the property editor on the elements selected in the command arguments, optionally showing
 * a named page first. Execute fails early when no selection can be read from the arguments, then
 * handles an optional "showView" parameter, and finally passes the selection to the property
 * editor service as a single object or as an object array.
 */
using System.Collections;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.UI.PropertyEditor.Internal.Properties;
using Ixvivex.UI.Workbench;
using Resources = Ixvivex.UI.PropertyEditor.Internal.Properties.Resources;

namespace Ixvivex.UI.PropertyEditor.Internal.Commands
{
    [ExecutableDescription(typeof(Resources), "EditPropertiesCommandDescription")]
    [VisibilityTransactionContext(false)]
    internal sealed class EditPropertiesCommand : IExecutable
    {
        #region Constructors & Destructor

        public EditPropertiesCommand(IPropertyEditorService propertyEditorService, IPageService pageService)
        {
            m_PropertyEditorService = propertyEditorService;
            m_PageService = pageService;
        }

        #endregion

        #region IExecutable Members

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            // Stays null unless the "showView" parameter is present; the final return turns null
            // into a plain success.
            IExecutionResult result = null;
            ICollection scope;
            if (ObjectSelection.TryGetSelectedElements(arguments, out scope) == false)
            {
                return ExecutionResult.CreateFailure(Resources.EditPropertiesExecuteNoItemsSelected);
            }

            IParameter parameter;
            if (arguments.TryGetParameter("showView", out parameter) == true)
            {
                var viewName = parameter.AsNonEmptyString();
                // A null page from Show makes the result a failure, but execution still goes on to
                // open the editor, so the caller can receive a failure while properties are shown.
                result = (m_PageService.Show(viewName) == null) ?
                    ExecutionResult.CreateFailure(string.Format(Resources.EditPropertiesExecuteViewNotAvailable, viewName)) :
                    ExecutionResult.CreateSuccess();
            }

            var objectArray = new ArrayList(scope);

            // A single element is passed unwrapped. Any other count, including an empty scope,
            // takes the else branch as an object array; for example, three elements become an
            // object[] of length three.
            if (scope.Count == 1)
            {
                m_PropertyEditorService.EditProperties(objectArray[0], DisplayMode.Default);
            }
            else
            {
                var multipleObjects = objectArray.ToArray();
                m_PropertyEditorService.EditProperties(multipleObjects, DisplayMode.Default);
            }

            return result ?? ExecutionResult.CreateSuccess();
        }

        #endregion

        #region Private: Properties

        private readonly IPropertyEditorService m_PropertyEditorService;
        private readonly IPageService m_PageService;

        #endregion
    }
}
