using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Editors;
using Ixvivex.UI.Viewers;

namespace Ixvivex.UI.PropertyEditor.Internal
{
    /// <summary>
    /// Shows the IMultiEditableObjects of multi selection.
    /// </summary>
    [PropertyEditor(
        "ixvivex.ui.propertyEditor.multiEditableObjectPropertyEditor",
        "ixvivex.ui.propertyEditor.internal",
        typeof(MultiEditableObjectPropertyEditor),
        Name = "Property Editor Grid",
        Description = "A property editor container with special handling of multi selections."
    )]
    internal partial class MultiEditableObjectPropertyEditor : PropertyEditor
    {
        /// <summary>
        /// This pairs a selection entry with the editor ids found for it. The adapted type is
        /// computed on first use and cached in the field.
        /// </summary>
        private struct MultiEditValue
        {
            public readonly object EditableObject;
            public readonly List<string> EditorIdsForEditableObject;
            private Type m_AdaptedType;
            public MultiEditValue(object editableObject, List<string> editorIds)
            {
                EditableObject = editableObject;
                EditorIdsForEditableObject = editorIds;
                m_AdaptedType = null;
            }

            public Type AdaptedType
            {
                get
                {
                    // An IMultiEditableObject reports the type it adapts; any other object uses
                    // its own instance type.
                    return m_AdaptedType ?? (m_AdaptedType = 
                        EditableObject is IMultiEditableObject ? ((IMultiEditableObject) EditableObject).AdaptedType
                            : EditableObject.GetInstanceType());
                }
            }

            /// <summary>
            /// Gets a display name for the current object.
            /// </summary>
            /// <returns>a name that can be displayed to a user in such parts of the UI like the dropdown menu.</returns>
            public override string ToString()
            {
                if(EditableObject == null)
                    return string.Empty;

                var multiEditableObject = EditableObject as IMultiEditableObject;

                if (multiEditableObject != null)
                    return multiEditableObject.DisplayName;

                return EditableObject.GetInstanceType().ToString();
            }

            /// <summary>
            /// Null entries count as equal. Plain objects sort after IMultiEditableObjects and
            /// among themselves by type name. IMultiEditableObjects sort in descending OrderIndex,
            /// so for example 5 comes before 2.
            /// </summary>
            public static int Compare(MultiEditValue a, MultiEditValue b) {
                if (a.EditableObject == null || b.EditableObject == null)
                    return 0;
                
                var multiEditableObjectA = a.EditableObject as IMultiEditableObject;
                var multiEditableObjectB = b.EditableObject as IMultiEditableObject;

                if (multiEditableObjectA == null && multiEditableObjectB != null)
                    return 1;

                if (multiEditableObjectA == null && multiEditableObjectB == null)
                    return a.AdaptedType.ToString().CompareTo(b.AdaptedType.ToString());

                if (multiEditableObjectA != null && multiEditableObjectB != null)
                    return multiEditableObjectB.OrderIndex.CompareTo(multiEditableObjectA.OrderIndex);

                return -1;
            }
        }


        /// <summary>
        /// The order of this list matches the order of the combo box items one to one, and the
        /// selected combo index is used as an index into this list.
        /// </summary>
        private readonly List<MultiEditValue> m_ValuesAsMultipleEditableObjects = new List<MultiEditValue>();  
        
        private readonly IMultiEditableObjectFactory m_MultiEditableObjectFactory;

        /// <summary>
        /// required for internal mapping from MultiEdit to Edit to extract the correct values dependent on this state
        /// </summary>
        private ViewerMode m_InternalMode;

        #region CTORs
       
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        private MultiEditableObjectPropertyEditor()
            : base()
        {
            InitializeComponent();

            // Bring magic control to top...
            Controls.SetChildIndex(panelSelectMultiEditableObjectType, Controls.Count - 1);
        }

