using System;
using System.ComponentModel;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Actions;


namespace Ixvivex.UI.Internal
{
    /// <summary>
    /// Tracks the current selection from registered providers, forwards changing and changed events
    /// to listeners, and records each change as an invisible undo step.
    /// </summary>
    [LabelDecorator("selectionService.labeler", IconId = "defaulticons.service.png")]
    [Service(typeof(ISelectionService), typeof(SelectionService),
             "ixvivex.ui.selectionService", "ixvivex.ui.internal", Name = "Selection Service")]
    [Experimental("Needs review and refactoring.")]
    internal sealed class SelectionService : Service, ISelectionService
    {
        #region Fields

        private readonly IUndoRedoManager m_UndoRedoManager;
        private const string OriginalName = "Selection Service";
        private readonly EventSupplier<SelectionChangeEventArgs> m_PreEventSupplier;
        private readonly EventSupplier<SelectionChangeEventArgs> m_PostEventSupplier;
        private bool m_SelectionChanged;
        private bool m_SelectionChanging;
        private ISelection m_CurrentSelection;

        #endregion
        #region Constructors

        public SelectionService(IUndoRedoManager undoRedoManager)
        {
            m_UndoRedoManager = undoRedoManager;
            m_PreEventSupplier = new EventSupplier<SelectionChangeEventArgs>(Log.GetLog(typeof(EventSupplier<SelectionChangeEventArgs>)));
            m_PostEventSupplier = new EventSupplier<SelectionChangeEventArgs>(Log.GetLog(typeof(EventSupplier<SelectionChangeEventArgs>)));
        }

        #endregion
        #region Properties

        /// <summary>
        /// Returns the current selection
        /// </summary>
        [HierarchyDecorator("currentSelection")]
        public ISelection CurrentSelection
        {
            // Before any provider reports a change, an empty selection is created and kept, so
            // this never returns null.
            get { return m_CurrentSelection ?? (m_CurrentSelection = new EmptySelection()); }
        }

        #endregion
        #region Methods

        #region ISelectionService Overrides

        bool ISelectionService.ContainsPreSelectionListener(string providerId, EventHandler<SelectionChangeEventArgs> listener)
        {
            return (m_PreEventSupplier.Contains(providerId, listener));
        }

        bool ISelectionService.ContainsPreSelectionListener(EventHandler<SelectionChangeEventArgs> listener)
        {
            return (m_PreEventSupplier.Contains(listener));
        }

        bool ISelectionService.ContainsPostSelectionListener(string providerId, EventHandler<SelectionChangeEventArgs> listener)
        {
            return (m_PostEventSupplier.Contains(providerId, listener));
        }

        bool ISelectionService.ContainsPostSelectionListener(EventHandler<SelectionChangeEventArgs> listener)
        {
            return (m_PostEventSupplier.Contains(listener));
        }

        #endregion
        public void Register(ISelectionProvider selectionProvider)
        {
            if (selectionProvider == null)
            {
                throw new ArgumentNullException("selectionProvider");
            }

            // Providers without an id are rejected, because listeners are notified by provider id.
            if (string.IsNullOrEmpty(selectionProvider.SelectionProviderId))
            {
                throw new ArgumentException("The selection providers Id is null or an empty string.");
            }

            // Register and Unregister only attach and detach handlers; registering a provider
            // twice attaches its handlers twice.
            selectionProvider.SelectionChanging += SelectionProviderSelectionChanging;
            selectionProvider.SelectionChanged += SelectionProviderSelectionChanged;
        }

        /// <summary>
        /// ... unregisters a provider whose selection state isn't
        /// any longer interesting (e.g. destroyed).
        /// </summary>
        /// <param name="selectionProvider">the selection provider</param>
        public void Unregister(ISelectionProvider selectionProvider)
        {
            if (selectionProvider == null)
            {
                throw new ArgumentNullException("selectionProvider");
            }

            if (string.IsNullOrEmpty(selectionProvider.SelectionProviderId))
            {
                throw new ArgumentException("The selection providers Id is null or an empty string.");
            }

            selectionProvider.SelectionChanging -= SelectionProviderSelectionChanging;
            selectionProvider.SelectionChanged -= SelectionProviderSelectionChanged;
        }


        ///<summary>
        /// Registers a listener for pre-selection events, i.e. non-fatal details 
        /// that indicate that the current selection is about to change.
        /// Listeners are called before the selection state of the provider changes.
        ///</summary>
        /// <param name="listener">The listener to be registered for  <see cref="ISelectionProvider.SelectionChanging"/>. </param>
        void ISelectionService.AddPreSelectionListener(string providerId,
                                                       EventHandler<SelectionChangeEventArgs> listener)
        {
            m_PreEventSupplier.Add(providerId, listener);
        }

