/*
 * Opens the property editor for whatever the selection service currently holds, and chooses how to
 * pass it by the selection's type. Execute tests for a single-object selection first, then for a
 * structured one, and otherwise hands over the selection object itself. It returns success on
 * every path.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.PropertyEditor.Internal.Properties;
using Resources = Ixvivex.UI.PropertyEditor.Internal.Properties.Resources;

namespace Ixvivex.UI.PropertyEditor.Internal.Commands
{
    [ExecutableDescription(typeof(Resources), "ShowDefaultPropertyEditorCommandDescription")]
    internal sealed class ShowDefaultPropertyEditorCommand : IExecutable
    {
        #region Constructors & Destructor

        public ShowDefaultPropertyEditorCommand(IPropertyEditorService propertyEditorService,
                                                UI.ISelectionService selectionService)
        {
            m_PropertyEditorService = propertyEditorService;
            m_SelectionService = selectionService;
        }

        #endregion

        #region IExecutable

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            IObjectSelection selection;

            // This check runs before the IStructuredSelection check, so a selection that
            // implements both is edited as its one SelectedElement.
            if ((selection = m_SelectionService.CurrentSelection as IObjectSelection) != null)
            {
                m_PropertyEditorService.EditProperties(selection.SelectedElement, DisplayMode.Default);
                return ExecutionResult.CreateSuccess();
            }

            IStructuredSelection structSelection;
            if ((structSelection = m_SelectionService.CurrentSelection as IStructuredSelection) != null)
            {
                // The array is sized from Count and filled by CopyTo, so the editor receives a
                // plain object[]; for example, two selected items give an array of length two.
                var selectedItems = new Object[structSelection.SelectedElements.Count];
                structSelection.SelectedElements.CopyTo(selectedItems, 0);

                m_PropertyEditorService.EditProperties(selectedItems, DisplayMode.Default);
                return ExecutionResult.CreateSuccess();
            }

            // In the fallback case, whatever CurrentSelection returns is passed on unchanged and
            // without inspection.
            m_PropertyEditorService.EditProperties(m_SelectionService.CurrentSelection, DisplayMode.Default);
            return ExecutionResult.CreateSuccess();
        }

        #endregion

        #region Private: Properties

        private readonly IPropertyEditorService m_PropertyEditorService;
        private readonly UI.ISelectionService m_SelectionService;

        #endregion
    }
}