        public MultiEditableObjectPropertyEditor(ISite site,
                                                 IExtensionRegistry extensionRegistry,
                                                 ILogProvider logProvider,
                                                 IGlobalizationService globalizationService,
                                                 IMultiEditableObjectFactory multiEditableObjectFactory,
                                                 IUndoRedoManager undoRedoManager)
            : base(site, extensionRegistry, logProvider, globalizationService, undoRedoManager)
        {
            // The factory is stored without a null check; AnalyseValues will call it whenever
            // there is a non-empty selection.
            m_MultiEditableObjectFactory = multiEditableObjectFactory;

            // IMPORTANT NOTE
            // By default, none IComponent instances loaded by the ExtensionManager have a site. So ISite has to
            // be set EXPLICITELY at property "Site" for design time support (e.g. using ITypeDescriptorContext.Container)
                
            InitializeComponent();

            // Bring magic control to top...
            Controls.SetChildIndex(panelSelectMultiEditableObjectType, Controls.Count - 1);
            // The combo box stays disabled until a fill produces more than one entry.
            comboBoxEditType.Enabled = false;
        }
        #endregion


        #region Implementation of PropertyEditor

        /// <summary>
        /// Gets the ID for this class. the ID is used for i18n and to
        /// create certain controls.
        /// </summary>
        protected override string Id
        {
            get { return "ixvivex.ui.propertyEditor.multiEditableObjectPropertyEditor"; }
        }

        /// <summary>
        /// Caused by the MultiEditableObjectPropertyEditor hides some complexity of its own. 
        /// At first the MultiEditableObjectPropertyEditor tries to determine the initial suggestions
        /// available as IMultiEditableObjects by using the attached IMultiEditableObjectFactory as this is
        /// not part of the PropertyEditor's abstraction.
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        protected override Type ResolveInitialType(object[] values)
        {
            // When nothing has been analysed yet, the base resolution is used; otherwise the first
            // entry after sorting decides the type.
            return m_ValuesAsMultipleEditableObjects.Count == 0
                       ? base.ResolveInitialType(values)
                       : m_ValuesAsMultipleEditableObjects[0].AdaptedType;
        }

        /// <summary>
        /// Determines whether the current values are capable for editing.
        /// </summary>
        /// <param name="mode">ViewerMode.EditSingleValue or EditorMode.EditMultiple values are supported.</param>
        protected override void AnalyseValues(PropertyEditorMode mode)
        {
            SuspendLayout();

            // The type is captured before the list is cleared, so the user's group choice can be
            // restored after the rebuild.
            Type typeBeforeReset = GetSelectedType();

            // A copy of the old entries is kept so they can be disposed, but only after the new
            // entries and the selection are in place.
            var oldMultiEditableObjects = (IList<MultiEditValue>)m_ValuesAsMultipleEditableObjects.ToList();
            m_ValuesAsMultipleEditableObjects.Clear();

            if (mode == PropertyEditorMode.MultipleValues)
            {
                var accessible = new List<object>();
                var notAccessible = new List<object>();
                // An Editor can handle values...
                foreach (object value in Values)
                {
                    // Check the object - is him capable for implmenting IMultiEditableObject?
                    if (value is EmptySelection)
                        continue;

                    if (m_MultiEditableObjectFactory.CanCreateFor(value))
                    {
                        accessible.Add(value);
                    }
                    else
                    {
                        notAccessible.Add(value);
                    }
                }

                if (accessible.Count > 0)
                {
                    // All values the factory can handle are passed in one call, so the factory can
                    // group them. Each object it returns becomes one entry.
                    foreach (var m in m_MultiEditableObjectFactory.CreateFor(accessible))
                    {
                        m_ValuesAsMultipleEditableObjects.Add(BuildMultiEditValue(m));
                    }
                }

                // Values the factory cannot handle are listed one by one, after the factory-built
                // entries.
                foreach (var e in notAccessible)
                {
                    m_ValuesAsMultipleEditableObjects.Add(BuildMultiEditValue(e));
                }

            }
            else if (!(Value is EmptySelection || Value == null))
            {
                m_ValuesAsMultipleEditableObjects.Add(BuildMultiEditValue(m_MultiEditableObjectFactory.CanCreateFor(Value)
                                                                              ? m_MultiEditableObjectFactory.CreateFor(Value)
                                                                              : Value));
            }

            SortList();
            UpdateTypeSelector();
            ReSelectType(typeBeforeReset);

            // Old entries are disposed last, because UpdateTypeSelector and ReSelectType still
            // read the combo items, which can hold these entries.
            CleanUpMultipleEditableObjects(oldMultiEditableObjects); 

            ResumeLayout();
        }

