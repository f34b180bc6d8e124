using System;
using System.Collections.Generic;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.Internal.UA.Help
{
    /// <summary>
    /// Help context manager class, representing a help 
    /// context and its relationship to a help context 
    /// activator and help presenter.
    /// </summary>
    internal class HelpContextManager
    {
        /// <summary>
        /// Configurations keyed by extension id; the Try* methods look up ids here and build the
        /// configured implementation type on first request.
        /// </summary>
        private readonly IDictionary<string, IHelpContextActivatorConfiguration> m_HelpContextActivatorConfigurations;
        private readonly IDictionary<string, IHelpPresenterConfiguration> m_HelpPresenterConfigurations;
        private readonly IDictionary<string, IHelpProviderConfiguration> m_HelpProviderConfigurations;

        private readonly IObjectBuilderService m_ObjectBuilderService;
        private readonly ILog m_Log;

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <value>
        /// The help context.
        /// </value>
        internal IHelpContext HelpContext { get; private set; }

        /// <summary>
        /// Dictionary contains help presenter configurations by id
        /// </summary>
        private IDictionary<string, HelpPresenterWrapper> HelpPresenterWrappers { get; set; }

        /// <summary>
        /// Dictionary contains help provider configurations by id
        /// </summary>
        private IDictionary<string, HelpProviderWrapper> HelpProviderWrappers { get; set; }

        /// <summary>
        /// Dictionary contains help activator configurations by id
        /// </summary>
        internal IDictionary<string, HelpContextActivatorWrapper> HelpContextActivatorWrappers { get; set; }

        /// <summary>
        /// Stores the help display configurations for each presenter id.
        /// </summary>
        private IDictionary<string, IList<HelpDisplayConfig>> HelpDisplayConfigById { get; set; }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="helpContext">The help context.</param>
        /// <param name="helpContextActivatorConfigurations"></param>
        /// <param name="helpPresenterConfigurations"></param>
        /// <param name="helpProviderConfigurations"></param>
        /// <param name="helpDisplayConfigs"></param>
        /// <param name="objectBuilderService"></param>
        /// <param name="log"></param>
        public HelpContextManager(
            IHelpContext helpContext, 
            IDictionary<string, IHelpContextActivatorConfiguration> helpContextActivatorConfigurations,
            IDictionary<string, IHelpPresenterConfiguration> helpPresenterConfigurations,
            IDictionary<string, IHelpProviderConfiguration> helpProviderConfigurations,
            IDictionary<string, IList<HelpDisplayConfig>> helpDisplayConfigs,
            IObjectBuilderService objectBuilderService,
            ILog log)
        {
            m_HelpContextActivatorConfigurations = helpContextActivatorConfigurations;
            m_HelpPresenterConfigurations = helpPresenterConfigurations;
            m_HelpProviderConfigurations = helpProviderConfigurations;
            m_ObjectBuilderService = objectBuilderService;
            m_Log = log;

            HelpContext = helpContext;
            HelpPresenterWrappers = new Dictionary<string, HelpPresenterWrapper>();
            HelpProviderWrappers = new Dictionary<string, HelpProviderWrapper>();
            HelpContextActivatorWrappers = new Dictionary<string, HelpContextActivatorWrapper>();

            // The display configs are kept by reference, not copied, so later changes to the
            // caller's dictionary are visible here.
            HelpDisplayConfigById = helpDisplayConfigs;
            // Collects every display id marked PopUpAutomatic across all presenters into a flat
            // list. For example, presenter A with displays x (auto) and y, and presenter B with z
            // (auto), give [x, z]. The same id listed under two presenters appears twice.
            var configuredAutomaticHelpDisplayIds = 
                (from configs in helpDisplayConfigs.Values
                 from displayConfig in configs
                 where displayConfig.PopUpAutomatic
                 select displayConfig.HelpDisplayId).ToList();

            // The context is given the list at construction only; displays added to the configs
            // afterwards do not change it.
            HelpContext.AllowAutomaticHelpDisplayPopUp = configuredAutomaticHelpDisplayIds;
        }


        /// <summary>
        /// Creates the help presenter wrapper of a given <see cref="IHelpPresenter"/> object and its configured
        /// data.
        /// </summary>
        /// <param name="presenterData">Presenter instance configuration data contained in the helpContextType configuration.</param>
        /// <param name="presenterWrapper"></param>
        /// <returns>True if the Help Presenter could be created successfully by Id, false otherwise</returns>
        public bool TryCreateHelpPresenterWrapper(HelpPresenterConfigurationData presenterData, out HelpPresenterWrapper presenterWrapper)
        {
            // Wrappers are cached per presenter id, so a second call with the same id returns the
            // first instance and ignores the new presenterData.
            if(!HelpPresenterWrappers.TryGetValue(presenterData.Id, out presenterWrapper))
            {
                if(!m_HelpPresenterConfigurations.ContainsKey(presenterData.Id))
                {
                    m_Log.Warn(string.Format("Id not found: {0}. Could not create HelpPresenter.", presenterData.Id));
                    return false;
                }
                // Only ClassType from the configuration is used to build the presenter; the
                // per-instance data goes into the wrapper.
                var typeName = m_HelpPresenterConfigurations[presenterData.Id].ClassType;
                var helpPresenter = m_ObjectBuilderService.BuildTransient<IHelpPresenter>(typeName);
                presenterWrapper = new HelpPresenterWrapper(helpPresenter, presenterData);
                HelpPresenterWrappers.Add(presenterData.Id, presenterWrapper);
            }
            return true;
        }

        /// <summary>
        /// Registers a help display using the presenter extension instance.
        /// </summary>
        /// <param name="helpPresenterExtensionId"></param>
        /// <param name="helpDisplayId"></param>
        /// <param name="helpDisplay"></param>
        /// <returns></returns>
        public bool TryRegisterHelpDisplay(string helpPresenterExtensionId, string helpDisplayId, IHelpDisplay helpDisplay)
        {
            // Returns false when the presenter id has not yet been created through
            // TryCreateHelpPresenterWrapper, so presenters must be built before displays are
            // registered.
            if (HelpPresenterWrappers.ContainsKey(helpPresenterExtensionId))
            {
                var presenterWrapper = HelpPresenterWrappers[helpPresenterExtensionId];
                presenterWrapper.HelpPresenter.RegisterHelpDisplay(helpDisplayId, helpDisplay);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unregisters a help display.
        /// </summary>
        /// <param name="helpDisplayId"></param>
        public void UnregisterHelpDisplay(string helpDisplayId)
        {
            // Every presenter using the display id unregisters it, not only the first one found.
            foreach(var helpPresenterWrapper in HelpPresenterWrappers.Values)
            {
                if(helpPresenterWrapper.HelpPresenter.UsingHelpDisplay(helpDisplayId))
                {
                    helpPresenterWrapper.HelpPresenter.UnregisterHelpDisplay(helpDisplayId);
                }
            }
        }

        /// <summary>
        /// Determines whether the help displays are used.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>True, if help display with id is used, false otherwise</returns>
        public bool UsingHelpDisplay(string id)
        {
            return HelpPresenterWrappers.Values.Any(helpPresenterWrapper => helpPresenterWrapper.HelpPresenter.UsingHelpDisplay(id));      
        }

        /// <summary>
        /// Creates the help activator wrapper.
        /// </summary>
        /// <param name="activatorData">ctivator instance configuration data contained in the helpContextType configuration.</param>
        /// <param name="activatorWrapper"></param>
        /// <returns>True if the Help Activator could be created successfully by Id, false otherwise</returns>
        public bool TryCreateActivatorWrapper(HelpContextActivatorConfigurationData activatorData, out HelpContextActivatorWrapper activatorWrapper)
        {
            // Cached per activator id like presenters; the Activated handler is attached once,
            // when the wrapper is first built, so a repeated call does not subscribe twice.
            if(!HelpContextActivatorWrappers.TryGetValue(activatorData.Id, out activatorWrapper))
            {
                if (!m_HelpContextActivatorConfigurations.ContainsKey(activatorData.Id))
                {
                    m_Log.Warn(string.Format("Id not found: {0}. Could not create Activator.", activatorData.Id));
                    return false;
                }

                var typeName = m_HelpContextActivatorConfigurations[activatorData.Id].Implementation;
                var activator = m_ObjectBuilderService.BuildTransient<IHelpContextActivator>(typeName);
                activatorWrapper = new HelpContextActivatorWrapper(activator, activatorData);
                // Subscribing before the wrapper is stored means an activation raised during Add
                // would already reach this manager.
                activator.Activated += ActivatorActivated;
                HelpContextActivatorWrappers.Add(activatorData.Id, activatorWrapper);
            }
            return true;
        }

        /// <summary>
        /// Handles the Activated event of a help context activator.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ActivateEventArgs"/> instance containing the event data.</param>
        private void ActivatorActivated(object sender, ActivateEventArgs e)
        {
            // The context data must be set before the loops, because providers and presenters all
            // read it from the shared HelpContext.
            HelpContext.HelpContextData = e.HelpContextData;

            //Call PrepareContextData of the corresponding help providers
            foreach(var helpProviderWrapper in HelpProviderWrappers.Values)
            {
                helpProviderWrapper.HelpProvider.PrepareContextData(HelpContext);
            }

            //Call Present of the corresponding help presenters
            foreach(var helpPresenterWrapper in HelpPresenterWrappers.Values)
            {
                helpPresenterWrapper.HelpPresenter.Present(HelpContext);
            }
        }

        /// <summary>
        /// Creates a provider wrapper of a help provider implementation.
        /// </summary>
        /// <param name="providerData">
        /// Provider instance configuration data contained in the helpContextType configuration.
        /// </param>
        /// <param name="helpProviderWrapper"></param>
        /// <returns>True if the HelpProvider could be successfully created by id, false otherwise.</returns>
        public bool TryCreateProviderWrapper(HelpProviderConfigurationData providerData, out HelpProviderWrapper helpProviderWrapper)
        {
            // Cached per provider id; a repeated id returns the existing wrapper.
            if(!HelpProviderWrappers.TryGetValue(providerData.Id, out helpProviderWrapper))
            {
                if(!m_HelpProviderConfigurations.ContainsKey(providerData.Id))
                {
                    m_Log.Warn(string.Format("Id not found: {0}. Could not create Activator.", providerData.Id));
                    return false;
                }
                var typeName = m_HelpProviderConfigurations[providerData.Id].ClassType;
                var helpProvider = m_ObjectBuilderService.BuildTransient<IHelpProvider>(typeName);
                helpProviderWrapper = new HelpProviderWrapper(helpProvider, providerData);
                HelpProviderWrappers.Add(providerData.Id, helpProviderWrapper);
            }
            return true;
        }
    }
}
