/*
 * Part is a persistable IPart whose Name setter raises a changed notice with the old and new
 * value. PartNameRule fails an empty name, and PartBuilder names each part "built".
 * PartRepositoryProperty adds a read-only "DomainRepository" property to IPart, whose value is a
 * new DomainRepository over the first open store. CommandTests use the ids and the rule message
 * declared here.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Persistence;
using Ixvivex.Rules;
using Ixvivex.Rules.Configuration;
using Ixvivex.UI.Dialogs;

// A small domain model as a product registers it: a part type with a rule, a builder and the
// repository the create command adds new parts to.
namespace Ixvivex.DomainModel.UI.Tests
{
    public static class TestBundle
    {
        public const string Id = "ixvivex.domainModel.ui.tests";
        public const string PartTypeId = "ixvivex.domainModel.ui.tests.part";
        public const string PartBuilderId = "ixvivex.domainModel.ui.tests.partBuilder";
    }

    public interface IPart
    {
        string Name { get; set; }
    }

    [DomainType(TestBundle.PartTypeId, TestBundle.Id, typeof(IPart), typeof(Part))]
    public class Part : Persistable, IPart
    {
        private string m_Name;

        public virtual string Name
        {
            get { return m_Name; }
            set
            {
                string oldValue = m_Name;
                m_Name = value;
                // The old value is kept first so the changed notice carries both values.
                RaisePropertyChanged("Name", oldValue, value);
            }
        }

        public override string ToString()
        {
            // This text is what a tree or list shows for a part, and the navigator test looks for
            // "gear" through it. A part with no name returns null.
            return Name;
        }
    }

    [Rule("ixvivex.domainModel.ui.tests.partNameRule", TestBundle.Id, typeof(PartNameRule), typeof(IPart))]
    public sealed class PartNameRule : Rule<IPart>
    {
        public const string Message = "A part needs a name.";

        public PartNameRule() : base("ixvivex.domainModel.ui.tests.partNameRule") { }

        protected override IRuleExecutionResult DoCheckCondition(IPart target, IDictionary<string, IParameter> context)
        {
            // The check passes only for a non-empty name. Otherwise it carries the message, the
            // property "Name" and error severity, which CommandTests see as the row "Name: A part
            // needs a name.".
            return new RuleExecutionResult(!string.IsNullOrEmpty(target.Name), Message, "Name", RuleSeverity.Error);
        }

        protected override IRuleExecutionResult DoExecuteAction(IPart target, IDictionary<string, IParameter> context)
        {
            // The action always succeeds and changes nothing.
            return new RuleExecutionResult(true);
        }
    }

    public interface IPartBuilder : IDomainInstanceBuilder
    {
    }

    /// <summary>
    /// Builds a part named "built".
    /// </summary>
    [DomainInstanceBuilder(TestBundle.PartBuilderId, TestBundle.Id, typeof(IPartBuilder), typeof(PartBuilder))]
    public sealed class PartBuilder : DomainInstanceBuilder<IPart>, IPartBuilder
    {
        protected override DomainInstanceBuilderSetupDelegate<IPart> DefaultSetupDelegate
        {
            // The setup ignores the save flag and only sets the name.
            get { return (part, save) => part.Name = "built"; }
        }
    }

    /// <summary>
    /// The parts' repository: the one of the open store.
    /// </summary>
    [ExtendingProperty("ixvivex.domainModel.ui.tests.partRepository", TestBundle.Id, typeof(PartRepositoryProperty), typeof(IPart))]
    public sealed class PartRepositoryProperty : IExtendingProperty
    {
        private readonly IDomainModelService m_DomainModelService;
        private readonly IRuleEngine m_RuleEngine;
        private readonly IDialogFactory m_DialogFactory;
        private readonly ILogProvider m_LogProvider;

        /// <summary>
        /// The services are kept only so GetValue can build a repository.
        /// </summary>
        public PartRepositoryProperty(IDomainModelService domainModelService, IRuleEngine ruleEngine, IDialogFactory dialogFactory, ILogProvider logProvider)
        {
            m_DomainModelService = domainModelService;
            m_RuleEngine = ruleEngine;
            m_DialogFactory = dialogFactory;
            m_LogProvider = logProvider;
        }

        public string Name { get { return "DomainRepository"; } }

        public Attribute[] Attributes { get { return new Attribute[0]; } }

        public Type ExtendedType { get { return typeof(IPart); } }

        public Type PropertyType { get { return typeof(IDomainRepository); } }

        public bool IsReadOnly { get { return true; } }

        public object GetValue(object component)
        {
            // This takes the first store the service reports. TestWorkbench.CreateStore closes the
            // other stores before adding one, which leaves exactly one.
            IDomainModelStore store = m_DomainModelService.GetStores()[0];
            // Each call builds a new repository, and the component argument is not used.
            return new DomainRepository(typeof(IPart), store, store.ExtendingPropertyService, m_RuleEngine, m_DomainModelService.MessageBus, m_DialogFactory, m_LogProvider);
        }

        /// <summary>
        /// The property is read-only, so set values are ignored.
        /// </summary>
        public void SetValue(object component, object value)
        {
        }
    }
}
