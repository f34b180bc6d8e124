/*
 * Connects workbench selection and explicit edit requests to property editors. Selection changes
 * flow through HandleSelectionChanged into every open view-hosted editor container, while
 * EditProperties resolves an editor for the value's type, hands it the value or values, and shows
 * it as a view or modal dialog. A lazily loaded settings object chooses between reusing one single
 * property editor and resolving a new one. A Suspended flag shared by both paths turns every entry
 * point into a no-op. StartCore must run before selection events arrive, because it registers the
 * selection listener and initializes the resolver's associations.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Editors;
using Ixvivex.UI.Viewers;
using Ixvivex.UI.Workbench;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// Registered as the implementation of IPropertyEditorService and also resettable and
    /// suspendable; the attributes supply its id, owning bundle, display name and label icon.
    /// </summary>
    [Service(typeof(IPropertyEditorService), typeof(PropertyEditorService),
        "ixvivex.ui.propertyEditor.internal.propertyEditorService",
        "ixvivex.ui.propertyEditor.internal",
        Name = "Property Editor Service")]
    [LabelDecorator("ixvivex.ui.propertyEditor.internal.propertyEditorService.labeler",
        IconId = "defaulticons.service.png")]
    [UsedImplicitly]
    internal sealed class PropertyEditorService : Service, IPropertyEditorService, IResettable, ISuspendable,
        ISuspensionContextAware
    {
        private const string OriginalName = "Property Editor Service";

        private readonly IPageService m_PageService;
        private readonly IPartRegistry m_PartRegistry;
        private readonly IDialogFactory m_DialogFactory;
        private readonly IPreferenceService m_PreferenceService;
        private readonly ISelectionService m_SelectionService;
        private readonly IUndoRedoManager m_UndoRedoManager;
        /// <summary>
        /// Created in the constructor and exposed through Resolver; StartCore initializes its
        /// associations and Reset clears it.
        /// </summary>
        private readonly PropertyEditorResolver m_Resolver;
        /// <summary>
        /// Set lazily by the Settings getter, then fetched again and saved in StartCore, and saved
        /// again in StopCore if it was ever set.
        /// </summary>
        private IPreferenceStore m_PreferenceStore;
        private IPropertyEditorSettings m_Settings;
        /// <summary>
        /// Weak, so the most recently shown selection value is remembered without keeping it alive;
        /// it holds a single object or an object array depending on the path that set it.
        /// </summary>
        private WeakReference m_LastUpdated = new WeakReference(null);
        /// <summary>
        /// Constructed with this service and the context service, but only observes suspension
        /// between Activate in StartCore and Deactivate in StopCore.
        /// </summary>
        private readonly SuspensionContextListener m_SuspensionContextListener;

        public PropertyEditorService(ILogProvider logProvider,
            IExtensionRegistry extensionRegistry,
            IPartRegistry partRegistry,
            IPageService pageService,
            IDialogFactory dialogFactory,
            IPreferenceService preferenceService,
            ISelectionService selectionService,
            IContextService contextService,
            IUndoRedoManager undoRedoManager
            )
        {
            m_UndoRedoManager = undoRedoManager;
            m_SelectionService = selectionService;
            m_PartRegistry = partRegistry;
            m_PageService = pageService;
            m_DialogFactory = dialogFactory;
            m_PreferenceService = preferenceService;
            m_SuspensionContextListener = new SuspensionContextListener(this, contextService);
            // Passing Settings here forces the preference store to be read during construction,
            // before StartCore has run.
            m_Resolver = new PropertyEditorResolver(extensionRegistry, Settings, contextService, logProvider);
        }


        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [HierarchyDecorator("propertyEditorResolver")]
        public IEditorResolver Resolver
        {
            get { return m_Resolver; }
        }

        /// <summary>
        /// Cached after the first read, so later changes to the store are not picked up until
        /// m_Settings is cleared.
        /// </summary>
        [HierarchyDecorator("propertyEditorSettings")]
        private IPropertyEditorSettings Settings
        {
            get
            {
                if (m_Settings == null)
                {
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("Initializing settings from preference store...");
                    }

                    // The store is fetched only if StartCore has not already set it.
                    if (m_PreferenceStore == null)
                    {
                        m_PreferenceStore = m_PreferenceService.GetStore(
                            "ixvivex.ui.propertyEditor.preferenceStore");
                    }

                    // The inner preferences object is cast directly; a store whose preferences do
                    // not implement IPropertyEditorSettings throws InvalidCastException here.
                    m_Settings = (IPropertyEditorSettings) m_PreferenceStore.GetInnerPreferences();
                    if (Log.IsDebugEnabled)
                    {
                        Log.Debug("Finished initializing settings.");
                    }
                }

                return m_Settings;
            }
        }

        /// <summary>
        /// Order matters: listeners are attached before the associations are initialized, and the
        /// store is saved once at start so it is persisted.
        /// </summary>
        protected override void StartCore()
        {
            base.StartCore();

            // Observe selection service for changes.
            m_SelectionService.AddPostSelectionListener(OnPostSelectionChanged);

            // Observe suspension of the service.
            m_SuspensionContextListener.Activate();

            //Initialize default associations
            m_Resolver.InitializeAssociations();

            m_PreferenceStore = m_PreferenceService.GetStore("ixvivex.ui.propertyEditor.preferenceStore");

            m_PreferenceStore.Save();
        }

        protected override void StopCore()
        {
            // The null-conditional guards a stop without a completed start, when the store may
            // never have been fetched.
            m_PreferenceStore?.Save();

            // Stop observing selection service for changes.
            m_SelectionService.RemovePostSelectionListener(OnPostSelectionChanged);

            // Stop observing suspension of the service.
            m_SuspensionContextListener.Deactivate();

            // Stop the service.
            base.StopCore();
        }

        /// <summary>
        /// Silently ignored while suspended; only a non-suspended call with null throws.
        /// </summary>
        public void EditProperties(object value, DisplayMode displayMode)
        {
            if (Suspended)
            {
                return;
            }

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // Routes to the private overload, which takes the value's type explicitly so the
            // resolver can choose an editor by type.
            EditProperties(value.GetInstanceType(), value, displayMode);
        }

        /// <summary>
        /// Same suspension rule as the single-value overload; an empty array is logged and ignored
        /// rather than treated as an error.
        /// </summary>
        public void EditProperties(object[] values, DisplayMode displayMode)
        {
            if (Suspended)
            {
                return;
            }

            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }

            if (values.Length == 0)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("EDIT PROPERTIES was called with empty array of values. Doing nothing.");
                }

                return;
            }

            DoEditProperties(values, displayMode);
        }

        /// <summary>
        /// Registered as a post-selection listener, so it runs after selection has settled; the
        /// provider's id becomes the editing context.
        /// </summary>
        private void OnPostSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (Suspended)
            {
                return;
            }

            HandleSelectionChanged(e.Selection, e.SelectionProvider.SelectionProviderId);
        }

        /// <summary>
        /// Chooses how the selection becomes an edit value: a non-empty object selection yields its
        /// single element, any other structured selection is copied into an array (three selected
        /// elements give an array of length 3), and anything else, including an empty object
        /// selection that is not structured, is passed as the selection object itself.
        /// </summary>
        private void HandleSelectionChanged(ISelection selection, string context)
        {
            IObjectSelection objectSelection = selection as IObjectSelection;
            if (objectSelection != null && !objectSelection.Empty)
            {
                TryUpdateOpenEditor(objectSelection.SelectedElement, context);
            }
            else if (selection is IStructuredSelection structuredSelection)
            {
                object[] objects = new object[structuredSelection.SelectedElements.Count];
                structuredSelection.SelectedElements.CopyTo(objects, 0);
                TryUpdateOpenEditor(objects, context);
            }
            else
            {
                TryUpdateOpenEditor(selection, context);
            }
        }

        /// <summary>
        /// Records the value for undo/redo, then pushes it to open containers with focus-driven
        /// part selection turned off so that updating editors does not change the selected part.
        /// </summary>
        private void TryUpdateOpenEditor(object value, string context)
        {
            StoreLastUpdatedValue(value);
            bool setSelectedPartOnFocusChange = m_PageService.SetSelectedPartOnFocusChange;
            try
            {
                m_PageService.SetSelectedPartOnFocusChange = false;
                DoUpdateContainerForSingleValue(value, context);
            }
            finally
            {
                // Restored in finally so an exception from an editor cannot leave focus tracking
                // disabled.
                m_PageService.SetSelectedPartOnFocusChange = setSelectedPartOnFocusChange;
            }
        }

        /// <summary>
        /// Wraps the change in an undo/redo transaction whose action swaps the weak reference
        /// between the old and new targets on undo and redo.
        /// </summary>
        private void StoreLastUpdatedValue(object value)
        {
            // Read before the transaction so the undo action captures the previous target, which
            // is null if it has already been collected.
            object oldValue = m_LastUpdated.Target;
            m_UndoRedoManager.DoTransaction("Set last updated value", urm =>
            {
                urm.AddUndoRedoAction(new UndoRedoPropertyAction<object>(oldValue, value, v =>
                {
                    m_LastUpdated = new WeakReference(v);
                }));
            }, true);
            // Applied directly after the transaction is recorded so the field reflects the new
            // value immediately.
            m_LastUpdated = new WeakReference(value);
        }

        /// <summary>
        /// Does nothing unless the single property editor mode is enabled, so selection changes
        /// leave editors untouched otherwise.
        /// </summary>
        private void DoUpdateContainerForSingleValue(object value, string context)
        {
            if (Settings.UseSinglePropertyEditor)
            {
                foreach (IEditorContainer container in FindOpenEditorContainers())
                {
                    DoEditSingleValue(container, value, context);
                }
            }
        }

        /// <summary>
        /// Collects editor containers from view parts only, accepting either the part itself or its
        /// widget; parts that are not views are ignored.
        /// </summary>
        private IEnumerable<IEditorContainer> FindOpenEditorContainers()
        {
            IWorkbenchPart[] parts = m_PartRegistry.Parts;
            var editorContainers = new List<IEditorContainer>();
            foreach (IWorkbenchPart part in parts)
            {
                if (part is IViewPart)
                {
                    IEditorContainer editorContainer = part as IEditorContainer;
                    if (editorContainer != null)
                    {
                        editorContainers.Add(editorContainer);
                    }
                    else if ((editorContainer = ((IViewPart) part).Widget as IEditorContainer) != null)
                    {
                        editorContainers.Add(editorContainer);
                    }
                }
            }
            return editorContainers;
        }

        /// <summary>
        /// Unlike the single-value path, this path records no undo action and does not consult
        /// UseSinglePropertyEditor before updating containers.
        /// </summary>
        private void TryUpdateOpenEditor(object[] values, string context)
        {
            bool setSelectedPartOnFocusChange = m_PageService.SetSelectedPartOnFocusChange;
            m_PageService.SetSelectedPartOnFocusChange = false;
            // Stores the whole array as the last updated value.
            m_LastUpdated = new WeakReference(values);
            DoUpdateContainerForMultipleValues(values, context);
            m_PageService.SetSelectedPartOnFocusChange = setSelectedPartOnFocusChange;
        }

        private void DoUpdateContainerForMultipleValues(object[] values, string context)
        {
            foreach (IEditorContainer container in FindOpenEditorContainers())
            {
                DoEditMultipleValues(container, values, context);
            }
        }

        /// <summary>
        /// Looks up the default container id for the type and context, then reports whether an open
        /// property editor with that id exists; both out parameters are null when it returns false.
        /// </summary>
        private bool SinglePropertyEditorAlreadyCreated(Type valueType, string context,
            out IEditor singleEditor, out IWorkbenchPart part)
        {
            string id = Resolver.ResolveDefaultEditorContainerId(valueType, context);
            if (FindOpenEditorAndPart(id, out singleEditor, out part))
            {
                return true;
            }

            part = null;
            singleEditor = null;
            return false;
        }

        /// <summary>
        /// Scans view parts in registry order, checking the part and then its widget for an editor
        /// whose extension id matches; the first match decides the result, even if it then fails
        /// the extension point check.
        /// </summary>
        private bool FindOpenEditorAndPart(string id, out IEditor singleEditor, out IWorkbenchPart part)
        {
            foreach (IWorkbenchPart p in m_PartRegistry.Parts)
            {
                if (!(p is IViewPart))
                {
                    continue;
                }

                IEditor editor = p as IEditor;
                if (editor != null && editor.Extension.Id == id)
                {
                    return IsPropertyEditorExtension(editor, p, out singleEditor, out part);
                }

                editor = ((IViewPart) p).Widget as IEditor;
                if (editor != null && editor.Extension.Id == id)
                {
                    return IsPropertyEditorExtension(editor, p, out singleEditor, out part);
                }
            }

            part = null;
            singleEditor = null;
            return false;
        }

        private static bool IsPropertyEditorExtension(IEditor editor, IWorkbenchPart p,
            out IEditor singleEditor, out IWorkbenchPart part)
        {
            // Only editors contributed to the property editor extension point count as a match.
            if (editor.Extension.Point == "ixvivex.ui.propertyEditor.editorPoint")
            {
                part = p;
                singleEditor = editor;
                return true;
            }
            part = null;
            singleEditor = null;
            return false;
        }

        /// <summary>
        /// Prefers reusing an already open single property editor, showing its part; otherwise
        /// resolves a new editor, gives it the value and shows it in the requested display mode.
        /// </summary>
        private void EditProperties(Type valueType, object value, DisplayMode displayMode)
        {
            string context = GetCurrentSelectionProviderContext();
            if (Settings.UseSinglePropertyEditor &&
                SinglePropertyEditorAlreadyCreated(valueType, context, out var editor, out var part))
            {
                DoEditSingleValue(editor, value, context);
                m_PageService.Show(part);
                return;
            }

            editor = ResolvePropertyEditorToEditProperties(valueType, context);
            DoEditSingleValue(editor, value, context);
            Show(editor, displayMode);
        }

        /// <summary>
        /// Falls back to the workbench context when no part is selected; otherwise the selected
        /// part's type id is used as the context.
        /// </summary>
        private string GetCurrentSelectionProviderContext()
        {
            return m_PageService.SelectedPart == null ? "ixvivex.ui.workbench.context" : m_PageService.SelectedPart.TypeId;
        }

        private void DoEditSingleValue(IEditor editor, object value, string context)
        {
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "Setting single value on Property Editor '{0}'...", editor);
            }

            editor.Edit(value, context);
        }

        /// <summary>
        /// Every open container receives the values first; if a matching single editor is already
        /// open, its part is simply shown without a further edit call.
        /// </summary>
        private void DoEditProperties(object[] values, DisplayMode displayMode)
        {
            // Resolution uses the greatest common type of all values, so mixed selections resolve
            // an editor for their shared base type.
            Type valueType = Utils.GetGreatestCommonType(values);
            string context = m_PageService.SelectedPart == null
                ? "ixvivex.ui.workbench.context"
                : m_PageService.SelectedPart.TypeId;
            DoUpdateContainerForMultipleValues(values, context);
            if (Settings.UseSinglePropertyEditor &&
                SinglePropertyEditorAlreadyCreated(valueType, context, out var editor, out var part))
            {
                m_PageService.Show(part);
                return;
            }
            // A newly resolved editor is handed the values before it is shown.
            editor = ResolvePropertyEditorToEditProperties(valueType, context);
            DoEditMultipleValues(editor, values, context);
            Show(editor, displayMode);
        }

        /// <summary>
        /// Editors that cannot take multiple values are skipped with a warning instead of an
        /// exception, so callers continue with the remaining containers.
        /// </summary>
        private void DoEditMultipleValues(IEditor editor, object[] values, string context)
        {
            if (editor.SupportsMultipleValues)
            {
                if (Log.IsDebugEnabled)
                {
                    Log.DebugFormat(CultureInfo.InvariantCulture,
                        "Setting multiple values on Property Editor '{0}'...", editor);
                }

                editor.Edit(values, context);
            }
            else if (Log.IsWarnEnabled)
            {
                Log.WarnFormat(CultureInfo.InvariantCulture,
                    "The property editor '{0}' does not support multiple values.", editor);
            }
        }

        /// <summary>
        /// An editor that is not itself a container is wrapped in the standard property editor
        /// container; it is added and made the default only when the resolver accepts it, and the
        /// container is returned either way.
        /// </summary>
        private IEditor ResolvePropertyEditorToEditProperties(Type valueType, string context)
        {
            IEditor editor = Resolver.ResolveSingleEditor(valueType, context);
            if (!(editor is IEditorContainer))
            {
                IEditorContainer container = (IEditorContainer)Resolver.ResolveEditor(
                    "ixvivex.ui.propertyEditor.propertyEditor");
                // If the resolver rejects the editor, the container is returned without it.
                if (Resolver.Accepts(container, editor))
                {
                    container.Add(editor);
                    container.DefaultEditor = editor;
                }

                return container;
            }
            if (editor == null)
            {
                throw new PlatformRuntimeException("Property editor is null.");
            }
            return editor;
        }

        /// <summary>
        /// Default is translated into the mode stored in settings and dispatched again; values
        /// outside the three known modes throw.
        /// </summary>
        private void Show(IEditor editor, DisplayMode displayMode)
        {
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat(CultureInfo.InvariantCulture,
                    "Showing property editor '{0}' as {1}.", editor, displayMode);
            }

            switch (displayMode)
            {
                case DisplayMode.Default:
                    Show(editor, Settings.DefaultDisplayMode);
                    break;
                case DisplayMode.Modal:
                    ShowDialog(editor);
                    break;
                case DisplayMode.View:
                    ShowView(editor);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(displayMode));
            }
        }

        /// <summary>
        /// Looks up the view part that hosts the editor and asks the page service to show it.
        /// </summary>
        private void ShowView(IEditor editor)
        {
            var view = m_PartRegistry.Get<IViewPart>(editor);
            m_PageService.Show(view);
        }

        /// <summary>
        /// Editors implementing IDialogAware are placed as content in a workbench dialog keyed by
        /// the editor's type name; other editors are passed to the factory to build a dialog around
        /// them.
        /// </summary>
        private void ShowDialog(IEditor editor)
        {
            IDialogAware dialogAware = editor as IDialogAware;

            // If the editor is not aware of being used in a dialog...
            if (dialogAware == null)
            {
                DoCustomizeAndShowDialog(
                    m_DialogFactory.CreateDialog<ICustomizableDialog>(editor), editor);
            }
            else
            {
                var dialog = m_DialogFactory.CreateDialog<ICustomizableDialog>(
                    "ixvivex.ui.workbench.internal.dialogs.dialog", editor.GetType().FullName);
                dialog.Content = dialogAware;
                DoCustomizeAndShowDialog(dialog, editor);
            }
        }

        /// <summary>
        /// Sets the title from the editor's extension name and a single OK button, then blocks in
        /// ShowModal and disposes the dialog once it closes.
        /// </summary>
        private static void DoCustomizeAndShowDialog(ICustomizableDialog dialog, IEditor editor)
        {
            dialog.Title = editor.Extension.Name;
            dialog.Buttons = new[]
            {
                ButtonType.OK
            };
            dialog.ShowModal();
            ((IDisposable)dialog).Dispose();
        }

        /// <summary>
        /// Checked at the start of both EditProperties overloads and the selection handler.
        /// </summary>
        public bool Suspended { get; private set; }

        public void Suspend()
        {
            Suspended = true;
        }

        public void Resume()
        {
            Suspended = false;
        }

        /// <summary>
        /// Exposes the listener created in the constructor, the same instance that StartCore
        /// activates and StopCore deactivates.
        /// </summary>
        public SuspensionContextListener SuspensionContextListener
        {
            get { return m_SuspensionContextListener; }
        }

        /// <summary>
        /// Delegates entirely to the resolver; settings and the last updated value are left
        /// unchanged.
        /// </summary>
        public void Reset()
        {
            m_Resolver.Reset();
        }
    }
}
