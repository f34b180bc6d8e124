/*
 * Shows a borderless splash form that is kept out of the taskbar and displays a product name,
 * version, company name, a picture and a status message, fading in when shown and out when closed.
 * The constructor fills the labels from the product, and Configure then overrides any text, font,
 * position, color and visibility that the configuration sets, keeping the configuration for later
 * status styling. ShowSplashScreen runs the form's message loop on the calling thread, while other
 * threads change the status or ask it to close through Invoke. A WinForms timer drives the fade:
 * while BeOnShow is true it raises Opacity, and once it is false it lowers Opacity and then closes
 * the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.SplashScreen;

namespace Ixvivex.UI.Workbench.Internal.SplashScreen
{
	/// <summary>
	/// Summary for SplashScreen.
	/// </summary>
	public class SplashScreen : Form, ISplashScreen, IConfigurable<ISplashScreenConfiguration>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SplashScreen"/> class.
		/// </summary>
		public SplashScreen()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SplashScreen"/> class.
		/// </summary>
		/// <param name="log">The log.</param>
		/// <param name="product">The product.</param>
		public SplashScreen(ILog log, IProduct product)
		{
			// Replaces the NullLog set by the field initializer; the parameterless constructor
			// keeps NullLog and leaves the product unset.
			m_Log = log;
			m_Product = product;

			InitializeComponent();

			// Must come after InitializeComponent so the transparent backgrounds override the
			// designer's colors.
			InitializeDefaultValues();

			Timer.Interval = Timerinterval;

			// Reads Product and Product.Version without null checks, so this constructor needs
			// both to be present.
			SetProductValues();
		}

		private void InitializeDefaultValues()
		{
			m_MainTextLabel.BackColor = System.Drawing.Color.Transparent;
			m_ProductNameLabel.BackColor = System.Drawing.Color.Transparent;
			m_CompanyNameLabel.BackColor = System.Drawing.Color.Transparent;
			m_ProductVersionLabel.BackColor = System.Drawing.Color.Transparent;
			m_PictureBox.BackColor = System.Drawing.Color.Transparent;
			m_StatusLabel.BackColor = System.Drawing.Color.Transparent;
		}

		private void SetProductValues()
		{
			if (string.IsNullOrEmpty(Product.Name) == false)
			{
				m_ProductNameLabel.Text = Product.Name;
				m_MainTextLabel.Text = string.Format(Properties.Resources.SplashScreenProductIsStarting, Product.Name);
			}

			if (string.IsNullOrEmpty(Product.Version.VersionString) == false)
			{
				m_ProductVersionLabel.Text = Product.Version.VersionString;
			}

			if (string.IsNullOrEmpty(Product.CompanyName) == false)
			{
				m_CompanyNameLabel.Text = Product.CompanyName;
			}

			// A product named "Foo" gets the launched-message resource formatted with "Foo"; an
			// empty name gets the plain launched text.
			if (string.IsNullOrEmpty(Product.Name) == false)
			{
				m_StatusLabel.Text = string.Format(Properties.Resources.SplashScreenProductLaunched, Product.Name);
			}
			else
			{
				m_StatusLabel.Text = Properties.Resources.SplashScreenLaunched;
			}
		}

		#endregion

		#region Properties

		public IProduct Product
		{
			get { return m_Product; }
		}

		/// <summary>
		/// Gets the log.
		/// </summary>
		/// <value>The log.</value>
		protected ILog Log
		{
			get { return m_Log; }
		}

		private System.Windows.Forms.Timer Timer
		{
			get { return m_Timer; }
		}

		/// <summary>
		/// Sets the direction of the fade in TimerTick: true fades in, false fades out and then
		/// closes.
		/// </summary>
		public bool BeOnShow
		{
			get;
			set;
		}

		public virtual UI.SplashScreen.SplashScreenImageElement Image
		{
			get;
			set;
		}

		#endregion

		#region Implementation of IConfigurable

		/// <summary>
		/// Configures the specified CFG.
		/// </summary>
		/// <param name="cfg">The CFG.</param>
		public virtual void Configure(ISplashScreenConfiguration cfg)
		{
			// Kept so that SetStatusByExternalThread can look up the font and color for each
			// status style.
			m_Configuration = cfg;

			// Each element only overrides what it sets: empty text, a null font, an empty color or
			// the location (0, 0) keep the current value, but Visible is always applied.
			if (cfg.MainText != null)
			{
				if (string.IsNullOrEmpty(cfg.MainText.Text) == false)
				{
					m_MainTextLabel.Text = cfg.MainText.Text;
				}

				if (cfg.MainText.Font != null)
				{
					m_MainTextLabel.Font = cfg.MainText.Font;
				}

				if (cfg.MainText.Location.IsEmpty == false)
				{
					m_MainTextLabel.Location = cfg.MainText.Location;
				}

				if (cfg.MainText.ForeColor.IsEmpty == false)
				{
					m_MainTextLabel.ForeColor = cfg.MainText.ForeColor;
				}

				m_MainTextLabel.Visible = cfg.MainText.Visible;
			}

			if (cfg.ProductName != null)
			{
				if (string.IsNullOrEmpty(cfg.ProductName.Text) == false)
				{
					m_ProductNameLabel.Text = cfg.ProductName.Text;
				}

				if (cfg.ProductName.Font != null)
				{
					m_ProductNameLabel.Font = cfg.ProductName.Font;
				}

				if (cfg.ProductName.Location.IsEmpty == false)
				{
					m_ProductNameLabel.Location = cfg.ProductName.Location;
				}

				if (cfg.ProductName.ForeColor.IsEmpty == false)
				{
					m_ProductNameLabel.ForeColor = cfg.ProductName.ForeColor;
				}

				m_ProductNameLabel.Visible = cfg.ProductName.Visible;
			}

			if (cfg.CompanyName != null)
			{
				if (string.IsNullOrEmpty(cfg.CompanyName.Text) == false)
				{
					m_CompanyNameLabel.Text = cfg.CompanyName.Text;
				}

				if (cfg.CompanyName.Font != null)
				{
					m_CompanyNameLabel.Font = cfg.CompanyName.Font;
				}

				if (cfg.CompanyName.Location.IsEmpty == false)
				{
					m_CompanyNameLabel.Location = cfg.CompanyName.Location;
				}

				if (cfg.CompanyName.ForeColor.IsEmpty == false)
				{
					m_CompanyNameLabel.ForeColor = cfg.CompanyName.ForeColor;
				}

				m_CompanyNameLabel.Visible = cfg.CompanyName.Visible;
			}

			if (cfg.ProductVersion != null)
			{
				if (string.IsNullOrEmpty(cfg.ProductVersion.Text) == false)
				{
					m_ProductVersionLabel.Text = cfg.ProductVersion.Text;
				}

				if (cfg.ProductVersion.Font != null)
				{
					m_ProductVersionLabel.Font = cfg.ProductVersion.Font;
				}

				if (cfg.ProductVersion.Location.IsEmpty == false)
				{
					m_ProductVersionLabel.Location = cfg.ProductVersion.Location;
				}

				if (cfg.ProductVersion.ForeColor.IsEmpty == false)
				{
					m_ProductVersionLabel.ForeColor = cfg.ProductVersion.ForeColor;
				}

				m_ProductVersionLabel.Visible = cfg.ProductVersion.Visible;
			}

			if (cfg.StatusMessage != null)
			{
				if (string.IsNullOrEmpty(cfg.StatusMessage.Text) == false)
				{
					m_StatusLabel.Text = cfg.StatusMessage.Text;
				}

				if (cfg.StatusMessage.Font != null)
				{
					m_StatusLabel.Font = cfg.StatusMessage.Font;
				}

				if (cfg.StatusMessage.Location.IsEmpty == false)
				{
					m_StatusLabel.Location = cfg.StatusMessage.Location;
				}

				if (cfg.StatusMessage.ForeColor.IsEmpty == false)
				{
					m_StatusLabel.ForeColor = cfg.StatusMessage.ForeColor;
				}

				m_StatusLabel.Visible = cfg.StatusMessage.Visible;
			}

			if (cfg.Image != null)
			{
				if (cfg.Image.Resource != null)
				{
					Image = cfg.Image;
				}

				if (cfg.Image.Location.IsEmpty == false)
				{
					m_PictureBox.Location = cfg.Image.Location;
				}

				m_PictureBox.Visible = cfg.Image.Visible;
				// Fill is written onto whichever element Image now holds: cfg.Image when it had a
				// resource, otherwise an earlier picture.
				if (Image != null)
				{
					Image.Fill = cfg.Image.Fill;
				}
			}

			// Runs after the per-element Visible flags and overrides them for the four text
			// labels; the status label is not affected.
			if (cfg.ShowText == false)
			{
				m_ProductNameLabel.Visible = false;
				m_CompanyNameLabel.Visible = false;

				m_MainTextLabel.Visible = false;
				m_ProductVersionLabel.Visible = false;
			}

			if (cfg.BackColor != System.Drawing.Color.Empty)
			{
				BackColor = cfg.BackColor;
			}

			if (cfg.Size.IsEmpty == false)
			{
				Size = cfg.Size;
				m_StatusLabel.Width = cfg.Size.Width + Timerinterval;
			}
		}

		#endregion

		#region Implementation of ISplashScreen

		public virtual void SetStatusByExternalThread(string statusText)
		{
			SetStatusByExternalThread(statusText, StatusStyle.Standard);
		}

		/// <summary>
		/// Invoke runs the delegate on the label's thread and waits for it. The delegate styles the
		/// text from the stored configuration, so Configure must have run first. If the handle is
		/// missing, the message is only logged.
		/// </summary>
		public virtual void SetStatusByExternalThread(string statusText, StatusStyle statusStyle)
		{
			if (IsDisposed == false)
			{
				try
				{
					m_StatusLabel.Invoke(new UpdateStatusText(
						delegate(string text)
						{
							m_StatusLabel.Font = m_Configuration[statusStyle].Font;
							m_StatusLabel.ForeColor = m_Configuration[statusStyle].Color;
							m_StatusLabel.Text = text;
						}), statusText);
				}
				catch (InvalidOperationException)
				{
					Log.Error("Update of status label (message: '" + statusText +
										"') on splash screen failed, because the splash " +
										"screen handle has not been created.");
				}
			}
		}

		public virtual void CloseSplashScreenByExternalThread()
		{
			if (IsDisposed == false)
			{
				try
				{
					// If the form's handle was never created, Invoke throws and Close is called at
					// once on the calling thread, with no fade.
					Invoke(new StartClosingSplashScreen(CloseSplashScreen));
				}
				catch (InvalidOperationException)
				{
					Close();
				}
			}
		}

		/// <summary>
		/// Does not close the form itself; it starts the timer with BeOnShow false, and TimerTick
		/// fades the form out and then closes it.
		/// </summary>
		private void CloseSplashScreen()
		{
			if (IsDisposed == false)
			{
				Timer.Start();
				BeOnShow = false;
			}
		}

		public virtual void ShowSplashScreen()
		{
			// The form starts fully transparent, and the timer started here only ticks once
			// Application.Run is pumping messages.
			Opacity = 0;
			BeOnShow = true;

			Timer.Start();

			// A filled picture becomes the form background and resizes the form to match;
			// otherwise the picture box shows the picture zoomed to fit, or nothing when there is
			// no picture.
			if (Image != null && Image.Fill)
			{
				BackgroundImage = Image.Resource;
				Size = Image.Resource.Size;
			}
			else
			{
				m_PictureBox.Image = Image?.Resource;
				m_PictureBox.SizeMode = PictureBoxSizeMode.Zoom;
			}

			// Runs after any resize so that the main text spans the form's final width.
			m_MainTextLabel.Size = new System.Drawing.Size(Size.Width, m_MainTextLabel.Size.Height);

			Application.Run(this);
		}

		#endregion

		#region Implementation of Form

		/// <summary>
		/// Disposes of the resources (other than memory) used by the <see cref="T:System.Windows.Forms.Form" />.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		/// <summary>
		/// Double-clicking the form or any of its labels or picture starts the fade-out.
		/// </summary>
		private void SplashScreenDoubleClick(object sender, EventArgs e)
		{
			CloseSplashScreen();
		}

		/// <summary>
		/// Fading in goes 0, 0.25, 0.5, 0.75, 1 at 50 ms per tick, so the timer stops on the fifth
		/// tick. Fading out from 1 in steps of 0.1 takes about ten ticks, roughly half a second,
		/// before Close is called.
		/// </summary>
		private void TimerTick(object sender, EventArgs e)
		{
			if (BeOnShow)
			{
				if (Opacity < 1f)
				{
					Opacity += Opacityincrement;
				}
				else
				{
					Timer.Stop();
				}
			}
			else
			{
				if (Opacity > 0)
				{
					Opacity += Opacitydecrement;
				}
				else
				{
					Close();
				}
			}
		}

		/// <summary>
		/// This value is negative because TimerTick adds it to Opacity.
		/// </summary>
		private const double Opacitydecrement = -0.1;
		private const double Opacityincrement = 0.25;
		private const int Timerinterval = 50;

		private readonly IProduct m_Product;
		private readonly ILog m_Log = new NullLog();

		private ISplashScreenConfiguration m_Configuration;

		private delegate void StartClosingSplashScreen();
		private delegate void UpdateStatusText(string text);
		private System.Windows.Forms.Label m_ProductVersionLabel;
		private System.Windows.Forms.Label m_ProductNameLabel;
		private System.Windows.Forms.Label m_CompanyNameLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer m_Timer;
		private System.Windows.Forms.PictureBox m_PictureBox;
		private System.Windows.Forms.Label m_StatusLabel;
		private System.Windows.Forms.Label m_MainTextLabel;
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
			this.m_ProductNameLabel = new System.Windows.Forms.Label();
			this.m_ProductVersionLabel = new System.Windows.Forms.Label();
			this.m_CompanyNameLabel = new System.Windows.Forms.Label();
			this.m_Timer = new System.Windows.Forms.Timer(this.components);
			this.m_PictureBox = new System.Windows.Forms.PictureBox();
			this.m_StatusLabel = new System.Windows.Forms.Label();
			this.m_MainTextLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// m_ProductNameLabel
			// 
			this.m_ProductNameLabel.AutoEllipsis = true;
			resources.ApplyResources(this.m_ProductNameLabel, "m_ProductNameLabel");
			this.m_ProductNameLabel.BackColor = System.Drawing.SystemColors.Control;
			this.m_ProductNameLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_ProductNameLabel.Name = "m_ProductNameLabel";
			this.m_ProductNameLabel.DoubleClick += new System.EventHandler(this.SplashScreenDoubleClick);
			// 
			// m_ProductVersionLabel
			// 
			this.m_ProductVersionLabel.AutoEllipsis = true;
			resources.ApplyResources(this.m_ProductVersionLabel, "m_ProductVersionLabel");
			this.m_ProductVersionLabel.BackColor = System.Drawing.SystemColors.Control;
			this.m_ProductVersionLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_ProductVersionLabel.Name = "m_ProductVersionLabel";
			this.m_ProductVersionLabel.DoubleClick += new System.EventHandler(this.SplashScreenDoubleClick);
			// 
			// m_CompanyNameLabel
			// 
			this.m_CompanyNameLabel.AutoEllipsis = true;
			resources.ApplyResources(this.m_CompanyNameLabel, "m_CompanyNameLabel");
			this.m_CompanyNameLabel.BackColor = System.Drawing.SystemColors.Control;
			this.m_CompanyNameLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_CompanyNameLabel.Name = "m_CompanyNameLabel";
			this.m_CompanyNameLabel.DoubleClick += new System.EventHandler(this.SplashScreenDoubleClick);
			// 
			// m_Timer
			// 
			this.m_Timer.Tick += new System.EventHandler(this.TimerTick);
			// 
			// m_PictureBox
			// 
			resources.ApplyResources(this.m_PictureBox, "m_PictureBox");
			this.m_PictureBox.Name = "m_PictureBox";
			this.m_PictureBox.TabStop = false;
			this.m_PictureBox.DoubleClick += new System.EventHandler(this.SplashScreenDoubleClick);
			// 
			// m_StatusLabel
			// 
			this.m_StatusLabel.BackColor = System.Drawing.Color.Coral;
			resources.ApplyResources(this.m_StatusLabel, "m_StatusLabel");
			this.m_StatusLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_StatusLabel.Name = "m_StatusLabel";
			this.m_StatusLabel.DoubleClick += new System.EventHandler(this.SplashScreenDoubleClick);
			// 
			// m_MainTextLabel
			// 
			this.m_MainTextLabel.AutoEllipsis = true;
			resources.ApplyResources(this.m_MainTextLabel, "m_MainTextLabel");
			this.m_MainTextLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_MainTextLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.m_MainTextLabel.Name = "m_MainTextLabel";
			this.m_MainTextLabel.DoubleClick += new System.EventHandler(this.SplashScreenDoubleClick);
			// 
			// SplashScreen
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			this.Controls.Add(this.m_MainTextLabel);
			this.Controls.Add(this.m_ProductNameLabel);
			this.Controls.Add(this.m_CompanyNameLabel);
			this.Controls.Add(this.m_ProductVersionLabel);
			this.Controls.Add(this.m_StatusLabel);
			this.Controls.Add(this.m_PictureBox);
			this.ForeColor = System.Drawing.SystemColors.Info;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashScreen";
			this.ShowInTaskbar = false;
			this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
			this.DoubleClick += new System.EventHandler(this.SplashScreenDoubleClick);
			((System.ComponentModel.ISupportInitialize)(this.m_PictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
