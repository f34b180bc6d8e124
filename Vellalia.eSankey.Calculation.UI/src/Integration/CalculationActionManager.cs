/*
 * Builds the plug-in's action tree once, in the constructor, and hands the same array to the host
 * on every request. Each CalculationAction gets an id, a label, two flags, a delegate that takes
 * the model and process ids, and the dialog service with the message and caption for a failed run.
 * Calculate, reset calculation and edit specification run inside
 * CalculationSankeyManager.ChangeData, so the host hears before and after their change. Clear,
 * advanced and reset process call their services directly. The one visibility handler,
 * HiddenHandler, is keyed by s_Internal, and no enablement handlers are supplied.
 */
using System;
using System.Linq;
using Vellalia.Core;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.UI.Calculation;
using Vellalia.eSankey.Calculation.UI.ProcessSpecification;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Actions;
using Vellalia.eSankey.Plugin.Contract.UserInterface.GraphicalComponents;
using CalculationResources = Vellalia.eSankey.Calculation.Properties.Resources;

namespace Vellalia.eSankey.Calculation.UI.Integration
{
    /// <summary>
    /// The plug-in's actions as the host shows them: a "Calculation" menu (calculate, reset the
    /// calculation, clear the error messages), the process context menu (edit the specification,
    /// reset the process) and the double click on a process, which edits its specification. The
    /// advanced calculation is internal: its menu item is never visible, but the host can run it.
    /// </summary>
    [IoC]
    internal class CalculationActionManager : IActionManager
    {
        /// <summary>
        /// Ties the separator and the advanced item to HiddenHandler. GetVisibilityHandler finds
        /// the handler by comparing ids, so the elements and HiddenHandler.Id must use this one
        /// value.
        /// </summary>
        private static readonly VisibilityHandlerId s_Internal = new VisibilityHandlerId("vellalia.esankey.calculation.internal");
        private readonly ActionElement[] m_Elements;
        /// <summary>
        /// The only visibility handler. GetVisibilityHandlers and GetVisibilityHandler both read
        /// this array.
        /// </summary>
        private readonly IVisibilityHandler[] m_VisibilityHandlers = { new HiddenHandler() };

