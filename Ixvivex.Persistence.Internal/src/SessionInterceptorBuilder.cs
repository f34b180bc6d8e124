/*
 * Creates one undo/redo-aware session interceptor per NHibernate store. The constructor rejects
 * null dependencies, and BuildSessionInterceptor passes the shared log provider and undo/redo
 * manager to each new interceptor. It also gives the interceptor the store's message bus and the
 * shared extending property service.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Persistence;

namespace Ixvivex.Persistence.Internal
{
    public class SessionInterceptorBuilder : ISessionInterceptorBuilder
	{
		private readonly IExtendingPropertyService m_ExtendingPropertyService;
        private readonly ILogProvider m_LogProvider;
        private readonly IUndoRedoManager m_UndoRedoManager;

        public SessionInterceptorBuilder(IExtendingPropertyService extendingPropertyService, ILogProvider logProvider, IUndoRedoManager undoRedoManager)
		{
			if (extendingPropertyService == null)
			{
				throw new ArgumentNullException("extendingPropertyService");
			}
		    if (logProvider == null)
		    {
		        throw new ArgumentNullException("logProvider");
		    }
            if (undoRedoManager == null)
            {
                throw new ArgumentNullException("undoRedoManager");
            }


			m_ExtendingPropertyService = extendingPropertyService;
            m_LogProvider = logProvider;
		    m_UndoRedoManager = undoRedoManager;
		}

		/// <summary>
		/// The message bus is read from the store at build time, so the store's bus must already be
		/// set when this is called. The constructor flag is passed as true.
		/// </summary>
		public NHibernate.IInterceptor BuildSessionInterceptor(INHibernateStore store)
		{
            return new UndoRedoSessionInterceptor(store, m_LogProvider, m_UndoRedoManager, true)
            {
                MessageBus = store.MessageBus,
                ExtendingPropertyService = m_ExtendingPropertyService,
            };
        }
	}
}