        ///<summary>
        /// Registers a listener for pre-selection events, i.e. non-fatal details 
        /// that indicate that the current selection is about to change.
        /// Listeners are called before the selection state of the provider changes.
        ///</summary>
        /// <param name="listener">The listener to be registered for  <see cref="ISelectionProvider.SelectionChanging"/>. </param>
        void ISelectionService.AddPreSelectionListener(EventHandler<SelectionChangeEventArgs> listener)
        {
            m_PreEventSupplier.Add(listener);
        }

        ///<summary>
        /// Removes a listener that was previously registered using <see cref="AddPreSelectionListener(string,System.EventHandler{Ixvivex.UI.SelectionChangeEventArgs})"/>.
        ///</summary>
        /// <param name="listener">The listener to be removed.</param>
        void ISelectionService.RemovePreSelectionListener(string providerId,
                                                          EventHandler<SelectionChangeEventArgs> listener)
        {
            m_PreEventSupplier.Remove(providerId, listener);
        }

        ///<summary>
        /// Removes a listener that was previously registered using <see cref="AddPreSelectionListener(System.EventHandler{Ixvivex.UI.SelectionChangeEventArgs})"/>.
        ///</summary>
        /// <param name="listener">The listener to be removed.</param>
        void ISelectionService.RemovePreSelectionListener(EventHandler<SelectionChangeEventArgs> listener)
        {
            m_PreEventSupplier.Remove(listener);
        }

        ///<summary>
        /// Registers a post-selection listener. Post-selection events are fatal ones,
        /// i.e. the selection has already taken place and the registered
        /// listener will be notified about that.
        ///</summary>
        /// <param name="listener">the listener to register.</param>
        void ISelectionService.AddPostSelectionListener(string providerId,
                                                        EventHandler<SelectionChangeEventArgs> listener)
        {
            m_PostEventSupplier.Add(providerId, listener);
        }

        ///<summary>
        /// Registers a post-selection listener. Post-selection events are fatal ones,
        /// i.e. the selection has already taken place and the registered
        /// listener will be notified about that.
        ///</summary>
        /// <param name="listener">the listener to register.</param>
        void ISelectionService.AddPostSelectionListener(EventHandler<SelectionChangeEventArgs> listener)
        {
            m_PostEventSupplier.Add(listener);
        }

        ///<summary>
        /// Removes a post-selection listener that has been registered before. 
        ///</summary>
        /// <param name="listener">the listener to remove.</param>
        void ISelectionService.RemovePostSelectionListener(string providerId,
                                                           EventHandler<SelectionChangeEventArgs> listener)
        {
            m_PostEventSupplier.Remove(providerId, listener);
        }

        ///<summary>
        /// Removes a post-selection listener that has been registered before. 
        ///</summary>
        /// <param name="listener">the listener to remove.</param>
        void ISelectionService.RemovePostSelectionListener(EventHandler<SelectionChangeEventArgs> listener)
        {
            m_PostEventSupplier.Remove(listener);
        }

        #endregion
        #region Event Handlers

        ///<summary>
        /// Handles the event when the selection changed.
        ///</summary>
        private void SelectionProviderSelectionChanged(Object sender, SelectionChangeEventArgs e)
        {
            // Guards against re-entry: a changed event raised while listeners are being notified
            // is ignored, so nested selection changes are neither recorded nor forwarded.
            if (m_SelectionChanged)
            {
                return;
            }
            m_SelectionChanged = true;
            try
            {
                // The transaction is made invisible, so selection changes are restored by undo and
                // redo but are not named as steps of their own.
                var transaction = m_UndoRedoManager.CreateTransaction("Selection changed");
                transaction.MakeInvisible();
                // The action holds the previous and the new selection, and its setter writes the
                // field directly, so undo and redo restore the selection without raising events
                // again.
                m_UndoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<ISelection>(m_CurrentSelection,
                                                                                           e.Selection,
                                                                                           delegate(ISelection v)
                                                                                               {
                                                                                                   m_CurrentSelection =
                                                                                                       v;
                                                                                               }));
                try
                {
                    // The field is set before listeners run, so they see the new selection through
                    // CurrentSelection.
                    m_CurrentSelection = e.Selection;
                    m_PostEventSupplier.Notify(e.SelectionProvider.SelectionProviderId, e);
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // If a listener throws, the transaction is aborted and the exception
                    // propagates; the field keeps the new selection.
                    transaction.Abort(ex);
                    throw;
                }

            }
            finally
            {
                // The flag is cleared even on failure, so later changes are processed.
                m_SelectionChanged = false;
            }
        }

