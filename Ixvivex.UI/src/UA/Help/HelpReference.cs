using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using Ixvivex.Core.Runtime.Globalization;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Contains context help information about a component.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    [DefaultProperty("Id")]
    public class HelpReference : INotifyPropertyChanged
    {
        private string m_Id = string.Empty;
        private string m_Text = string.Empty;
        private string m_Keyword = string.Empty;
        private HelpDisplayStyle m_DisplayStyle;
        private HelpBehaviour m_DynamicHelpBehaviour;
        private string m_Namespace;

        /// <summary>
        /// The id to be used in combination with this <see cref="HelpReference"/> to look up the help topic.
        /// </summary>
        [NotifyParentProperty(true)]
        [LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameHelpId")]
        [Description("The id used - together with the help namespace of the help extender provider - to look up help content.")]
        [DefaultValue("")]
        public string Id
        {
            get
            {
                return !String.IsNullOrEmpty(m_Id) ? m_Id : String.Empty;
            }
            set
            {
                m_Id = value;
                OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// A short help information about a component.
        /// </summary>
        /// <remarks>
        /// This info is displayed in a help window when no
        /// other help reference is available.
        /// </remarks>
        [LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameHelpText")]
        [Category("Help")]
        [Description("An optional help text that can be used - depending on the help system configuration - in case there is no help content available for this component.")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                m_Text = value;
                OnPropertyChanged("Text");
            }
        }

        /// <summary>
        /// The help keyword to be used in combination with this <see cref="HelpReference"/> to look up help topics, if its not <see cref="String.Empty"/>.
        /// </summary>
        [LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameHelpKeyword")]
        [Category("Help")]
        [Description("The help keyword used - together with the help namespace of the help extender provider - to look up keyword-based help content.")]
        [DefaultValue("")]
        public string Keyword
        {
            get
            {
                return m_Keyword != null ? m_Keyword : String.Empty;
            }
            set
            {
                m_Keyword = value;
                OnPropertyChanged("Keyword");
            }
        }

        /// <summary>
        /// Gets or sets the display style.
        /// </summary>
        /// <value>The display style.</value>
        [LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameHelpDisplayStyle")]
        [Description("The display style to be used to display the help content.")]
        [DefaultValue(HelpDisplayStyle.Automatic)]
        public HelpDisplayStyle DisplayStyle
        {
            get { return m_DisplayStyle; }
            set
            {
                m_DisplayStyle = value;
                OnPropertyChanged("DisplayStyle");
            }
        }

        /// <summary>
        /// Gets or sets the dynamic help behaviour.
        /// </summary>
        /// <value>The dynamic help behaviour.</value>
        [LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameDynamicHelpBehaviour")]
        [Description("If to show help for this component.")]
        [DefaultValue(HelpBehaviour.Default)]
        public HelpBehaviour DynamicHelpBehaviour
        {
            get { return m_DynamicHelpBehaviour; }
            set
            {
                m_DynamicHelpBehaviour = value;
                OnPropertyChanged("DynamicHelpBehaviour");
            }
        }

        /// <summary>
        /// Gets or sets the namespace of the control this help reference belongs to.
        /// </summary>
        /// <value>The namespace.</value>
        [LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameHelpControlNamespace")]
        [Category("Help")]
        [Description("The namespace of the corresponding control.")]
        [DefaultValue("")]
        public string Namespace
        {
            get { return m_Namespace; }
            set { m_Namespace = value;
            OnPropertyChanged("Namespace");
            }
        }

        /// <summary>
        /// Determine if this instance is the default instance of a <see cref="HelpReference"/>.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsDefault
        {
            get
            {
                return (String.IsNullOrEmpty(m_Id) && String.IsNullOrEmpty(m_Text) && 
                        String.IsNullOrEmpty(m_Keyword) && m_DynamicHelpBehaviour.Equals(HelpBehaviour.Default) && m_DisplayStyle == HelpDisplayStyle.Automatic);
            }
        }

        /// <summary>
        /// Clones this reference.
        /// </summary>
        public HelpReference Clone()
        {
            return (HelpReference)MemberwiseClone();
        }

        /// <summary>
        /// Resets this help reference to its default values.
        /// </summary>
        public void Reset()
        {
            Id = null;
            Text = null;
            Keyword = null;
            DynamicHelpBehaviour = HelpBehaviour.Default;
            DisplayStyle = HelpDisplayStyle.Automatic;
        }

        public override string ToString()
        {
            return !IsDefault ? Id : "<autogenerated>";
        }

        #region INotifyPropertyChanged

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region CTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpReference"/>.
        /// </summary>
        public HelpReference()
        {
        }

        #endregion
    }
}
