/*
 * Shows a splash form that stretches its configured picture over the whole form and puts a main
 * text, a product version and a status label on top. It keeps its own three label fields, separate
 * from the base form's private labels with the same names. Configure copies text, size, picture
 * and back color onto the form, then places the version label under the main text. Unlike the base
 * form, it shows and closes at once with no fading, and other threads send status text and close
 * requests through Invoke.
 */
namespace Ixvivex.UI.Workbench.Internal.SplashScreen
{


	/// <summary>
	/// Summary for SplashScreen.
	/// </summary>
	public class ImageSplashScreen : global::Ixvivex.UI.Workbench.Internal.SplashScreen.SplashScreen
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageSplashScreen"/> class.
		/// </summary>
		public ImageSplashScreen()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageSplashScreen"/> class.
		/// </summary>
		/// <param name="log">The log.</param>
		/// <param name="product">The product.</param>
		public ImageSplashScreen(Ixvivex.Core.Runtime.ILog log, Ixvivex.Core.Runtime.IProduct product)
			: base(log, product)
		{
			InitializeComponent();
		}

		#endregion

		#region Implementation of SplashScreen

		/// <summary>
		/// Replaces the base auto-property with this class's own field, which OnPaintBackground
		/// draws from.
		/// </summary>
		public override UI.SplashScreen.SplashScreenImageElement Image
		{
			get { return m_Image; }
			set { m_Image = value; }
		}

		/// <summary>
		/// Writing the text also calls Refresh, so the label repaints at once instead of waiting
		/// for the next paint pass.
		/// </summary>
		internal string StatusLine
		{
			get { return m_StatusLabel.Text; }
			set
			{
				m_StatusLabel.Text = value;
				m_StatusLabel.Refresh();
			}
		}

		/// <summary>
		/// Configures the specified CFG.
		/// </summary>
		/// <param name="cfg">The CFG.</param>
		public override void Configure(UI.SplashScreen.ISplashScreenConfiguration cfg)
		{
			// Text and font change only when set, but fore color and location are always copied,
			// so a location of (0, 0) moves the label to the form's corner.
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

				m_MainTextLabel.ForeColor = cfg.MainText.ForeColor;
				m_MainTextLabel.Location = cfg.MainText.Location;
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

				m_ProductVersionLabel.ForeColor = cfg.ProductVersion.ForeColor;
				m_ProductVersionLabel.Location = cfg.ProductVersion.Location;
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

				m_StatusLabel.ForeColor = cfg.StatusMessage.ForeColor;
				m_StatusLabel.Location = cfg.StatusMessage.Location;
			}

			// With no size configured, the form takes the picture's own size; for example, a 400
			// by 300 bitmap gives a 400 by 300 form.
			if (cfg.Size.IsEmpty)
			{
				Size = cfg.Image.Resource.Size;
			}
			else
			{
				Size = cfg.Size;
			}

			// A picture without a bitmap resource leaves the current Image unchanged, so painting
			// falls back to the back color.
			if (cfg.Image != null && cfg.Image.Resource != null)
			{
				Image = cfg.Image;
			}

			// Only the main and version labels are hidden; the status label stays visible.
			if (cfg.ShowText == false)
			{
				m_MainTextLabel.Visible = false;
				m_ProductVersionLabel.Visible = false;
			}

			if (cfg.BackColor != System.Drawing.Color.Empty)
			{
				this.BackColor = cfg.BackColor;
			}