        private static void CleanUpMultipleEditableObjects(IEnumerable<MultiEditValue> multiEditValues)
        {
            foreach (var value in multiEditValues)
            {
                var disposable = value.EditableObject is IMultiEditableObject ? value.EditableObject as IDisposable : null;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        /// <summary>
        /// Activates the selected type for editing.
        /// </summary>
        /// <param name="type"></param>
        protected override void UpdateContainer(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");

            if (comboBoxEditType.SelectedIndex < 0)
            {
                base.UpdateContainer(type);
                return;
            }

            // This relies on the combo items and the list sharing the same order.
            var value = m_ValuesAsMultipleEditableObjects[comboBoxEditType.SelectedIndex];
            
            // Re-initializes the PropertyEditor...
            ConfigureEditors(value.EditorIdsForEditableObject);
            // The editor set is reconfigured first, so the default editor is picked from the
            // editors that fit the selected group.
            SetDefaultEditor(value.AdaptedType);
        }

        /// <summary>
        /// Gets or sets the mode for the value present to the property editor.
        /// </summary>
        public override ViewerMode Mode
        {
            get
            {
                return base.Mode;
            }
            protected set
            {
                // The requested mode is kept here, while the base only ever sees the single-object
                // form, since each group is edited as one object.
                m_InternalMode = value;
                if (value == ViewerMode.EditMultipleValues)
                {
                    base.Mode = ViewerMode.EditSingleValue;
                }
                else if (value == ViewerMode.ViewMultipleValues)
                {
                    base.Mode = ViewerMode.ViewSingleValue;
                }
                else
                {
                    base.Mode = value;
                }
            }
        }

        protected override void UpdateOpenEditor(object value)
        {
            // When a group is selected, the open editor gets that group's object instead of the
            // raw selection.
            base.UpdateOpenEditor(GetSelectedMultiEditableObject(value));
        }

        protected override void UpdateOpenEditor(object[] values)
        {
            base.UpdateOpenEditor(GetSelectedMultiEditableObject(values));
        }

        /// <summary>
        /// As we want to make use of the IMultiEditableObject interface we have to modify the value prior to set the values to the
        /// IEditor instance. It dependent on the current mode.
        /// </summary>
        protected override void OnDefaultEditorSet(IEditor defaultEditor)
        {
            // The mode has to be set for deceding whether to get
            // the selected editable object as single or as multiple object...
            if(m_InternalMode == ViewerMode.EditSingleValue)
                defaultEditor.Edit(GetSelectedMultiEditableObject(Value), ActiveContext);

            // Any other internal mode, such as View, leaves the default editor without a value.
            if (m_InternalMode == ViewerMode.EditMultipleValues)
                defaultEditor.Edit(GetSelectedMultiEditableObject(Values), ActiveContext);
        }

        #endregion

        private void SortList()
        {
            m_ValuesAsMultipleEditableObjects.Sort(MultiEditValue.Compare);
        }

        private MultiEditValue BuildMultiEditValue(object editableObject)
        {
            var editIds = editableObject is IMultiEditableObject
                              ? Resolver.ResolveAllActiveEditorIds(((IMultiEditableObject)editableObject).AdaptedType).Where(s => s != Extension.Id).ToList()
                              : Resolver.ResolveAllActiveEditorIds(editableObject.GetInstanceType()).Where(s => s != Extension.Id).ToList();

            return new MultiEditValue(editableObject, editIds);
        }

        private void UpdateTypeSelector()
        {
            // The combo box is only cleared and refilled when the type sequence changes; otherwise
            // items are replaced in place so the current selection is kept.
            if (TypesOfValuesHaveChanged())
            {
                FillEditTypeSelector();
            }
            else
            {
                RefreshTypeSelectorEntries();
            }
        }

        private void RefreshTypeSelectorEntries()
        {
            for (int i = 0; i < m_ValuesAsMultipleEditableObjects.Count; i++)
            {
                // Assigning an item again makes the combo box show the new entry and its display
                // text.
                comboBoxEditType.Items[i] = m_ValuesAsMultipleEditableObjects[i];
            }
        }

        private void FillEditTypeSelector()
        {
            comboBoxEditType.Items.Clear();

            foreach (MultiEditValue multiEditableObject in m_ValuesAsMultipleEditableObjects)
            {
                // An empty display name would show as a blank row, so this is rejected with an
                // exception.
                if (string.IsNullOrEmpty(multiEditableObject.ToString()))
                    throw new InvalidOperationException("Cannot add a value that returns null for ToString().");

                comboBoxEditType.Items.Add(multiEditableObject);
            }

            // With only one group there is nothing to choose, so the selector is disabled.
            comboBoxEditType.Enabled = comboBoxEditType.Items.Count > 1;
        }

        private bool TypesOfValuesHaveChanged()
        {
            // First of all are the count different?
            if (m_ValuesAsMultipleEditableObjects.Count != comboBoxEditType.Items.Count)
                return true;
            
            // Check whether we have the same types...
            for (var i = 0; i < m_ValuesAsMultipleEditableObjects.Count; i++)
            {
                var multiEditableObject = m_ValuesAsMultipleEditableObjects[i];

                if (multiEditableObject.AdaptedType != ((MultiEditValue)comboBoxEditType.Items[i]).AdaptedType)
                    return true;
            }

            return false;
        }

        private void ReSelectType(Type type)
        {
            bool resetApplied = false;

            if (type != null)
            {
                for (var i = 0; i < m_ValuesAsMultipleEditableObjects.Count; i++)
                {
                    // The bounds check guards against the list having more entries than the combo
                    // box.
                    if (m_ValuesAsMultipleEditableObjects[i].AdaptedType == type && comboBoxEditType.Items.Count - 1 >= i)
                    {
                        comboBoxEditType.SelectedIndex = i;
                        resetApplied = true;
                        break;
                    }
                }
            }

            // If the earlier type is gone, the first group is selected. This raises
            // SelectedIndexChanged and with it an editor update.
            if (!resetApplied && comboBoxEditType.Items.Count > 0)
            {
                comboBoxEditType.SelectedIndex = 0;
            }
        }

        private Type GetSelectedType()
        {
            return comboBoxEditType.SelectedItem == null ? null : m_ValuesAsMultipleEditableObjects[comboBoxEditType.SelectedIndex].AdaptedType;
        }

        private object GetSelectedMultiEditableObject(object fallBack)
        {
            // With no selection, the caller's original value or values are passed through
            // unchanged.
            if(comboBoxEditType.SelectedIndex < 0)
                return fallBack;

            return m_ValuesAsMultipleEditableObjects[comboBoxEditType.SelectedIndex].EditableObject;
        }

        private void UpdatePropertyEditor(object sender, EventArgs e)
        {
            // The argument only needs to be non-null; when an entry is selected, the type actually
            // used comes from that entry.
            UpdateContainer(typeof (object));
            DoUpdateOpenEditor();
        }


        #region Overrides of PropertyEditor

        /// <summary>
        /// Creates an undo/redo action from the old value and the new value.
        /// </summary>
        /// <param name="value">The new value being set to this instance.</param>
        /// <param name="context">The new context for the new value.</param>
        /// <param name="newMode"></param>
        protected override void CreateUndoRedoAction(object value, string context, ViewerMode newMode)
        {
            // Replaying an undo or redo must not record a new action.
            if (UndoRedoManager.UndoRedoInProgress)
                return;
            
            object oldValue = null;
            // In view modes the old value stays null.
            switch (m_InternalMode)
            {
                case ViewerMode.EditSingleValue:
                    oldValue = Value;
                    break;
                case ViewerMode.EditMultipleValues:
                    oldValue = Values;
                    break;
            }

            UndoRedoManager.TryDoInvisibleTransaction(
                string.Format("Set property editor value from {0} to {1}", oldValue, value), 
                u => u.AddUndoRedoAction(
                    new PropertyEditorUndoRedoAction(
                        this, 
                        new PropertyEditorUndoRedoActionParameter(oldValue, ActiveContext, m_InternalMode),
                        new PropertyEditorUndoRedoActionParameter(value, context, newMode),
                        new[] {this})));
        }

        #endregion

        public override bool IsCached
        {
            get { return true; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is detached first, so that disposing child controls cannot raise an
                // editor update on a half-disposed editor.
                comboBoxEditType.SelectedIndexChanged -= UpdatePropertyEditor;

                if (components != null)
                {
                    components.Dispose();
                }

                if (m_ValuesAsMultipleEditableObjects != null)
                {
                    CleanUpMultipleEditableObjects(m_ValuesAsMultipleEditableObjects);
                }
            }
            base.Dispose(disposing);
        }
    }
}
