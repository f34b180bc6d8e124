/*
 * Holds the colours and gradient directions of a docking panel skin for document tabs, tool
 * windows and autohide tabs. Each value is exposed as a property-grid property that raises
 * PropertyChanged when it changes. An instance starts with system-colour defaults and loads
 * lazily: the first get or set of any property calls InitializeFromCache, which reads
 * DefaultSkin.xml from the application's startup folder and passes the root element to ReadXml.
 * ReadXml and WriteXml map the document and tool-window values to attributes of one element,
 * colours through UIUtils and gradient modes by enum name; the autohide values take no part in
 * that mapping. Because ReadXml sets the loaded flag, an instance filled by an XML serializer
 * never opens the file, while WriteXml reads through the properties and so loads the file first on
 * a fresh instance.
 */
using Ixvivex.UI;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Globalization;

using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;

namespace Ixvivex.UI.Workbench.WeifenLuoIntegration.Serialization
{
	/// <summary>
	/// The root element name here is the same string as the XmlElementName constant below, so the
	/// serializer's root and the name reported through ITypedXmlSerializable agree.
	/// </summary>
	[XmlRootAttribute("dockPanelSkin", Namespace = "http://schemas.example/release/0.3/schemas/Bundle.xsd",
	IsNullable = false)]
	internal class DockPanelSkinSettings : INotifyPropertyChanged, ITypedXmlSerializable, IXmlSerializable
	{
		/// <summary>
		/// A new instance holds the field defaults and counts as unloaded; the skin file is read on
		/// the first property get or set, not here.
		/// </summary>
		public DockPanelSkinSettings()
		{
			// ReadXml is the only code that sets this flag to true, so the instance stays unloaded
			// until a file read or serializer read runs to its end.
			m_InitializedFromCache = false;
		}

		#region Properties
		// Document Properties
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActiveTabGradientStartColor"),
		Description("..."),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color DocumentActiveTabGradientStartColor
		{
			// Every getter follows this pattern. The first get or set of any property triggers the skin
			// file load, and that load replaces all document and tool-window fields at once, not
			// only the one being read.
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				
				// With no skin file this returns the field default SystemColors.ActiveCaption;
				// after a load it holds the documentActiveTabGradientStartColor attribute.
				return m_DocumentActiveTabGradientStartColor;
			}
			set	{
				// The load must run before the comparison. On a fresh instance, setting a value
				// without loading first would let the next get trigger the load, and the file
				// value would silently replace the one just set. Loading first means the set value
				// is compared against the file value and then wins.
				if (!m_InitializedFromCache)
					InitializeFromCache();
				// System.Drawing.Color equality also compares the known-colour identity and name,
				// not only ARGB. A system colour and a plain ARGB colour with the same components
				// therefore count as different and still raise the event.
				if(m_DocumentActiveTabGradientStartColor != value)
				{
					m_DocumentActiveTabGradientStartColor = value;
					// The event is raised after the field holds the new value, so a handler that
					// reads the property back sees the updated colour.
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentActiveTabGradientStartColor"));
				}
				m_DocumentActiveTabGradientStartColor = value;
			}
		}

		/// <summary>
		/// Persisted as the documentActiveTabGradientEndColor attribute; it stays
		/// SystemColors.GradientActiveCaption until a skin file or serializer read supplies another
		/// value.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActiveTabGradientEndColor"),
		Description("..."),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color DocumentActiveTabGradientEndColor
		{
			get	{
				if(!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentActiveTabGradientEndColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentActiveTabGradientEndColor != value)
				{
					m_DocumentActiveTabGradientEndColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentActiveTabGradientEndColor"));
				}
				m_DocumentActiveTabGradientEndColor = value;
			}
		}

