using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Utilities;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.UI.Internal
{
    /// <summary>
    /// Default implementation of the <see cref="INetworkPathAlerter"/>
    /// interface.
    /// </summary>
    [Component(typeof(INetworkPathAlerter), typeof(NetworkPathAlerter), "id", "ixvivex.ui.internal")]
    public class NetworkPathAlerter : INetworkPathAlerter
    {
        private readonly IDialogFactory m_DialogFactory;
        private readonly ILogProvider m_LogProvider;
        private ILog m_Log;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkPathAlerter"/>
        /// class with the specified dialog factory.
        /// </summary>
        /// <param name="dialogFactory">
        /// The dialog factory that the instance uses to display message dialog.
        /// </param>
        /// <param name="logProvider">
        /// The log that provides methods for logging.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when the dialog factory or the log provider is null.
        /// </exception>
        /// <seealso cref="INetworkPathAlerter"/>
        public NetworkPathAlerter(IDialogFactory dialogFactory,
                                  ILogProvider logProvider)
        {
            if (dialogFactory == null)
            {
                throw new ArgumentNullException("dialogFactory");
            }
            if (logProvider == null)
            {
                throw new ArgumentNullException("logProvider");
            }
            m_DialogFactory = dialogFactory;
            m_LogProvider = logProvider;
        }

        /// <summary>
        /// The logger is created on first use, not in the constructor.
        /// </summary>
        private ILog Log
        {
            get
            {
                if (m_Log == null)
                {
                    m_Log = m_LogProvider.GetLogger(GetType());
                }
                return m_Log;
            }
        }
        /// <summary>
        /// Determines whether a file is located on a network path.
        /// </summary>
        /// <param name="path">
        /// The file path to check.
        /// </param>
        /// <returns>
        /// Returns true if the file is located on a network
        /// path, otherwise (also if the path could not be verified)
        /// it returns false.
        /// </returns>
        /// <seealso cref="INetworkPathAlerter"/>
        public bool IsNetworkPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            // Any exception from URI parsing, drive lookup or DNS resolution is swallowed, so a
            // path that cannot be checked reports false instead of throwing.
            try
            {
                Uri uri;
                if (!Uri.TryCreate(path, UriKind.RelativeOrAbsolute, out uri))
                {
                    return false;
                }
                if (!uri.IsAbsoluteUri)
                {
                    // A relative path is judged by the working directory it resolves against, so
                    // it counts as a network path when the current directory is on a network
                    // drive.
                    return IsNetworkPath(Directory.GetCurrentDirectory());
                }

                // UNC paths have no drive letter, so the host is examined instead of the drive
                // type.
                if (uri.IsUnc)
                {
                    return IsNetworkUnc(uri);
                }

                // For an absolute non-UNC path, DriveInfo takes the drive from the path's root,
                // and only a mapped network drive yields DriveType.Network.
                var driveInfo = new DriveInfo(path);

                return (driveInfo.DriveType == DriveType.Network);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Requests the user to change path.
        /// </summary>
        /// <param name="path">
        /// The path to the file.
        /// </param>
        /// <returns>
        /// <c>true</c> if user wants to select another path; otherwise <c>false</c>.
        /// </returns>
        /// <seealso cref="INetworkPathAlerter"/>
        public bool RequestUserToChangePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Path is null or empty.", "path");
            }

            // The dialog id is suffixed with the method, so each prompt is identified separately.
            using (var dialog = 
                m_DialogFactory.CreateDialog<IMessageDialog>(
                    "ixvivex.ui.workbench.internal.dialogs.messageDialog",
                    GetType().Name + ".RequestUserToChangePathDialog"))
            {
                var message = new StringBuilder(
                    string.Format(Resources.Messages.NetworkPathAlerterMessage,
                    path,
                    Environment.NewLine));
                message.AppendLine();
                message.AppendLine();
                message.Append(Resources.Messages.ChangePathDialogTextSelectAnotherLocation);

                dialog.Buttons = new[] { ButtonType.Yes, ButtonType.No };
                // Yes is preselected, so the default choice is to pick another location.
                dialog.SelectedButton = ButtonType.Yes;
                dialog.MessageText = message.ToString();
                dialog.Title = Resources.Messages.NetworkPathAlerterTitle;
                dialog.Style = Ixvivex.UI.Dialogs.MessageDialogStyle.Warning;

                var result = dialog.ShowModal();

                // Only an explicit No means the user goes on with the network path; closing the
                // dialog any other way is logged neither way and returns false.
                if (result == DecisionRequestResult.No)
                {
                    LogWarnOpenFileFromNetworkPath(path);
                }

                return (result == DecisionRequestResult.Yes);
            }
        }

        /// <summary>
        /// Confirms to open on the network path.
        /// </summary>
        /// <param name="path">
        /// The path to the file.
        /// </param>
        /// <returns>
        /// <c>true</c> if user wants to open the file; otherwise <c>false</c>.
        /// </returns>
        /// <seealso cref="INetworkPathAlerter"/>
        public bool ConfirmToOpenOnNetworkPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Path is null or empty.", "path");
            }

            using (var dialog = 
                m_DialogFactory.CreateDialog<IMessageDialog>(
                    "ixvivex.ui.workbench.internal.dialogs.messageDialog",
                    GetType().Name + ".ConfirmToOpenOnNetworkPath"))
            {
                var message = new StringBuilder(
                    string.Format(Resources.Messages.NetworkPathAlerterMessage,
                    path,
                    Environment.NewLine));
                message.AppendLine();
                message.AppendLine();
                message.Append(Resources.Messages.DoYouWantToOpenTheFileAnyway);

                dialog.Buttons = new[] { ButtonType.OK, ButtonType.Cancel };
                // Cancel is preselected, so accepting the default does not open the file.
                dialog.SelectedButton = ButtonType.Cancel;
                dialog.MessageText = message.ToString();
                dialog.Title = Resources.Messages.NetworkPathAlerterTitle;
                dialog.Style = Ixvivex.UI.Dialogs.MessageDialogStyle.Warning;

                var result = dialog.ShowModal();

                // The warning is logged only when the user chooses to open the file from the
                // network.
                if (result == DecisionRequestResult.OK)
                {
                    LogWarnOpenFileFromNetworkPath(path);
                }

                return (result == DecisionRequestResult.OK);
            }
        }

        ///<summary>
        /// Informs the user.
        ///</summary>
        ///  <param name="path">
        /// The path to the file.
        /// </param>
        /// <seealso cref="INetworkPathAlerter"/>
        public void InformUser(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Path is null or empty.", "path");
            }

            using (var dialog =
                m_DialogFactory.CreateDialog<IMessageDialog>(
                    "ixvivex.ui.workbench.internal.dialogs.messageDialog",
                    GetType().Name + ".InformUserDialog"))
            {
                // The user can suppress this notice; the warning is still logged after the dialog
                // in every case.
                dialog.ShowDoNotDisplayAgain = true;
                var message = new StringBuilder(
                    string.Format(Resources.Messages.NetworkPathAlerterMessage,
                    path,
                    Environment.NewLine));

                dialog.Buttons = new[] { ButtonType.OK };
                dialog.SelectedButton = ButtonType.OK;

                dialog.MessageText = message.ToString();
                dialog.Title = Resources.Messages.NetworkPathAlerterTitle;
                dialog.Style = Ixvivex.UI.Dialogs.MessageDialogStyle.Warning;

                dialog.ShowModal();
            }

            // Logged after the dialog is disposed, whatever the user clicked.
            LogWarnOpenFileFromNetworkPath(path);
        }

        [Localizable(false)]
        private void LogWarnOpenFileFromNetworkPath(string path)
        {
            Log.WarnFormat("Open file from network: '{0}'", path);
        }

        /// <summary>
        /// Detects if an uri is a UNC pointing to a network registered path.
        /// Returns false if server name is local host name or if unable to resolve server
        /// </summary>
        /// <param name="uri">
        /// the uri.
        /// </param>
        /// <returns>
        /// <para>true</para>
        /// if the network path is a Unc network path;
        /// otherwise <c>false</c>.
        /// </returns>
        private bool IsNetworkUnc(Uri uri)
        {
            // A loopback host such as localhost names this machine, so it is never treated as a
            // network location.
            if (uri.IsLoopback)
            {
                return false;
            }

            // determine the host type
            switch (uri.HostNameType)
            {
                // if we were already given an IP address, return whether it is local or not
                case UriHostNameType.IPv4:
                case UriHostNameType.IPv6:
                {
                    // The host is a literal IP address, so it counts as remote only when none of
                    // its addresses match an address of this machine.
                    var localIPs = Dns.GetHostAddresses(Dns.GetHostName());
                    
                    return !Dns.GetHostAddresses(uri.DnsSafeHost).Any(otherIp => 
                        localIPs.Any(localIp => otherIp.Equals(localIp)));
                }
                // For a DNS name only an exact, case-insensitive match with the local host name
                // counts as local; a fully qualified local name or an alias is still reported as a
                // network path.
                case UriHostNameType.Dns:
                {
                    // DNS name can be resolved to exactly same name as local host?
                    return string.Compare(uri.DnsSafeHost, Dns.GetHostName(),
                        StringComparison.OrdinalIgnoreCase) != 0;
                }
            }
            // Other host types, such as Basic or Unknown, are reported as not on the network.
            return false;
        }
    }
}
