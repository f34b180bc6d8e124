/*
 * A modal property-grid editor that shows a WinForms control of type T inside a dialog obtained
 * from the dialog factory. EditValue stores the incoming value, hands it to the control, then
 * builds, configures and shows the dialog with OK and Cancel buttons. It returns the control's
 * value only after OK; otherwise it returns the original value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Workbench {
  public class WinFormsUITypeEditor<T> : UITypeEditor
    where T : Control, ITypeEditorDialog, IDialogAware, new() {
    private ICustomizableDialog m_Dialog;
    object m_Value;
    /// <summary>
    /// Created on first access through new T() and reused by later EditValue calls, unless it is
    /// replaced through the setter.
    /// </summary>
    private T m_WinFormsEditor;

    protected ICustomizableDialog Dialog {
      get { return m_Dialog; }
    }

    protected T WinFormsEditor {
      get {
        if (m_WinFormsEditor == null) {
          m_WinFormsEditor = new T();
        }
        return m_WinFormsEditor;
      }
      set { m_WinFormsEditor = value; }
    }

    protected object Value {
      get { return m_Value; }
    }
    private IDialogFactory DialogFactory {
      get {
        // Resolved from the registry on every access rather than cached.
        return ServiceRegistry.Instance.GetService<IDialogFactory>();
      }
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
      return UITypeEditorEditStyle.Modal;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
      m_Value = value;
      WinFormsEditor.SetEditValue(Value);
      // A null returned by an override falls back to a fresh default configuration.
      var dialogConfiguration = GetDialogConfiguration() ?? new DialogConfiguration();
      // A new dialog is created on each edit and keyed by the runtime type name of the editor.
      m_Dialog = DialogFactory.CreateDialog<ICustomizableDialog>("ixvivex.ui.workbench.internal.dialogs.dialog", this.GetType().Name, dialogConfiguration);
      // Dialog must already be set when the hooks run, so ConfigureDialog and ShowDialog come
      // after CreateDialog.
      ConfigureDialog(Dialog);
      ShowDialog();
      return Value;
    }

    protected virtual DialogConfiguration GetDialogConfiguration() {
      return new DialogConfiguration();
    }

    protected virtual void ConfigureDialog(ICustomizableDialog dialog) { }

    protected virtual void ShowDialog() {
      Dialog.Buttons = new[] { ButtonType.OK, ButtonType.Cancel };
      Dialog.Content = WinFormsEditor;
      // Any result other than Ok leaves m_Value as the incoming value, so the edited property
      // keeps what it had.
      if (Dialog.ShowModal() == DecisionRequestResult.Ok) {
        m_Value = WinFormsEditor.Value;
      }
    }
  }
}
