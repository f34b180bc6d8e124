using Ixvivex.Core.Runtime;
using System.Collections.Generic;

namespace Ixvivex.DomainModel.Internal
{
    /// <summary>
    /// Implementation for the domain model validation services.
    /// </summary>
    [ServiceAttribute(
        typeof(IDomainModelConsistencyValidationService), 
        typeof(DomainModelConsistencyValidationService), 
        "ixvivex.domainModelDomainModelConsistencyValidationService", 
        DomainModelBundle.BundleId, 
        Name = ServiceName
    )]
    [ExtensionPoint("ixvivex.domainmodelservice.consistencyvalidationservicepoint", DomainModelBundle.BundleId)]
    internal class DomainModelConsistencyValidationService : Service, IDomainModelConsistencyValidationService
    {
        #region Fields

        private const string ServiceName = "Domain Model Consistency Validation Service";

        private readonly IExtensionRegistry m_ExtensionRegistry;

        private DomainModelConsistencyValidationManager m_Manager;

        private readonly ILogProvider m_LogProvider;

        #endregion Fields

        #region Constructors

        public DomainModelConsistencyValidationService(IExtensionRegistry extensionRegistry, ILogProvider logProvider)
        {
            m_ExtensionRegistry = extensionRegistry;
            m_LogProvider = logProvider;
        }

        #endregion Constructors

        #region Properties

        private DomainModelConsistencyValidationManager Manager
        {
            get
            {
                // Rules are read from the extension registry on first validation only; extensions
                // registered later are not picked up by this instance.
                if (m_Manager == null)
                    m_Manager = InitializeValidationManager();

                return m_Manager;
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Checks the consistency of the domain model and any additional specific constraints specified in the validation manager.
        /// </summary>
        /// <param name="domainObjects">Set of domain objects to validate cardinality constraints</param>
        /// <param name="context">Additional context for the validation service</param>
        /// <returns>A non-null collection of errors and a status for the validation of the domain object set.</returns>
        public IEnumerable<ConsistencyValidationResult> ValidateModel(System.Collections.IEnumerable domainObjects, params DomainModelConsistencyValidationContext[] context)
        {
            // Logger is resolved per call for this service's type; the overload below lets the
            // caller supply its own log instead.
            return Manager.ValidateModel(domainObjects, this.m_LogProvider.GetLogger(this.GetType()), context);
        }

        /// <summary>
        /// Checks the consistency of the domain model and any additional specific constraints specified in the validation manager.
        /// </summary>
        /// <param name="domainObjects">Set of domain objects to validate cardinality constraints</param>
        /// <param name="context">Additional context for the validation service</param>
        /// <returns>A non-null collection of errors and a status for the validation of the domain object set.</returns>
        public IEnumerable<ConsistencyValidationResult> ValidateModel(System.Collections.IEnumerable domainObjects, ILog log, params DomainModelConsistencyValidationContext[] context)
        {
            return Manager.ValidateModel(domainObjects, log, context);
        }

        private DomainModelConsistencyValidationManager InitializeValidationManager()
        {
            return new DomainModelConsistencyValidationManager(GetRuleExtensions());
        }

        private IEnumerable<IConsistencyValidationRule> GetRuleExtensions()
        {
            List<IConsistencyValidationRule> validationRules = new List<IConsistencyValidationRule>();
            
            // Each rule is built as a transient and kept for the life of the manager, so one rule
            // instance serves every later validation.
            foreach (IExtension e in m_ExtensionRegistry.GetExtensions("ixvivex.domainmodelservice.consistencyvalidationservicepoint"))
                validationRules.Add(e.BuildTransient<IConsistencyValidationRule>());

            return validationRules;
        }

        #endregion //Methods
    }
}
