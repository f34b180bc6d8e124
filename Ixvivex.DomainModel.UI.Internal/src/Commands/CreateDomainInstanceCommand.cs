/*
 * Creates a new domain entity through a modal dialog that hosts a property editor. Execute picks a
 * domain type configuration, CreateDialog resolves that type's repository, creates an unsaved
 * entity and shows the dialog, and OnDialogButtonClicked saves or discards the entity. The fields
 * written by CreateDialog are the state that the click handler reads later; the handler is only
 * subscribed inside CreateDialog, so it cannot run before those fields are set. After a successful
 * save the dialog either closes or, when a setting asks for it, stays open with a fresh entity in
 * the editor.
 */
using System;
using Ixvivex.UI.PropertyEditor;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI;
using Ixvivex.Core.Runtime;
using System.Drawing;
using System.Windows.Forms;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.UI.Workbench;
using Ixvivex.DomainModel.UI;
using Ixvivex.DomainModel.UI.Properties;
using Ixvivex.DomainModel;

namespace Ixvivex.DomainModel.UI.Internal.Commands {
    internal class CreateDomainInstanceCommand : IExecutable, ICreateDomainInstanceCommand {
        readonly IPropertyEditorService m_PropertyEditorService;
        readonly IDialogFactory m_DialogFactory;
        readonly IExtensionRegistry m_Registry;
        readonly IExtendingPropertyService m_ExtendingPropertyService;
        readonly IGlobalizationService m_GlobalizationService;
        readonly IPageService m_PageService;
        readonly ILogProvider m_LogProvider;

        /// <summary>
        /// These fields hold the state of one dialog session; each call to CreateDialog that finds
        /// a repository overwrites them.
        /// </summary>
        IDomainModelStore m_Store;
        object m_Entity;
        ICustomizableDialog m_Dialog;
        IDomainRepository m_DomainRepository;
        IDomainTypeConfiguration m_DomainTypeConfiguration;
        IPropertyEditor m_PropertyEditor;

        ILog m_Log;

        public CreateDomainInstanceCommand(IPropertyEditorService propertyEditorService, IDialogFactory dialogFactory, IExtensionRegistry registry, IExtendingPropertyService extendingPropertyService, IGlobalizationService globalizationService, IPageService pageService, ILogProvider logProvider) {
			m_PropertyEditorService = propertyEditorService;
			m_DialogFactory = dialogFactory;
			m_Registry = registry;
			m_ExtendingPropertyService = extendingPropertyService;
            m_GlobalizationService = globalizationService;
            m_PageService = pageService;
            m_LogProvider = logProvider;
        }

        /// <summary>
        /// A type that is selected in the arguments wins over the one offered by the active part's
        /// widget.
        /// </summary>
        public IExecutionResult Execute(IExecutionArguments arguments) {
            IDomainTypeConfiguration dtc = null;

            // The active widget only offers a configuration when it implements
            // ICreateDomainInstanceAware; otherwise dtc stays null unless the selection supplies
            // one.
            var activated = m_PageService.SelectedPart.Widget as ICreateDomainInstanceAware;
            if(activated != null) {
                dtc = activated.DomainTypeConfiguration;
            }

            IDomainTypeConfiguration selected;
            // When neither source supplies a configuration, dtc is still null and CreateDialog
            // returns a failure without showing anything.
            if (ObjectSelection.TryGetSelectedElement(arguments, out selected)) {
                dtc = selected;
            }

            return CreateDialog(dtc);
        }

        IExecutionResult CreateDialog(IDomainTypeConfiguration domainTypeConfiguration) {
            if (domainTypeConfiguration == null) {
                return ExecutionResult.CreateFailure(Resources.Messages.CreateDomainInstanceFailedAccessConfig);
            }

            // Creation only goes ahead with a registered repository; a null repository ends with a
            // failure result.
            m_DomainRepository = TryResolveDomainRepository(domainTypeConfiguration);
            if (m_DomainRepository != null) {
                m_Store = m_DomainRepository.Store;
                m_DomainTypeConfiguration = domainTypeConfiguration;
                // The new entity is created before the dialog exists and is only saved when OK is
                // clicked.
                m_Entity = m_Store.Activator.CreateInstance(domainTypeConfiguration.Id);
                // The editor is resolved by id and cast to both IPropertyEditor and Control, so
                // the resolved object must be both; it gets a fixed 400 by 400 client area, basic
                // editing and no info panel.
                IPropertyEditor propertyEditor = (IPropertyEditor)m_PropertyEditorService.Resolver.ResolveEditor("ixvivex.ui.propertyEditor.propertyEditor");
                m_PropertyEditor = propertyEditor;
                ((Control)propertyEditor).ClientSize = new Size(400, 400);
                propertyEditor.UserEditingMode = UserEditMode.Basic;
                propertyEditor.InfoVisible = false;

                // AutomaticCloseOnButtonClick is false, so the dialog stays open until
                // OnDialogButtonClicked closes it, for example after a save that failed.
                DialogConfiguration configuration = new DialogConfiguration {
                    AutomaticCloseOnButtonClick = false,
                    StartPosition = DialogStartPosition.CenterParent
                };

                m_Dialog = m_DialogFactory.CreateDialog<ICustomizableDialog>("ixvivex.ui.workbench.internal.dialogs.dialog", this.GetType().Name, configuration);
                m_Dialog.Title = I18N.Localize( "ixvivex.domainModel.ui.dialogs.createNewDomainInstance.title", m_GlobalizationService);
                // The extension's name is added to the title only when it is not empty.
                string name = m_Registry.GetExtension(domainTypeConfiguration.Id).Name;
                if (!string.IsNullOrEmpty(name)) {
                    m_Dialog.Title = m_Dialog.Title + " - " + name;
                }

                m_Dialog.Buttons = new ButtonType[] { ButtonType.Ok, ButtonType.Cancel };
                string okText = I18N.Localize("ixvivex.domainModel.ui.button.create.text", m_GlobalizationService);
                string cancelText = I18N.Localize("ixvivex.domainModel.ui.button.cancel.text", m_GlobalizationService);
                // OK is relabelled as the create button; it returns Yes, and Cancel returns No.
                m_Dialog.Reconfigure(ButtonType.Ok, okText, DecisionRequestResult.Yes);
                m_Dialog.Reconfigure(ButtonType.Cancel, cancelText, DecisionRequestResult.No);

                // The adapter wraps the property editor so that it can be set as the dialog's
                // content.
                var dialogContentAdapter = m_Registry.GetExtension("ixvivex.ui.dialogControlAdapter").BuildTransient<IDialogContentAdapter>();

				dialogContentAdapter.Adapt(propertyEditor);

                m_Dialog.Content = dialogContentAdapter;
                m_Dialog.ButtonClicked += OnDialogButtonClicked;

                // The entity is loaded into the editor before ShowModal, so it is visible when the
                // dialog opens; ShowModal returns only after a button handler closes the dialog,
                // and success is returned whether or not anything was saved.
                propertyEditor.Edit(m_Entity, "ixvivex.ui.workbench.context");
                m_Dialog.ShowModal();
                return ExecutionResult.CreateSuccess();
            } else {
                return ExecutionResult.CreateFailure(Resources.Messages.CreateDomainInstanceFailedAccessRepository);
            }
        }