			// Runs last, so it replaces the product version location set above.
			ReorderLabelsBasedOnTheirSizeAndMArgin();
			this.DoubleBuffered = false;
		}

		private void ReorderLabelsBasedOnTheirSizeAndMArgin()
		{
			// The version label keeps the main text's X and sits just below it: main text at Y 40,
			// height 20, with both margins 3, puts the version at Y 66.
			m_ProductVersionLabel.Location = new System.Drawing.Point(m_MainTextLabel.Location.X,
				m_MainTextLabel.Bottom +
				m_MainTextLabel.Margin.Bottom +
				m_ProductVersionLabel.Margin.Top);
		}

		/// <summary>
		/// Invoke runs the update on the thread that owns the label's handle and waits for it; if
		/// the handle does not exist yet, it throws InvalidOperationException and only a log entry
		/// is written.
		/// </summary>
		public override void SetStatusByExternalThread(string statusText)
		{
			if (this.IsDisposed == false)
			{
				try
				{
					m_StatusLabel.Invoke(new UpdateStatusText(text =>
					{
						StatusLine = text;
					}), statusText);
				}
				catch (System.InvalidOperationException)
				{
					Log.Error("Update statuslabel on splashscreen with message: '" + statusText +
										"' failed, because the splashscreen handle was not created.");
				}
			}
		}

		private void SplashScreenDoubleClick(object sender, System.EventArgs e)
		{
			CloseSplashScreen();
		}

		/// <summary>
		/// If the form's handle was never created, Invoke fails and Close is called directly on the
		/// calling thread.
		/// </summary>
		public override void CloseSplashScreenByExternalThread()
		{
			if (this.IsDisposed == false)
			{
				try
				{
					this.Invoke(new StartClosingSplashScreen(CloseSplashScreen));
				}
				catch (System.InvalidOperationException)
				{
					Close();
				}
			}
		}

		private void CloseSplashScreen()
		{
			Close();
		}

		/// <summary>
		/// Runs a message loop for this form on the calling thread and returns only after the form
		/// has closed.
		/// </summary>
		public override void ShowSplashScreen()
		{
			System.Windows.Forms.Application.Run(this);
		}

		/// <summary>
		/// Left empty so the base painting, which raises the Paint event, is skipped; all drawing
		/// happens in OnPaintBackground.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
		}

		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
		{
			// Stretches the picture over the whole form; without a picture the back color is
			// painted instead.
			if (Image == null || Image.Resource == null)
			{
				base.OnPaintBackground(e);
				return;
			}

			// Scales the picture to the form's full width and height, whatever its aspect ratio.
			e.Graphics.DrawImage(Image.Resource, new System.Drawing.Rectangle(0, 0, this.Width, this.Height));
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

		private Ixvivex.UI.SplashScreen.SplashScreenImageElement m_Image;
		private delegate void StartClosingSplashScreen();
		private delegate void UpdateStatusText(string text);
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label m_StatusLabel;
		private System.Windows.Forms.Label m_MainTextLabel;
		private System.Windows.Forms.Label m_ProductVersionLabel;

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageSplashScreen));
			m_StatusLabel = new System.Windows.Forms.Label();
			m_MainTextLabel = new System.Windows.Forms.Label();
			m_ProductVersionLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_StatusLabel
			// 
			resources.ApplyResources(this.m_StatusLabel, "m_StatusLabel");
			this.m_StatusLabel.AutoEllipsis = true;
			this.m_StatusLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_StatusLabel.MaximumSize = new System.Drawing.Size(700, 20);
			this.m_StatusLabel.Name = "m_StatusLabel";
			this.m_StatusLabel.DoubleClick += new System.EventHandler(this.SplashScreenDoubleClick);
			// 
			// m_MainTextLabel
			// 
			resources.ApplyResources(this.m_MainTextLabel, "m_MainTextLabel");
			this.m_MainTextLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_MainTextLabel.Name = "m_MainTextLabel";
			// 
			// m_ProductVersionLabel
			// 
			resources.ApplyResources(this.m_ProductVersionLabel, "m_ProductVersionLabel");
			this.m_ProductVersionLabel.BackColor = System.Drawing.Color.Transparent;
			this.m_ProductVersionLabel.Name = "m_ProductVersionLabel";
			// 
			// ImageSplashScreen
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.m_ProductVersionLabel);
			this.Controls.Add(this.m_MainTextLabel);
			this.Controls.Add(this.m_StatusLabel);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.Name = "ImageSplashScreen";
			this.DoubleClick += new System.EventHandler(this.SplashScreenDoubleClick);
			this.Controls.SetChildIndex(this.m_StatusLabel, 0);
			this.Controls.SetChildIndex(this.m_MainTextLabel, 0);
			this.Controls.SetChildIndex(this.m_ProductVersionLabel, 0);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
