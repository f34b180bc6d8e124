/*
 * Extends the session interceptor so that each entity it sets up that implements
 * IUndoRedoManagerAware receives the undo/redo manager passed to the constructor. It can also
 * forbid deletes by throwing from the delete hook.
 */
using System;
using Ixvivex.Persistence.Internal.Database.Firebird;
using Ixvivex.Persistence.Internal.Database.Sqlite;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using NHibernate;
using NHibernate.Cfg;
using IxvivexResources = Ixvivex.Persistence.Internal.Resources;

namespace Ixvivex.Persistence.Internal
{
    public class UndoRedoSessionInterceptor : SessionInterceptor
    {
        private readonly IUndoRedoManager m_UndoRedoManager;
        private readonly bool m_ThrowOnDelete;

        public UndoRedoSessionInterceptor(INHibernateStore store, ILogProvider logProvider, IUndoRedoManager undoRedoManager, bool throwOnDelete)
            : base(store, logProvider)
        {
            if (store == null) { throw new ArgumentNullException("store"); }
            if (logProvider == null) { throw new ArgumentNullException("logProvider"); }
            if (undoRedoManager == null) { throw new ArgumentNullException("undoRedoManager"); }

            m_UndoRedoManager = undoRedoManager;
            m_ThrowOnDelete = throwOnDelete;
        }

        protected override void SetupEntity(object entity)
        {
            // Base setup runs first, so the manager is assigned after whatever the base class does
            // to the entity.
            base.SetupEntity(entity);

            SetUndoRedoManager(entity);
        }

        private void SetUndoRedoManager(object instance)
        {
            if (instance is IUndoRedoManagerAware)
            {
                ((IUndoRedoManagerAware) instance).UndoRedoManager = m_UndoRedoManager;
            }
        }

        /// <summary>
        /// With throwOnDelete false, this override does nothing and does not call the base hook.
        /// With it true, every delete reaching this hook fails with InvalidOperationException.
        /// </summary>
        protected override void OnDeleteHook(object entity, object id, object[] state, string[] propertyNames, NHibernate.Type.IType[] types)
        {
            if (m_ThrowOnDelete)
            {
                throw new InvalidOperationException("ISession.Delete should not be called. Please inspect your code.");
            }
        }
    }
}
