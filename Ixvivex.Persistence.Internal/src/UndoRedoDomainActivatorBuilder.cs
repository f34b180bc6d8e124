/*
 * Builds the domain activator for a domain model store. It creates a DefaultDomainActivator
 * through the object builder service, binds it to the store and attaches an
 * UndoRedoInstancePreparer. That preparer carries the store, the shared undo/redo manager and the
 * extending property service. All constructor dependencies and the store are checked for null.
 */
using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.DomainModel;
using Ixvivex.Persistence.Internal.Database;

namespace Ixvivex.Persistence.Internal
{
    public class UndoRedoDomainActivatorBuilder : IDomainActivatorBuilder
	{
		private readonly IObjectBuilderService m_ObjectBuilderService;

		private readonly IExtendingPropertyService m_ExtendingPropertyService;
	    private readonly IUndoRedoManager m_UndoRedoManager;


        public UndoRedoDomainActivatorBuilder(IObjectBuilderService objectBuilderService, IExtendingPropertyService extendingPropertyService, IUndoRedoManager undoRedoManager)
		{
			if (objectBuilderService == null)
			{
				throw new ArgumentNullException("objectBuilderService");
			}
			if (extendingPropertyService == null)
			{
				throw new ArgumentNullException("extendingPropertyService");
			}
            if (undoRedoManager == null)
            {
                throw new ArgumentNullException("undoRedoManager");
            }

			m_ObjectBuilderService = objectBuilderService;
			m_ExtendingPropertyService = extendingPropertyService;
            m_UndoRedoManager = undoRedoManager;

		}


		public IDomainActivator BuildActivator(IDomainModelStore domainModelStore)
		{
            if(domainModelStore == null)
            {
                throw new ArgumentNullException("domainModelStore");
            }

			// BuildTransient creates a new activator for each call, so every store gets its own
			// activator.
			var builtDomainActivator = m_ObjectBuilderService.BuildTransient<IDomainActivator>(typeof(DefaultDomainActivator));

            builtDomainActivator.DomainModelStore = domainModelStore;
			// A new preparer is made for each activator and given the same store the activator was
			// bound to above.
			var domainInstancePreparer = new UndoRedoInstancePreparer(domainModelStore, m_UndoRedoManager)
			{
				ExtendingPropertyService = m_ExtendingPropertyService
			};
            builtDomainActivator.InstancePreparer = domainInstancePreparer;
			
            return builtDomainActivator;
		}
	}
}