        /// <summary>
        /// Returns null when the interface type cannot be resolved, when no "DomainRepository"
        /// property is registered, or when reading it throws; that last case is logged.
        /// </summary>
        IDomainRepository TryResolveDomainRepository(IDomainTypeConfiguration cfg) {
            // Type.GetType returns null when the name in cfg.Interface cannot be found, and that
            // leads to the null result below.
            Type type = Type.GetType(cfg.Interface);
            if (type != null) {
                IExtendingProperty repositoryProperty;
                if (m_ExtendingPropertyService.TryGetExtendingProperty(type, "DomainRepository", out repositoryProperty)) {
                    try {
                        // The property is read with a null target, so no instance of the domain
                        // type is needed to reach its repository.
                        return (IDomainRepository)repositoryProperty.GetValue(null);
                    } catch (Exception ex) {
                        Log.Error(ex);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Handles clicks while the dialog stays open; state comes from the fields set by
        /// CreateDialog.
        /// </summary>
        void OnDialogButtonClicked(object sender, DialogButtonClickedEventArgs e) {
            if (e.ButtonClicked == ButtonType.Ok) {
                bool okayResult = false;
                try {
                    // With a repository, the Boolean returned by Add decides whether the save
                    // counts as successful.
                    if(m_DomainRepository != null) {
                        if(Log.IsInfoEnabled) {
                            Log.InfoFormat("Adding entity '{0}' to domain repository...",m_Entity);
                        }
                        okayResult = m_DomainRepository.Add(m_Entity);
                    } else {
                        if(Log.IsInfoEnabled) {
                            Log.InfoFormat("Adding entity '{0}' to domain model store via conversation...",m_Entity);
                        }
                        IConversation conv;
                        // Commit and rollback happen only when this call returns true; when it
                        // returns false, the instance is saved into the conversation and neither
                        // is called here.
                        bool transacted = m_Store.BeginOrReuseConversation(  out conv);
                        try {
                            conv.SaveInstance(m_Entity);
                            if(transacted) {
                                conv.Commit();
                            }
                            okayResult = true;
                        } catch {
                            if(transacted) {
                                conv.Rollback();
                            }
                            throw;
                        }
                    }
                    if(Log.IsInfoEnabled) {
                        Log.InfoFormat("Successfully saved new domain entity '{0}'.",m_Entity.ToString());
                    }
                } catch(Exception ex) {
                    // A failed save is logged and rethrown, so neither the close nor the reset
                    // below runs and the dialog keeps the same entity.
                    Log.Error(ex);
                    throw;
                }
                // When KeepCreateDialogOpen is set, the dialog stays open after a successful save.
                if (okayResult && !Settings.Default.KeepCreateDialogOpen) {
                    m_Dialog.Close();
                } else if (okayResult) {
                    // A fresh entity replaces the saved one, so a second OK adds a new instance
                    // instead of adding the same object again; when Add returns false, neither
                    // branch runs and the unsaved entity stays in the editor.
                    m_Entity = m_Store.Activator.CreateInstance(m_DomainTypeConfiguration.Id);
                    m_PropertyEditor.Edit(m_Entity, "ixvivex.ui.workbench.context");
                }
            }

            // Cancel closes the dialog without saving, and the entity created for it is simply
            // dropped; button types other than OK and Cancel do nothing.
            if (e.ButtonClicked == ButtonType.Cancel) {
                m_Dialog.Close();
            }
        }

        /// <summary>
        /// The logger is created on first use and reused after that.
        /// </summary>
        protected ILog Log {
            get {
                // The logger is requested for the runtime type, so a subclass would log under its
                // own name.
                return m_Log ?? (m_Log = m_LogProvider.GetLogger(this.GetType()));
            }
        }
    }
}
