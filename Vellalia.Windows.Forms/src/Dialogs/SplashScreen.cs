/*
 * Shows a borderless splash form that fades in, displays status text and fades out before closing,
 * all driven by one timer. Other code sets State and StatusText. Each tick copies the text into
 * the label and moves the opacity one step toward the state's target. Message boxes shown through
 * the form pause the timer, so no fading or closing happens while they are open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalia.Windows.Forms.Dialogs
  {
  internal sealed class SplashScreen : Form
    {
    internal enum StateType
    {
    Showing,
    Closing
    }
    /// <summary>
    /// With 0.5 per 50 ms tick, fading in takes two ticks: 0 to 0.5 to 1.0.
    /// </summary>
    private const                    double OpacityIncrement = 0.5;
    internal const                   int    TimerInterval    = 50;

    private IContainer components;
    private Timer timerUpdate;
    private Label labelStatus;

    internal StateType State { get; set; }

    internal string StatusText { get; set; }

    public SplashScreen()
      {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      Opacity              = 0.0;
      this.timerUpdate.Interval = TimerInterval;
      this.timerUpdate.Start();
      }

    public SplashScreen(Image image, Color? statusTextColor=null)
      : this()
      {
      this.BackgroundImage = image;
      // The image must not be null, since its Size sets the client area.
      this.ClientSize      = this.BackgroundImage.Size;
      if (statusTextColor.HasValue)
        this.labelStatus.ForeColor = statusTextColor.Value;
      }

    internal void SetTopMost(bool value)
      {
      // Calls from another thread are re-sent to the form's own thread through Invoke, which waits
      // until the value is applied.
      if (this.InvokeRequired)
        {
        Action<bool> setter = this.SetTopMost;
        this.Invoke(setter, value);
        return;
        }
      TopMost = value;
      }

    private void timerUpdate_Tick(object sender, EventArgs e)
      {
      this.labelStatus.Text = StatusText;

      switch (State)
        {
        case StateType.Showing:
          //
          // Fade in...
          //
          if (Opacity < 1.0)
            Opacity += OpacityIncrement;
          break;
        // Closing steps 1.0 to 0.5 to 0.0, and only the tick after opacity reaches zero stops the
        // timer and closes the form.
        case StateType.Closing:
          //
          // Fade out, then close...
          //
          if (Opacity > 0.0)
            Opacity -= OpacityIncrement;
          else
            {
            this.timerUpdate.Stop();
            Close();
            }
          break;
        default:
          break;
        }
      }

    private void SplashScreen_DoubleClick(object sender, EventArgs e)
      {
      SplashScreenRunner.Close();
      }

    public DialogResult MessageBoxShow(string text, string title, MessageBoxButtons buttons)
      {
      // If State becomes Closing while the box is open, the fade-out only begins after the timer
      // resumes.
      this.SuspendTimer();
      DialogResult result = System.Windows.Forms.MessageBox.Show(text, title, buttons);
      this.ResumeTimer();
      return result;
      }

    public DialogResult MessageBoxShow(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
      {
      this.SuspendTimer();
      DialogResult result = System.Windows.Forms.MessageBox.Show(text, title, buttons, icon);
      this.ResumeTimer();
      return result;
      }

    private void ResumeTimer()
      {
      this.timerUpdate.Start();
      }

    private void SuspendTimer()
      {
      this.timerUpdate.Stop();
      }

    protected override void Dispose(bool disposing)
      {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
      }

    private void InitializeComponent()
      {
      this.components = new Container();
      var resources = new ComponentResourceManager(typeof(SplashScreen));
      this.timerUpdate = new Timer(this.components);
      this.labelStatus = new Label();
      this.SuspendLayout();
      //
      // timerUpdate
      //
      this.timerUpdate.Tick += new EventHandler(this.timerUpdate_Tick);
      //
      // labelStatus
      //
      this.labelStatus.BackColor = Color.Transparent;
      resources.ApplyResources(this.labelStatus, "labelStatus");
      this.labelStatus.ForeColor = Color.White;
      this.labelStatus.Name = "labelStatus";
      //
      // SplashScreen
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.labelStatus);
      this.FormBorderStyle = FormBorderStyle.None;
      this.Name = "SplashScreen";
      this.DoubleClick += new EventHandler(this.SplashScreen_DoubleClick);
      this.ResumeLayout(false);
      }
    }
  }
