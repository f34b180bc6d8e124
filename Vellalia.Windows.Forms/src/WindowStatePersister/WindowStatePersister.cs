/*
 * Saves a form's bounds, window state and named splitter widths to an XML file in the per-user
 * application data folder when the form closes, and restores them when it loads. Assigning
 * HostControl hooks the form's Load event to LoadSettings and FormClosing to SaveSettings. The
 * file name defaults to the host form's Name and always ends in ".xml". WindowSettings and
 * SplitterSettings are the XmlSerializer payload, and splitters are found by a recursive walk of
 * the control tree and matched back by Name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Vellalia.Windows.Forms.WindowStatePersister
{
    [Serializable]
    public class WindowStatePersister : Component
    {
        /// <summary>
        /// Held as a ContainerControl, but the HostControl getter throws unless it is a Form.
        /// </summary>
        private ContainerControl m_HostControl = null;
        private IContainer components;
        /// <summary>
        /// Empty means "use the host form's Name"; the FileName getter fills it in on first use.
        /// </summary>
        private string m_FileName = "";

        /// <summary>
        /// Without a container the component has no site, so GetService finds no designer host and
        /// the form must be supplied through HostControl.
        /// </summary>
        public WindowStatePersister()
        {
            InitializeComponent();
            InitializeWindowStatePersister();
        }

        public WindowStatePersister(IContainer container)
        {
            // Adding to the container first gives the component a site, so GetService in
            // InitializeWindowStatePersister can reach the container's services.
            container.Add(this);
            InitializeComponent();
            InitializeWindowStatePersister();
        }

        private void InitializeWindowStatePersister()
        {
            // IDesignerHost is only available while hosted in a designer; at runtime m_HostControl
            // stays null here.
            IDesignerHost idh =
                GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (idh != null)
            {
                m_HostControl = idh.RootComponent as ContainerControl;
            }
        }

        /// <summary>
        /// Hooked to Load rather than Shown, so settings are applied before the form first appears.
        /// </summary>
        private void HostControl_Shown(object sender, System.EventArgs e)
        {
            LoadSettings();
        }

        private void HostControl_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveSettings();
        }

        private string PathOfSettings
        {
            get { return System.Windows.Forms.Application.UserAppDataPath; }
        }

        public string FileName
        {
            get
            {
                // The default is taken once; a later rename of the form does not change an already
                // filled-in name. With no host set outside a designer, reading HostControl here
                // throws.
                if (m_FileName.Length == 0 && HostControl != null)
                {
                    m_FileName = m_HostControl.Name;
                }
                return m_FileName;
            }

            set
            {
                m_FileName = value;
            }
        }

        [Browsable(false)]
        public Form HostControl
        {
            get
            {
                // With no host assigned, falls back to the designer's root component, or throws
                // when no designer host exists.
                if (m_HostControl == null)
                {
                    //Not started at runtime
                    IDesignerHost idh =
                        GetService(typeof(IDesignerHost)) as IDesignerHost;
                    if (idh != null)
                    {
                        m_HostControl = idh.RootComponent as ContainerControl;
                    }
                    else
                    {
                        throw new Exception("HostControl is null!");
                    }

                    //Atach event handlers for the new control
                    ((Form)m_HostControl).FormClosing +=
                        new FormClosingEventHandler(HostControl_FormClosing);
                    ((Form)m_HostControl).Load +=
                        new EventHandler(HostControl_Shown);

                    return m_HostControl as Form;
                }
                else
                {
                    // An assigned control that is not a Form throws rather than returning null.
                    Form form = m_HostControl as Form;
                    if (form == null)
                    {
                        throw new Exception("HostControl is not of type System.Windows.Forms.Form");
                    }
                    else
                    {
                        return form;
                    }
                }
            }

            set
            {
                // Captured before overwriting so its handlers can still be detached.
                Form oldForm = m_HostControl as Form;
                m_HostControl = value;

                if(value == null)
                {
                    //Remove old event handlers
                    if (oldForm != null)
                    {
                        // Delegates compare equal by target and method, so these new instances
                        // remove the ones added earlier. Detaching happens only when null is
                        // assigned.
                        oldForm.FormClosing -=
                            new FormClosingEventHandler(HostControl_FormClosing);
                        oldForm.Load -= 
                            new EventHandler(HostControl_Shown);
                    }
                }
                else
                {
                    //Atach event handlers for the new control
                    ((Form)m_HostControl).FormClosing +=
                        new FormClosingEventHandler(HostControl_FormClosing);
                    ((Form)m_HostControl).Load += 
                        new EventHandler(HostControl_Shown);
                }
            }
        }

        public void LoadSettings()
        {
            // Example: FileName "MainForm" gives "<UserAppDataPath>\MainForm.xml"; "main.cfg"
            // becomes "main.xml".
            string filename = Path.ChangeExtension(Path.Combine(PathOfSettings, FileName), "xml");

            // A missing file makes loading a no-op, so the form keeps its designed bounds.
            if (File.Exists(filename) && HostControl != null)
            {
                //Init WindowSetting
                WindowSettings windowSettings = new WindowSettings();
                //Open the file containing the data that we want to deserialize.
                using (FileStream fileStream = new FileStream(filename, FileMode.Open))
                {
                    // A zero-length file is skipped and nothing is applied.
                    if (fileStream.Length > 0)
                    {
                        //Deserialize the settings from the file.
                        XmlSerializer deserializer = new XmlSerializer(typeof(WindowSettings));

                        // Malformed content makes Deserialize throw InvalidOperationException,
                        // which is not caught here and reaches the Load handler.
                        windowSettings = (WindowSettings)deserializer.Deserialize(fileStream);

                        //Apply the stored window and splitter settings
                        SetWindowSettings(windowSettings);
                        // Runs after the window bounds are applied, so splitters are set on the
                        // final layout.
                        SetAllSplitterSettings(windowSettings);
                    }
                }

            }
        }

        public bool SaveSettings()
        {
            if (HostControl != null)
            {
                int TempHeight;
                int TempWidth;
                int TempTop;
                int TempLeft;

                // A maximized or minimized form reports its current bounds, so RestoreBounds is
                // used to keep the normal-state size and position. Example: a window maximized
                // from 800x600 saves 800x600, not the full screen size.
                if(HostControl.WindowState == FormWindowState.Normal)
                {
                    TempHeight = HostControl.Size.Height;
                    TempWidth = HostControl.Size.Width;
                    TempTop = HostControl.Top;
                    TempLeft = HostControl.Left;
                }
                else
                {
                    TempHeight = HostControl.RestoreBounds.Height;
                    TempWidth = HostControl.RestoreBounds.Width;
                    TempTop = HostControl.RestoreBounds.Top;
                    TempLeft = HostControl.RestoreBounds.Left;
                }

                WindowSettings windowSettings = new WindowSettings(
                    HostControl.Name,
                    TempHeight,
                    TempWidth,
                    TempLeft,
                    TempTop,
                    HostControl.WindowState);

                // A minimized window is stored as Normal so the form does not reopen minimized;
                // Maximized is kept.
                if (windowSettings.WindowState == FormWindowState.Minimized)
                {
                    windowSettings.WindowState = FormWindowState.Normal;
                }

                windowSettings.listSplitterSettings = GetAllSplitterSettings();

                // FileMode.Create overwrites any existing file of the same name.
                using (FileStream fileStream =
                        new FileStream(Path.ChangeExtension(Path.Combine(PathOfSettings,
                        FileName), "xml"), FileMode.Create))
                {
                    //Serialize the settings into the file
                    XmlSerializer serializer = new XmlSerializer(typeof(WindowSettings));
                    serializer.Serialize(fileStream, windowSettings);
                }
                // Returns false only when there is no host form.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Depth-first walk that descends into every child, including SplitContainer panels. The
        /// exact type match skips subclasses of Splitter and SplitContainer, and unnamed ones are
        /// left out because settings are matched by Name.
        /// </summary>
        private void GetSplitter(Control control, List<Control> splitterList)
        {
            foreach (Control c in control.Controls)
            {
                if (c.GetType() == typeof(Splitter))
                {
                    if (c.Name.Length != 0)
                    {
                        splitterList.Add(c);
                    }
                }
                else if (c.GetType() == typeof(SplitContainer))
                {
                    if (c.Name.Length != 0)
                    {
                        splitterList.Add(c);
                    }
                }
                if (c.Controls.Count != 0)
                {
                    GetSplitter(c, splitterList);
                }
            }
        }

        private List<Control> GetAllSplitters()
        {
            List<Control> AllSplitterList = new List<Control>();

            GetSplitter(HostControl, AllSplitterList);

            return AllSplitterList;
        }

        private List<SplitterSettings> GetAllSplitterSettings()
        {
            List<Control> AllSplitterList = GetAllSplitters();
            List<SplitterSettings> AllSplitterSettingsList = new List<Windows.Forms.WindowStatePersister.SplitterSettings>();

            foreach (Control c in AllSplitterList)
            {
                if (c.GetType() == typeof(Splitter))
                {
                    AllSplitterSettingsList.Add(new SplitterSettings(((Splitter)c).Name, ((Splitter)c).Width));
                }
                else if(c.GetType() == typeof(SplitContainer))
                {
                    // Records SplitterWidth, the thickness of the divider bar.
                    AllSplitterSettingsList.Add(new SplitterSettings(((SplitContainer)c).Name, ((SplitContainer)c).SplitterWidth));
                }
            }

            return AllSplitterSettingsList;
        }

        /// <summary>
        /// WindowState is set last, so a Maximized form keeps the size and position applied here as
        /// its restore bounds.
        /// </summary>
        private void SetWindowSettings(WindowSettings settings)
        {
            HostControl.Size = new System.Drawing.Size(settings.Width, settings.Height);
            HostControl.Left = settings.Left;
            HostControl.Top = settings.Top;
            HostControl.WindowState = settings.WindowState;
        }

        /// <summary>
        /// Each saved entry is matched by Name against every splitter found. For a Splitter only
        /// the first name match is set; for a SplitContainer every control with that name is set.
        /// Saved names with no matching control are ignored.
        /// </summary>
        private void SetAllSplitterSettings(WindowSettings settings)
        {
            List<Control> AllSplitters = GetAllSplitters();

            foreach (SplitterSettings SplitterSettings in settings.listSplitterSettings)
            {
                foreach (Control c in AllSplitters)
                {
                    if (c.GetType() == typeof(Splitter))
                    {
                        Splitter SingleSplitter = (Splitter)c;
                        if (SingleSplitter.Name == SplitterSettings.SplitterName)
                        {
                            SingleSplitter.Width = SplitterSettings.SplitterWidth;
                            break;
                        }
                    }
                    else if (c.GetType() == typeof(SplitContainer))
                    {
                        SplitContainer SplitContainer = (SplitContainer)c;
                        if (SplitContainer.Name == SplitterSettings.SplitterName)
                        {
                            SplitContainer.SplitterWidth = SplitterSettings.SplitterWidth;
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        #endregion
    }

    /// <summary>
    /// XmlSerializer payload: public fields become elements, and the parameterless constructor is
    /// required for deserialization. FormName is written but never read back when loading.
    /// </summary>
    public class WindowSettings
    {
        public string FormName;
        public int Height;
        public int Width;
        public int Left;
        public int Top;

        public FormWindowState WindowState;

        /// <summary>
        /// Null in a parameterless instance; SaveSettings always fills it before serializing.
        /// </summary>
        public List<SplitterSettings> listSplitterSettings;

        public WindowSettings()
        {
        }

        public WindowSettings(string formName, int height, int width, int left, int top, FormWindowState windowState)
        {
            FormName = formName;
            Height = height;
            Width = width;
            Left = left;
            Top = top;
            WindowState = windowState;
        }
    }

    /// <summary>
    /// One named splitter's width, serialized as an element of WindowSettings.listSplitterSettings.
    /// </summary>
    public class SplitterSettings
    {
        public string SplitterName;
        public int SplitterWidth;

        /// <summary>
        /// Required by XmlSerializer to recreate entries when loading.
        /// </summary>
        public SplitterSettings()
        {
        }

        public SplitterSettings(string splitterName, int splitterWidth)
        {
            SplitterName = splitterName;
            SplitterWidth = splitterWidth;
        }
    }
}
