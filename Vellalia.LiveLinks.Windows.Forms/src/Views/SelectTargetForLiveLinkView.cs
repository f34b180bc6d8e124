/*
 * Lists live link targets by their description and records the one the user picks. Configure
 * clears and refills both the list box and a description-to-target dictionary; the list box holds
 * only description strings, and the selection handler maps the chosen string back to its target
 * through the dictionary.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ixvivex.UI.Dialogs;

namespace Vellalia.LiveLinks.Windows.Forms.Views
{
  /// <summary>
  /// The <see cref="SelectTargetForLiveLinkView"/> is a view dealing with a selection of a target.
  /// </summary>
  public class SelectTargetForLiveLinkView : UserControl, IDialogAware
  {
    /// <summary>
    /// Keyed by description, so targets that share a description are represented by the first one
    /// seen.
    /// </summary>
    private readonly Dictionary<string, ILiveLinkTarget> m_TargetsByDescription = new Dictionary<string, ILiveLinkTarget>();
    private IDialog m_OwningDialog;
    private ILiveLinkTarget m_SelectedTarget;

    /// <summary>Creates a new instance of this class.</summary>
    public SelectTargetForLiveLinkView()
    {
      InitializeComponent();
    }

    /// <summary>The target selected by the user.</summary>
    public ILiveLinkTarget SelectedTarget
    {
      // Null until the user selects an entry in the list box.
      get { return m_SelectedTarget; }
    }

    /// <summary>
    /// Configures the dialog.
    /// </summary>
    /// <param name="targets">The targets the user can choose from.</param>
    public void Configure(IEnumerable<ILiveLinkTarget> targets)
    {
      // Clearing both keeps the list box entries and the dictionary keys in step when Configure is
      // called again.
      m_TargetsByDescription.Clear();
      targetsListBox.Items.Clear();

      foreach (var target in targets)
      {
        var description = target.Description;

        // Later duplicates are skipped: targets A and B both described "X" and C described "Y"
        // give two entries, "X" mapping to A and "Y" to C.
        if (!m_TargetsByDescription.ContainsKey(description))
        {
          m_TargetsByDescription.Add(description, target);
          targetsListBox.Items.Add(description);
        }
      }
    }

    void IDialogAware.Configure(IDialog owningDialog)
    {
      // A second configuration throws NotSupportedException.
      if (m_OwningDialog != null)
      {
        throw new System.NotSupportedException("Invalid attempt to configure dialog twice.");
      }

      m_OwningDialog = owningDialog;
    }

    /// <summary>
    /// The parent dialog of this control.
    /// </summary>
    public IDialog OwningDialog
    {
      get { return m_OwningDialog; }
    }

    /// <summary>
    /// The dialog control.
    /// </summary>
    public object Control
    {
      get { return this; }
    }

    private void TargetsListBoxSelectedIndexChanged(object sender, System.EventArgs e)
    {
      // SelectedItem is null when nothing is selected; m_SelectedTarget then keeps whatever target
      // was picked last.
      var selectedValue = (string)targetsListBox.SelectedItem;

      if (selectedValue != null && m_TargetsByDescription.ContainsKey(selectedValue))
      {
        m_SelectedTarget = m_TargetsByDescription[selectedValue];
      }
    }

    /// <summary>Releases all resources used by this <see cref="T:System.Windows.Forms.UserControl"></see>.</summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if ( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ListBox targetsListBox;
    private System.Windows.Forms.Label selectTargetLabel;

    /// <summary>
    /// Besides layout from resources, this wires the list box's SelectedIndexChanged to
    /// TargetsListBoxSelectedIndexChanged.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectTargetForLiveLinkView));
      this.targetsListBox = new System.Windows.Forms.ListBox();
      this.selectTargetLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // targetsListBox
      // 
      this.targetsListBox.FormattingEnabled = true;
      resources.ApplyResources(this.targetsListBox, "targetsListBox");
      this.targetsListBox.Name = "targetsListBox";
      this.targetsListBox.SelectedIndexChanged += new System.EventHandler(this.TargetsListBoxSelectedIndexChanged);
      // 
      // selectTargetLabel
      // 
      resources.ApplyResources(this.selectTargetLabel, "selectTargetLabel");
      this.selectTargetLabel.Name = "selectTargetLabel";
      // 
      // SelectTargetForLiveLinkView
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.selectTargetLabel);
      this.Controls.Add(this.targetsListBox);
      this.MinimumSize = new System.Drawing.Size(613, 131);
      this.Name = "SelectTargetForLiveLinkView";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
