/*
 * Property-grid editor that opens a modal dialog for choosing a syntax language. When the edited
 * object is an ISyntaxEditor, it reads that object's AvailableSyntaxLanguages property through
 * TypeDescriptor and passes that list and the current value to SelectSyntaxLanguageDialog. It then
 * returns the dialog's choice. In any other case the base editor handles the value and returns it
 * unchanged.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Vellalia.SyntaxEditor
{
	class SelectSyntaxLanguageUiTypeEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			if (editorService != null && context.Instance != null)
			{
				ISyntaxEditor syntaxEditor = context.Instance as ISyntaxEditor;
				if (syntaxEditor != null)
				{
					string[] aAllowedSyntaxLanguages = (TypeDescriptor.GetProperties(syntaxEditor.GetType()).Find("AvailableSyntaxLanguages", false).GetValue(syntaxEditor) as System.Collections.Generic.IEnumerable<string>)?.ToArray();
					Trace.Assert(aAllowedSyntaxLanguages != null);
					Vellalia.SyntaxEditor.Dialogs.SelectSyntaxLanguageDialog dialog = new Vellalia.SyntaxEditor.Dialogs.SelectSyntaxLanguageDialog((string)value, aAllowedSyntaxLanguages);
					return dialog.SelectSyntaxLanguage();
				}
			}

			return base.EditValue(context, provider, value);
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal makes the property grid show an ellipsis button that calls EditValue.
			return UITypeEditorEditStyle.Modal;
		}
	}
}
