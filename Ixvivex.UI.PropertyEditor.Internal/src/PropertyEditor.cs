/*
 * Hosts a property grid and any number of other editors in one tabbed control, and routes either a
 * single value or an array of values to whichever editor is open. Edit first records an undo
 * action from the current state, then stores the new data and sets Mode. It then asks the
 * configured resolver which editor ids apply to the values' common type, adds or removes editors
 * to match, picks a default editor, and pushes the data to the open editor. The grid lives in the
 * Basic or Advanced tab, while every other editor gets its own tab keyed by its extension id. Undo
 * and redo only queue a parameter, which Sync later replays through Edit. Focus changes fan out to
 * handlers loaded from the extension registry and are suppressed while editors are being added or
 * removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.UndoRedo;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Editors;
using Ixvivex.UI.PropertyEditor.Internal.Properties;
using Ixvivex.UI.Viewers;
using Ixvivex.UI.Workbench;

using IViewer = Ixvivex.UI.Viewers.IViewer;
using GetTypeExtensionMethods = Ixvivex.Core.Utilities.GetTypeExtensionMethods;

// ReSharper disable once CheckNamespace

namespace Ixvivex.UI.PropertyEditor.Internal
{
	/// <summary>
	/// Management class to handle the property editors.
	/// </summary>
	[PropertyEditor("ixvivex.ui.propertyEditor.propertyEditor", "ixvivex.ui.propertyEditor.internal", typeof(global::Ixvivex.UI.PropertyEditor.Internal.PropertyEditor), Name = "Property Editor Grid", Description = "An extended windows forms property grid.")]
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Unable to reduce further.")]
	internal class PropertyEditor : UserControl, IUndoablePropertyEditor, IRefreshable
	{
		/// <summary>
		/// Key of the application setting read in m_HideAdvancedPropertyEditorTab; when it is true
		/// the Advanced tab is removed and every editing mode shows the grid in the Basic tab.
		/// </summary>
		private const string HideAdvancedPropertyEditorTab = "HideAdvancedPropertyEditorTab";
		protected const string OriginalName = "Property Editor Grid";
		/// <summary>
		/// Becomes the Site of the grid when BuildExtendedPropertyGrid creates it; the
		/// parameterless constructor leaves it null.
		/// </summary>
		private readonly ISite m_Site;
		/// <summary>
		/// Log calls GetLogger on this provider, so it must be set before the first log write; the
		/// parameterless constructor leaves it null.
		/// </summary>
		private readonly ILogProvider m_LogProvider;
		private readonly IGlobalizationService m_GlobalizationService;
		private readonly IUndoRedoManager m_UndoRedoManager;
		/// <summary>
		/// Filled once in the constructor from the focus change extension point; each handler gets
		/// ReceivedFocus on Enter and LostFocus on Leave.
		/// </summary>
		private readonly List<IPropertyEditorFocusChangeHandler> m_FocusChangeHandler = new List<IPropertyEditorFocusChangeHandler>();

		private ILabelDecoratorService m_LabelDecoratorService;

		private IIconResourceService m_IconResourceService;
		/// <summary>
		/// Maps an extension id to its editor, including the grid under its fixed id. Pages created
		/// for other editors use the same id as Name and Tag, and GetOpenEditor, OpenEditor and
		/// Remove rely on that link.
		/// </summary>
		private readonly Dictionary<string, IEditor> m_EditorsById = new Dictionary<string, IEditor>();
		private ExtendedPropertyGrid m_PropertyGrid;
		/// <summary>
		/// Edit clears whichever of m_Value and m_Values it is not using, so only the one matching
		/// Mode holds data.
		/// </summary>
		private object m_Value;
		private object[] m_Values;
		private UserEditMode m_UserEditingMode;
		private IEditor m_DefaultEditor;
		private bool m_InfoVisible = true;
		private ViewerMode m_ViewerMode = ViewerMode.None;
		private ISelectionProvider m_SelectionProvider;
		private ILog m_Log;
		/// <summary>
		/// Set while editors are added or removed so that tab switches and focus events caused by
		/// rebuilding the tabs neither change the editing mode nor notify handlers.
		/// </summary>
		private bool m_FocusEventsDisabled;
		/// <summary>
		/// Makes sure LostFocus is sent only after a ReceivedFocus, so a Leave event followed by a
		/// Dormant or Closing state notifies the handlers once.
		/// </summary>
		private bool m_HaveFocus;
		/// <summary>
		/// Queued by UndoRedoEdit and applied, then cleared, by Sync.
		/// </summary>
		private IPropertyEditorUndoRedoActionParameter m_UndoRedoActionParameter;
		/// <summary>
		/// Read once per instance at construction and defaults to false when the setting is absent.
		/// </summary>
		private readonly bool m_HideAdvancedPropertyEditorTab = Utils.ReadAppSetting(HideAdvancedPropertyEditorTab, false);

		/// <summary>
		/// The context passed with the last Edit; it is forwarded with every editor Edit call and
		/// to the resolver's default editor lookup.
		/// </summary>
		protected string ActiveContext { get; private set; }

		/// <inheritdoc />
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "Member", Justification = "Will check at this point.")]
		public PropertyEditor()
		{
			// This constructor sets no services and skips LocalizeControl, so the tab texts stay
			// as the designer resources give them.
			InitializeComponent();

			// The sort toolbar belongs to the Advanced tab; TabControlSelectedIndexChanged shows
			// it only there, and Basic is the initially selected page.
			m_ToolStripContainer.TopToolStripPanel.Visible = false;
			HideAdvancedTab(m_HideAdvancedPropertyEditorTab);
		}

		/// <inheritdoc />
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "Member", Justification = "Will check at this point.")]
		public PropertyEditor(ISite site, IExtensionRegistry extensionRegistry, ILogProvider logProvider, IGlobalizationService globalizationService, IUndoRedoManager undoRedoManager)
		{
			// Checked only in debug builds; CreateUndoRedoAction reads UndoRedoInProgress from
			// this manager on every Edit.
			Debug.Assert(undoRedoManager != null, "undoRedoManager != null");

			m_LogProvider = logProvider;
			m_GlobalizationService = globalizationService;
			m_UndoRedoManager = undoRedoManager;
			m_Site = site;

			// The handler list is filled before InitializeComponent wires the Enter and Leave
			// events that walk it.
			GetFocusChangeHandler(extensionRegistry);

			InitializeComponent();
			// Runs after InitializeComponent because the tab pages it renames are created there.
			LocalizeControl(globalizationService);

			m_ToolStripContainer.TopToolStripPanel.Visible = false;
			HideAdvancedTab(m_HideAdvancedPropertyEditorTab);
		}

		/// <summary>
		/// Key under which Dispose asks a caching resolver to unload this container's editors;
		/// subclasses return their own key.
		/// </summary>
		protected virtual string Id
		{
			get { return "ixvivex.ui.propertyEditor.propertyEditor"; }
		}

		/// <summary>
		/// A missing or empty translation keeps the text from the designer resources.
		/// </summary>
		private void LocalizeControl(IGlobalizationService globalizationService)
		{
			Debug.Assert(globalizationService != null, "globalizationService != null");

			var basicText = I18N.GetTranslatedString("propertyGrid.tab.basic", globalizationService);
			if (!string.IsNullOrEmpty(basicText))
				m_TabPageBasic.Text = basicText;

			var advText = I18N.GetTranslatedString("propertyGrid.tab.advanced", globalizationService);
			if (!string.IsNullOrEmpty(advText))
				m_TabPageAdvanced.Text = advText;
		}
		/// <summary>
		/// Passing false leaves the tabs as they are; no path here puts the Advanced page back.
		/// Basic is selected before the page is removed, and the header strip is hidden because
		/// Basic is the only page left at this point.
		/// </summary>
		public void HideAdvancedTab(bool hide)
		{
			if (hide)
			{
				m_TabControl.SelectedTab = m_TabPageBasic;
				m_TabPageAdvanced.Visible = false;
				m_TabControl.TabPages.Remove(m_TabPageAdvanced);
				m_TabControl.HideTabHeader = true;
			}
		}

		/// <summary>
		/// Once set, any further assignment throws WriteOnceViolatedException. While it is unset,
		/// GetInfoText and GetInfoToolTip fall back to ToString and the instance type name.
		/// </summary>
		[OptionalDependency]
		public ILabelDecoratorService LabelDecoratorService
		{
			get { return m_LabelDecoratorService; }
			set
			{
				if (m_LabelDecoratorService == null)
					m_LabelDecoratorService = value;
				else
					throw new WriteOnceViolatedException("LabelDecoratorService");
			}
		}

		/// <summary>
		/// Same write-once rule as LabelDecoratorService.
		/// </summary>
		[OptionalDependency]
		public IIconResourceService IconResourceService
		{
			get { return m_IconResourceService; }
			set
			{
				if (m_IconResourceService == null)
					m_IconResourceService = value;
				else
					throw new WriteOnceViolatedException("IconResourceService");
			}
		}

		/// <summary>
		/// The first access builds the grid, registers it under its fixed id, places it in the
		/// selected tab and makes it the default editor via OpenEditor. Many members reach the grid
		/// only through this getter, so any of them can trigger that setup.
		/// </summary>
		private ExtendedPropertyGrid PropertyGrid
		{
			get
			{
				// Lazily initialize an extended property if necessary.
				if (m_PropertyGrid == null)
				{
					// BuildExtendedPropertyGrid assigns m_PropertyGrid itself, so the OpenEditor
					// call below already sees the field set and does not rebuild the grid.
					m_DefaultEditor = BuildExtendedPropertyGrid();
					OpenEditor(m_PropertyGrid, "ixvivex.ui.propertyEditor.extendedPropertyGrid", String.Empty);
				}
				return m_PropertyGrid;
			}
		}

		#region Implementation of IViewer

		/// <summary>
		/// This viewer edits only; both View overloads always throw.
		/// </summary>
		public void View(object value)
		{
			throw new NotSupportedException("The Property Editor Grid can only Edit object properties.");
		}

		public void View(object[] values)
		{
			throw new NotSupportedException("The Property Editor Grid can only Edit object properties.");
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public object Value
		{
			get { return m_Value; }
			set
			{
				// object.Equals is used here, so a value that equals the current one skips
				// AnalyseValues and the info update, even if it is a different instance.
				if (Equals(m_Value, value))
					return;

				m_Value = value;
				// Hook for subclasses; it is empty in this class.
				AnalyseValues(PropertyEditorMode.SingleValue);
				UpdateInfo(value, false);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes",
			Justification = "Explicitly marked as supporting multiple object editing.")]
		public bool SupportsMultipleValues
		{
			get { return true; }
		}

		/// <summary>
		/// Gets or sets the values.
		/// </summary>
		/// <value>The values.</value>
		[SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates", Justification = "Reviewed. Suppression is OK here.")]
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Implementation of interface.")]
		[SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Implementation of interface.")]
		public object[] Values
		{
			get { return m_Values; }
			set
			{
				// This check compares references, so a new array with the same elements still
				// triggers the analysis and the info update, unlike the Value setter.
				if (m_Values != value)
				{
					m_Values = value;
					AnalyseValues(PropertyEditorMode.MultipleValues);
					UpdateInfo(value, true);
				}
			}
		}

		protected virtual void AnalyseValues(PropertyEditorMode mode)
		{
		}

		/// <summary>
		/// Null or empty arrays are rejected, matching Edit(object[]), which switches to
		/// ViewerMode.None for them.
		/// </summary>
		public bool CanEdit(object[] values)
		{
			return values != null && values.Length != 0;
		}

		#endregion

		/// <summary>
		/// Gets a value indicating whether the Property editor is cached.
		/// </summary>
		/// <value><c>true</c> if the property editor is cached; otherwise,
		/// it will be created and detroyed when a common type is matched. <c>false</c>.</value>
		public virtual bool IsCached
		{
			get { return true; }
		}

		/// <summary>
		/// Updaets the info.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="multiple">if set to <c>true</c> [multiple].</param>
		protected void UpdateInfo(object value, bool multiple)
		{
			// Skips all name and tooltip lookups while the info box is hidden; the text stays
			// stale until the next Value or Values assignment after it is shown again.
			if (!InfoVisible)
				return; // Do not calculate link and tooltip texts if there's no need.

			// Null and EmptySelection both show the translated no-object-selected text with an
			// empty tooltip.
			if (value != null && !(value is EmptySelection))
			{
				if (multiple)
				{
					// For multiple values the text is a fixed resource string without a count; the
					// arrays coming from Values always pass the IEnumerable test.
					if (value is IEnumerable)
					{
						m_InfoTextBox.Text = String.Format(CultureInfo.InvariantCulture, Resources.PropertyEditorMultipleSelection);
						m_ToolTip.SetToolTip(m_InfoTextBox, string.Empty);
					}
					else
						throw new InvalidOperationException("Multiple values are not an IEnumerable.");
				}
				else
				{
					m_InfoTextBox.Text = GetInfoText(value, true);
					m_ToolTip.SetToolTip(m_InfoTextBox, GetInfoToolTip(value));
				}
			}
			else
			{
				m_InfoTextBox.Text = I18N.GetTranslatedString("propertyGrid.noObjectSelected", m_GlobalizationService);
				m_ToolTip.SetToolTip(m_InfoTextBox, string.Empty);
			}
		}

		string GetInfoText(object value, bool showType)
		{
			Debug.Assert(value != null, "value != null");

			// For example, a decorator that returns the name "Motor" and the type description
			// "Drive" produces Drive "Motor". An empty type description, or showType false,
			// returns just "Motor".
			var instanceName = this.LabelDecoratorService == null ? value.ToString() : LabelDecoratorService.GetName(value);
			var instanceType = this.LabelDecoratorService == null ? value.GetInstanceType().Name : LabelDecoratorService.GetTypeDescription(value);

			if (!showType || String.IsNullOrEmpty(instanceType))
				return instanceName;

			return String.Format(CultureInfo.InvariantCulture, @"{0} ""{1}""", instanceType, instanceName);
		}

		string GetInfoToolTip(object value)
		{
			// Uses the decorator's description when a decorator is set, otherwise ToString; the
			// value must not be null.
			return this.LabelDecoratorService == null ? value.ToString() : LabelDecoratorService.GetDescription(value);
		}

		/// <summary>
		/// The setter mirrors the chosen sort onto the toolbar so that exactly one button is
		/// checked; a value outside the four named ones checks the No Sort button.
		/// </summary>
		[Browsable(false)]
		public PropertySort PropertySorting
		{
			get
			{
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				return this.PropertyGrid.PropertySort;
			}
			set
			{
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				this.PropertyGrid.PropertySort = value;

				switch (value)
				{
					case PropertySort.Alphabetical:
						this.EnableSortButton(m_SortAlphabeticalButton);
						break;
					case PropertySort.Categorized:
						this.EnableSortButton(m_SortByCategoryButton);
						break;
					case PropertySort.CategorizedAlphabetical:
						this.EnableSortButton(m_SortAlphabeticalCategoryButton);
						break;
					case PropertySort.NoSort:
						this.EnableSortButton(m_NoSortButton);
						break;
					default:
						this.EnableSortButton(m_NoSortButton);
						break;
				}
			}
		}

		/// <summary>
		/// Clears all four buttons before checking one, so they behave as a radio group.
		/// </summary>
		private void EnableSortButton(ToolStripButton sortButton)
		{
			m_SortByCategoryButton.Checked = false;
			m_SortAlphabeticalButton.Checked = false;
			m_SortAlphabeticalCategoryButton.Checked = false;
			m_NoSortButton.Checked = false;
			sortButton.Checked = true;
		}

		/// <summary>
		/// Clicking the button that is already checked does nothing; otherwise the check state is
		/// updated first and then the grid is re-sorted. The three handlers below follow the same
		/// pattern.
		/// </summary>
		private void OnSortByCategoryButtonClick(object sender, EventArgs e)
		{
			if (!m_SortByCategoryButton.Checked)
			{
				this.EnableSortButton(m_SortByCategoryButton);
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				this.PropertyGrid.PropertySort = PropertySort.Categorized;
			}
		}

		private void OnSortAlphabeticalButtonClick(object sender, EventArgs e)
		{
			if (!m_SortAlphabeticalButton.Checked)
			{
				this.EnableSortButton(m_SortAlphabeticalButton);
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				this.PropertyGrid.PropertySort = PropertySort.Alphabetical;
			}
		}

		private void OnSortAlphabeticalCategoryButtonClick(object sender, EventArgs e)
		{
			if (!m_SortAlphabeticalCategoryButton.Checked)
			{
				this.EnableSortButton(m_SortAlphabeticalCategoryButton);
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				this.PropertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
			}
		}

		private void OnNoSortButtonClick(object sender, EventArgs e)
		{
			if (!m_NoSortButton.Checked)
			{
				this.EnableSortButton(m_NoSortButton);
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				this.PropertyGrid.PropertySort = PropertySort.NoSort;
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Completely expected to be a TabControl.")]
		private void TabControlSelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignored while Add or Remove rebuild the tabs; selecting a new page in OpenEditor
			// would otherwise switch modes or editors midway.
			if (m_FocusEventsDisabled)
				return;

			// The sender is m_TabControl, since InitializeComponent wires this handler only there.
			var tabControl = (TabControl)sender;
			if (tabControl.SelectedTab != null)
			{
				if (tabControl.SelectedTab == m_TabPageBasic)
				{
					m_ToolStripContainer.TopToolStripPanel.Visible = false;

					// Setting the mode moves the single grid into this tab and sets its attribute
					// filter; DoUpdateOpenEditor then pushes the current data to the editor that
					// is now open.
					this.UserEditingMode = UserEditMode.Basic;
					DoUpdateOpenEditor();
				}
				else if (tabControl.SelectedTab == m_TabPageAdvanced)
				{
					m_ToolStripContainer.TopToolStripPanel.Visible = true;

					this.UserEditingMode = UserEditMode.Advanced;
					DoUpdateOpenEditor();
				}
				else
				{
					m_ToolStripContainer.TopToolStripPanel.Visible = false;

					// Other pages carry their editor id in Tag; opening it makes that editor the
					// default, which pushes the current data to it through OnDefaultEditorSet.
					OpenEditor((string)tabControl.SelectedTab.Tag);
				}
			}
		}

		/// <summary>
		/// In ViewerMode.None nothing is pushed.
		/// </summary>
		protected void DoUpdateOpenEditor()
		{
			switch (Mode)
			{
				case ViewerMode.EditSingleValue:
					UpdateOpenEditor(Value);
					break;
				case ViewerMode.EditMultipleValues:
					UpdateOpenEditor(Values);
					break;
			}
		}

		/// <summary>
		/// Gets or sets the editor container user mode. Basic sets default
		/// property editor while Advanced sets the extended property editor.
		/// </summary>
		/// <value>The user editing mode.</value>
		public UserEditMode UserEditingMode
		{
			get { return m_UserEditingMode; }
			set
			{
				// Assigning the current mode is ignored, so UserEditModeChanged fires only on a
				// real change.
				if (m_UserEditingMode != value)
				{
					m_UserEditingMode = value;
					OnUserEditingModeChanged(value);
				}
			}
		}

		private void OnUserEditingModeChanged(UserEditMode newUserEditMode)
		{
			// Reaching PropertyGrid here builds the grid on first use.
			if (PropertyGrid == null)
				throw new PlatformRuntimeException("Property Grid is null.");

			// Choose tab and add extended property grid in choosen tab.
			if (newUserEditMode == UserEditMode.Basic || m_HideAdvancedPropertyEditorTab)
			{
				m_TabControl.SelectedTab = m_TabPageBasic;
				// The Basic filter requires EditorBrowsable Always, so properties marked Advanced
				// or Never are hidden. The Advanced filter below drops that requirement and shows
				// them as well.
				PropertyGrid.BrowsableAttributes = new AttributeCollection(BrowsableAttribute.Yes, new EditorBrowsableAttribute(EditorBrowsableState.Always));
			}
			else
			{
				m_TabControl.SelectedTab = m_TabPageAdvanced;
				PropertyGrid.BrowsableAttributes = new AttributeCollection(BrowsableAttribute.Yes);
			}

			// SelectedTab is not null here (we just set it to
			// something not null).
			Debug.Assert(m_TabControl.SelectedTab != null, "m_TabControl.SelectedTab != null");
			// Adding the grid to this tab reparents it away from the other tab. Index 0 is
			// required because GetOpenEditor reads the selected tab's first control, and the
			// Advanced page also holds the sort toolbar.
			m_TabControl.SelectedTab.Controls.Add(PropertyGrid);
			m_TabControl.SelectedTab.Controls.SetChildIndex(PropertyGrid, 0);

			RaiseUserEditModeChanged(new UserEditModeChangedEventArgs(newUserEditMode));
		}

		private void RaiseUserEditModeChanged(UserEditModeChangedEventArgs e)
		{
			// Copying the delegate to a local keeps an unsubscribe between the null check and the
			// call from causing a NullReferenceException.
			EventHandler<UserEditModeChangedEventArgs> handler = UserEditModeChanged;
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// UpdateOpenEditor enables the buttons only when the open editor is the grid, since
		/// sorting applies only to the grid.
		/// </summary>
		private void SetSortButtonsEnabled(bool enabled)
		{
			m_SortByCategoryButton.Enabled = enabled;
			m_SortAlphabeticalButton.Enabled = enabled;
			m_SortAlphabeticalCategoryButton.Enabled = enabled;
			m_NoSortButton.Enabled = enabled;
		}

		private void SetUserEditingModeButtonsEnabled(ISupportUserEditingMode support)
		{
			// To be on the safe side fall back to false if the editor
			// to be configured is null at this point.
			bool enabled = support != null && support.UserEditingModeSupported;

			m_TabPageBasic.Enabled = enabled;
			m_TabPageAdvanced.Enabled = enabled;
		}

		/// <summary>
		/// Gets or sets the browsable attributes to use.
		/// </summary>
		/// <value>The browsable attributes.</value>
		public AttributeCollection BrowsableAttributes
		{
			get
			{
				if (PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				return PropertyGrid.BrowsableAttributes;
			}
			set
			{
				if (PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				PropertyGrid.BrowsableAttributes = value;
			}
		}

		/// <summary>
		/// Hiding the box also makes UpdateInfo skip its work.
		/// </summary>
		public bool InfoVisible
		{
			get { return m_InfoVisible; }
			set
			{
				m_InfoTextBox.Visible = value;
				m_InfoVisible = value;
			}
		}

		public bool HelpVisible
		{
			get
			{
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				return this.PropertyGrid.HelpVisible;
			}
			set
			{
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				this.PropertyGrid.HelpVisible = value;
			}
		}

		public bool ToolbarVisible
		{
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Will check within.")]
			get
			{
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				return this.PropertyGrid.ToolbarVisible;
			}
			set
			{
				if (this.PropertyGrid == null)
					throw new PlatformRuntimeException("Property Grid is null.");
				this.PropertyGrid.ToolbarVisible = value;
			}
		}

		/// <summary>
		/// Occurs when the specified user property editing mode has changed.
		/// </summary>
		public event EventHandler<UserEditModeChangedEventArgs> UserEditModeChanged;

		/// <summary>
		/// Gets or sets the default editor of this container.
		/// </summary>
		public IEditor DefaultEditor
		{
			get
			{
				// Falls back to the grid, building it on first use.
				if (m_DefaultEditor == null)
					m_DefaultEditor = PropertyGrid;
				return m_DefaultEditor;
			}
			[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Will check within.")]
			set
			{
				// Null, this container itself, or another instance of the same container type are
				// rejected and the grid becomes the default instead. Only an accepted editor gets
				// the current data pushed through OnDefaultEditorSet.
				if (value != null && value != this && value.GetType() != GetType())
				{
					m_DefaultEditor = value;
					OnDefaultEditorSet(value);
				}
				else
					m_DefaultEditor = PropertyGrid;
			}
		}

		/// <summary>
		/// Builds the extended property grid.
		/// </summary>
		/// <returns>The <see cref="ExtendedPropertyGrid"/>.</returns>
		ExtendedPropertyGrid BuildExtendedPropertyGrid()
		{
			// The grid starts with the Basic filter and no sorting, which matches the No Sort
			// button that the designer checks.
			m_PropertyGrid = new ExtendedPropertyGrid {
				BrowsableAttributes = new AttributeCollection(BrowsableAttribute.Yes, new EditorBrowsableAttribute(EditorBrowsableState.Always)),
				Dock = DockStyle.Fill,
				PropertySort = PropertySort.NoSort,
				Site = m_Site
			};

			IExtensionRegistry registry;
			// The grid's extension comes from the global service registry; without a registry the
			// grid stays unconfigured and only a warning is logged.
			if (ServiceRegistry.Instance.TryGetService(out registry))
				m_PropertyGrid.Configure(registry.GetExtension("ixvivex.ui.propertyEditor.extendedPropertyGrid"));
			else
				Log.Warn("Could not retrieve and configure the extension for the ExtendedPropertyGrid.");
			// Registering the grid under its fixed id lets Contains, ConfigureEditors and
			// OpenEditor treat it like any other editor.
			m_EditorsById.Add("ixvivex.ui.propertyEditor.extendedPropertyGrid", m_PropertyGrid);

			return m_PropertyGrid;
		}

		/// <summary>
		/// Gets the editors added to this container.
		/// </summary>
		public IEnumerable<IEditor> Editors
		{
			get
			{
				// A live view of the dictionary; ConfigureEditors collects removals first because
				// Remove changes the dictionary while it is being enumerated.
				return m_EditorsById.Values;
			}
		}

		/// <summary>
		/// In ViewerMode.None the editor gets nothing. Otherwise it receives whichever of Value or
		/// Values matches Mode, with the active context.
		/// </summary>
		protected virtual void OnDefaultEditorSet(IEditor defaultEditor)
		{
			// Propagate the selected value to the default editor.
			if (this.Mode == ViewerMode.EditSingleValue)
				defaultEditor.Edit(this.Value, ActiveContext);
			if (this.Mode == ViewerMode.EditMultipleValues)
				defaultEditor.Edit(this.Values, ActiveContext);
		}

		protected virtual void UpdateOpenEditor(object value)
		{
			IEditor editor = GetOpenEditor();
			if (editor == null)
				throw new PlatformRuntimeException("Open Editor is null.");
			editor.Edit(value, ActiveContext);

			// Runs after Edit so that the toolbar and tab state reflect the editor that has just
			// received the data; ClearBoundData reaches here with null.
			this.SetSortButtonsEnabled(editor == this.PropertyGrid);
			this.SetUserEditingModeButtonsEnabled(editor as ISupportUserEditingMode);
		}

		protected virtual void UpdateOpenEditor(object[] values)
		{
			var openEditor = GetOpenEditor();
			if (openEditor == null)
				throw new PlatformRuntimeException("Open Editor is null.");

			// An editor without multiple-value support receives nothing and keeps its previous
			// content; only a warning is logged.
			if (openEditor.SupportsMultipleValues)
			{
				openEditor.Edit(values, ActiveContext);

				this.SetSortButtonsEnabled(openEditor == this.PropertyGrid);
				this.SetUserEditingModeButtonsEnabled(openEditor as ISupportUserEditingMode);
			}
			else
			{
				if (Log.IsWarnEnabled)
					Log.WarnFormat(CultureInfo.InvariantCulture, "The current active editor '{0}' does not support multiple values.", DefaultEditor);
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
		IEditor GetOpenEditor()
		{
			// The content panel's first control is the tab control unless something else has
			// replaced it. On a selected page the first child is the grid when SetChildIndex put
			// it there, and an empty page falls back to the grid.
			var control = m_ToolStripContainer.ContentPanel.Controls[0];
			if (control is TabControl && m_TabControl.SelectedTab != null)
			{
				if (m_TabControl.SelectedTab.Controls.Count > 0)
					control = m_TabControl.SelectedTab.Controls[0];
				else
					return PropertyGrid;
			}

			if (control == PropertyGrid)
				return PropertyGrid;

			// Pages created by OpenEditor hold the editor id in Tag; for example, a page tagged
			// "x.chart" returns m_EditorsById["x.chart"], and an id missing from the dictionary
			// throws KeyNotFoundException. Trace.Assert is active in release builds as well.
			string id = null;
			if (m_TabControl.SelectedTab != null)
			{
				id = (string)m_TabControl.SelectedTab.Tag;
				Trace.Assert(!String.IsNullOrEmpty(id), "Editor ID to return is null or empty. Going to fail...", "Method: GetOpenEditor");
			}

			if (!String.IsNullOrEmpty(id))
				return m_EditorsById[id];

			return PropertyGrid;
		}

		/// <summary>
		/// Brings an editor associated with the given id to the front.
		/// </summary>
		/// <param name="id">The id of the editor to bring to front.</param>
		void OpenEditor(string id)
		{
			// The id must already be registered, or the dictionary indexer throws
			// KeyNotFoundException.
			OpenEditor(GetEditorControl(m_EditorsById[id]), id, String.Empty);
		}

		/// <summary>
		/// Brings an editor associated with the given id to the front.
		/// </summary>
		/// <param name="control">The control of the editor to bring to front.</param>
		/// <param name="id">The id of the editor to bring to front.</param>
		/// <param name="name">The name of the editor to bring to front.</param>
		private void OpenEditor(Control control, string id, string name)
		{
			// The grid path makes the tab control the content panel's only child and puts the grid
			// in the selected tab. Other editors get a new page named and tagged with their id,
			// and that page is selected only when it is first created.
			if (control is ExtendedPropertyGrid)
			{
				if (!m_ToolStripContainer.ContentPanel.Controls.Contains(m_TabControl))
				{
					m_ToolStripContainer.ContentPanel.Controls.Clear();
					m_ToolStripContainer.ContentPanel.Controls.Add(m_TabControl);
				}
				if (!m_TabControl.SelectedTab.Controls.Contains(control))
					m_TabControl.SelectedTab.Controls.Add(control);
			}
			else
			{
				if (!m_TabControl.TabPages.ContainsKey(id))
				{
					var page = new TabPage {Name = id, Tag = id, Text = name};
					page.Controls.Add(control);
					m_TabControl.TabPages.Add(page);

					m_TabControl.SelectedTab = page;
				}
			}
			// Making the editor the default pushes the current data to it. This lookup requires
			// the id to be registered already, which is why Add and BuildExtendedPropertyGrid
			// register before opening.
			control.Name = id;
			DefaultEditor = m_EditorsById[id];
		}

		/// <summary>
		/// Gets the editor control.
		/// </summary>
		/// <param name="editor">The editor to get as a Control.</param>
		/// <returns>The editor control.</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Will rethrow appropriate exception.")]
		Control GetEditorControl(IEditor editor)
		{
			// Adapters expose their control through Widget; anything else must be a Control
			// itself. A failed cast is logged and rethrown as PlatformConfigurationException.
			var adapter = editor as IWidgetAdapter;
			var control = adapter != null ? adapter.Widget : editor;
			try
			{
				return (Control)control;
			}
			#pragma warning disable 1584,1711,1572,1573,1581,1580
			catch (InvalidCastException e)
			{
				var message = String.Format(CultureInfo.InvariantCulture, "The property editor '{0}' is not a System.Windows.Forms.Control and thus cannot be used with this property editor container ('{1}').", editor, GetType().FullName);
				Log.Error(message, e);
				throw new PlatformConfigurationException(message, e);
			}
			#pragma warning restore 1584,1711,1572,1573,1581,1580
		}

		/// <summary>
		/// Adds a specific editor to the list of editors held by this container.
		/// </summary>
		/// <remarks><para>If the given editor has already been added to this container
		/// an exception is thrown and no duplicate entry is created.</para></remarks>
		/// <param name="propertyEditor">The editor to add.</param>
		public void Add(IEditor propertyEditor)
		{
			if (propertyEditor == null)
				throw new ArgumentNullException("propertyEditor");
			// Duplicates are detected by extension id, so a second editor with the same id is
			// rejected even if it is a different instance.
			if (m_EditorsById.ContainsKey(propertyEditor.Extension.Id))
				throw new ArgumentException("The given property editor is already contained in this container.");

			// Tab and focus handling stay off and layout stays suspended for the whole addition;
			// the finally block restores both even when a step throws.
			DisableFocusHandler();
			try
			{

			// An exact type match, so only ExtendedPropertyGrid itself and not a subclass replaces
			// the container's grid. It lands in the tab for the current mode, and a mode other
			// than Basic or Advanced throws.
			if (propertyEditor.GetType() == typeof(ExtendedPropertyGrid))
			{
				m_PropertyGrid = (ExtendedPropertyGrid)propertyEditor;
				m_PropertyGrid.BrowsableAttributes = new AttributeCollection(BrowsableAttribute.Yes, new EditorBrowsableAttribute(EditorBrowsableState.Always));

				// Add ExtendedPropertyGrid to extendedPropertyGridTab.
				if (UserEditingMode == UserEditMode.Basic || m_HideAdvancedPropertyEditorTab)
					m_TabPageBasic.Controls.Add(this.m_PropertyGrid);
				else if (UserEditingMode == UserEditMode.Advanced)
					m_TabPageAdvanced.Controls.Add(this.m_PropertyGrid);
				else
					throw new NotSupportedException(String.Format("User editing mode \"{0}\" is not supported.", UserEditingMode));
			}

			Control control = GetEditorControl(propertyEditor);
			// A null widget from an adapter ends the addition here without registering the editor.
			if (control == null)
				return;

			// In theory they always should be since at this point they
			// are child controls already. But... well...
			control.Dock = DockStyle.Fill;

			// Registered before OpenEditor, which reads the editor back from the dictionary.
			m_EditorsById.Add(propertyEditor.Extension.Id, propertyEditor);
			// ToolbarVisible belongs to the grid, so this also builds the grid if it does not
			// exist yet.
			if (!ToolbarVisible)
				ToolbarVisible = true;

			// We may now pass the matching type to the newly added editor so it can react
			// on this change if the new editor is the configured default editor.
			if (DefaultEditor != null && DefaultEditor == propertyEditor)
				OnDefaultEditorSet(propertyEditor);

			// The tab text comes from the extension's Name, and the new page becomes selected.
			OpenEditor(control, propertyEditor.Extension.Id, propertyEditor.Extension.Name);
			}
			finally
			{
				EnableFocusHander();
			}
		}

		/// <summary>
		/// Removes a specific editor from the list of editors held by this container.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Let's see where this gets us...")]
		public void Remove(IEditor propertyEditor)
		{
			if (propertyEditor == null)
				throw new ArgumentNullException("propertyEditor");
			// Unknown ids throw, so removing the same editor twice fails on the second call.
			if (!m_EditorsById.ContainsKey(propertyEditor.Extension.Id))
				throw new InvalidOperationException("The given property editor is not contained in this container and thus cannot be removed.");

			DisableFocusHandler();

			var id = propertyEditor.Extension.Id;
			// When the default editor is removed, the grid becomes the default directly, without
			// pushing data to it.
			if (id == this.DefaultEditor.Extension.Id)
				this.m_DefaultEditor = this.PropertyGrid;

			var editor = m_EditorsById[id];
			m_EditorsById.Remove(id);
			// Only editors other than the grid have their own page.
			if (m_TabControl.TabPages.ContainsKey(id))
				m_TabControl.TabPages.Remove(m_TabControl.TabPages[id]);

			// Dispose the editor if it is not cached.
			try
			{
				// Bound data is cleared before disposal; any exception is logged with the editor
				// id and rethrown.
				editor.ClearBoundData();
				if (!editor.IsCached)
					editor.Dispose();
			}
			catch (Exception e)
			{
				Log.ErrorFormat("Editor '{0}' threw exception on disposal. Details: {1}", id, e);
				throw;
			}

			EnableFocusHander();
		}

		/// <summary>
		/// Determines whether this container already contains the given property editor.
		/// </summary>
		/// <param name="propertyEditor">The property editor to check for containment.</param>
		/// <returns><value>true</value> if the editor is contained in this container; otherwise <value>false</value>.</returns>
		public bool Contains(IEditor propertyEditor)
		{
			if (propertyEditor == null)
				throw new ArgumentNullException("propertyEditor");
			return m_EditorsById.ContainsKey(propertyEditor.Extension.Id);
		}

		/// <summary>
		/// Determines whether this container already contains the editor identified with the given id.
		/// </summary>
		/// <param name="editorId">The id of the editor to check for containment.</param>
		/// <returns><value>true</value> if the editor is contained in this container; otherwise <value>false</value>.</returns>
		public bool Contains(string editorId)
		{
			// Null or empty ids throw StringArgumentException instead of returning false.
			if (string.IsNullOrEmpty(editorId))
				throw new StringArgumentException("editorId");
			return m_EditorsById.ContainsKey(editorId);
		}

		/// <summary>
		/// Gets the extension represented by this container.
		/// </summary>
		public IExtension Extension { get; private set; }

		/// <summary>
		/// Write-once. ConfigureEditors and SetDefaultEditor read Extension.Id, so this must be
		/// called before Edit receives non-null data.
		/// </summary>
		public void Configure(IExtension cfg)
		{
			if (cfg == null)
				throw new ArgumentNullException("cfg");
			if (Extension != null)
				throw new WriteOnceViolatedException("Extension");

			Extension = cfg;
		}

		public IDialog OwningDialog { get; private set; }

		/// <summary>
		/// Configures this instance with its owning dialog.
		/// </summary>
		/// <param name="owningDialog">Owning dialog.</param>
		public void Configure(IDialog owningDialog)
		{
			// Write-once like the other Configure overloads; a second call throws
			// WriteOnceViolatedException.
			if (owningDialog == null)
				throw new ArgumentNullException("owningDialog");

			if (this.OwningDialog == null)
				this.OwningDialog = owningDialog;
			else
				throw new WriteOnceViolatedException("OwningDialog");
		}

		public object Control
		{
			get { return GetWidget(); }
		}

		/// <summary>
		/// Both Control and Widget return this container itself, docked to fill its parent.
		/// </summary>
		Control GetWidget()
		{
			this.Dock = DockStyle.Fill;
			if (this.DefaultEditor == null)
				this.DefaultEditor = this;
			return this;
		}

		public IViewPart OwningViewPart { get; private set; }

		public void Configure(IViewPart owningPart)
		{
			if (owningPart == null)
				throw new ArgumentNullException("owningPart");
			// Configuring the same part again is a no-op; a new part takes over the StateChanged
			// subscription from the old one, and Dispose detaches it.
			if (owningPart != this.OwningViewPart)
			{
				if (this.OwningViewPart != null)
					this.OwningViewPart.StateChanged -= StateChangedHandler;

				this.OwningViewPart = owningPart;
				owningPart.StateChanged += StateChangedHandler;
			}
		}

		public Control Widget
		{
			get { return GetWidget(); }
		}

		/// <summary>
		/// Gets the configured resolver of this instance.
		/// </summary>
		public IEditorResolver Resolver { get; private set; }

		public void Edit(object value, string context)
		{
			// The same mode, an equal value and the same context mean there is nothing to do, and
			// no undo action is recorded.
			if (Mode == ViewerMode.EditSingleValue && object.Equals(Value, value) && ActiveContext == context)
				// Nothing to do.
				return;

			// Must run before any field changes, because CreateUndoRedoAction reads the current
			// Mode, Value and ActiveContext as the old state.
			CreateUndoRedoAction(value, context, ViewerMode.EditSingleValue);

			this.ActiveContext = context;
			// The field is cleared directly, bypassing the Values setter and its info update.
			m_Values = null;
			Value = value;
			// A null value switches to ViewerMode.None without touching the editors.
			if (value == null)
				Mode = ViewerMode.None;
			else
			{
				Mode = ViewerMode.EditSingleValue;

				// The single value is wrapped in an array so that the same common-type lookup as
				// Edit(object[]) picks the editors before the value is pushed.
				UpdateContainer(ResolveInitialType(new[] {value}));
				UpdateOpenEditor(value);
			}
		}

		protected virtual void CreateUndoRedoAction(object value, string context, ViewerMode newMode)
		{
			// Skipped while the manager is replaying an undo or redo, so replays do not record new
			// actions.
			if (UndoRedoManager.UndoRedoInProgress)
				return;

			object oldValue = null;
			switch (Mode)
			{
				case ViewerMode.EditSingleValue:
					oldValue = Value;
					break;
				case ViewerMode.EditMultipleValues:
					oldValue = Values;
					break;
				default:
					break;
			}

			// Example: with Value A in context "c1", Edit(B, "c2") records old (A, "c1",
			// EditSingleValue) and new (B, "c2", EditSingleValue), with this container as the
			// target of the action.
			UndoRedoManager.TryDoInvisibleTransaction(string.Format("Set property editor value from {0} to {1}", oldValue, value), u => u.AddUndoRedoAction(new PropertyEditorUndoRedoAction(this, new PropertyEditorUndoRedoActionParameter(oldValue, ActiveContext, Mode), new PropertyEditorUndoRedoActionParameter(value, context, newMode), new[] {this})));
		}

		protected virtual void UpdateContainer(Type type)
		{
			// Requires Configure(IEditorResolver); the editor set must be in place before
			// SetDefaultEditor can look for the default among it.
			ConfigureEditors(Resolver.ResolveAllActiveEditorIds(type));
			SetDefaultEditor(type);
		}

		/// <summary>
		/// Configures the editors with the given ids.
		/// </summary>
		/// <param name="editors">The editors.</param>
		protected void ConfigureEditors(IList<string> editors)
		{
			// Collected into sets first, since Remove and Add change m_EditorsById while Editors
			// enumerates it.
			var editorsToRemove = new HashSet<IEditor>();
			var editorIdsToAdd = new HashSet<string>();

			var multipleDataMode = Mode == ViewerMode.EditMultipleValues;
			foreach (var e in Editors)
			{
				// Operator precedence groups this as (not requested AND not this container's own
				// id) OR (multi-value mode AND editor lacks multi-value support). So in multiple
				// mode an editor that cannot take several values is removed even when the resolver
				// still requests it. The container's own grid stays as well, so its default editor
				// is never the grid that the resolver caches for the other containers.
				if (!editors.Contains(e.Extension.Id) && (Extension.Id != e.Extension.Id) && e != m_PropertyGrid || (multipleDataMode && !e.SupportsMultipleValues))
					editorsToRemove.Add(e);
			}
			// Ids already present are skipped, as is this container's own id, so the container
			// never adds itself.
			foreach (var id in editors.Where(id => !Contains(id) && (Extension.Id != id)))
				editorIdsToAdd.Add(id);

			// Removals run before additions.
			foreach (var editor in editorsToRemove)
				Remove(editor);
			foreach (var editorId in editorIdsToAdd)
			{
				var editor = this.Resolver.ResolveEditor(editorId);
				// Nested containers are never added. In multiple mode only editors that accept
				// several values are considered, and the resolver has the final say through
				// Accepts.
				if (!(editor is IEditorContainer))
				{
					if (!multipleDataMode || editor.SupportsMultipleValues)
					{
						if (this.Resolver.Accepts(this, editor))
							Add(editor);
					}
				}
			}
		}

		protected void SetDefaultEditor(Type type)
		{
			// A missing default id is only logged at debug level; ContainsEditor looks for it
			// among the current editors, otherwise ResolveDefaultEditor picks one from them.
			var defaultEditorId = this.Resolver.ResolveDefaultEditorId(type, ActiveContext);
			if (!Contains(defaultEditorId) && Log.IsDebugEnabled)
				Log.DebugFormat("The configured default editor for Type '{0}' and context '{1}' is not contained in the editor container '{2}'. Unavailable or mis-configuration? Maybe forgot an Editor-Container association?", type, ActiveContext, Extension.Id);
			IEditor defaultEditor;
			DefaultEditor = this.Resolver.ContainsEditor(this.Editors, defaultEditorId, out defaultEditor) ? defaultEditor :
			                                                            this.Resolver.ResolveDefaultEditor(this.Editors, defaultEditorId);
		}

		public void ClearBoundData()
		{
			m_Value = null;
			Mode = ViewerMode.None;
			// Pushes null to the open editor, so Edit(object value, ...) on it receives null.
			UpdateOpenEditor(null);
		}

		public void Edit(object[] values, string context)
		{
			// The array is compared by reference, so a new array with the same items is treated as
			// a change.
			if (Mode == ViewerMode.EditMultipleValues && Values == values && ActiveContext == context)
				// Nothing to do.
				return;

			CreateUndoRedoAction(values, context, ViewerMode.EditMultipleValues);

			this.ActiveContext = context;
			m_Value = null;
			Values = values;
			// A null or empty array switches to ViewerMode.None without touching the editors.
			if (values == null || values.Length == 0)
				Mode = ViewerMode.None;
			else
			{
				Mode = ViewerMode.EditMultipleValues;

				UpdateContainer(ResolveInitialType(values));
				UpdateOpenEditor(values);
			}
		}

		public bool CanEdit(object value)
		{
			return value != null;
		}

		protected virtual Type ResolveInitialType(object[] values)
		{
			// Subclasses may override this lookup of the values' greatest common type to steer
			// which editors the resolver selects.
			return Utils.GetGreatestCommonType(values);
		}

		public virtual ViewerMode Mode
		{
			get { return m_ViewerMode; }
			// Only Edit and ClearBoundData set the mode here; DoUpdateOpenEditor,
			// OnDefaultEditorSet and CreateUndoRedoAction branch on it.
			protected set { m_ViewerMode = value; }
		}

		/// <summary>
		/// Configures this instance with the given editor resolver.
		/// </summary>
		/// <param name="cfg">The new configuration.</param>
		/// <exception cref="System.ArgumentNullException">If cfg == null.</exception>
		/// <exception cref="WriteOnceViolatedException">Will be thrown if this method
		/// is called after the initial configuration.</exception>
		public void Configure(IEditorResolver cfg)
		{
			// Write-once like the other Configure overloads; UpdateContainer and SetDefaultEditor
			// depend on it.
			if (cfg == null)
				throw new ArgumentNullException("cfg");
			if (this.Resolver == null)
				this.Resolver = cfg;
			else
				throw new WriteOnceViolatedException("Resolver");
		}

		/// <summary>
		/// Configures this instance with the given selection provider.
		/// </summary>
		/// <param name="cfg">The new configuration.</param>
		/// <exception cref="System.ArgumentNullException">If cfg == null.</exception>
		/// <exception cref="WriteOnceViolatedException">Will be thrown if this method
		/// is called after the initial configuration.</exception>
		public void Configure(ISelectionProvider cfg)
		{
			if (cfg == null)
				throw new ArgumentNullException("cfg");
			if (m_SelectionProvider == null)
				m_SelectionProvider = cfg;
			else
				throw new WriteOnceViolatedException("m_SelectionProvider");
		}

		protected ILog Log
		{
			// Created on first use for the runtime type, so subclasses log under their own type.
			get { return m_Log ?? (m_Log = m_LogProvider.GetLogger(this.GetType())); }
		}

		protected IUndoRedoManager UndoRedoManager
		{
			get { return m_UndoRedoManager; }
		}

		/// <summary>
		/// Disables the focus handler.
		/// </summary>
		private void DisableFocusHandler()
		{
			// Pairs with EnableFocusHander, which calls ResumeLayout(false); the two calls must
			// stay balanced.
			this.SuspendLayout();
			m_FocusEventsDisabled = true;
		}

		/// <summary>
		/// Enables the focus handler.
		/// </summary>
		private void EnableFocusHander()
		{
			m_FocusEventsDisabled = false;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// State Changed Handler
		/// </summary>
		/// <param name="sender">object sender.</param>
		/// <param name="e">WorkbenchPartStateChangedEventArgs object e arguments.</param>
		private void StateChangedHandler(object sender, WorkbenchPartStateChangedEventArgs e)
		{
			// When changed view from PropertyEditorGrid cursor does not go upper.
			if (e.NewState == WorkbenchPartState.Dormant || e.NewState == WorkbenchPartState.Closing)
			{
				PropertyEditor_Leave(sender, e);
			}
		}

		/// <summary>
		/// Get Registered Extensions.
		/// </summary>
		/// <param name="extensionRegistry">The extensionRegistry of this instance.</param>
		private void GetFocusChangeHandler(IExtensionRegistry extensionRegistry)
		{
			// A null registry yields no handlers; extensions without an implementation are
			// skipped, and each remaining one is built as a new transient instance.
			if (extensionRegistry != null)
			{
				foreach (IExtension e in extensionRegistry.GetExtensions("ixvivex.ui.propertyEditor.focusChangeHandlerPoint"))
				{
					if (e.HasImplementation)
						m_FocusChangeHandler.Add(e.BuildTransient<IPropertyEditorFocusChangeHandler>());
				}
			}
		}

		private void PropertyEditor_Enter(object sender, EventArgs e)
		{
			// Focus gained during Add or Remove is not recorded, so a later Leave does not send
			// LostFocus either.
			if (!m_FocusEventsDisabled)
			{
				m_HaveFocus = true;
				foreach (IPropertyEditorFocusChangeHandler handler in m_FocusChangeHandler)
					handler.ReceivedFocus();
			}
		}

		private void PropertyEditor_Leave(object sender, EventArgs e)
		{
			if (!m_FocusEventsDisabled && m_HaveFocus)
			{
				m_HaveFocus = false;
				foreach (IPropertyEditorFocusChangeHandler handler in m_FocusChangeHandler)
					handler.LostFocus();
			}
		}

		#region Explicit interface implementation

		void IRefreshable.Refresh()
		{
			// Only an open editor that implements IRefreshable is refreshed; any other editor is
			// left as it is.
			var editor = GetOpenEditor();
			if (editor == null)
				throw new PlatformRuntimeException("Open Editor is null.");
			var refreshable = editor as IRefreshable;
			if (refreshable != null)
				refreshable.Refresh();
		}

		void IRefreshable.RefreshSilently()
		{
			DoRefreshSilently();
		}

		void DoRefreshSilently()
		{
			var editor = GetOpenEditor();
			if (editor == null)
				throw new PlatformRuntimeException("Open Editor is null.");
			var refreshable = editor as IRefreshable;
			if (refreshable != null)
				refreshable.RefreshSilently();
		}

		public void Sync()
		{
			// Nothing happens unless UndoRedoEdit has queued a parameter.
			UpdateValuesFromUndoRedoParameter();
		}

		void UpdateValuesFromUndoRedoParameter()
		{
			if (m_UndoRedoActionParameter == null)
				return;
			else
			{
				switch (m_UndoRedoActionParameter.Mode)
				{
					case ViewerMode.EditSingleValue:
						this.Edit(m_UndoRedoActionParameter.Value, m_UndoRedoActionParameter.Context);
						break;
					case ViewerMode.EditMultipleValues:
						// A stored value that is not an object[] becomes null here, and Edit then
						// switches to ViewerMode.None.
						this.Edit(m_UndoRedoActionParameter.Value as object[], m_UndoRedoActionParameter.Context);
						break;
					case ViewerMode.None:
						this.Edit(null as object[], m_UndoRedoActionParameter.Context);
						break;
					default:
						throw new NotSupportedException("Not supported viewer mode");
				}

				// Cleared after the replay, so a second Sync does nothing.
				m_UndoRedoActionParameter = null;
			}
		}

		/// <summary>
		/// Only stores the parameter; the displayed data changes when Sync is called.
		/// </summary>
		void IUndoablePropertyEditor.UndoRedoEdit(IPropertyEditorUndoRedoActionParameter undoRedoActionParameter)
		{
			m_UndoRedoActionParameter = undoRedoActionParameter;
		}

		#endregion

		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Reviewed, fine.")]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Asks a caching resolver to unload the editors cached under this container's Id.
				if (this.Resolver is ICachingEditorResolver)
					((ICachingEditorResolver)this.Resolver).UnloadEditors(Id);

				if (components != null)
					components.Dispose();

				m_UndoRedoActionParameter = null;

				// Detaches from the view part so it no longer calls back into a disposed control.
				if (this.OwningViewPart != null)
				{
					this.OwningViewPart.StateChanged -= StateChangedHandler;
					this.OwningViewPart = null;
				}
			}
			base.Dispose(disposing);
		}

		#region IViewer Members
		/// <summary>
		/// Maps directly onto Control.IsDisposed.
		/// </summary>
		bool IDisposableAware.IsDisposed { get { return this.IsDisposed; } }
		/// <summary>
		/// Calls Control.Update, which repaints regions that are already invalidated.
		/// </summary>
		void IViewer.Update()
		{
			Update();
		}

		#endregion

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip m_ToolTip;
		/// <summary>
		/// The tab control supplies HideTabHeader, which HideAdvancedTab uses.
		/// </summary>
		private CustomTabControl m_TabControl;
		private System.Windows.Forms.TabPage m_TabPageBasic;
		private System.Windows.Forms.TabPage m_TabPageAdvanced;
		private System.Windows.Forms.ToolStrip m_AdvancedTabToolStrip;
		private System.Windows.Forms.ToolStripButton m_SortByCategoryButton;
		private System.Windows.Forms.ToolStripButton m_SortAlphabeticalButton;
		private System.Windows.Forms.ToolStripButton m_SortAlphabeticalCategoryButton;
		private System.Windows.Forms.ToolStripButton m_NoSortButton;
		private System.Windows.Forms.TextBox m_InfoTextBox;
		/// <summary>
		/// Its content panel holds the tab control as its first child, which GetOpenEditor and
		/// OpenEditor both expect.
		/// </summary>
		private System.Windows.Forms.ToolStripContainer m_ToolStripContainer;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyEditor));
			this.m_InfoTextBox = new System.Windows.Forms.TextBox();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_ToolStripContainer = new System.Windows.Forms.ToolStripContainer();
			this.m_TabControl = new CustomTabControl();
			this.m_TabPageBasic = new System.Windows.Forms.TabPage();
			this.m_TabPageAdvanced = new System.Windows.Forms.TabPage();
			this.m_AdvancedTabToolStrip = new System.Windows.Forms.ToolStrip();
			this.m_SortByCategoryButton = new System.Windows.Forms.ToolStripButton();
			this.m_SortAlphabeticalButton = new System.Windows.Forms.ToolStripButton();
			this.m_SortAlphabeticalCategoryButton = new System.Windows.Forms.ToolStripButton();
			this.m_NoSortButton = new System.Windows.Forms.ToolStripButton();
			this.m_ToolStripContainer.ContentPanel.SuspendLayout();
			this.m_ToolStripContainer.SuspendLayout();
			this.m_TabControl.SuspendLayout();
			this.m_TabPageAdvanced.SuspendLayout();
			this.m_AdvancedTabToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_InfoTextBox
			// 
			resources.ApplyResources(this.m_InfoTextBox, "m_InfoTextBox");
			this.m_InfoTextBox.Name = "m_InfoTextBox";
			this.m_InfoTextBox.ReadOnly = true;
			// 
			// m_ToolStripContainer
			// 
			this.m_ToolStripContainer.BottomToolStripPanelVisible = false;
			// 
			// m_ToolStripContainer.ContentPanel
			// 
			resources.ApplyResources(this.m_ToolStripContainer.ContentPanel, "m_ToolStripContainer.ContentPanel");
			this.m_ToolStripContainer.ContentPanel.Controls.Add(this.m_TabControl);
			resources.ApplyResources(this.m_ToolStripContainer, "m_ToolStripContainer");
			this.m_ToolStripContainer.LeftToolStripPanelVisible = false;
			this.m_ToolStripContainer.Name = "m_ToolStripContainer";
			this.m_ToolStripContainer.RightToolStripPanelVisible = false;
			// 
			// m_TabControl
			// 
			this.m_TabControl.Controls.Add(this.m_TabPageBasic);
			this.m_TabControl.Controls.Add(this.m_TabPageAdvanced);
			resources.ApplyResources(this.m_TabControl, "m_TabControl");
			this.m_TabControl.Name = "m_TabControl";
			this.m_TabControl.SelectedIndex = 0;
			this.m_TabControl.SelectedIndexChanged += new System.EventHandler(this.TabControlSelectedIndexChanged);
			// 
			// m_TabPageBasic
			// 
			resources.ApplyResources(this.m_TabPageBasic, "m_TabPageBasic");
			this.m_TabPageBasic.Name = "m_TabPageBasic";
			this.m_TabPageBasic.UseVisualStyleBackColor = true;
			// 
			// m_TabPageAdvanced
			// 
			this.m_TabPageAdvanced.Controls.Add(this.m_AdvancedTabToolStrip);
			resources.ApplyResources(this.m_TabPageAdvanced, "m_TabPageAdvanced");
			this.m_TabPageAdvanced.Name = "m_TabPageAdvanced";
			this.m_TabPageAdvanced.UseVisualStyleBackColor = true;
			// 
			// m_AdvancedTabToolStrip
			// 
			this.m_AdvancedTabToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_SortByCategoryButton,
			this.m_SortAlphabeticalButton,
			this.m_SortAlphabeticalCategoryButton,
			this.m_NoSortButton});
			resources.ApplyResources(this.m_AdvancedTabToolStrip, "m_AdvancedTabToolStrip");
			this.m_AdvancedTabToolStrip.Name = "m_AdvancedTabToolStrip";
			// 
			// m_SortByCategoryButton
			// 
			this.m_SortByCategoryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_SortByCategoryButton.Image = global::Ixvivex.UI.PropertyEditor.Internal.Properties.Resources.PBCatego;
			resources.ApplyResources(this.m_SortByCategoryButton, "m_SortByCategoryButton");
			this.m_SortByCategoryButton.Name = "m_SortByCategoryButton";
			this.m_SortByCategoryButton.Click += new System.EventHandler(this.OnSortByCategoryButtonClick);
			// 
			// m_SortAlphabeticalButton
			// 
			this.m_SortAlphabeticalButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_SortAlphabeticalButton.Image = global::Ixvivex.UI.PropertyEditor.Internal.Properties.Resources.PBAlpha;
			resources.ApplyResources(this.m_SortAlphabeticalButton, "m_SortAlphabeticalButton");
			this.m_SortAlphabeticalButton.Name = "m_SortAlphabeticalButton";
			this.m_SortAlphabeticalButton.Click += new System.EventHandler(this.OnSortAlphabeticalButtonClick);
			// 
			// m_SortAlphabeticalCategoryButton
			// 
			this.m_SortAlphabeticalCategoryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_SortAlphabeticalCategoryButton.Image = global::Ixvivex.UI.PropertyEditor.Internal.Properties.Resources.PBAlphaCatego;
			resources.ApplyResources(this.m_SortAlphabeticalCategoryButton, "m_SortAlphabeticalCategoryButton");
			this.m_SortAlphabeticalCategoryButton.Name = "m_SortAlphabeticalCategoryButton";
			this.m_SortAlphabeticalCategoryButton.Click += new System.EventHandler(this.OnSortAlphabeticalCategoryButtonClick);
			// 
			// m_NoSortButton
			// 
			this.m_NoSortButton.Checked = true;
			this.m_NoSortButton.CheckState = System.Windows.Forms.CheckState.Checked;
			this.m_NoSortButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_NoSortButton.Image = global::Ixvivex.UI.PropertyEditor.Internal.Properties.Resources.Members;
			resources.ApplyResources(this.m_NoSortButton, "m_NoSortButton");
			this.m_NoSortButton.Name = "m_NoSortButton";
			this.m_NoSortButton.Click += new System.EventHandler(this.OnNoSortButtonClick);
			// 
			// PropertyEditor
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_ToolStripContainer);
			this.Controls.Add(this.m_InfoTextBox);
			this.Name = "PropertyEditor";
			this.Enter += new System.EventHandler(this.PropertyEditor_Enter);
			this.Leave += new System.EventHandler(this.PropertyEditor_Leave);
			this.m_ToolStripContainer.ContentPanel.ResumeLayout(false);
			this.m_ToolStripContainer.ResumeLayout(false);
			this.m_ToolStripContainer.PerformLayout();
			this.m_TabControl.ResumeLayout(false);
			this.m_TabPageAdvanced.ResumeLayout(false);
			this.m_TabPageAdvanced.PerformLayout();
			this.m_AdvancedTabToolStrip.ResumeLayout(false);
			this.m_AdvancedTabToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