        ///<summary>
        /// Handles the pre-event of the selection changed.
        ///</summary>
        private void SelectionProviderSelectionChanging(Object sender, SelectionChangeEventArgs e)
        {
            // Same re-entry guard for the pre-event: changing events raised during notification
            // are dropped.
            if (m_SelectionChanging)
            {
                return;
            }
            m_SelectionChanging = true;
            try
            {
                m_PreEventSupplier.Notify(e.SelectionProvider.SelectionProviderId, e);
            }
            finally
            {
                m_SelectionChanging = false;
            }
        }

        #endregion
    }


    /// <summary>
    /// Keeps the undo and redo menu labels and tooltips matched to the top transaction of each
    /// stack.
    /// </summary>
    [Service(typeof(IUndoRedoActionUpdaterService), typeof(UndoRedoActionUpdaterService),
             "ixvivex.ui.services.undoRedoActionUpdater", "ixvivex.ui.internal")]
    public class UndoRedoActionUpdaterService : Service, IUndoRedoActionUpdaterService
    {
        private readonly IActionService m_ActionService;
        private readonly IUndoRedoManager m_UndoRedoManager;
        private readonly IUndoRedoStrategy m_UndoRedoStrategy;
        private IAction m_UndoAction;
        private IAction m_RedoAction;
        private bool m_Found;

        public UndoRedoActionUpdaterService(IActionService actionService, IUndoRedoManager undoRedoManager)
        {
            if (actionService == null)
            {
                throw new ArgumentNullException("actionService");
            }
            if (undoRedoManager == null)
            {
                throw new ArgumentNullException("undoRedoManager");
            }

            m_ActionService = actionService;
            m_UndoRedoManager = undoRedoManager;
            // The strategy is only available when the manager exposes one; without it the state
            // handler sets the plain labels.
            var undoRedoManagerStrategyAware = m_UndoRedoManager as IUndoRedoStrategyAware;
            if (undoRedoManagerStrategyAware != null)
            {
                m_UndoRedoStrategy = undoRedoManagerStrategyAware.UndoRedoStrategy;
            }
        }

        internal IAction UndoAction
        {
            get { return m_UndoAction; }
        }

        internal IAction RedoAction
        {
            get { return m_RedoAction; }
        }

        protected override void StartCore()
        {
            // With undo/redo disabled no actions are created and no handler is attached.
            if (!m_UndoRedoManager.Enabled)
            {
                return;
            }

            m_Found = m_ActionService.TryCreateAction("ixvivex.ui.workbench.actions.undo", out m_UndoAction);
            // The redo lookup runs even when the undo lookup succeeds, and the handler is attached
            // if at least one action exists.
            m_Found = m_ActionService.TryCreateAction("ixvivex.ui.workbench.actions.redo", out m_RedoAction) || m_Found;

            if (!m_Found)
            {
                return;
            }

            m_UndoRedoManager.StateChanged += UndoRedoManagerStateChanged;
            base.StartCore();
        }

        protected override void StopCore()
        {
            // StopCore repeats StartCore's checks, so it detaches only the handler that StartCore
            // attached.
            base.StopCore();
            if (!m_UndoRedoManager.Enabled)
            {
                return;
            }

            if (!m_Found)
            {
                return;
            }

            m_UndoRedoManager.StateChanged -= UndoRedoManagerStateChanged;
        }

        internal void UndoRedoManagerStateChanged(object sender, EventArgs e)
        {
            if (m_UndoAction != null)
            {
                // The label adds the description of the most recent transaction, for example
                // "Undo" followed by "Typing"; the stack's first element is the top.
                m_UndoAction.Label = m_UndoRedoStrategy != null && m_UndoRedoStrategy.CanUndo
                                         ? String.Format("{0} {1}", Resources.Messages.UndoLabel, m_UndoRedoStrategy.UndoStack.First().TransactionInfo.Description)
                                         : Resources.Messages.UndoLabel;

            // The tooltip drops '&', which marks the mnemonic in the label.
            m_UndoAction.Tooltip = m_UndoAction.Label.Replace("&", String.Empty);
            }

            if (m_RedoAction != null)
            {
                m_RedoAction.Label = m_UndoRedoStrategy != null && m_UndoRedoStrategy.CanRedo
                                         ? String.Format("{0} {1}", Resources.Messages.RedoLabel, m_UndoRedoStrategy.RedoStack.First().TransactionInfo.Description)
                                         : Resources.Messages.RedoLabel;
                m_RedoAction.Tooltip = m_RedoAction.Label.Replace("&", String.Empty);
            }
        }
    }
}
