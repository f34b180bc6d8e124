/*
 * Shows the result of an update check in a dialog. When the form is shown, it displays the
 * checking text, subscribes to CheckedForUpdates and starts a check. The handler then sets the
 * status text and image and, when an update is available, adds a link to the update site. The
 * subscription is removed when the form closes and when the close button is clicked.
 */
using System.Windows.Forms;
using Vellalia.Updater.Properties;

namespace Vellalia.Updater
{
    public partial class UpdatingDialog : Form
    {

        public UpdatingDialog()
            : this(null)
        { }

        public UpdatingDialog(IVersionInfo versionInfo)
        {
            InitializeComponent();

            linklblStatus.Text = string.Empty;
            VersionInfo = versionInfo;
            // This lambda also removes the handler when the form is closed by any means other than
            // the close button.
            FormClosed += (s, e) => UpdateStatusHelper.CheckedForUpdates -= UpdateStatusHelper_CheckedForUpdates;
        }

        public IVersionInfo VersionInfo { get; set; }


        private void UpdateStatusHelper_CheckedForUpdates(object sender, CheckedForUpdatesEventArgs e)
        {
            linklblStatus.Text = UpdateStatusHelper.GetDisplayTextByStatus(e.Result.QueryStatus);

            if (e.Result.QueryStatus == IusStatus.UpdateAvailable)
            {
                var url = UpdateStatusHelper.GetUpdateSite(VersionInfo);
                // The link data is the update-site URL, which linklblStatus_LinkClicked opens.
                linklblStatus.Links.Add(0, url.Length, url);
                linklblStatus.Visible = true;

                StatusImage.Image = Resources.UpdaterResultUpdateAvailable;
            }
            else
            {
                StatusImage.Image = (e.Result.QueryStatus == IusStatus.VersionOkay) ? Resources.UpdaterResultVersionOK : Resources.UpdaterResultError;
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            // The static event keeps this form reachable until the handler is removed; it is also
            // removed whenever the form closes.
            UpdateStatusHelper.CheckedForUpdates -= UpdateStatusHelper_CheckedForUpdates;
            Close();
        }

        private void UpdatingDialog_Shown(object sender, System.EventArgs e)
        {
            linklblStatus.Links.Clear();
            linklblStatus.Text = UpdateStatusHelper.GetDisplayTextByStatus(IusStatus.Checking);

            UpdateStatusHelper.CheckedForUpdates += UpdateStatusHelper_CheckedForUpdates;

            // VersionInfo must be set by this point: a null value makes CheckForUpdates throw
            // ArgumentNullException.
            UpdateStatusHelper.CheckForUpdates(VersionInfo);
        }

        private void linklblStatus_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Link.LinkData is string && ((string)e.Link.LinkData).StartsWith("http"))
            {
                System.Diagnostics.Process.Start((string)e.Link.LinkData);
            }
        }
    }
}