        public CalculationActionManager(IPerformCalculation performCalculation, IResetCalculation resetCalculation,
            IClearErrorMessages clearErrorMessages, IToggleAdvancedCalculation toggleAdvancedCalculation,
            IShowProcessSpecification showProcessSpecification, IResetProcessService resetProcessService,
            IDialogService dialogService, CalculationSankeyManager sankeyManager)
        {
            // The calculation runs between SankeyDataChanging and SankeyDataChanged for the
            // model's document. The process id is ignored.
            var calculate = new CalculationAction("vellalia.esankey.calculation.calculate", "Calculate", true, false,
                (modelId, processId) => sankeyManager.ChangeData(modelId, () => performCalculation.Calculate(modelId)),
                dialogService, CalculationResources.UnableToExecuteCalculationActionMessage, CalculationResources.UnableToExecuteCalculationCaption);
            // The reset is wrapped in ChangeData like the calculation, so listeners see the same
            // pair of events around it.
            var reset = new CalculationAction("vellalia.esankey.calculation.reset", "Reset Calculation", true, false,
                (modelId, processId) => sankeyManager.ChangeData(modelId, () => resetCalculation.Reset(modelId)),
                dialogService, CalculationResources.UnableToExecuteCalculationActionMessage, CalculationResources.UnableToExecuteCalculationCaption);
            // This runs outside ChangeData, so no sankey data events are raised for it. Its
            // failure message differs from the calculation's.
            var clear = new CalculationAction("vellalia.esankey.calculation.clearErrorMessages", "Clear Error Messages", true, false,
                (modelId, processId) => clearErrorMessages.Clear(modelId),
                dialogService, CalculationResources.UnableToClearErrorMessagesActionMessage, CalculationResources.UnableToExecuteCalculationCaption);
            // The third flag is false only for this action. The delegate ignores both ids, which
            // fits its element being bound to ActionParameterResolverIds.None.
            var advanced = new CalculationAction("vellalia.esankey.calculation.advancedCalculation", "Advanced Calculation...", false, false,
                (modelId, processId) => toggleAdvancedCalculation.GetUserConfirmation(),
                dialogService, CalculationResources.UnableToExecuteCalculationActionMessage, CalculationResources.UnableToExecuteCalculationCaption);
            // The fourth flag is true only here and for resetProcess, the two actions bound to a
            // process. The dialog runs inside ChangeData.
            var specify = new CalculationAction("vellalia.esankey.calculation.specifyProcess", "Edit Process Specification...", true, true,
                (modelId, processId) => sankeyManager.ChangeData(modelId, () => showProcessSpecification.ShowProcessFor(modelId, processId)),
                dialogService, CalculationResources.UnableToSpecifyProcessActionMessage, CalculationResources.UnableToSpecifyProcessAdvancedActionCaption);
            // Reset takes the process id before the model id. It runs outside ChangeData.
            var resetProcess = new CalculationAction("vellalia.esankey.calculation.resetProcess", "Reset Process", true, true,
                (modelId, processId) => resetProcessService.Reset(processId, modelId),
                dialogService, CalculationResources.UnableToExecuteResetProcessActionMessage, CalculationResources.UnableToExecuteResetProcessAction);

            // The resolver that supplies only the document.
            var document = ActionParameterResolverIds.DocumentId;
            // The resolver that supplies the process under the context menu or double click,
            // together with its document. The specify and resetProcess delegates need it to get a
            // process id.
            var process = ActionParameterResolverIds.ContextRelatedProcessIdAndDocumentId;
            // The numbers order the items within their menu. The separator (3) and the advanced
            // item (4) both carry s_Internal, so they are hidden together. The specify action is
            // reused for the double click, so both gestures run the same delegate.
            m_Elements = new[]
            {
                ActionElement.CreateMainMenu("Calculation", 100).SetChildren(new[]
                {
                    ActionElement.CreateActionSubMenu("Calculate", 0, calculate, document, shortcut: "F9"),
                    ActionElement.CreateActionSubMenu("Reset Calculation", 1, reset, document),
                    ActionElement.CreateActionSubMenu("Clear Error Messages", 2, clear, document),
                    ActionElement.CreateMenuSeparator(3, s_Internal),
                    ActionElement.CreateActionSubMenu("Advanced Calculation...", 4, advanced, ActionParameterResolverIds.None, visibilityHandlerId: s_Internal)
                }),
                ActionElement.CreateActionContextMenu("Edit Process Specification...", 0, ContextMenuType.Node, specify, process),
                ActionElement.CreateActionContextMenu("Reset Process", 1, ContextMenuType.Node, resetProcess, process),
                ActionElement.CreateDoubleClick(specify, DoubleClickContext.Node, process)
            };
        }

        /// <summary>
        /// Returns the array built in the constructor, the same instance on every call.
        /// </summary>
        public ActionElement[] GetActionElements()
        {
            return m_Elements;
        }

        public IEnablementHandler[] GetEnablementHandlers()
        {
            // A new empty array, since the plug-in supplies no enablement handlers.
            return new IEnablementHandler[0];
        }

        public IEnablementHandler GetEnablementHandler(EnablementHandlerId id)
        {
            // Null for every id.
            return null;
        }

        public IVisibilityHandler[] GetVisibilityHandlers()
        {
            return m_VisibilityHandlers;
        }

        public IVisibilityHandler GetVisibilityHandler(VisibilityHandlerId id)
        {
            // Null for any id other than s_Internal.
            return m_VisibilityHandlers.FirstOrDefault(h => h.Id == id);
        }

        /// <summary>
        /// Hides the internal actions from the user.
        /// </summary>
        private class HiddenHandler : IVisibilityHandler
        {
            /// <summary>
            /// The accessors are empty: subscribers are not kept, so no VisibilityChanged event
            /// ever reaches them, which matches a visibility that never changes.
            /// </summary>
            public event EventHandler<EventArgs> VisibilityChanged
            {
                add { }
                remove { }
            }

            public VisibilityHandlerId Id => s_Internal;

            /// <summary>
            /// False both in general and for every parameter set below, so the elements tagged with
            /// s_Internal stay hidden.
            /// </summary>
            public bool Visible => false;

            public bool VisibleFor(ActionParameterContainer parameters)
            {
                return false;
            }
        }
    }
}