		/// <summary>
		/// The property name, the display-name resource key (DisplayNameActiveTabTextColor) and the
		/// XML attribute (documentActiveTabGradientTextColor) are three separate strings, so
		/// renaming one does not rename the others. The default is SystemColors.ActiveCaptionText.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActiveTabTextColor"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color DocumentActiveTabGradientTextColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentActiveTabGradientTextColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentActiveTabGradientTextColor != value)
				{
					m_DocumentActiveTabGradientTextColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentActiveTabGradientTextColor"));
				}
				m_DocumentActiveTabGradientTextColor = value;
			}
		}

		/// <summary>
		/// Written with the enum's ToString and read back through GetGradientModeFromString, so
		/// Vertical is stored as "Vertical" and round-trips. A missing or unrecognised
		/// documentActiveTabGradientMode attribute loads as Horizontal, not as the Vertical field
		/// default.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActiveTabGradientMode"),
		Description("..."),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Drawing2D.LinearGradientMode DocumentActiveTabGradientMode
		{
			get {
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentActiveTabGradientMode;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentActiveTabGradientMode != value)
				{
					m_DocumentActiveTabGradientMode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentActiveTabGradientMode"));
				}
				m_DocumentActiveTabGradientMode = value;
			}
		}

		/// <summary>
		/// Persisted as documentInactiveTabGradientStartColor, with SystemColors.InactiveCaption as
		/// the value before any load.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactiveTabGradientStartColor"),
		Description("..."),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color DocumentInactiveTabGradientStartColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentInactiveTabGradientStartColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentInactiveTabGradientStartColor != value)
				{
					m_DocumentInactiveTabGradientStartColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentInactiveTabGradientStartColor"));
				}
				m_DocumentInactiveTabGradientStartColor = value;
			}
		}

		/// <summary>
		/// Persisted as documentInactiveTabGradientEndColor, with
		/// SystemColors.GradientInactiveCaption as the value before any load.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactiveTabGradientEndColor"),
		Description("..."),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color DocumentInactiveTabGradientEndColor
		{
			get{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentInactiveTabGradientEndColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentInactiveTabGradientEndColor != value)
				{
					m_DocumentInactiveTabGradientEndColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentInactiveTabGradientEndColor"));
				}
				m_DocumentInactiveTabGradientEndColor = value;
			}
		}

		/// <summary>
		/// Persisted as documentInactiveTabGradientTextColor, with SystemColors.InactiveCaptionText
		/// as the value before any load.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactiveTabTextColor"),
		Description("..."),
		Browsable(true),
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color DocumentInactiveTabGradientTextColor
		{
			get {
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentInactiveTabGradientTextColor;
			}
			set {
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentInactiveTabGradientTextColor != value)
				{
					m_DocumentInactiveTabGradientTextColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentInactiveTabGradientTextColor"));
				}
				m_DocumentInactiveTabGradientTextColor = value;
			}
		}

		/// <summary>
		/// Parsed case-sensitively. A file holding "forwarddiagonal" in
		/// documentInactiveTabGradientMode matches no case in GetGradientModeFromString and loads
		/// as Horizontal, while "ForwardDiagonal" loads as ForwardDiagonal.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactiveTabGradientMode"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Drawing2D.LinearGradientMode DocumentInactiveTabGradientMode
		{
			get {
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentInactiveTabGradientMode;
			}
			set	 {
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentInactiveTabGradientMode != value)
				{
					m_DocumentInactiveTabGradientMode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentInactiveTabGradientMode"));
				}
				m_DocumentInactiveTabGradientMode = value;
			}
		}

		/// <summary>
		/// The XML attribute is documentDockStripTabGradientStartColor, which carries a "Tab" that
		/// the property name lacks. ReadXml and WriteXml use the same string, so files still
		/// round-trip, but both must change together. The default is SystemColors.ControlLight.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTabStripGradientStartColor"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color DocumentDockStripGradientStartColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentDockStripGradientStartColor;
			}
			set {
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentDockStripGradientStartColor != value)
				{
					m_DocumentDockStripGradientStartColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentDockStripGradientStartColor"));
				}
				m_DocumentDockStripGradientStartColor = value;
			}
		}

		/// <summary>
		/// Persisted as documentDockStripTabGradientEndColor, with SystemColors.ControlLightLight
		/// as the value before any load.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTab Strip - Gradient End Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color DocumentDockStripGradientEndColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentDockStripGradientEndColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentDockStripGradientEndColor != value)
				{
					m_DocumentDockStripGradientEndColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentDockStripGradientEndColor"));
				}
				m_DocumentDockStripGradientEndColor = value;
			}
		}

		/// <summary>
		/// The document dock strip has start, end and mode values but no text colour. Its mode is
		/// stored as documentDockStripTabGradientMode and falls back to Horizontal when that
		/// attribute is absent from a loaded file.
		/// </summary>
		[Category("Document"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTab Strip - Gradient Mode"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Drawing2D.LinearGradientMode DocumentDockStripGradientMode
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_DocumentDockStripGradientMode;
			}
			set
			{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_DocumentDockStripGradientMode != value)
				{
					m_DocumentDockStripGradientMode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DocumentDockStripGradientMode"));
				}
				m_DocumentDockStripGradientMode = value;
			}
		}

		// ToolWindow Properties
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActive Caption - Gradient Start Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowActiveCaptionGradientStartColor
		{
			// Persisted as toolWindowActiveCaptionGradientStartColor. Its default
			// SystemColors.ActiveCaption is the same as the document active tab's, so without a
			// skin file both areas start alike.
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowActiveCaptionGradientStartColor;
			}

			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowActiveCaptionGradientStartColor != value)
				{
					m_ToolWindowActiveCaptionGradientStartColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowActiveCaptionGradientStartColor"));
				}
				m_ToolWindowActiveCaptionGradientStartColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowActiveCaptionGradientEndColor, with
		/// SystemColors.GradientActiveCaption as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActive Caption - Gradient End Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowActiveCaptionGradientEndColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowActiveCaptionGradientEndColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowActiveCaptionGradientEndColor != value)
				{
					m_ToolWindowActiveCaptionGradientEndColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowActiveCaptionGradientEndColor"));
				}
				m_ToolWindowActiveCaptionGradientEndColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowActiveCaptionGradientTextColor, with
		/// SystemColors.ActiveCaptionText as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActive Caption - Text Color"),
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowActiveCaptionGradientTextColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowActiveCaptionGradientTextColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowActiveCaptionGradientTextColor != value)
				{
					m_ToolWindowActiveCaptionGradientTextColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowActiveCaptionGradientTextColor"));
				}
				m_ToolWindowActiveCaptionGradientTextColor = value;
			}
		}

		/// <summary>
		/// Stored by name in toolWindowActiveCaptionGradientMode. Any of the four
		/// LinearGradientMode names round-trips through WriteXml and ReadXml unchanged.
		/// </summary>
		[Category("Docked Views"),
			LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActive Caption - Gradient Mode"), 
			Description("..."), 
			Browsable(true), 
			EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Drawing2D.LinearGradientMode ToolWindowActiveCaptionGradientMode
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowActiveCaptionGradientMode;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowActiveCaptionGradientMode != value)
				{
					m_ToolWindowActiveCaptionGradientMode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowActiveCaptionGradientMode"));
				}
				m_ToolWindowActiveCaptionGradientMode = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowInactiveCaptionGradientStartColor, with
		/// SystemColors.InactiveCaption as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactive Caption - Gradient Start Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowInactiveCaptionGradientStartColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowInactiveCaptionGradientStartColor;
			}
			set {
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowInactiveCaptionGradientStartColor != value)
				{
					m_ToolWindowInactiveCaptionGradientStartColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowInactiveCaptionGradientStartColor"));
				}
				m_ToolWindowInactiveCaptionGradientStartColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowInactiveCaptionGradientEndColor, with
		/// SystemColors.GradientInactiveCaption as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactive Caption - Gradient End Color"),
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowInactiveCaptionGradientEndColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowInactiveCaptionGradientEndColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowInactiveCaptionGradientEndColor != value)
				{
					m_ToolWindowInactiveCaptionGradientEndColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowInactiveCaptionGradientEndColor"));
				}
				m_ToolWindowInactiveCaptionGradientEndColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowInactiveCaptionGradientTextColor, with
		/// SystemColors.InactiveCaptionText as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactive Caption - Text Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowInactiveCaptionGradientTextColor
		{
			get {
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowInactiveCaptionGradientTextColor;
			}
			set {
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowInactiveCaptionGradientTextColor != value)
				{
					m_ToolWindowInactiveCaptionGradientTextColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowInactiveCaptionGradientTextColor"));
				}
				m_ToolWindowInactiveCaptionGradientTextColor = value;
			}
		}

		/// <summary>
		/// Stored by name in toolWindowInactiveCaptionGradientMode; an absent attribute in a loaded
		/// file yields Horizontal.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactive Caption - Gradient Mode"),
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Drawing2D.LinearGradientMode ToolWindowInactiveCaptionGradientMode
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowInactiveCaptionGradientMode;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowInactiveCaptionGradientMode != value)
				{
					m_ToolWindowInactiveCaptionGradientMode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowInactiveCaptionGradientMode"));
				}
				m_ToolWindowInactiveCaptionGradientMode = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowActiveTabGradientStartColor. ReadXml reads the tab attributes
		/// before the caption ones, but attributes are looked up by name, so their order in the
		/// file does not matter.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActive Tab - Gradient Start Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowActiveTabGradientStartColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowActiveTabGradientStartColor;
			}
			set {
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowActiveTabGradientStartColor != value)
				{
					m_ToolWindowActiveTabGradientStartColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowActiveTabGradientStartColor"));
				}
				m_ToolWindowActiveTabGradientStartColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowActiveTabGradientEndColor, with
		/// SystemColors.GradientActiveCaption as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActive Tab - Gradient End Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowActiveTabGradientEndColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowActiveTabGradientEndColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowActiveTabGradientEndColor != value)
				{
					m_ToolWindowActiveTabGradientEndColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowActiveTabGradientEndColor"));
				}
				m_ToolWindowActiveTabGradientEndColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowActiveTabGradientTextColor, with SystemColors.ActiveCaptionText
		/// as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActive Tab - Text Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowActiveTabGradientTextColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowActiveTabGradientTextColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowActiveTabGradientTextColor != value)
				{
					m_ToolWindowActiveTabGradientTextColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowActiveTabGradientTextColor"));
				}
				m_ToolWindowActiveTabGradientTextColor = value;
			}
		}

		/// <summary>
		/// Stored by name in toolWindowActiveTabGradientMode and parsed by
		/// GetGradientModeFromString on load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameActive Tab - Gradient Mode"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Drawing2D.LinearGradientMode ToolWindowActiveTabGradientMode
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowActiveTabGradientMode;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowActiveTabGradientMode != value)
				{
					m_ToolWindowActiveTabGradientMode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowActiveTabGradientMode"));
				}
				m_ToolWindowActiveTabGradientMode = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowInactiveTabGradientStartColor, with SystemColors.InactiveCaption
		/// as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactive Tab - Gradient Start Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowInactiveTabGradientStartColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowInactiveTabGradientStartColor;
			}
			set		{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowInactiveTabGradientStartColor != value)
				{
					m_ToolWindowInactiveTabGradientStartColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowInactiveTabGradientStartColor"));
				}
				m_ToolWindowInactiveTabGradientStartColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowInactiveTabGradientEndColor, with
		/// SystemColors.GradientInactiveCaption as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactive Tab - Gradient End Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowInactiveTabGradientEndColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				
				return m_ToolWindowInactiveTabGradientEndColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowInactiveTabGradientEndColor != value)
				{
					m_ToolWindowInactiveTabGradientEndColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowInactiveTabGradientEndColor"));
				}
				m_ToolWindowInactiveTabGradientEndColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowInactiveTabGradientTextColor, with
		/// SystemColors.InactiveCaptionText as the value before any load.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactive Tab - Text Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowInactiveTabGradientTextColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowInactiveTabGradientTextColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowInactiveTabGradientTextColor != value)
				{
					m_ToolWindowInactiveTabGradientTextColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowInactiveTabGradientTextColor"));
				}
				m_ToolWindowInactiveTabGradientTextColor = value;
			}
		}

		/// <summary>
		/// Stored by name in toolWindowInactiveTabGradientMode; an unrecognised name loads as
		/// Horizontal.
		/// </summary>
		[Category("Docked Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameInactive Tab - Gradient Mode"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Drawing2D.LinearGradientMode ToolWindowInactiveTabGradientMode
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				
				return m_ToolWindowInactiveTabGradientMode;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowInactiveTabGradientMode != value)
				{
					m_ToolWindowInactiveTabGradientMode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowInactiveTabGradientMode"));
				}
				m_ToolWindowInactiveTabGradientMode = value;
			}
		}

		/// <summary>
		/// This category is "ToolWindow", unlike the "Docked Views" category of the other
		/// tool-window properties, so the property grid shows the tool-window dock strip values in
		/// a group of their own. The XML attribute is toolWindowDockStripTabGradientStartColor.
		/// </summary>
		[Category("ToolWindow"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTab Strip - Gradient Start Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowDockStripGradientStartColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowDockStripGradientStartColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowDockStripGradientStartColor != value)
				{
					m_ToolWindowDockStripGradientStartColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowDockStripGradientStartColor"));
				}
				m_ToolWindowDockStripGradientStartColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowDockStripTabGradientEndColor, with SystemColors.ControlLightLight
		/// as the value before any load.
		/// </summary>
		[Category("ToolWindow"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTab Strip - Gradient End Color"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color ToolWindowDockStripGradientEndColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowDockStripGradientEndColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowDockStripGradientEndColor != value)
				{
					m_ToolWindowDockStripGradientEndColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowDockStripGradientEndColor"));
				}
				m_ToolWindowDockStripGradientEndColor = value;
			}
		}

		/// <summary>
		/// Persisted as toolWindowDockStripTabGradientMode; like the document dock strip, this
		/// group has no text colour.
		/// </summary>
		[Category("ToolWindow"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTab Strip - Gradient Mode"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Drawing2D.LinearGradientMode ToolWindowDockStripGradientMode
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_ToolWindowDockStripGradientMode;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_ToolWindowDockStripGradientMode != value)
				{
					m_ToolWindowDockStripGradientMode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ToolWindowDockStripGradientMode"));
				}
				m_ToolWindowDockStripGradientMode = value;
			}
		}

		// AutoHide Views
		[Category("Autohide Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTabGradientStartColor"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color AutohideTabGradientStartColor
		{
			// No autohide attribute is read by ReadXml or written by WriteXml. The lazy load still
			// runs here but never changes this value, which stays SystemColors.ControlLight until
			// a setter assigns another.
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_AutohideTabGradientStartColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_AutohideTabGradientStartColor != value)
				{
					m_AutohideTabGradientStartColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("AutohideTabGradientStartColor"));
				}
				m_AutohideTabGradientStartColor = value;
			}
		}

		/// <summary>
		/// Not part of the XML attribute set, so any value assigned here is lost when a new
		/// instance is created; the default is SystemColors.ControlLightLight.
		/// </summary>
		[Category("Autohide Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTabGradientEndColor"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color AutohideTabGradientEndColor
		{
			get {
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_AutohideTabGradientEndColor;
			}
			set {
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_AutohideTabGradientEndColor != value)
				{
					m_AutohideTabGradientEndColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("AutohideTabGradientEndColor"));
				}
				m_AutohideTabGradientEndColor = value;
			}
		}

		/// <summary>
		/// Not part of the XML attribute set; the default is SystemColors.ControlText, unlike the
		/// caption text colours used for document and tool-window tabs.
		/// </summary>
		[Category("Autohide Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTabTextColor"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Color AutohideTabGradientTextColor
		{
			get	{
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_AutohideTabGradientTextColor;
			}
			set	{
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_AutohideTabGradientTextColor != value)
				{
					m_AutohideTabGradientTextColor = value;
					OnPropertyChanged(new PropertyChangedEventArgs("AutohideTabGradientTextColor"));
				}
				m_AutohideTabGradientTextColor = value;
			}
		}

		/// <summary>
		/// Not part of the XML attribute set. This is the only gradient mode whose Vertical default
		/// is never replaced by a file load.
		/// </summary>
		[Category("Autohide Views"),
		LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameTabGradientMode"), 
		Description("..."), 
		Browsable(true), 
		EditorBrowsable(EditorBrowsableState.Always)]
		public System.Drawing.Drawing2D.LinearGradientMode AutohideTabGradientMode
		{
			get {
				if (!m_InitializedFromCache)
					InitializeFromCache();

				return m_AutohideTabGradientMode;
			}
			set {
				if (!m_InitializedFromCache)
					InitializeFromCache();
				if(m_AutohideTabGradientMode != value)
				{
					m_AutohideTabGradientMode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("AutohideTabGradientMode"));
				}
				m_AutohideTabGradientMode = value;
			}
		}
		#endregion

		#region private 

		#region Constants
		/// <summary>
		/// InitializeFromCache combines this name with the application's startup folder, so the
		/// skin file is looked up only beside the executable.
		/// </summary>
		public const string DefaultSkinFileName = "DefaultSkin.xml";
		private const string XmlSchemaNamespace = "";
		private const string XmlTypeName = "DockPanelSkinSettings";

		/// <summary>
		/// Must stay equal to the element name in the XmlRoot attribute on the class.
		/// </summary>
		private const string XmlElementName = "dockPanelSkin";

		private const string Document = "document";
		private const string ToolWindow = "toolWindow";
		private const string AutoHide = "autoHide";

		private const string DockStrip = "DockStrip";
		private const string Tab = "Tab";
		private const string Caption = "Caption";

		private const string Active = "Active";
		private const string Inactive = "Inactive";

		private const string Gradient = "Gradient";

		private const string Start = "Start";
		private const string End = "End";
		private const string Color = "Color";
		private const string Text = "Text";
		private const string Mode = "Mode";
		#endregion

		#region Members
		/// <summary>
		/// Tested at the start of every property accessor. It stays false after a missing file or a
		/// failed read, so each later access tries the load again.
		/// </summary>
		private bool m_InitializedFromCache;
		#endregion

		#region Document 
		/// <summary>
		/// These initializers are the values used before a load, and they are kept when the file is
		/// missing or unreadable. ReadXml writes the fields directly and bypasses the setters, so a
		/// load raises no PropertyChanged events.
		/// </summary>
		private Color m_DocumentActiveTabGradientStartColor = SystemColors.ActiveCaption;
		private Color m_DocumentActiveTabGradientEndColor	= SystemColors.GradientActiveCaption;
		private Color m_DocumentActiveTabGradientTextColor	= SystemColors.ActiveCaptionText;
		private LinearGradientMode m_DocumentActiveTabGradientMode	= LinearGradientMode.Vertical;

		private Color m_DocumentInactiveTabGradientStartColor = SystemColors.InactiveCaption;
		private Color m_DocumentInactiveTabGradientEndColor = SystemColors.GradientInactiveCaption;
		private Color m_DocumentInactiveTabGradientTextColor = SystemColors.InactiveCaptionText;
		private LinearGradientMode m_DocumentInactiveTabGradientMode = LinearGradientMode.Vertical;

		private Color m_DocumentDockStripGradientStartColor = SystemColors.ControlLight;
		private Color m_DocumentDockStripGradientEndColor = SystemColors.ControlLightLight;
		private LinearGradientMode m_DocumentDockStripGradientMode = LinearGradientMode.Vertical;
		#endregion
		
		#region ToolWindow
		/// <summary>
		/// The tool-window groups use the same system-colour defaults as the matching document
		/// groups: caption colours for the tabs and captions, control colours for the dock strip.
		/// </summary>
		private Color m_ToolWindowActiveCaptionGradientStartColor = SystemColors.ActiveCaption;
		private Color m_ToolWindowActiveCaptionGradientEndColor = SystemColors.GradientActiveCaption;
		private Color m_ToolWindowActiveCaptionGradientTextColor = SystemColors.ActiveCaptionText;
		private LinearGradientMode m_ToolWindowActiveCaptionGradientMode = LinearGradientMode.Vertical;

		private Color m_ToolWindowInactiveCaptionGradientStartColor = SystemColors.InactiveCaption;
		private Color m_ToolWindowInactiveCaptionGradientEndColor = SystemColors.GradientInactiveCaption;
		private Color m_ToolWindowInactiveCaptionGradientTextColor = SystemColors.InactiveCaptionText;
		private LinearGradientMode m_ToolWindowInactiveCaptionGradientMode = LinearGradientMode.Vertical;

		private Color m_ToolWindowActiveTabGradientStartColor = SystemColors.ActiveCaption;
		private Color m_ToolWindowActiveTabGradientEndColor = SystemColors.GradientActiveCaption;
		private Color m_ToolWindowActiveTabGradientTextColor = SystemColors.ActiveCaptionText;
		private LinearGradientMode m_ToolWindowActiveTabGradientMode = LinearGradientMode.Vertical;
		
		private Color m_ToolWindowInactiveTabGradientStartColor = SystemColors.InactiveCaption;
		private Color m_ToolWindowInactiveTabGradientEndColor = SystemColors.GradientInactiveCaption;
		private Color m_ToolWindowInactiveTabGradientTextColor = SystemColors.InactiveCaptionText;
		private LinearGradientMode m_ToolWindowInactiveTabGradientMode = LinearGradientMode.Vertical;

		private Color m_ToolWindowDockStripGradientStartColor = SystemColors.ControlLight;
		private Color m_ToolWindowDockStripGradientEndColor = SystemColors.ControlLightLight;
		private LinearGradientMode m_ToolWindowDockStripGradientMode = LinearGradientMode.Vertical;
		#endregion
	
		#region AutoHideWindow
		/// <summary>
		/// The autohide fields are set only by their initializers and property setters; no
		/// serialization code touches them.
		/// </summary>
		private Color m_AutohideTabGradientStartColor = SystemColors.ControlLight;
		private Color m_AutohideTabGradientEndColor = SystemColors.ControlLightLight;
		private Color m_AutohideTabGradientTextColor = SystemColors.ControlText;
		private LinearGradientMode m_AutohideTabGradientMode = LinearGradientMode.Vertical;
		#endregion
		
		/// <summary>
		/// The private backing event behind the explicit PropertyChanged accessors;
		/// OnPropertyChanged invokes it.
		/// </summary>
		private event PropertyChangedEventHandler m_PropertyChanged;

		#region OnPropertyChanged
		/// <summary>
		/// The event is raised only when at least one handler is attached.
		/// </summary>
		private void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (m_PropertyChanged != null)
				m_PropertyChanged(this, e);
		}
		#endregion

		#region INotifyPropertyChanged Members
		/// <summary>
		/// The explicit add and remove accessors forward to the private event, so subscribers
		/// attach to the same delegate list that OnPropertyChanged invokes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add		{ m_PropertyChanged += value; }
			remove	{ m_PropertyChanged -= value; }
		}
		#endregion

		#region ITypedXmlSerializable Members
		/// <summary>
		/// The three ITypedXmlSerializable members return the private constants declared above.
		/// </summary>
		string ITypedXmlSerializable.XmlSchemaNamespace
		{
			get { return XmlSchemaNamespace; }
		}

		string ITypedXmlSerializable.XmlTypeName
		{
			get { return XmlTypeName; }
		}

		string ITypedXmlSerializable.XmlElementName
		{
			get { return XmlElementName; }
		}
		#endregion

		#region IXmlSerializable Members
		/// <summary>
		/// IXmlSerializable implementations conventionally return null here.
		/// </summary>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		#region Reader
		/// <summary>
		/// Reads only attributes of the current element and assigns fields directly. Getters are
		/// not used, so reading cannot re-enter InitializeFromCache.
		/// </summary>
		public void ReadXml(XmlReader reader)
		{
			// MoveToContent skips the XML declaration, whitespace and comments to the first
			// element. GetAttribute then reads that element's attributes; the element's name is
			// not checked.
			reader.MoveToContent();

			//
			// Document
			//
			m_DocumentActiveTabGradientStartColor		= UIUtils.FromHexadecimal(reader.GetAttribute("documentActiveTabGradientStartColor"));
			m_DocumentActiveTabGradientEndColor			= UIUtils.FromHexadecimal(reader.GetAttribute("documentActiveTabGradientEndColor"));
			m_DocumentActiveTabGradientTextColor			= UIUtils.FromHexadecimal(reader.GetAttribute("documentActiveTabGradientTextColor"));
			// A missing attribute makes GetAttribute return null. A switch on a null string
			// matches no case, so GetGradientModeFromString returns Horizontal for it.
			m_DocumentActiveTabGradientMode			= GetGradientModeFromString(reader.GetAttribute("documentActiveTabGradientMode"));
				
			m_DocumentInactiveTabGradientStartColor	= UIUtils.FromHexadecimal(reader.GetAttribute("documentInactiveTabGradientStartColor"));
			m_DocumentInactiveTabGradientEndColor		= UIUtils.FromHexadecimal(reader.GetAttribute("documentInactiveTabGradientEndColor"));
			m_DocumentInactiveTabGradientTextColor	= UIUtils.FromHexadecimal(reader.GetAttribute("documentInactiveTabGradientTextColor"));
			m_DocumentInactiveTabGradientMode			= GetGradientModeFromString(reader.GetAttribute("documentInactiveTabGradientMode"));
	
			// The attribute names include "Tab", matching the strings WriteXml uses.
			m_DocumentDockStripGradientStartColor		= UIUtils.FromHexadecimal(reader.GetAttribute("documentDockStripTabGradientStartColor"));
			m_DocumentDockStripGradientEndColor		= UIUtils.FromHexadecimal(reader.GetAttribute("documentDockStripTabGradientEndColor"));
			m_DocumentDockStripGradientMode			= GetGradientModeFromString(reader.GetAttribute("documentDockStripTabGradientMode"));

			//
			// ToolWindow 
			//
			m_ToolWindowActiveTabGradientStartColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowActiveTabGradientStartColor"));
			// Each field is assigned as soon as its attribute is read. If a later conversion
			// throws, the fields already assigned keep the file values and the rest keep their
			// previous ones.
			m_ToolWindowActiveTabGradientEndColor		= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowActiveTabGradientEndColor"));
			m_ToolWindowActiveTabGradientTextColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowActiveTabGradientTextColor"));
			m_ToolWindowActiveTabGradientMode			= GetGradientModeFromString(reader.GetAttribute("toolWindowActiveTabGradientMode"));
			
			m_ToolWindowInactiveTabGradientStartColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowInactiveTabGradientStartColor"));
			m_ToolWindowInactiveTabGradientEndColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowInactiveTabGradientEndColor"));
			m_ToolWindowInactiveTabGradientTextColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowInactiveTabGradientTextColor"));
			m_ToolWindowInactiveTabGradientMode		= GetGradientModeFromString(reader.GetAttribute("toolWindowInactiveTabGradientMode"));

			m_ToolWindowActiveCaptionGradientStartColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowActiveCaptionGradientStartColor"));
			m_ToolWindowActiveCaptionGradientEndColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowActiveCaptionGradientEndColor"));
			m_ToolWindowActiveCaptionGradientTextColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowActiveCaptionGradientTextColor"));
			m_ToolWindowActiveCaptionGradientMode		= GetGradientModeFromString(reader.GetAttribute("toolWindowActiveCaptionGradientMode"));

			m_ToolWindowInactiveCaptionGradientStartColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowInactiveCaptionGradientStartColor"));
			m_ToolWindowInactiveCaptionGradientEndColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowInactiveCaptionGradientEndColor"));
			m_ToolWindowInactiveCaptionGradientTextColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowInactiveCaptionGradientTextColor"));
			m_ToolWindowInactiveCaptionGradientMode		= GetGradientModeFromString(reader.GetAttribute("toolWindowInactiveCaptionGradientMode"));
				
			m_ToolWindowDockStripGradientStartColor	= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowDockStripTabGradientStartColor"));
			m_ToolWindowDockStripGradientEndColor		= UIUtils.FromHexadecimal(reader.GetAttribute("toolWindowDockStripTabGradientEndColor"));
			m_ToolWindowDockStripGradientMode			= GetGradientModeFromString(reader.GetAttribute("toolWindowDockStripTabGradientMode"));

			// Set only after every assignment has succeeded, so an exception earlier leaves the
			// instance counted as unloaded and the next property access re-reads the whole file.
			m_InitializedFromCache = true;
		}
		#endregion

		#region Writer
		/// <summary>
		/// Writes attributes only; the enclosing element is expected to be open on the writer
		/// already. Values are read through the properties, so calling this on an unloaded instance
		/// first loads the skin file, and the file's values are what get written.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			//
			// Document
			//
			writer.WriteAttributeString("documentActiveTabGradientStartColor",		UIUtils.AsHexadecimal(DocumentActiveTabGradientStartColor));
			writer.WriteAttributeString("documentActiveTabGradientEndColor",		UIUtils.AsHexadecimal(DocumentActiveTabGradientEndColor));
			writer.WriteAttributeString("documentActiveTabGradientTextColor",		UIUtils.AsHexadecimal(DocumentActiveTabGradientTextColor));
			// The enum name written here is exactly one of the strings GetGradientModeFromString
			// accepts, which keeps the mode attributes round-trippable.
			writer.WriteAttributeString("documentActiveTabGradientMode",			DocumentActiveTabGradientMode.ToString());
			
			writer.WriteAttributeString("documentInactiveTabGradientStartColor",	UIUtils.AsHexadecimal(DocumentInactiveTabGradientStartColor));
			writer.WriteAttributeString("documentInactiveTabGradientEndColor",		UIUtils.AsHexadecimal(DocumentInactiveTabGradientEndColor));
			writer.WriteAttributeString("documentInactiveTabGradientTextColor",		UIUtils.AsHexadecimal(DocumentInactiveTabGradientTextColor));
			writer.WriteAttributeString("documentInactiveTabGradientMode",			DocumentInactiveTabGradientMode.ToString());

			// Same "DockStripTab" attribute names as ReadXml; changing one side alone would make
			// saved dock strip values load as missing attributes.
			writer.WriteAttributeString("documentDockStripTabGradientStartColor",	UIUtils.AsHexadecimal(DocumentDockStripGradientStartColor));
			writer.WriteAttributeString("documentDockStripTabGradientEndColor",		UIUtils.AsHexadecimal(DocumentDockStripGradientEndColor));
			writer.WriteAttributeString("documentDockStripTabGradientMode",			DocumentDockStripGradientMode.ToString());

			//
			// ToolWindow 
			//
			writer.WriteAttributeString("toolWindowActiveTabGradientStartColor",	UIUtils.AsHexadecimal(ToolWindowActiveTabGradientStartColor));
			// The autohide properties are not written, so a file produced here never carries them.
			writer.WriteAttributeString("toolWindowActiveTabGradientEndColor",		UIUtils.AsHexadecimal(ToolWindowActiveTabGradientEndColor));
			writer.WriteAttributeString("toolWindowActiveTabGradientTextColor",		UIUtils.AsHexadecimal(ToolWindowActiveTabGradientTextColor));
			writer.WriteAttributeString("toolWindowActiveTabGradientMode",			ToolWindowActiveTabGradientMode.ToString());
			
			writer.WriteAttributeString("toolWindowInactiveTabGradientStartColor",	UIUtils.AsHexadecimal(ToolWindowInactiveTabGradientStartColor));
			writer.WriteAttributeString("toolWindowInactiveTabGradientEndColor",	UIUtils.AsHexadecimal(ToolWindowInactiveTabGradientEndColor));
			writer.WriteAttributeString("toolWindowInactiveTabGradientTextColor",	UIUtils.AsHexadecimal(ToolWindowInactiveTabGradientTextColor));
			writer.WriteAttributeString("toolWindowInactiveTabGradientMode",		ToolWindowInactiveTabGradientMode.ToString());

			writer.WriteAttributeString("toolWindowActiveCaptionGradientStartColor",	UIUtils.AsHexadecimal(ToolWindowActiveCaptionGradientStartColor));
			writer.WriteAttributeString("toolWindowActiveCaptionGradientEndColor",		UIUtils.AsHexadecimal(ToolWindowActiveCaptionGradientEndColor));
			writer.WriteAttributeString("toolWindowActiveCaptionGradientTextColor",		UIUtils.AsHexadecimal(ToolWindowActiveCaptionGradientTextColor));
			writer.WriteAttributeString("toolWindowActiveCaptionGradientMode",			ToolWindowActiveCaptionGradientMode.ToString());
			
			writer.WriteAttributeString("toolWindowInactiveCaptionGradientStartColor",	UIUtils.AsHexadecimal(ToolWindowInactiveCaptionGradientStartColor));
			writer.WriteAttributeString("toolWindowInactiveCaptionGradientEndColor",	UIUtils.AsHexadecimal(ToolWindowInactiveCaptionGradientEndColor));
			writer.WriteAttributeString("toolWindowInactiveCaptionGradientTextColor",	UIUtils.AsHexadecimal(ToolWindowInactiveCaptionGradientTextColor));
			writer.WriteAttributeString("toolWindowInactiveCaptionGradientMode",		ToolWindowInactiveCaptionGradientMode.ToString());
			
			writer.WriteAttributeString("toolWindowDockStripTabGradientStartColor",	UIUtils.AsHexadecimal(ToolWindowDockStripGradientStartColor));
			writer.WriteAttributeString("toolWindowDockStripTabGradientEndColor",	UIUtils.AsHexadecimal(ToolWindowDockStripGradientEndColor));
			writer.WriteAttributeString("toolWindowDockStripTabGradientMode",		ToolWindowDockStripGradientMode.ToString());
		}
		#endregion

		/// <summary>
		/// Converts an attribute string back to a LinearGradientMode and is used only by ReadXml.
		/// </summary>
		private LinearGradientMode GetGradientModeFromString(string value)
		{
			// Matching is ordinal and case-sensitive: "Vertical" gives Vertical, while "vertical",
			// an empty string or null fall through.
			switch (value)
			{
				case "Horizontal":
					return LinearGradientMode.Horizontal;

				case "Vertical":
					return LinearGradientMode.Vertical;

				case "ForwardDiagonal":
					return LinearGradientMode.ForwardDiagonal;

				case "BackwardDiagonal":
					return LinearGradientMode.BackwardDiagonal;
			}

			// Every unmatched input, including null from a missing attribute, ends up here and
			// yields Horizontal.
			return LinearGradientMode.Horizontal;
		}
		#endregion

		#region InitializeFromCache
		/// <summary>
		/// Loads DefaultSkin.xml into this instance. Every property accessor calls it while the
		/// loaded flag is false, and it returns quietly when nothing can be loaded.
		/// </summary>
		private void InitializeFromCache()
		{
			// Application.StartupPath is the folder of the running executable, so the current
			// working directory has no effect on which file is used.
			string filePath = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath,
				DefaultSkinFileName);

			// A missing file leaves the field defaults in place and the flag false, so every later
			// property access repeats this existence check.
			if(!File.Exists(filePath))
				return;

			// The file is opened read-only, and the disposal of the StreamReader below closes it.
			FileInfo fi = new FileInfo(filePath);

			// Any exception from opening, reading, parsing or converting attribute values is
			// caught and discarded. The caller gets no sign of failure, and the loaded flag stays
			// false.
			try
			{
                // The file's whole text is read into memory before parsing begins.
                using (StreamReader reader = new StreamReader(fi.OpenRead()))
                {
                    // The XmlReader parses the in-memory text with default settings. ReadXml
                    // consumes only the root element's attributes.
                    using (XmlReader xmlReader = XmlReader.Create(new StringReader(reader.ReadToEnd())))
                        ReadXml(xmlReader);
                }
            }
			catch(Exception)
			{
			}
		}
		#endregion
	}
	#endregion
}
