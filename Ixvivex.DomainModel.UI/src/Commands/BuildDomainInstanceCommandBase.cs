using System;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.DomainModel.UI.Resources;

namespace Ixvivex.DomainModel.UI.Commands
{
  /// <summary>
  /// Builds an instance with the domain instance builder named by the "builderId" parameter, taken
  /// from the activator of the store of the active domain model store context (or of the first
  /// store when that context is not active). The "save" parameter tells the builder whether to
  /// save the instance; without it the instance is saved.
  /// </summary>
  public abstract class BuildDomainInstanceCommandBase<TBuilder> : IExecutable
    where TBuilder : class, IDomainInstanceBuilder
  {
    public const string BuilderIdParameter = "builderId";
    public const string SaveParameter = "save";

    private const string DomainModelStoreContextId = "ixvivex.domainModel.context.domainModelStoreContext";

    private readonly IContextService m_ContextService;
    private readonly IDomainModelService m_DomainModelService;

    protected BuildDomainInstanceCommandBase(IContextService contextService, IDomainModelService domainModelService)
    {
      m_ContextService = contextService;
      m_DomainModelService = domainModelService;
    }

    public IExecutionResult Execute(IExecutionArguments arguments)
    {
      string builderId;
      if (!Parameter.TryFindValueForParameter(arguments.Parameters, BuilderIdParameter, out builderId))
      {
        return ExecutionResult.CreateAbortedDueToInvalidArguments(String.Format(Messages.BuildDomainInstanceParameterMissingFMT, BuilderIdParameter));
      }

      bool save;
      if (!Parameter.TryFindValueForParameter(arguments.Parameters, SaveParameter, out save))
      {
        save = true;
      }

      IDomainModelStore store = GetStore();
      if (store == null)
      {
        return ExecutionResult.CreateAbortedDueToInactiveContext(DomainModelStoreContextId);
      }

      return DoBuildInstance(arguments, store.Activator.GetInstanceBuilder<TBuilder>(builderId), save);
    }

    protected abstract IExecutionResult DoBuildInstance(IExecutionArguments argumemts, TBuilder builder, bool save);

    private IDomainModelStore GetStore()
    {
      IContext context;
      if (m_ContextService.TryGetActiveContext(DomainModelStoreContextId, out context) && context.ActivationData is IDomainModelStore)
      {
        return (IDomainModelStore)context.ActivationData;
      }

      IDomainModelStore[] stores = m_DomainModelService.GetStores();
      return stores.Length > 0 ? stores[0] : null;
    }
  }
}
