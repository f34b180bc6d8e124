using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.DomainModel.MessageBus;
using Ixvivex.Rules;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.DomainModel.UI
{
  /// <summary>
  /// The repository the domain navigator builds for a domain type that registers none of its own:
  /// the instances are queried by the type's name, and a new instance is saved only when every
  /// rule for the type holds; otherwise the violations are listed in the validation result dialog.
  /// </summary>
  public class DomainRepository : IDomainRepository
  {
    public const string ValidationResultDialogId = "ixvivex.domainModel.ui.validationResultDialog";

    private readonly Type m_DomainType;
    private readonly IDomainModelStore m_Store;
    private readonly IRuleEngine m_RuleEngine;
    private readonly IDialogFactory m_DialogFactory;

    /// <summary>
    /// The extending property service, the message bus and the log provider are taken as the
    /// navigator hands them over; this repository needs none of them.
    /// </summary>
    public DomainRepository(Type domainType, IDomainModelStore store, IExtendingPropertyService extendingPropertyService, IRuleEngine ruleEngine, IMessageBus messageBus, IDialogFactory dialogFactory, ILogProvider logProvider)
    {
      m_DomainType = domainType;
      m_Store = store;
      m_RuleEngine = ruleEngine;
      m_DialogFactory = dialogFactory;
    }

    public IDomainModelStore Store
    {
      get { return m_Store; }
    }

    /// <summary>
    /// All instances of the type (and of the types that implement it) in the store.
    /// </summary>
    public IEnumerable GetAll()
    {
      var conversation = m_Store.BeginOrReuseReadOnlyConversation(GetType().Name);
      return conversation.Query("from " + m_DomainType.FullName);
    }

    public BindingSource GetBindingForAll()
    {
      return new BindingSource(GetAll(), null);
    }

    public bool Add(object domainInstance)
    {
      IRuleExecutionResult result = m_RuleEngine.CheckRulesForTargetTypeOnTarget(ExecuteOnAllComplianceRule.CheckOnlyInstance, m_DomainType, domainInstance, new Dictionary<string, IParameter>());
      if (!result.Succeeded)
      {
        ShowValidationResult(result);
        return false;
      }

      IConversation conv;
      bool transacted = m_Store.BeginOrReuseConversation(GetType().Name, out conv);
      try
      {
        conv.SaveInstance(domainInstance);
        if (transacted)
        {
          conv.Commit();
        }
      }
      catch
      {
        if (transacted)
        {
          conv.Rollback();
        }
        throw;
      }
      return true;
    }

    /// <summary>
    /// One row per failed rule: its code names the property, its message says what is wrong.
    /// </summary>
    private void ShowValidationResult(IRuleExecutionResult result)
    {
      IValidationResultDialog dialog = m_DialogFactory.CreateDialog<IValidationResultDialog>(ValidationResultDialogId, GetType().Name);
      IRuleExecutionResult[] failures = result.IsComposite ? result.Composites : new[] { result };
      foreach (IRuleExecutionResult failure in failures)
      {
        if (!failure.Succeeded)
        {
          dialog.AddInvalidValue(Convert.ToString(failure.Code), failure.Message);
        }
      }
      dialog.ShowModal();
    }
  }
}
