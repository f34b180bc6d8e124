using System;
using System.Windows.Forms;

using Ixvivex.Core.Runtime;
using Ixvivex.UI.SplashScreen;

namespace Ixvivex.UI.Workbench.Internal.SplashScreen
{
    /// <summary>
    /// Represents a form that will be shown as a <see cref="SplashScreen"/> it
    /// can also show a control which is typically provided by the configuration.
    /// </summary>
    public class ControlHostSplashScreen : Form, ISplashScreen, IConfigurable<ISplashScreenConfiguration>
    {
        #region Private Fields

        private readonly ILog m_Log;

        /// <summary>
        /// Each tick moves opacity by one step: a fade-in from 0 takes 4 ticks of 0.25, and a
        /// fade-out from 1 takes about 10 ticks of 0.1.
        /// </summary>
        private const double OpacityDecrement = -0.1;
        private const double OpacityIncrement = 0.25;
        private Label m_StatusLabel;
        private Timer m_Timer;

        private ISplashScreenConfiguration m_Configuration;

        #endregion Private Fields

        #region Constructors and Destructors

        public ControlHostSplashScreen()
        {
            // The Tick handler is attached only in ShowSplashScreen; until then the timer does
            // nothing.
            m_Timer = new Timer();
            m_StatusLabel = new Label();
            InitializeComponent();
            Controls.Add(m_StatusLabel);
        }

        #endregion Constructors and Destructors

        #region Properties

        private Timer Timer
        {
            get { return m_Timer; }
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlHostSplashScreen"/> class.
        /// </summary>
        /// <param name="log">The log.</param>
        /// <param name="product">The product.</param>
        public ControlHostSplashScreen(ILog log, IProduct product)
            : this()
        {
            this.m_Log = log;
        }

        /// <summary>
        /// When true, each timer tick fades out instead of in.
        /// </summary>
        public bool IsDisapearing { get; set; }

        public void SetStatusByExternalThread(string statusText)
        {
            SetStatusByExternalThread(statusText, StatusStyle.Standard);
        }

        /// <summary>
        /// Invoke blocks the calling thread until the UI thread has applied the update. Configure
        /// must have run first, because the font and colour come from m_Configuration.
        /// </summary>
        public void SetStatusByExternalThread(string statusText, StatusStyle statusStyle)
        {
            if (!IsDisposed)
            {
                m_StatusLabel.Invoke(
                    new UpdateStatusText(
                        (text) =>
                            {
                                //Update the label font and foreground based on the alert level,
                                //look up the information based on the current configuration.
                                m_StatusLabel.Font = m_Configuration[statusStyle].Font;
                                m_StatusLabel.ForeColor = m_Configuration[statusStyle].Color;
                                //Update the text.
                                m_StatusLabel.Text = text;
                            }), statusText);
            }
        }

        public void CloseSplashScreenByExternalThread()
        {
            if (!IsDisposed)
            {
                try
                {
                    // Invoke throws InvalidOperationException when the form has no window handle;
                    // Close is then called directly.
                    Invoke(new StartClosingSplashScreen(CloseSplashScreen));
                }
                catch (InvalidOperationException)
                {
                    Close();
                }
            }
        }

        private void SplashScreenDoubleClick(object sender, EventArgs e)
        {
            CloseSplashScreen();
        }

        /// <summary>
        /// Restarts the timer, which stops once the fade-in completes. If called during the
        /// fade-in, the fade reverses from the current opacity.
        /// </summary>
        private void CloseSplashScreen()
        {
            if (!IsDisposed)
            {
                Timer.Start();
                IsDisapearing = true;
            }
        }

        public void ShowSplashScreen()
        {
            // Starts fully transparent so the first ticks fade in. Application.Run blocks this
            // thread until the form closes.
            this.Opacity = 0;
            // Subscribes again on every call, so calling this twice would make each tick apply its
            // step twice.
            Timer.Tick += TimerTick;
            Timer.Start();
            Application.Run(this);
        }

        /// <summary>
        /// The checks run in order: null configuration, null widget, then a widget that is not a
        /// Control.
        /// </summary>
        public void Configure(ISplashScreenConfiguration cfg)
        {
            if (cfg == null)
            {
                throw new PlatformConfigurationException("SplashScreen configuration should not be null.");
            }
            if (cfg.Widget == null)
            {
                throw new PlatformConfigurationException("If configured this, the widget can not be null.");
            }
            if (!(cfg.Widget is Control))
            {
                throw new PlatformConfigurationException("The SplashScreen configuration widget " +
                                                         "should be a WinForms Control.");
            }

            m_Configuration = cfg;

            // An empty configured size falls back to the content control's own size.
            var content = cfg.Widget as Control;
            //size the form to the control or the configuration size.
            Size = cfg.Size.IsEmpty ? content.Size : cfg.Size;

            //Place the status text on the configured location.
            m_StatusLabel.Visible = cfg.StatusMessage.Visible;
            m_StatusLabel.Location = cfg.StatusMessage.Location;

            //Place the control on the container and make it fill it self
            content.Dock = DockStyle.Fill;

            this.Controls.Add(cfg.Widget as Control);
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // During the fade-in the timer stops at full opacity and waits for a close request.
            if (!IsDisapearing)
            {
                if (Opacity < 1)
                {
                    Opacity += OpacityIncrement;
                    return;
                }
                Timer.Stop();
            }
            else
            {
                if (Opacity > 0)
                {
                    Opacity += OpacityDecrement;
                    return;
                }
                // Closing the form started by Application.Run ends that message loop.
                Close();
            }
        }

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof (ControlHostSplashScreen));
            this.SuspendLayout();
            // 
            // ControlHostSplashScreen
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "ControlHostSplashScreen";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// An internal delegate required to be able close the SplashScreen,
        /// using begin invoke.
        /// </summary>
        private delegate void StartClosingSplashScreen();

        /// <summary>
        /// An internal delegate required to update the splash screen text.
        /// </summary>
        /// <param name="text"></param>
        private delegate void UpdateStatusText(string text);
    }
}
