/*
 * Base user control for editors shown inside a dialog. It holds the value being edited, which is
 * set through SetEditValue and read back through Value. The designer code adds a panel containing
 * an empty group box, with layout taken from resources.
 */
namespace Ixvivex.UI.Workbench {
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  public class UITypeEditorControl : UserControl, ITypeEditorDialog {
    private IContainer components;
    private Panel panel;
    private GroupBox groupBox;
    private object m_Value;

    public UITypeEditorControl() {
      InitializeComponent();
    }

    public object Value {
      get {
        return m_Value;
      }
      protected set {
        m_Value = value;
      }
    }

    /// <summary>
    /// Virtual so subclasses can load the value into their own controls. The base only stores it.
    /// </summary>
    public virtual void SetEditValue(object value) {
      m_Value = value;
    }

    #region Component Designer generated code

    protected override void Dispose(bool disposing) {
      // The designer container is disposed only on an explicit Dispose call, not during
      // finalization.
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    // NOTICE: The following procedure is required by the Designer
    // It can be modified using the Designer.  
    // Do not modify it using the code editor.
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UITypeEditorControl));
      this.panel = new System.Windows.Forms.Panel();
      this.groupBox = new System.Windows.Forms.GroupBox();
      this.panel.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel
      // 
      this.panel.Controls.Add(this.groupBox);
      resources.ApplyResources(this.panel, "panel");
      this.panel.Name = "panel";
      // 
      // groupBox
      // 
      resources.ApplyResources(this.groupBox, "groupBox");
      this.groupBox.Name = "groupBox";
      this.groupBox.TabStop = false;
      // 
      // UITypeEditorControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel);
      this.Name = "UITypeEditorControl";
      this.panel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
