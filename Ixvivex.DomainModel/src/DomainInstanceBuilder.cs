using System;
using System.Linq;
using Ixvivex.Core.Runtime;

namespace Ixvivex.DomainModel
{
    /// <summary>
    /// A DomainInstanceBuilder is used to create and setup instances of a specific DomainType,
    /// including saving.
    /// </summary>
    public abstract class DomainInstanceBuilder<TInstance>: IDomainInstanceBuilder, IConfigurable<IDomainModelStore>
    {
        private IExtensionRegistry m_ExtensionRegistry;
        private IDomainModelStore m_DomainModelStore;

        /// <summary>
        /// Gets the extension registry if present.
        /// </summary>
        [OptionalDependency]
        public IExtensionRegistry ExtensionRegistry
        {
            get
            {
                return m_ExtensionRegistry;
            }

            set
            {
                m_ExtensionRegistry = value;
            }
        }

        /// <summary>
        /// Gets a default DomainInstanceBuilderSetupDelegate to use. By default it is reducing to null,
        /// but can be overridden by deriving classes.
        /// </summary>
        protected virtual DomainInstanceBuilderSetupDelegate<TInstance> DefaultSetupDelegate
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Builds an instance.
        /// </summary>
        /// <param name="saveInConversation">Wether or not to save the instance from within the builder.</param>
        /// <returns>The new instance.</returns>
        object IDomainInstanceBuilder.BuildInstance(bool saveInConversation)
        {
            return BuildInstance(saveInConversation, DefaultSetupDelegate);
        }

        /// <summary>
        /// Gets the DomainModelStore assigned to the builder.
        /// </summary>
        public IDomainModelStore DomainModelStore
        {
            get
            {
                return m_DomainModelStore;
            }
        }

        /// <summary>
        /// Write-once: a second call throws, and a null argument leaves it open to be set again.
        /// </summary>
        void IConfigurable<IDomainModelStore>.Configure(IDomainModelStore cfg)
        {
            if (m_DomainModelStore != null)
            {
                throw new WriteOnceViolatedException("DomainModelStore");
            }

            m_DomainModelStore = cfg;
        }

        /// <summary>
        /// Builds a new instance of type TInstance.
        /// </summary>
        /// <param name="saveInstance">Wether or not to save the instance within the same conversation.</param>
        /// <returns>The new built instance.</returns>
        public TInstance BuildInstance(Boolean saveInstance)
        {
            return BuildInstance(saveInstance, DefaultSetupDelegate);
        }

        /// <summary>
        /// Builds a new instance of type TInstance.
        /// </summary>
        /// <param name="saveInstance">Wether or not to save the instance within the same conversation.</param>
        /// <param name="setupDelegate">The DomainInstanceBuilderSetupDelegate to use for setting up the instance.</param>
        /// <returns>The new built instance.</returns>
        public TInstance BuildInstance(Boolean saveInstance, DomainInstanceBuilderSetupDelegate<TInstance> setupDelegate)
        {
            // The store must be configured first; with a null DomainModelStore this throws
            // NullReferenceException.
            return BuildInstance(setupInstance =>
                                 DomainModelStore.Activator.CreateAndSetupInstance(setupInstance),
                                 saveInstance,
                                 setupDelegate);
        }

        /// <summary>
        /// Builds a new instance of type provided by the implementation type.
        /// </summary>
        /// <param name="implementation">The implementation type of the instance.</param>
        /// <param name="saveInstance">Wether or not to save the instance within the same conversation.</param>
        /// <returns>The new built instance.</returns>
        public TInstance BuildInstance(Type implementation, Boolean saveInstance)
        {
            return BuildInstance(implementation, saveInstance, DefaultSetupDelegate);
        }

        /// <summary>
        /// Builds a new instance of type provided by the implementation type.
        /// </summary>
        /// <param name="implementation">The implementation type of the instance.</param>
        /// <param name="saveInstance">Wether or not to save the instance within the same conversation.</param>
        /// <param name="setupDelegate">The DomainInstanceBuilderSetupDelegate to use for setting up the instance.</param>
        /// <returns>The new built instance.</returns>
        public TInstance BuildInstance(Type implementation, Boolean saveInstance, DomainInstanceBuilderSetupDelegate<TInstance> setupDelegate)
        {
            return BuildInstance(setupInstance =>
                                 DomainModelStore.Activator.CreateAndSetupInstance(implementation, setupInstance),
                                                                                   saveInstance, setupDelegate);
        }

        /// <summary>
        /// Builds a new instance of type TInstance.
        /// </summary>
        /// <param name="createAndSetup">The delegate to use for creation.</param>
        /// <param name="saveInstance">Wether or not to save the instance within the same conversation.</param>
        /// <param name="setupDelegate">The DomainInstanceBuilderSetupDelegate to use for setting up the instance.</param>
        /// <returns>The new built instance.</returns>
        public TInstance BuildInstance(Func<DomainInstanceSetupDelegate<TInstance>, TInstance> createAndSetup, Boolean saveInstance,
                                       DomainInstanceBuilderSetupDelegate<TInstance> setupDelegate)
        {
            // Without a setup delegate the activator gets null and skips the setup step.
            DomainInstanceSetupDelegate<TInstance> domainInstanceSetupDelegate = null;
            
            if (setupDelegate != null)
            {
                domainInstanceSetupDelegate = (instance) =>
                    {
                        // The save flag is handed to the setup code so it can adjust to whether
                        // the instance will be saved.
                        setupDelegate(instance, saveInstance);
                    };
            }

            IConversation conversation;
            // Only a conversation that was begun here is committed or rolled back here; a reused
            // one is left to its owner.
            Boolean conversationStarted = DomainModelStore.BeginOrReuseConversation(this.ToString(), true, out conversation);
            
            try
            {
                TInstance result = createAndSetup(domainInstanceSetupDelegate);

                if (saveInstance)
                {
                    // The save happens inside the same conversation, so a later failure rolls it
                    // back together with the creation.
                    conversation.SaveInstance(result);
                }

                if (conversationStarted)
                {
                    conversation.Commit();
                }

                return result;
            }
            catch
            {
                if (conversationStarted)
                {
                    conversation.Rollback();
                }
                
                // The original exception is rethrown after the rollback, keeping its stack trace.
                throw;
            }
        }
    }
}
