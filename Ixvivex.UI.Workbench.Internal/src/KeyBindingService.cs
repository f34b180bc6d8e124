/*
 * Maps keyboard presses to actions. StartCore loads the stored settings from a preference store
 * and merges them with the defaults that extensions contribute. It then adds one placeholder entry
 * per configured action, saves the merged list and builds two lookups: one maps each part type id
 * to a dictionary from a "+"-joined key string to an action, and the other maps each action id to
 * its Keys. HandleKeyEvent turns a key press into the same string form. It looks it up under the
 * selected part's type id first and then under the empty id, and runs the matching action if that
 * action is enabled. A store change to KeyBindings rebuilds both lookups, and KeyBindingSettings
 * reads and writes the flag and list as XML for the preference store and the property grid editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Contexts;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.Core.Runtime.Preference;
using Ixvivex.UI.Actions;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.Internal;
using Ixvivex.UI.WinForms.Utilities;
using Ixvivex.UI.Workbench.Internal.Resources;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// StartCore must run before HandleKeyEvent or the lookup methods, because the store, settings
	/// and both maps are filled only there.
	/// </summary>
	[ServiceAttribute(typeof(IKeyBindingService), typeof(KeyBindingService),
		"ixvivex.ui.workbench.keyBindingService",
		"ixvivex.ui.workbench.internal",
		Name = "KeyBinding Service")]
		[LabelDecoratorAttribute("ixvivex.ui.workbench.internal.labelDecorators.keyBindingServiceLabeler",
		IconId = "defaulticons.service.png")]
	internal class KeyBindingService :
		Service,
		IKeyBindingService
	{
		private const string OriginalName = "KeyBinding Service";

		// NOTE: these fields are for performance reasons !
		private readonly Keys[] m_AltShiftWithLast = new[] { Keys.Alt, Keys.Shift, Keys.None };
		/// <summary>
		/// Each array lists modifiers in Control, Alt, Shift order and ends with one slot that
		/// HandleKeyEvent overwrites with the pressed key on every event, so one array per modifier
		/// combination is reused.
		/// </summary>
		private readonly Keys[] m_AltWithLast = new[] { Keys.Alt, Keys.None };
		private readonly Keys[] m_ControlAltShiftWithLast = new[] { Keys.Control, Keys.Alt, Keys.Shift, Keys.None };
		private readonly Keys[] m_ControlAltWithLast = new[] { Keys.Control, Keys.Alt, Keys.None };
		private readonly Keys[] m_ControlShiftWithLast = new[] { Keys.Control, Keys.Shift, Keys.None };
		private readonly Keys[] m_ControlWithLast = new[] { Keys.Control, Keys.None };
		private readonly Keys[] m_ShiftWithLast = new[] { Keys.Shift, Keys.None };

		private readonly IActionService m_ActionService;

		/// <summary>
		/// Read lazily from m_AllConfigs at enumeration time, skipping SystemDummy placeholders.
		/// </summary>
		[HierarchyDecoratorCategoryAttribute("Configurations", "keyBinding.configurations")]public IEnumerable<KeyBindingConfiguration> Configs
		{
			get {
				foreach (var kb in m_AllConfigs)
				{
					if (kb.Status != SourceStatus.SystemDummy)
					yield return kb.Config;
				}
			}
		}

		private readonly IContextService m_ContextService;

		private readonly ISelectionService m_SelectionService;

		private readonly IExtensionRegistry m_ExtensionRegistry;

		private readonly IPageService m_PageService;

		private readonly IPreferenceService m_PreferenceService;

		private readonly IStatusService m_StatusService;

		/// <summary>
		/// After StartCore this is the same list instance as m_Settings.KeyBindings, and
		/// ChangingProperty replaces it whenever the stored list is reassigned.
		/// </summary>
		private List<KeyBinding> m_AllConfigs = new List<KeyBinding>();

		/// <summary>
		/// IgnoreModfiers lets the action fire when only the final key matches, whatever modifiers
		/// are held.
		/// </summary>
		private struct ActionBindingValue
		{
			private readonly bool m_IgnoreModfiers;
			private readonly string m_ActionId;

			public ActionBindingValue(string actionId, bool ignoreModfiers)
			{
				m_ActionId = actionId;
				m_IgnoreModfiers = ignoreModfiers;
			}

			public string ActionId
			{
				get { return m_ActionId; }
			}

			public bool IgnoreModfiers
			{
				get { return m_IgnoreModfiers; }
			}
		}

		private KeyBindingSettings m_Settings;

		private IPreferenceStore m_Store;

		private List<KeyBinding> m_DefaultConfigList;

		private List<KeyBinding> m_SystemConfigList;

		internal List<KeyBinding> AllConfigs
		{
			get { return m_AllConfigs; }
		}

		/// <summary>
		/// Outer key is a part type id, where the empty string is the global fallback; inner key is
		/// the normalized sequence string, such as "Control+Shift+S".
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, ActionBindingValue>> m_KeyBindingMap =
			new Dictionary<string, Dictionary<string, ActionBindingValue>>();

		/// <summary>
		/// One Keys value per action id, so an action can have only one binding across all part
		/// types; MapKeyBindings throws on a second one.
		/// </summary>
		private readonly Dictionary<string, Keys> m_KeysByActions = new Dictionary<string, Keys>();

		private bool m_EnableKeyHandling;

		/// <summary>
		/// Built once from the key binding extension point, with each entry marked Default; a
		/// KeyBindingId repeated within or across extensions throws PlatformConfigurationException.
		/// </summary>
		internal List<KeyBinding> DefaultConfigList
		{
			get {
				if (m_DefaultConfigList == null)
				{
					m_DefaultConfigList = new List<KeyBinding>();

					foreach (IExtension extension in m_ExtensionRegistry.GetExtensions("ixvivex.ui.workbench.keyBindings"))
					{
						foreach (KeyBindingConfiguration cfg in extension.BuildConfigurationsFromXml<KeyBindingConfiguration>())
						{
							foreach (KeyBinding keyBinding in m_DefaultConfigList)
							{
								if (keyBinding.Config.KeyBindingId == cfg.KeyBindingId)
								{
									throw new PlatformConfigurationException(
										"Invalid KeyBindingConfiguration found - duplicated Ids found. " +
										"A KeyBinding contribution in extension " + extension.Id + " might be broken");
								}
							}
							m_DefaultConfigList.Add(new KeyBinding(SourceStatus.Default, cfg));
						}
					}
				}
				return m_DefaultConfigList; }
		}

		/// <summary>
		/// One placeholder per configured action, with an empty part type id and sequence; for
		/// action "file.save" the id is "file.save.keyBinding". SystemDummy status makes
		/// CreateKeyBindingMap and Configs skip them.
		/// </summary>
		internal List<KeyBinding> SytemConfigList
		{
			get {
				if (m_SystemConfigList == null)
				{
					m_SystemConfigList = new List<KeyBinding>();
					foreach (string id in m_ActionService.GetConfiguredActionIds())
					{
						var cfg = new KeyBindingConfiguration(id + ".keyBinding") { ActionId = id, PartTypeId = string.Empty, Sequence = string.Empty };
						m_SystemConfigList.Add(new KeyBinding(SourceStatus.SystemDummy, cfg));
					}
				}
				return m_SystemConfigList; }
		}

		public KeyBindingService(IActionService actionService,
				IExtensionRegistry registry,
				IPageService pageService,
				IPreferenceService preferenceService,
				IContextService contextService,
				ISelectionService selectionService,
				IStatusService statusService)
		{
			m_ExtensionRegistry = registry;
			m_PageService = pageService;
			m_ActionService = actionService;
			m_PreferenceService = preferenceService;
			m_ContextService = contextService;
			m_SelectionService = selectionService;
			m_StatusService = statusService;
		}

		protected override void StartCore()
		{
			base.StartCore();

			if (m_PreferenceService.TryGetStore("ixvivex.ui.workbench.internal.keyBindingPreferenceStore", out m_Store))
			{
				m_Settings = (KeyBindingSettings) m_Store.GetInnerPreferences();
			}
			else
			{
				throw new PlatformConfigurationException(Messages.StartCoreBindingNotSetOrBroken);
			}

			// With no stored bindings, handling is forced on and the defaults are taken as they
			// are.
			if (m_Settings.KeyBindings.Count == 0 || m_Settings.KeyBindings == null)
			{
				m_Settings.EnableKeyBindings = true;
				m_AllConfigs.AddRange(DefaultConfigList);
			}
			else
			{
				foreach (KeyBinding settingsCfg in m_Settings.KeyBindings)
				{
					// A stored entry is kept if it is user defined or matches a default id; entries
					// whose defaults no longer exist are dropped.
					bool isUniqueId = settingsCfg.Status == SourceStatus.UserDefined;
					foreach (KeyBinding defaultCfg in DefaultConfigList)
					{
						if (defaultCfg.Status != SourceStatus.SystemDummy)
						{
							if (defaultCfg.Config.KeyBindingId == settingsCfg.Config.KeyBindingId)
							{
								isUniqueId = true;
								break;
							}
						}
					}
					if (isUniqueId) m_AllConfigs.Add(settingsCfg);
				}

				// Adds defaults whose id is absent from the stored list, so stored copies win and
				// new contributions still appear; stored "x" plus defaults "x" and "y" keep the
				// stored "x" and add the default "y".
				foreach (KeyBinding defaultCfg in DefaultConfigList)
				{
					bool isUniqueId = true;
					foreach (KeyBinding settingsCfg in m_Settings.KeyBindings)
					{
						if (settingsCfg.Config.KeyBindingId == defaultCfg.Config.KeyBindingId)
						{
							isUniqueId = false;
						}
					}
					if (isUniqueId) m_AllConfigs.Add(defaultCfg);
				}
			}

			// INFO: This is necessary for creating a dummy for new collected actions!
			m_AllConfigs.AddRange(SytemConfigList);

			m_EnableKeyHandling = m_Settings.EnableKeyBindings;
			// The merged list, placeholders included, becomes the settings' list and is persisted.
			m_Settings.KeyBindings = m_AllConfigs;
			m_Store.Save();

			// The map is built before subscribing, so the assignment above does not go through
			// ChangingProperty.
			CreateKeyBindingMap();

			m_Store.PropertyChanged += ChangingProperty;
		}

		/// <summary>
		/// On "KeyBindings" both lookups are cleared and rebuilt, because MapKeyBindings throws on
		/// any action id or sequence already present; on "EnableKeyBindings" only the flag is
		/// copied from m_Settings, and other names are ignored.
		/// </summary>
		private void ChangingProperty(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "KeyBindings")
			{
				m_AllConfigs = m_Settings.KeyBindings;
				ClearKeyBindings();
				CreateKeyBindingMap();
			}
			if (e.PropertyName == "EnableKeyBindings")
			{
				m_EnableKeyHandling = m_Settings.EnableKeyBindings;
			}
		}

		// INFO: This method splits here, because in case of local editing AllConfigs may have changed and need a re-creation.
		private void ClearKeyBindings()
		{
			KeyBindingMap.Clear();
			KeysByActions.Clear();
		}

		private Dictionary<string, Dictionary<string, ActionBindingValue>> KeyBindingMap
		{
			get { return m_KeyBindingMap; }
		}

		/// <summary>
		/// Skips bindings whose action is not registered (with a debug log), placeholders and
		/// DefaultDeleted entries. A malformed sequence or a duplicate throws and stops the build,
		/// leaving the entries added so far in the maps.
		/// </summary>
		private void CreateKeyBindingMap()
		{
			foreach (KeyBinding cfg in AllConfigs)
			{
				if (!m_ActionService.ContainsAction(cfg.Config.ActionId))
				{
					Log.DebugFormat(
						"Action '{0}' in KeyBinding '{1}' not found. Ignoring this KeyBinding...", cfg.Config.ActionId,
						cfg.Config.KeyBindingId);
					continue;
				}
				if (cfg.Status != SourceStatus.SystemDummy && cfg.Status != SourceStatus.DefaultDeleted && TryParseKeys(cfg.Config))
					MapKeyBindings(cfg.Config);
			}
		}

		/// <summary>
		/// Never returns false: it either returns true or throws InvalidOperationException naming
		/// the binding id. Parts split on '+' with empty parts dropped must each parse, ignoring
		/// case, as a Keys name; an empty or null Sequence also ends in the exception.
		/// </summary>
		private static bool TryParseKeys(KeyBindingConfiguration cfg)
		{
			try
			{
				string[] sequence;

				if (cfg.Sequence.Contains("+"))
				{
					sequence = cfg.Sequence.Split(new[]{'+'}, StringSplitOptions.RemoveEmptyEntries);
				}
				else
				{
					sequence = new[] { cfg.Sequence };
				}

				foreach (string keys in sequence)
				{
					Enum.Parse(typeof(Keys), keys, true);
				}
			}
			catch (Exception e)
			{
				throw new InvalidOperationException(
					String.Format(Messages.TryParseKeysInvalidSequence, cfg.KeyBindingId),
					e);
			}

			return true;
		}

		private Dictionary<string, Keys> KeysByActions
		{
			get { return m_KeysByActions; }
		}

		private void MapKeyBindings(KeyBindingConfiguration cfg)
		{
			if (KeysByActions.ContainsKey(cfg.ActionId))
			{
				var message = string.Format("Duplicate key binding for the action '{0}'", cfg.ActionId);
				Log.Error(message);
				throw new PlatformConfigurationException(message);
			}
			var keys = WinFormsUtils.ConvertKeySequence(cfg.Sequence);
			KeysByActions.Add(cfg.ActionId, keys);
			// Mapped under the string a key press builds (Control, Alt, Shift, then the key), however
			// the configured sequence spells or orders the names.
			var modifiers = new[] { Keys.Control, Keys.Alt, Keys.Shift }.Where(modifier => (keys & modifier) == modifier);
			// Masking with Keys.KeyCode strips the modifier bits; Control|Shift|S gives modifiers
			// Control and Shift, the array [Control, Shift, S] and the key "Control+Shift+S", the
			// same string HandleKeyEvent builds from m_ControlShiftWithLast.
			var sequence = GetKeySequence(modifiers.Concat(new[] { keys & Keys.KeyCode }).ToArray());

			Dictionary<string, ActionBindingValue> temp;

			// The same sequence may be bound in different part types, where the part-specific one
			// wins at lookup, but not twice within one part type.
			if (KeyBindingMap.TryGetValue(cfg.PartTypeId, out temp))
			{
				if (!temp.ContainsKey(sequence))
					temp.Add(sequence, new ActionBindingValue(cfg.ActionId, cfg.IgnoreModifiers));
				else
					throw new PlatformConfigurationException(string.Format(
											CultureInfo.InvariantCulture,
											"Duplicate KeyBinding '{0}' with sequence '{1}' found for Part TypeId '{2}'.", cfg.KeyBindingId, cfg.Sequence, cfg.PartTypeId));
			}
			else
			{
				temp = new Dictionary<string, ActionBindingValue> { { sequence, new ActionBindingValue(cfg.ActionId, cfg.IgnoreModifiers) } };
				m_KeyBindingMap.Add(cfg.PartTypeId, temp);
			}
		}

		/// <summary>
		/// Setting this changes only the service flag, not the stored setting; the next
		/// EnableKeyBindings change overwrites it.
		/// </summary>
		public bool EnableKeyHandling
		{
			get { return m_EnableKeyHandling; }
			set { m_EnableKeyHandling = value; }
		}

		public void HandleKeyEvent(KeyEventArgs e)
		{
			// Events already handled elsewhere are left alone.
			if (e.Handled)
			{
				return;
			}
			if (m_EnableKeyHandling)
			{
				if (IsValidKey(e.KeyCode, e.Alt || e.Control || e.Shift))
				{
					var lastItem = e.KeyCode;
					Keys[] keyBindingSequence;
					// The checks run from the most specific modifier combination to the least, and
					// the chosen array gets KeyCode in its last slot; Ctrl+Shift+F5 yields
					// [Control, Shift, F5], looked up as "Control+Shift+F5".
					if (e.Control && e.Alt && e.Shift)
					{
						m_ControlAltShiftWithLast[m_ControlAltShiftWithLast.Length-1] = lastItem;
						keyBindingSequence = m_ControlAltShiftWithLast;
					}
					else if (e.Alt && e.Shift)
					{
						m_AltShiftWithLast[m_AltShiftWithLast.Length-1] = lastItem;
                        keyBindingSequence = m_AltShiftWithLast;
					}
					else if (e.Control && e.Shift)
					{
						m_ControlShiftWithLast[m_ControlShiftWithLast.Length-1] = lastItem;
                        keyBindingSequence = m_ControlShiftWithLast;
					}
					else if (e.Control && e.Alt)
					{
						m_ControlAltWithLast[m_ControlAltWithLast.Length-1] = lastItem;
                        keyBindingSequence = m_ControlAltWithLast;
					}
					else if (e.Shift)
					{
						m_ShiftWithLast[m_ShiftWithLast.Length-1] = lastItem;
                        keyBindingSequence = m_ShiftWithLast;
					}
                    else if (e.Alt)
                    {
                        m_AltWithLast[m_AltWithLast.Length-1] = lastItem;
                        keyBindingSequence = m_AltWithLast;
                    }
					else if (e.Control)
					{
						m_ControlWithLast[m_ControlWithLast.Length-1] = lastItem;
                        keyBindingSequence = m_ControlWithLast;
					}
					else
					{
						// Without modifiers a fresh single-element array holds just the key.
						keyBindingSequence = new[] { lastItem };
					}
					// Handled is true only if an action ran, so unmatched keys pass on to other
					// handlers.
					e.Handled = ProcessKeyEvent(keyBindingSequence);
					return;
				}
			}
			else
			{
				if (Log.IsDebugEnabled)
					Log.Debug("No valid key sequence.");
			}
		}

		/// <summary>
		/// Numpad, function, OEM punctuation, Back, Delete, Insert, Tab and OemClear keys are valid
		/// alone. Letters, digits, and Space through Down (page, Home, End and arrow keys) count
		/// only with a modifier, so a plain "A" returns false while Control+A returns true.
		/// </summary>
		internal static bool IsValidKey(Keys e, bool hasModifier)
		{
			if (!ValidSingleKey(e))
			{
				if (hasModifier)
				{
					return e >= Keys.A && e <= Keys.Z ||
							(e >= Keys.D0 && e <= Keys.D9) ||
							e >= Keys.Space && e <= Keys.Down;
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		private static bool ValidSingleKey(Keys e)
		{
			return (e >= Keys.NumPad0 && e <= Keys.F24) ||
					(e >= Keys.OemSemicolon && e <= Keys.OemBackslash) ||
					e == Keys.Back || e == Keys.Delete ||
					e == Keys.Insert || e == Keys.Tab ||
					e == Keys.OemClear;
		}

		/// <summary>
		/// The selected part's id is passed to both lookups for the action context; it is empty
		/// when no part is selected.
		/// </summary>
		private bool ProcessKeyEvent(Keys[] keyBindingSequence)
		{
			var selectedPartId = string.Empty;
			if (m_PageService.SelectedPart!=null)
			{
				selectedPartId = m_PageService.SelectedPart.Id;
				if (ProcessKeyEvent(m_PageService.SelectedPart.TypeId, keyBindingSequence,selectedPartId))
				{
					return true;
				}
			}

			return ProcessKeyEvent(string.Empty,keyBindingSequence,selectedPartId);
		}

		/// <summary>
		/// Returns false when the context has no bucket or its bucket's action does not run,
		/// letting the caller fall back to the global bucket.
		/// </summary>
		private bool ProcessKeyEvent(string context,Keys[] keyBindingSequence, string selectedPartId)
		{
			var keySequence = GetKeySequence(keyBindingSequence);

			Dictionary<string,ActionBindingValue> tempDic;

			if (KeyBindingMap.TryGetValue(context, out tempDic))
			{
				if (KeyBindingExecutionSucceeds(tempDic, keySequence,selectedPartId, keyBindingSequence))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Callers always pass at least one element, since a single element is returned alone as
		/// its Keys name.
		/// </summary>
		private static string GetKeySequence(Keys[] keyBindingSequence)
		{
			var stringSequence = new string[keyBindingSequence.Length];
			for (var i = 0; i < keyBindingSequence.Length; i++)
			{
				stringSequence[i] = keyBindingSequence[i].ToString();
			}
			return stringSequence.Length > 1 ? string.Join("+", stringSequence) : stringSequence[0];
		}

		/// <summary>
		/// The exact sequence is tried first; otherwise the final key alone matches only if that
		/// binding has IgnoreModfiers, so an "F5" binding with that flag runs on Shift+F5. A new
		/// action is created per press and runs only if EnabledFor allows it, with the selection
		/// passed as the "selection" parameter.
		/// </summary>
		private bool KeyBindingExecutionSucceeds(
			IDictionary<string, ActionBindingValue> tempDic,
			string keySequence, string selectedPartId, IEnumerable<Keys> keyBindingSequence)
		{
			var singleKey = keyBindingSequence.Last().ToString();
			ActionBindingValue temp;
			if (tempDic.TryGetValue(keySequence, out temp) || (tempDic.TryGetValue(singleKey, out temp) && temp.IgnoreModfiers))
			{
				IAction action;

				if (m_ActionService.TryCreateAction(temp.ActionId, out action))
				{
					var arguments = new ActionExecutionArguments(this, new Context(selectedPartId,m_ContextService), m_ContextService.ActiveContexts, new IParameter[] { new Parameter("selection", m_SelectionService.CurrentSelection) });
					if (action.EnabledFor(arguments))
					{
						action.Execute(arguments);
						return true;
					}
				}
			}
			return false;
		}

		public bool IsKeyBindingDefined(IAction action)
		{
			return IsKeyBindingDefined(action.Id);
		}

		public bool IsKeyBindingDefined(string actionId)
		{
			return KeysByActions.ContainsKey(actionId);
		}

		public Keys GetKeys(IAction action)
		{
			return GetKeys(action.Id);
		}

		/// <summary>
		/// Throws KeyNotFoundException for an action without a mapped binding, so check
		/// IsKeyBindingDefined first.
		/// </summary>
		public Keys GetKeys(string actionId)
		{
			return KeysByActions[actionId];
		}
	}

	/// <summary>
	/// The KeyBindings getter never returns null, and its setter raises PropertyChanged even for
	/// the same list, while EnableKeyBindings raises it only on a real change.
	/// </summary>
	[XmlRoot("keyBindingSettings", Namespace = "http://bundles.example/release/0.3/schemas/Bundle.xsd", IsNullable = false)]
	[PreferenceDescriptionProvider(typeof(KeyBindingSettings))]
	internal sealed class KeyBindingSettings :
		INotifyPropertyChanged,
		ITypedXmlSerializable,
		IXmlSerializable
	{
		private const string XmlTypeName = "KeyBindingSettings";
		private const string XmlElementName = "keyBindingSettings";

		private bool m_EnableKeyBindings = true;
		[Category("General")]
		[LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameEnableKeyBindings")]
		[Description("If key bindings are enabled.")]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public bool EnableKeyBindings
		{
			get { return m_EnableKeyBindings; }
			set
			{
				if (m_EnableKeyBindings != value)
				{
					m_EnableKeyBindings = value;
					OnPropertyChanged(new PropertyChangedEventArgs("EnableKeyBindings"));
				}
			}
		}

		private List<KeyBinding> m_KeyBindings;
		[Category("Key Bindings")]
		[LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameEditKeyBindings")]
		[Description("Edit the key bindings.")]
		[Editor(typeof(KeyBindingsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(KeyBindingsTypeConverter))]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public List<KeyBinding> KeyBindings
		{
			get
			{
				if (m_KeyBindings == null)
				{
					m_KeyBindings = new List<KeyBinding>();
				}
				return m_KeyBindings;
			}
			set
			{
				m_KeyBindings = value;
				OnPropertyChanged(new PropertyChangedEventArgs("KeyBindings"));
			}
		}

		private event PropertyChangedEventHandler m_PropertyChanged;

		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (m_PropertyChanged != null)
				m_PropertyChanged(this, e);
		}

		event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
		{
			add { m_PropertyChanged += value; }
			remove { m_PropertyChanged -= value; }
		}

		#region ITypedXmlSerializable members

		public string XmlSchemaNamespace
		{
			get { return "http://bundles.example/release/0.3/schemas/Bundle.xsd"; }
		}

		string ITypedXmlSerializable.XmlTypeName
		{
			get { return XmlTypeName; }
		}

		string ITypedXmlSerializable.XmlElementName
		{
			get { return XmlElementName; }
		}

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// The enableKeyBindings attribute is required, and Boolean.Parse throws if it is missing
		/// or not a boolean. Each extendedKeyBinding child is appended to the existing list through
		/// the getter, so reading raises no KeyBindings change.
		/// </summary>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			reader.MoveToContent();

			EnableKeyBindings = Boolean.Parse(reader.GetAttribute("enableKeyBindings"));

			if (reader.IsEmptyElement)
			{
				reader.ReadStartElement();
				return;
			}
			reader.ReadStartElement();

			while (reader.IsStartElement("extendedKeyBinding"))
			{
				KeyBinding keyBinding = new KeyBinding();
				keyBinding.ReadXml(reader);
				KeyBindings.Add(keyBinding);
			}
			reader.ReadEndElement();
		}

		/// <summary>
		/// The enclosing element is written by the caller. The flag is written as "True" or
		/// "False", which ReadXml parses back, and WriteFullEndElement gives each binding an
		/// explicit end tag.
		/// </summary>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteAttributeString("enableKeyBindings", EnableKeyBindings.ToString());
			foreach (KeyBinding cfg in KeyBindings)
			{
				writer.WriteStartElement("extendedKeyBinding", "http://bundles.example/release/0.3/schemas/Bundle.xsd");
				cfg.WriteXml(writer);
				writer.WriteFullEndElement();
			}
		}

		#endregion
	}

	#region KeyBindingsUITypeEditor

	internal sealed class KeyBindingsTypeConverter : TypeConverter
	{
		public KeyBindingsTypeConverter()
		{
		}

		/// <summary>
		/// Returns the same hint text for any value or destination type, so the grid shows an
		/// editing prompt instead of the list.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			return "(Click here and press the button on the right for editing)";
		}
	}

	internal class KeyBindingsUITypeEditor :
		WinFormsUITypeEditor<KeyBindingsEditorForm>
	{
		private IDialog m_OwningDialog;

		/// <summary>
		/// The OK handler and title are set before the base class shows the dialog.
		/// </summary>
		protected override void ShowDialog()
		{
			Dialog.ButtonClicked += WinFormsEditor.OnOKButtonClick;
			Dialog.Title = "Key Binding Settings";
			base.ShowDialog();
		}

		public IDialog OwningDialog
		{
			get { return m_OwningDialog; }
		}

		/// <summary>
		/// Write-once: a second call throws PlatformConfigurationException.
		/// </summary>
		public void Configure(IDialog owningDialog)
		{
			if (m_OwningDialog == null)
			{
				m_OwningDialog = owningDialog;
				return;
			}
			throw new PlatformConfigurationException("Write Once Configuration Violation");
		}

		public object Control
		{
			get { return this; }
		}
	}

	#endregion
}
