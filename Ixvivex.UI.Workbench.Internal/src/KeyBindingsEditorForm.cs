/*
 * A WinForms editor for a list of key bindings: each binding links an action id and a part type to
 * a key sequence. SetEditValue clones the incoming bindings into a working copy, and every later
 * edit changes only that copy. The user picks an action, then a part type, and types a key
 * combination into a read-only field that the KeyDown handler composes. SearchForSameKeyBinding
 * lists the other bindings that use the same sequence and shows conflicts in red. Set, Undo and
 * Default act on the working copy and the original list, and OnOKButtonClick publishes the working
 * copy as Value.
 */
namespace Ixvivex.UI.Workbench.Internal
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Diagnostics;
  using System.Drawing;
  using System.Windows.Forms;
  using Ixvivex.Core.Runtime;
  using Ixvivex.UI.Dialogs;
  using Ixvivex.UI.Workbench.Internal.Properties;

  internal class KeyBindingsEditorForm : UITypeEditorControl, IDialogAware
  {
    /// <summary>
    /// The list handed in through SetEditValue; Undo reads from it and never changes it.
    /// </summary>
    private List<KeyBinding> m_KeyBindings;
    /// <summary>
    /// Clones that all edits act on; Default entries are marked DefaultDeleted here rather than
    /// removed.
    /// </summary>
    private readonly List<KeyBinding> m_WorkingCopy = new List<KeyBinding>();
    /// <summary>
    /// Row indices in m_UsageListBox that DrawItem paints red; they are cleared together with the
    /// rows.
    /// </summary>
    private readonly List<int> m_Index = new List<int>();
    private readonly IPartRegistry m_PartRegistry;
    /// <summary>
    /// Display name for a configuration whose PartTypeId is the empty string.
    /// </summary>
    private const string GlobalString = "Global";

    private IContainer components;
    private ListBox m_ActionIdListBox;
    private TextBox m_SequenceField;
    private Label m_PartTypeLabel;
    private Label m_ActionLabel;
    private Label m_SequenceLabel;
    private Button m_UndoButton;
    private ComboBox m_PartTypeIdComboBox;
    private ListBox m_UsageListBox;
    private Label m_UsageLabel;
    private Button m_SetButton;
    private Button m_DefaultButton;
    private TextBox m_AttentionTextBox;

    public KeyBindingsEditorForm()
    {
      InitializeComponent();
      // cache part registry because it is used multiple times
      m_PartRegistry = ServiceRegistry.Instance.GetService<IPartRegistry>();
    }

    /// <summary>
    /// The value must be a List&lt;KeyBinding&gt;, or the cast throws. Edits then go to the clones,
    /// so the caller's list is untouched unless OK is pressed.
    /// </summary>
    public override void SetEditValue(object value)
    {
      base.SetEditValue(value);
      Cleanup();
      m_KeyBindings = (List<KeyBinding>)value;
      foreach (KeyBinding keyBinding in m_KeyBindings)
      {
        m_WorkingCopy.Add((KeyBinding)keyBinding.Clone());
      }
      m_SequenceField.KeyDown += m_SequenceField_KeyDown;
      m_SequenceField.KeyPress += SequenceField_KeyPress;
      InitializeKeyBindings();
    }

    private void Cleanup()
    {
      m_WorkingCopy.Clear();
      m_Index.Clear();
      m_ActionIdListBox.Items.Clear();
      m_PartTypeIdComboBox.Items.Clear();
    }

    /// <summary>
    /// Every editing control stays disabled until an action and then a part type are selected. The
    /// action list holds each distinct ActionId once, and the combo box lists "Global" first,
    /// followed by each view configuration id.
    /// </summary>
    private void InitializeKeyBindings()
    {
      m_PartTypeIdComboBox.Enabled = false;
      m_SequenceField.ReadOnly = true;
      m_UndoButton.Enabled = false;
      m_DefaultButton.Enabled = false;
      m_SetButton.Enabled = false;
      m_UsageListBox.Enabled = false;
      foreach (KeyBinding keyBinding in m_WorkingCopy)
      {
        if (!m_ActionIdListBox.Items.Contains(keyBinding.Config.ActionId))
        {
          m_ActionIdListBox.Items.Add(keyBinding.Config.ActionId);
        }
      }

      m_PartTypeIdComboBox.Items.Add(GlobalString);
      // The registry must be the concrete PartRegistry type, or this cast throws.
      foreach (ViewConfiguration viewConfiguration in ((PartRegistry)m_PartRegistry).ViewConfigurations)
      {
        Trace.Assert(
          !m_PartTypeIdComboBox.Items.Contains(viewConfiguration.Id),
          "Expected unique view configuration.");
        m_PartTypeIdComboBox.Items.Add(viewConfiguration.Id);
      }
    }

    /// <summary>
    /// Buttons other than OK leave Value as it was, which discards the working copy's edits.
    /// </summary>
    public void OnOKButtonClick(object sender, DialogButtonClickedEventArgs e)
    {
      if (e.ButtonClicked == ButtonType.OK)
      {
        KeyBinding[] copyOfWorkingSetentries = new KeyBinding[m_WorkingCopy.Count];
        m_WorkingCopy.CopyTo(copyOfWorkingSetentries);
        Value = new List<KeyBinding>(copyOfWorkingSetentries);
      }
    }

    /// <summary>
    /// A new action clears the field and locks editing until a part type is chosen again.
    /// </summary>
    private void m_ActionIdListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      m_SequenceField.Text = string.Empty;
      m_SequenceField.ReadOnly = true;
      m_UndoButton.Enabled = false;
      m_DefaultButton.Enabled = false;
      m_SetButton.Enabled = false;
      m_UsageListBox.Enabled = false;
      m_PartTypeIdComboBox.Enabled = true;
      m_PartTypeIdComboBox.ResetText();
      SetUsageListBox();
    }

    private void m_PartTypeIdComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      m_SequenceField.Text = string.Empty;
      m_SequenceField.ReadOnly = false;
      m_UndoButton.Enabled = true;
      m_DefaultButton.Enabled = true;
      m_SetButton.Enabled = true;
      m_UsageListBox.Enabled = true;
      SetUsageListBox();
      // The loop has no break, so if several active entries match, the last one's sequence is
      // shown. "Global" matches configurations with an empty PartTypeId.
      foreach (KeyBinding entry in m_WorkingCopy)
      {
        if (GetKeyBindingCfgPartTypeIdWithGlobal(entry.Config) == (string)m_PartTypeIdComboBox.SelectedItem &&
            entry.Config.ActionId == (string)m_ActionIdListBox.SelectedItem &&
          entry.Status != SourceStatus.SystemDummy && entry.Status != SourceStatus.DefaultDeleted)
        {
          m_SequenceField.Text = entry.Config.Sequence;
        }
      }
    }

    /// <summary>
    /// Handled is set for every key, and KeyPress suppresses typed characters, so the field only
    /// ever holds text composed here. For example, Ctrl+Shift+F5 gives the ControlShift resource
    /// followed by "F5".
    /// </summary>
    private void m_SequenceField_KeyDown(object sender, KeyEventArgs e)
    {
      // Backspace or Delete with no modifier clears the sequence. With any modifier held, the key
      // falls through to the validity check like any other key.
      if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
      {
        if (!e.Alt && !e.Control && !e.Shift)
        {
          // change SequenceField.Text depending on keys that are pressed together with the backspace key
          SetUsageListBox();
          m_SequenceField.Text = string.Empty;
          e.Handled = true;
          return;
        }
      }
      if (KeyBindingService.IsValidKey(e.KeyCode, true))
      {
        // change SequenceField.Text depending on keys that are pressed together with the inserted key
        SetUsageListBox();
        Keys KeyCode = e.KeyCode;
        // The three-modifier case is checked first and the pairs before the single modifiers, so
        // each combination reaches exactly one branch.
        if (e.Control && e.Alt && e.Shift)
        {
          m_SequenceField.Text = Properties.Resources.ControlAltShift + KeyCode;
        }
        else if (e.Alt && e.Shift)
        {
          m_SequenceField.Text = Properties.Resources.AltShift + KeyCode;
        }
        else if (e.Control && e.Shift)
        {
          m_SequenceField.Text = Properties.Resources.ControlShift + KeyCode;
        }
        else if (e.Control && e.Alt)
        {
          m_SequenceField.Text = Properties.Resources.ControlAlt + KeyCode;
        }
        else if (e.Shift)
        {
          m_SequenceField.Text = Properties.Resources.Shift + KeyCode;
        }
        else if (e.Alt)
        {
          m_SequenceField.Text = Properties.Resources.Alt + KeyCode;
        }
        else if (e.Control)
        {
          m_SequenceField.Text = Properties.Resources.Control + KeyCode;
        }
        else
        {
          m_SequenceField.Text = KeyCode.ToString();
        }
        SearchForSameKeyBinding();
      }
      e.Handled = true;
    }

    private static void SequenceField_KeyPress(object sender, KeyPressEventArgs e)
    {
      e.Handled = true;
    }

    /// <summary>
    /// Takes the first non-deleted original binding for the selected action and scope. Only the
    /// field changes; Set must be clicked to apply it.
    /// </summary>
    private void m_UndoButton_Click(object sender, EventArgs e)
    {
      SetUsageListBox();
      foreach (KeyBinding entry in m_KeyBindings)
      {
        if (GetKeyBindingCfgPartTypeIdWithGlobal(entry.Config) == (string)m_PartTypeIdComboBox.SelectedItem &&
            entry.Config.ActionId == (string)m_ActionIdListBox.SelectedItem && entry.Status != SourceStatus.DefaultDeleted)
        {
          m_SequenceField.Text = entry.Config.Sequence;
          return;
        }
      }
      m_SequenceField.Text = string.Empty;
    }

    private void m_SetButton_Click(object sender, EventArgs e)
    {
      SetUsageListBox();
      SetKeybinding();
    }

    /// <summary>
    /// The loop runs over a ToArray snapshot because DeleteKeybinding can remove entries from
    /// m_WorkingCopy, which would break a foreach over the list itself. Other sequences of this
    /// action in this scope are deleted. So is any other action's binding of the same sequence in
    /// this scope, and the same action's global binding of that sequence when a specific view is
    /// selected.
    /// </summary>
    private void SetKeybinding()
    {
      bool defaultCfg = false;
      foreach (KeyBinding entry in m_WorkingCopy.ToArray())
      {
        if (entry.Config.PartTypeId == GetSelectedPartTypeIdWithoutGlobal() && 
          entry.Config.ActionId == (string)m_ActionIdListBox.SelectedItem && 
          entry.Config.Sequence != m_SequenceField.Text)
        {
          DeleteKeybinding(entry);
        }
        else if (entry.Config.Sequence == m_SequenceField.Text && 
          entry.Config.PartTypeId == GetSelectedPartTypeIdWithoutGlobal())
        {
          if (entry.Config.ActionId != (string)m_ActionIdListBox.SelectedItem)
          {
            DeleteKeybinding(entry);
          }
          else if (entry.Status != SourceStatus.DefaultDeleted)
          {
            defaultCfg = true;
          }
        }
        else if (entry.Config.Sequence == m_SequenceField.Text && 
          GetKeyBindingCfgPartTypeIdWithGlobal(entry.Config) == GlobalString && 
          entry.Config.PartTypeId != GetSelectedPartTypeIdWithoutGlobal() && 
          entry.Config.ActionId == (string)m_ActionIdListBox.SelectedItem)
        {
          DeleteKeybinding(entry);
        }
      }
      if (defaultCfg == false)
      {
        // The id joins the action id and the combo box text, for example
        // "Save.userKeyBinding.Global", while the PartTypeId stays empty for Global.
        KeyBindingConfiguration keyBindingConfiguration =
          new KeyBindingConfiguration(
            (string)m_ActionIdListBox.SelectedItem + ".userKeyBinding." + 
            (string)m_PartTypeIdComboBox.SelectedItem, 
            m_SequenceField.Text, 
            GetSelectedPartTypeIdWithoutGlobal(),
            (string)m_ActionIdListBox.SelectedItem, 
            false);
        m_WorkingCopy.Add(new KeyBinding(SourceStatus.UserDefined, keyBindingConfiguration));
      }
    }

    /// <summary>
    /// User-defined entries are removed outright. Default entries are kept but marked, so the
    /// Default button can still find their sequence. Entries with any other status are left
    /// unchanged.
    /// </summary>
    private void DeleteKeybinding(KeyBinding kb)
    {
      if (kb.Status == SourceStatus.UserDefined)
      {
        m_WorkingCopy.Remove(kb);
      }
      else if (kb.Status == SourceStatus.Default)
      {
        kb.Status = SourceStatus.DefaultDeleted;
      }
    }

    /// <summary>
    /// Takes the first Default or DefaultDeleted entry for the action and scope and only shows its
    /// sequence; Set applies it.
    /// </summary>
    private void m_DefaultButton_Click(object sender, EventArgs e)
    {
      SetUsageListBox();
      foreach (KeyBinding entry in m_WorkingCopy)
      {
        if (GetKeyBindingCfgPartTypeIdWithGlobal(entry.Config) == (string)m_PartTypeIdComboBox.SelectedItem && 
          entry.Config.ActionId == (string)m_ActionIdListBox.SelectedItem)
        {
          if (entry.Status == SourceStatus.DefaultDeleted || entry.Status == SourceStatus.Default)
          {
            m_SequenceField.Text = entry.Config.Sequence;
            return;
          }
        }
      }
      m_SequenceField.Text = string.Empty;
    }

    // mark items in list box which need attention
    private void m_UsageListBox_DrawItem(object sender, DrawItemEventArgs e)
    {
      // An Index of -1 occurs when the list has no items, so nothing is drawn.
      if (e.Index >= 0)
      {
        Brush myBrush = Brushes.Black;

        // search item which should be marked
        foreach (int index in m_Index)
        {
          if (e.Index == index)
          {
            myBrush = Brushes.Red;
          }
        }
        e.Graphics.DrawString(m_UsageListBox.Items[e.Index].ToString(), e.Font, myBrush,
          e.Bounds, StringFormat.GenericDefault);
      }
    }

    /// <summary>
    /// Lists every active entry whose sequence equals the field text, including the selected
    /// action's own binding, which is drawn in black. Items.Add returns the new row index, which is
    /// stored for DrawItem. When several entries conflict, the message from the last one remains.
    /// </summary>
    private void SearchForSameKeyBinding()
    {
      SetUsageListBox();
      foreach (KeyBinding entry in m_WorkingCopy)
      {
        if (entry.Config.Sequence == m_SequenceField.Text && entry.Status != SourceStatus.DefaultDeleted && 
          entry.Status != SourceStatus.SystemDummy)
        {
          m_UsageListBox.Enabled = true;
          // When Global is selected, both sides are empty, so global bindings of other actions
          // count as conflicts in this view.
          if (entry.Config.PartTypeId == GetSelectedPartTypeIdWithoutGlobal() && 
            entry.Config.ActionId != (string)m_ActionIdListBox.SelectedItem)
          {
            m_Index.Add(m_UsageListBox.Items.Add(entry.Config.ActionId + " (" + 
              GetKeyBindingCfgPartTypeIdWithGlobal(entry.Config) + ")"));
            m_AttentionTextBox.Text = Properties.Resources.KeyBindingAlreadyExistsInView;
          }
          else if (GetKeyBindingCfgPartTypeIdWithGlobal(entry.Config) == GlobalString &&
                   entry.Config.PartTypeId != GetSelectedPartTypeIdWithoutGlobal() && 
                   entry.Config.ActionId == (string)m_ActionIdListBox.SelectedItem)
          {
            m_Index.Add(m_UsageListBox.Items.Add(entry.Config.ActionId + " (" + 
              GetKeyBindingCfgPartTypeIdWithGlobal(entry.Config) + ")"));
            m_AttentionTextBox.Text = Properties.Resources.KeyBindingAlreadyExistsInGlobalView;
          }
          else
          {
            m_UsageListBox.Items.Add(entry.Config.ActionId + " (" + 
              GetKeyBindingCfgPartTypeIdWithGlobal(entry.Config) + ")");
          }
        }
      }
    }

    /// <summary>
    /// Clears the rows, the red indices and the message together, so no marking from an earlier
    /// sequence survives.
    /// </summary>
    private void SetUsageListBox()
    {
      m_UsageListBox.Items.Clear();
      m_Index.Clear();
      m_AttentionTextBox.Text = string.Empty;
    }

    /// <summary>
    /// Maps an empty PartTypeId to the display name, so entries can be compared with the combo box
    /// text.
    /// </summary>
    private static string GetKeyBindingCfgPartTypeIdWithGlobal(KeyBindingConfiguration cfg)
    {
      if (cfg.PartTypeId != string.Empty)
      {
        return cfg.PartTypeId;
      }
      return GlobalString;
    }

    /// <summary>
    /// The reverse mapping: "Global" becomes the empty string, and with nothing selected the result
    /// is null.
    /// </summary>
    private string GetSelectedPartTypeIdWithoutGlobal()
    {
      if ((string)m_PartTypeIdComboBox.SelectedItem != GlobalString)
      {
        return (string)m_PartTypeIdComboBox.SelectedItem;
      }
      return string.Empty;
    }

    // interface from IDialogAware
    public object Control
    {
      get { return this; }
    }

    public IDialog OwningDialog { get; private set; }

    // interface from IDialogAware
    public void Configure(IDialog owningDialog)
    {
      OwningDialog = owningDialog;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout that applies sizes and texts from the form's resources. The usage list is
    /// owner-drawn and cannot be selected. The sequence field's key handlers are not attached here;
    /// SetEditValue attaches them. Each SetChildIndex call moves its control to the front, so the
    /// attention box ends up in front of all the others.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(KeyBindingsEditorForm));
      m_ActionIdListBox = new ListBox();
      m_SequenceField = new TextBox();
      m_PartTypeLabel = new Label();
      m_ActionLabel = new Label();
      m_SequenceLabel = new Label();
      m_UndoButton = new Button();
      m_PartTypeIdComboBox = new ComboBox();
      m_UsageListBox = new ListBox();
      m_UsageLabel = new Label();
      m_SetButton = new Button();
      m_DefaultButton = new Button();
      m_AttentionTextBox = new TextBox();
      SuspendLayout();
      // 
      // m_ActionIdListBox
      // 
      m_ActionIdListBox.FormattingEnabled = true;
      resources.ApplyResources(m_ActionIdListBox, "m_ActionIdListBox");
      m_ActionIdListBox.Name = "m_ActionIdListBox";
      m_ActionIdListBox.SelectedIndexChanged += m_ActionIdListBox_SelectedIndexChanged;
      // 
      // m_SequenceField
      // 
      resources.ApplyResources(m_SequenceField, "m_SequenceField");
      m_SequenceField.Name = "m_SequenceField";
      // 
      // m_PartTypeLabel
      // 
      resources.ApplyResources(m_PartTypeLabel, "m_PartTypeLabel");
      m_PartTypeLabel.Name = "m_PartTypeLabel";
      // 
      // m_ActionLabel
      // 
      resources.ApplyResources(m_ActionLabel, "m_ActionLabel");
      m_ActionLabel.Name = "m_ActionLabel";
      // 
      // m_SequenceLabel
      // 
      resources.ApplyResources(m_SequenceLabel, "m_SequenceLabel");
      m_SequenceLabel.Name = "m_SequenceLabel";
      // 
      // m_UndoButton
      // 
      resources.ApplyResources(m_UndoButton, "m_UndoButton");
      m_UndoButton.Name = "m_UndoButton";
      m_UndoButton.UseVisualStyleBackColor = true;
      m_UndoButton.Click += m_UndoButton_Click;
      // 
      // m_PartTypeIdComboBox
      // 
      m_PartTypeIdComboBox.FormattingEnabled = true;
      resources.ApplyResources(m_PartTypeIdComboBox, "m_PartTypeIdComboBox");
      m_PartTypeIdComboBox.Name = "m_PartTypeIdComboBox";
      m_PartTypeIdComboBox.SelectedIndexChanged += m_PartTypeIdComboBox_SelectedIndexChanged;
      // 
      // m_UsageListBox
      // 
      m_UsageListBox.DrawMode = DrawMode.OwnerDrawFixed;
      m_UsageListBox.ForeColor = SystemColors.WindowText;
      m_UsageListBox.FormattingEnabled = true;
      resources.ApplyResources(m_UsageListBox, "m_UsageListBox");
      m_UsageListBox.Name = "m_UsageListBox";
      m_UsageListBox.SelectionMode = SelectionMode.None;
      m_UsageListBox.DrawItem += m_UsageListBox_DrawItem;
      // 
      // m_UsageLabel
      // 
      resources.ApplyResources(m_UsageLabel, "m_UsageLabel");
      m_UsageLabel.Name = "m_UsageLabel";
      // 
      // m_SetButton
      // 
      resources.ApplyResources(m_SetButton, "m_SetButton");
      m_SetButton.Name = "m_SetButton";
      m_SetButton.UseVisualStyleBackColor = true;
      m_SetButton.Click += m_SetButton_Click;
      // 
      // m_DefaultButton
      // 
      resources.ApplyResources(m_DefaultButton, "m_DefaultButton");
      m_DefaultButton.Name = "m_DefaultButton";
      m_DefaultButton.UseVisualStyleBackColor = true;
      m_DefaultButton.Click += m_DefaultButton_Click;
      // 
      // m_AttentionTextBox
      // 
      m_AttentionTextBox.BorderStyle = BorderStyle.None;
      resources.ApplyResources(m_AttentionTextBox, "m_AttentionTextBox");
      m_AttentionTextBox.ForeColor = Color.Tomato;
      m_AttentionTextBox.Name = "m_AttentionTextBox";
      m_AttentionTextBox.ReadOnly = true;
      // 
      // KeyBindingsEditorForm
      // 
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(m_AttentionTextBox);
      Controls.Add(m_DefaultButton);
      Controls.Add(m_SetButton);
      Controls.Add(m_UsageListBox);
      Controls.Add(m_PartTypeIdComboBox);
      Controls.Add(m_UsageLabel);
      Controls.Add(m_UndoButton);
      Controls.Add(m_SequenceLabel);
      Controls.Add(m_ActionLabel);
      Controls.Add(m_PartTypeLabel);
      Controls.Add(m_ActionIdListBox);
      Controls.Add(m_SequenceField);
      Name = "KeyBindingsEditorForm";
      Controls.SetChildIndex(m_SequenceField, 0);
      Controls.SetChildIndex(m_ActionIdListBox, 0);
      Controls.SetChildIndex(m_PartTypeLabel, 0);
      Controls.SetChildIndex(m_ActionLabel, 0);
      Controls.SetChildIndex(m_SequenceLabel, 0);
      Controls.SetChildIndex(m_UndoButton, 0);
      Controls.SetChildIndex(m_UsageLabel, 0);
      Controls.SetChildIndex(m_PartTypeIdComboBox, 0);
      Controls.SetChildIndex(m_UsageListBox, 0);
      Controls.SetChildIndex(m_SetButton, 0);
      Controls.SetChildIndex(m_DefaultButton, 0);
      Controls.SetChildIndex(m_AttentionTextBox, 0);
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
