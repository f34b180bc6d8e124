/*
 * Property-grid editor for dictionary values: when the edited value is an IDictionary it shows an
 * information message box, titled from resources, holding the dictionary's runtime type name, and
 * in every case hands the value on to the base UITypeEditor.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.WinForms.Utilities.Properties;

namespace Ixvivex.UI.WinForms.Utilities.ComponentModel
{
    [Experimental]
	public class DictionaryInfoViewer : UITypeEditor
	{
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the property grid offer a button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var dict = value as IDictionary;
            if (dict != null)
            {
                var sb = new StringBuilder();

                sb.Append("Type: ");
                sb.AppendLine(dict.GetType().ToString());

                sb.AppendLine();

                MessageBox.Show(sb.ToString(), Resources.DictionaryInfoViewTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            
            return base.EditValue(context, provider, value);
        }
    }
}
