/*
 * A WinForms panel holding a filter text box, a filter toggle, an incremental-find toggle and a
 * search button, with tooltips localized at construction. The controls are exposed through
 * read-only properties so the owning navigator can attach its own handlers; the panel itself
 * handles no events.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.UI.Navigator.Internal.Resources;

namespace Ixvivex.UI.Navigator.Internal
{
	public class FilterPanel : UserControl
	{
		#region Const

		/// <summary>
		/// Translation ids passed to I18N, not display text.
		/// </summary>
		private const string Filter = "navigator.filterpanel.button.tooltip.filter";
		private const string IncrementalFind = "navigator.filterpanel.button.tooltip.incremental.find";
		private const string Find = "navigator.filterpanel.button.tooltip.find";

		#endregion

		public FilterPanel(IGlobalizationService globalizationService)
		{
			InitializeComponent();
			// Tooltips can only be set once InitializeComponent has created the controls, so
			// localizing must follow it.
			LocalizeControl(globalizationService);
		}

		/// <summary>
		/// Each call overwrites all three tooltips with fresh translations, so it can be repeated;
		/// if the strings resource is absent, I18N returns an empty string and the tooltips become
		/// empty.
		/// </summary>
		public void LocalizeControl(IGlobalizationService globalizationService)
		{
			toolTipButtons.SetToolTip(m_ApplyFilterButton, I18N.GetTranslatedString(Filter, globalizationService));
			toolTipButtons.SetToolTip(m_LinkButton, I18N.GetTranslatedString(IncrementalFind, globalizationService));
			toolTipButtons.SetToolTip(m_ApplySearchButton, I18N.GetTranslatedString(Find, globalizationService));
		}

		#region Visual Components

		public CheckBox ApplyFilterButton
		{
			get { return m_ApplyFilterButton; }
		}

		public Button ApplySearchButton
		{
			get { return m_ApplySearchButton; }
		}

		public TextBox FilterTextBox
		{
			get { return m_FilterTextBox; }
		}

		public CheckBox LinkButton
		{
			get { return m_LinkButton; }
		}

		/// <summary>
		/// Reads the text box live, so it reflects what is typed at the moment of the call.
		/// </summary>
		public string FilterText
		{
			get { return m_FilterTextBox.Text; }
		}

		#endregion

		#region WinForms

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox m_LinkButton;
		private System.Windows.Forms.TextBox m_FilterTextBox;
		private System.Windows.Forms.CheckBox m_ApplyFilterButton;
		private System.Windows.Forms.ToolTip toolTipButtons;
		private System.Windows.Forms.Button m_ApplySearchButton;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Resource values set layout and text before names and images are assigned, and layout
		/// stays suspended until all four controls are added.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FilterPanel));
			this.m_FilterTextBox = new System.Windows.Forms.TextBox();
			this.toolTipButtons = new ToolTip(this.components);
			this.m_ApplyFilterButton = new System.Windows.Forms.CheckBox();
			this.m_LinkButton = new System.Windows.Forms.CheckBox();
			this.m_ApplySearchButton = new System.Windows.Forms.Button();
			this.SuspendLayout();

			resources.ApplyResources(this.m_FilterTextBox, "m_FilterTextBox");
			this.m_FilterTextBox.Name = "m_FilterTextBox";

			resources.ApplyResources(this.m_ApplyFilterButton, "m_ApplyFilterButton");
			this.m_ApplyFilterButton.Image = Resources.Resources.filter;
			this.m_ApplyFilterButton.Name = "m_ApplyFilterButton";
			this.m_ApplyFilterButton.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.m_LinkButton, "m_LinkButton");
			this.m_LinkButton.FlatAppearance.CheckedBackColor = System.Drawing.Color.Yellow;
			this.m_LinkButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.m_LinkButton.Name = "m_LinkButton";
			this.m_LinkButton.UseVisualStyleBackColor = true;

			resources.ApplyResources(this.m_ApplySearchButton, "m_ApplySearchButton");
			this.m_ApplySearchButton.Name = "m_ApplySearchButton";
			this.m_ApplySearchButton.UseVisualStyleBackColor = true;

			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_ApplySearchButton);
			this.Controls.Add(this.m_ApplyFilterButton);
			this.Controls.Add(this.m_FilterTextBox);
			this.Controls.Add(this.m_LinkButton);
			this.Name = "FilterPanel";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
