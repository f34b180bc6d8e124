using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Vellalia.Windows.Forms
{
	/// <summary>
	/// Saves the size, location and window state of a form and restores them when the form is loaded.
	/// </summary>
	[Designer(typeof(FormSettingsSerializerDesigner))]
    public class FormSettingsSerializer : Component
    {
        #region Member variables
        /// <summary>
        /// The form whose Load and Closing events are hooked.
        /// </summary>
        private Form m_Form;

        #endregion
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public FormSettingsSerializer()
        {
            // This call is required by the Windows.Forms Component Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the FormSettingsSerializer class with the specified container.
        /// </summary>
        /// <param name="container"></param>
        public FormSettingsSerializer(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            //
            // This call is required by the Windows.Forms Component Designer.
            //
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// Handler for the form loading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Form_Load(object sender, EventArgs e)
        {
            // The settings are read again on every load and looked up by the form's full type
            // name.
            var ht = GetDictionarySettingsByFormName();

            //fetch application settings that is the current form or contro;
            var current = (Form)sender;
            FormOption settings;

            // Without a saved entry, the form keeps its designer-defined position and size.
            if (ht.TryGetValue(current.GetType().FullName, out settings))
            {
                InitializeForm(current, settings);
            }
        }

        /// <summary>
        /// Fetches a collection of all the settings.
        /// </summary>
        /// <returns>A non null collection of thesettings.</returns>
        private static Dictionary<string, FormOption> GetDictionarySettingsByFormName()
        {
            var result = new Dictionary<string, FormOption>();
            var settings = Properties.Settings.Default.FormSettings;

            // Build lookup table based on the way forms and user controls will be created.
            if (settings != null)
            {
                foreach (var option in settings)
                {
                    // Add throws if two stored entries share a ControlName or if a ControlName is
                    // null. The save path builds from a dictionary, so it never writes duplicates
                    // itself.
                    result.Add(option.ControlName, option);
                }
            }
            return result;
        }

        /// <summary>
        /// Initialized the form on its creation based on the settingss.
        /// </summary>
        /// <param name="form">A non null form.</param>
        /// <param name="settings">The settings to be used to initialize the form.</param>
        private static void InitializeForm(Form form, FormOption settings)
        {
            // Manual start position is needed so the saved Location is not replaced by the
            // start-position rule.
            form.StartPosition = FormStartPosition.Manual;
            form.Size = settings.Size;
            form.Location = settings.Location;
            // The state is set last, so Size and Location apply to the normal bounds and
            // maximizing starts from them.
            form.WindowState = settings.FormWindowState;
        }

        /// <summary>
        /// Handler for the closing of the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Form_Closing(object sender, CancelEventArgs e)
        {
            // Nothing is saved if an earlier handler already cancelled the close.
            if (!e.Cancel)
            {
                var form = (Form)sender;
               
                // The settings are re-read, so entries saved by other forms since this one loaded
                // are kept and only this form's entry is replaced.
                var htSettings = GetDictionarySettingsByFormName();

                // Set value.
                var key = form.GetType().FullName;
                if (htSettings.ContainsKey(key))
                {
                    htSettings[key] = new FormOption(form);
                }
                else
                {
                    htSettings.Add(key, new FormOption(form));
                }

                var options = new FormOption[htSettings.Count];
                int i = 0;
                foreach (var option in htSettings.Values)
                {
                    options[i] = option;
                    ++i;
                }

                // Save the new value.
                Vellalia.Windows.Forms.Properties.Settings.Default.FormSettings = options;
                // User settings are written to disk on every accepted close.
                Vellalia.Windows.Forms.Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Gets or sets the form.
        /// </summary>
        /// <value>The form.</value>
        public Form Form
        {
            get { return m_Form; }
            set
            {
                // The handlers are removed from the previous form first, so reassigning leaves no
                // hooks on it. The handlers are static, so a new delegate matches the one added
                // earlier.
                if (m_Form != null)
                {
                    m_Form.Closing -= new CancelEventHandler(Form_Closing);
                    m_Form.Load -= new EventHandler(Form_Load);
                }

                m_Form = value;

                if (m_Form != null)
                {
                    m_Form.Closing += new CancelEventHandler(Form_Closing);
                    m_Form.Load += new EventHandler(Form_Load);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

    }

    /// <summary>
    /// Designer that attaches the serializer to the form it is placed on.
    /// </summary>
    internal class FormSettingsSerializerDesigner : ComponentDesigner
    {
        /// <summary>
        /// Overloaded. Initializes this designer with the specified component.
        /// </summary>
        /// <param name="defaultValues"></param>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // ParentComponent is cast to Form, so placing the component on a non-form designer
            // surface throws.
            base.InitializeNewComponent(defaultValues);
            // Attach the serializer to the parent form
            ((FormSettingsSerializer)Component).Form = (Form)ParentComponent;
        }
    }
}
