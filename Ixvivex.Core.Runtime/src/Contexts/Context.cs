/*
 * Implements a named, activatable context whose activation changes can be recorded for undo and
 * redo. Its id, name, description and parent id come from a configuration object. That object is
 * supplied either by the id constructor or by a single Configure call, and it must be present
 * before those properties are read. Activate and Deactivate can open an undo transaction through
 * the context service and record the property changes. They then run the overridable DoActivate or
 * DoDeactivate hook, update Active, raise Changed followed by OnActivation or OnDeactivation, and
 * commit. A failure aborts the transaction and rethrows.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.Contexts
{
    /// <summary>
    /// Provides a context of certain logical statement in an application running on Platform.
    /// </summary>
    public class Context : IContext
    {
        /// <summary>
        /// When undo is enabled this service must implement both IUndoRedoManagerAware and
        /// ISyncable, because it is cast to each of them.
        /// </summary>
        private readonly IContextService m_ContextService;
        private IUndoRedoManager m_UndoRedoManager;
        private IContextConfiguration m_Cfg;
        /// <summary>
        /// Defaults to true, so undo recording is on unless a caller turns it off before calling
        /// Activate or Deactivate.
        /// </summary>
        private bool m_UndoRedoEnabled = true;

        /// <summary>
        /// Never changed in this class, so Defined always reports true.
        /// </summary>
        private bool m_Defined = true;

        public Context(IContextService contextService)
        {
            m_ContextService = contextService;
        }

        public Context([Localizable(false)] string id, IContextService contextService)
            : this(contextService)
        {
            // A configuration is created here from the id, so a later Configure call on this
            // instance throws WriteOnceViolatedException.
            m_Cfg = new ContextConfiguration(id);
        }

        private IUndoRedoManager UndoRedoManager
        {
            // Resolved on first use and cached; the service is asked only once, even if its
            // manager changes later.
            get { return m_UndoRedoManager ?? (m_UndoRedoManager = ((IUndoRedoManagerAware)m_ContextService).UndoRedoManager); }
        }

        /// <summary>
        /// Specifies whether the context is allowed to add undo/redo actions or not.
        /// </summary>
        public bool UndoRedoEnabled
        {
            get { return m_UndoRedoEnabled; }
            set { m_UndoRedoEnabled = value; }
        }
        #region IContext Members

        public string ParentId 
        {
            get { return m_Cfg.ParentId; }
        }

        /// <summary>
        /// Set by Activate to the data it is given and cleared to null by Deactivate; derived
        /// classes can also set it.
        /// </summary>
        public object ActivationData { get; protected set; }

        public event EventHandler OnActivation;

        public event EventHandler OnDeactivation;

        #endregion

        #region INamedHandleObject Members

        public string Name
        {
            get { return m_Cfg.Name; }
        }

        public string Description
        {
            get { return m_Cfg.Description; }
        }

        #endregion

        #region IIdentifiable Members

        public string Id
        {
            get { return m_Cfg.Id; }
        }

        #endregion

        #region IConfigurable Implementation

        /// <summary>
        /// Configuration is write-once. A null argument throws ArgumentNullException, and a second
        /// call, or any call after the id constructor, throws WriteOnceViolatedException.
        /// </summary>
        public void Configure(IContextConfiguration cfg)
        {
            if (cfg == null)
                throw new ArgumentNullException("cfg");

            if (m_Cfg != null)
                throw new WriteOnceViolatedException("m_Cfg");

            m_Cfg = cfg;
        }

        #endregion

        #region IContext Implementation

        public void Activate(object activationData)
        {
            ITransaction transaction = null;

            if (UndoRedoEnabled)
            {
                // The transaction is created before the actions are added, so the actions recorded
                // below belong to it; the "Invisible" entry is stored in the transaction's context
                // data.
                transaction = UndoRedoManager.CreateTransaction(string.Format("Activate Context '{0}'", Id));

                transaction.Context.AddData("Invisible", true);

                // Only real changes are recorded. Activating an already active context again with
                // equal data adds no actions, though the transaction is still created and
                // committed.
                if (!Equals(ActivationData, activationData))
                {
                    UndoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<object>(
                        ActivationData,
                        activationData,
                        v => ActivationData = v,
                        (ISyncable)m_ContextService));
                }

                if (Active != true)
                {
                    UndoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<bool>(
                        false,
                        true,
                        v => Active = v,
                        (ISyncable)m_ContextService));
                }
            }

            // Assigned before the try block, so ActivationData already holds the new value while
            // DoActivate runs.
            ActivationData = activationData;

            try
            {
                DoActivate(activationData);

                // Active is set before OnChanged because OnChanged reads it to choose between
                // OnActivation and OnDeactivation.
                Active = true;

                OnChanged(ContextChangedType.ActivationChanged);

                if (UndoRedoEnabled && transaction != null)
                    transaction.Commit();
            }
            catch (Exception e)
            {
                // The transaction is aborted only while it is still started, and the original
                // exception is always rethrown.
                if (UndoRedoEnabled && transaction != null && transaction.TransactionInfo.State == TransactionState.Started)
                    transaction.Abort(e);

                throw;
            }
        }

        /// <summary>
        /// Raises Changed first and then, only for ActivationChanged, one of the two activation
        /// events. For example, right after Deactivate sets Active to false, the OnDeactivation
        /// listeners are called.
        /// </summary>
        private void OnChanged(ContextChangedType changedType)
        {
            var h = Changed;

            if (h != null)
                h(this, new ContextChangedEventArgs(this, changedType));

            if (changedType == ContextChangedType.ActivationChanged)
            {
                var k = Active ? OnActivation : OnDeactivation;

                if (k != null)
                    k(this, new EventArgs());
            }
        }

        public bool Active { get; protected set; }

        public void Deactivate()
        {
            ITransaction transaction = null;

            if (UndoRedoEnabled)
            {
                transaction = UndoRedoManager.CreateTransaction(string.Format("Deactivate Context '{0}'", Id));

                transaction.Context.AddData("Invisible", true);

                // The undo action restores the previous data; when the data is already null
                // nothing is recorded, because the value would not change.
                if (ActivationData != null)
                {
                    UndoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<object>(
                        ActivationData,
                        null,
                        v => ActivationData = v, (ISyncable)m_ContextService));
                }

                if (Active != false)
                {
                    UndoRedoManager.AddUndoRedoAction(new UndoRedoPropertyAction<bool>(
                        true,
                        false,
                        v => Active = v, (ISyncable)m_ContextService));
                }
            }

            // Cleared before DoDeactivate runs, so the hook cannot read the previous activation
            // data from the property.
            ActivationData = null;

            try
            {
                DoDeactivate();

                Active = false;

                OnChanged(ContextChangedType.ActivationChanged);

                if (UndoRedoEnabled && transaction != null)
                    transaction.Commit();
            }
            catch (Exception e)
            {
                // Same failure handling as in Activate: only a transaction still in the Started
                // state is aborted, and the exception is then rethrown.
                if (UndoRedoEnabled && transaction != null && transaction.TransactionInfo.State == TransactionState.Started)
                    transaction.Abort(e);

                throw;
            }
        }
        #endregion

        #region Protected Methods

        public event EventHandler<ContextChangedEventArgs> Changed;

        /// <summary>
        /// The base implementation returns the data unchanged; derived contexts can override it to
        /// return different data.
        /// </summary>
        public virtual object ExtractParentActivationData(object activationData)
        {
            return activationData;
        }

        protected virtual void DoActivate(object activationData)
        {
        }

        protected virtual void DoDeactivate()
        {
        }
        #endregion

        #region IHandleObject Members

        public bool Defined
        {
            get { return m_Defined; }
        }

        #endregion

        #region Object Overrides

        public override string ToString()
        {
            // Returns a non-empty Name, otherwise Id, otherwise the default object text; for
            // example, an empty name with id "main" gives "main".
            return !string.IsNullOrEmpty(Name) ? Name : Id ?? base.ToString();
        }
        #endregion
    }
}
