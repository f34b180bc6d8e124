using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.UndoRedo;

namespace Ixvivex.Persistence.UI.Commands
{
	/// <summary>
	/// Closes the store given as the "domainModelStore" parameter through the persistence service,
	/// as DatabaseAccessHelper asks for each open database.
	/// </summary>
	[SupportsUndoRedo(false)]
	internal sealed class CloseStoreCommand : IExecutable
	{
		private readonly IPersistenceService m_PersistenceService;

		public CloseStoreCommand(IPersistenceService persistenceService)
		{
			m_PersistenceService = persistenceService;
		}

		public IExecutionResult Execute(IExecutionArguments arguments)
		{
			INHibernateStore store;
			if (!Parameter.TryFindValueForParameter(arguments.Parameters, "domainModelStore", out store))
			{
				return ExecutionResult.CreateAbortedDueToInvalidArguments("The parameter 'domainModelStore' names no open database.");
			}

			m_PersistenceService.RemoveStore(store);
			return ExecutionResult.CreateSuccess();
		}
	}
}
