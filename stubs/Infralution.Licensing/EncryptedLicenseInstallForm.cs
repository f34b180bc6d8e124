// Stands in for Infralution.Licensing.Forms.EncryptedLicenseInstallForm (third-party licensing
// library, not served): asks for a licence key and installs it only if its provider accepts it.
using System.Windows.Forms;

namespace Infralution.Licensing.Forms
{
    public class EncryptedLicenseInstallForm : Form
    {
        private readonly TextBox m_KeyTextBox = new TextBox { Dock = DockStyle.Top };

        public EncryptedLicenseInstallForm()
        {
            var installButton = new Button { Text = "Install", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(m_KeyTextBox);
            Controls.Add(installButton);
            AcceptButton = installButton;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(420, m_KeyTextBox.Height + installButton.Height);
        }

        /// <summary>
        /// Returns the installed licence, or null when the dialog is closed or the key is not valid.
        /// </summary>
        public EncryptedLicense ShowDialog(EncryptedLicenseProvider provider, IWin32Window owner, string productName)
        {
            Text = "License key for " + productName;
            if (ShowDialog(owner) != DialogResult.OK)
            {
                return null;
            }
            EncryptedLicense license = provider.ValidateLicenseKey(m_KeyTextBox.Text);
            if (license != null)
            {
                provider.InstallLicenseKey(license.LicenseKey);
            }
            return license;
        }
    }
}
