using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Vellalia.Common.Core.Memento;
using Vellalia.Core.Logging;
using Vellalia.LiveLinks.Advanced;
using Vellalia.LiveLinks.Xls;

namespace Vellalia.LiveLinks
{
    /// <summary>
    /// A link as an editor shows and edits it: its source split into file, name, scope and
    /// reference, its value as text and the error of its last validation. Edits go straight to the
    /// link; the state at construction is kept so RevertChanges can restore it.
    /// </summary>
    public class RenderedLink : INotifyPropertyChanged, IComparable, IDisposable
    {
        private readonly ILog m_Log;
        private readonly ILiveLinkService m_Service;
        private readonly IManagedLiveLink m_Link;
        private readonly LiveLinksOperationConfiguration m_Configuration;
        private readonly IMemento m_Memento;
        private string m_Error;

        public RenderedLink(ILog log, ILiveLinkService service, IManagedLiveLink link, LiveLinksOperationConfiguration configuration)
        {
            m_Log = log;
            m_Service = service;
            m_Link = link;
            m_Configuration = configuration;
            m_Memento = link.CreateMemento();
            m_Link.PropertyChanged += LinkOnPropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Whether an edit of file, name, scope or reference is validated against the source at
        /// once; SupressAutoValidation holds it back for a while, e.g. during a batch of edits.
        /// </summary>
        public bool AutoValidate { get; set; }

        public bool SupressAutoValidation { get; set; }

        public ILiveLink Link
        {
            get { return m_Link; }
        }

        public LiveLinkSource Source
        {
            get { return m_Link.Source; }
        }

        public LiveLinkState State
        {
            get { return m_Link.State; }
        }

        public LiveLinkUpdateMethod UpdateMethod
        {
            get { return m_Link.UpdateMethod; }
            set { m_Link.UpdateMethod = value; }
        }

        public string ResourceUrl
        {
            get { return m_Link.Source.ResourceUrl; }
            set { ChangeSource(XlsSource.CloneForNewFilename(value)); }
        }

        public string Name
        {
            get { return m_Link.Source.Name; }
            set { ChangeSource(new XlsSource(XlsSource.Filename, XlsSource.Sheet, XlsSource.Cell, value, XlsSource.Scope)); }
        }

        public string Scope
        {
            get { return m_Link.Source.Scope; }
            set { ChangeSource(new XlsSource(XlsSource.Filename, XlsSource.Sheet, XlsSource.Cell, XlsSource.Name, value)); }
        }

        /// <summary>
        /// The reference as "Sheet!Cell"; a quoted sheet name such as "'My data'!B2" is accepted too.
        /// </summary>
        public string ValueUrl
        {
            get { return m_Link.Source.ValueUrl; }
            set
            {
                // Without a sheet the reference stays on the current sheet.
                int separator = value.LastIndexOf('!');
                string sheet = separator < 0 ? XlsSource.Sheet : value.Substring(0, separator).Trim('\'');
                ChangeSource(XlsSource.CloneForNewSheetAndCell(sheet, value.Substring(separator + 1)));
            }
        }

        public string Value
        {
            get { return Convert.ToString(m_Link.Value, CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// The error found by the last Validate, or null.
        /// </summary>
        public string Error
        {
            get { return m_Error; }
            private set
            {
                if (m_Error == value)
                {
                    return;
                }
                m_Error = value;
                OnPropertyChanged(nameof(Error));
            }
        }

        public string TargetsDisplayText
        {
            get { return string.Join(", ", m_Link.Targets.Select(x => x.Description)); }
        }

        private XlsSource XlsSource
        {
            get { return (XlsSource)m_Link.Source; }
        }

        public bool HasLinkedTargets()
        {
            return m_Link.Targets.Any(x => x.Linked);
        }

        /// <summary>
        /// With update the link is read from its source first (through the service, with this
        /// link's configuration) and the rendered failures become the error; without it the error
        /// follows the link's state. validateTargets then lets every target check the value.
        /// </summary>
        public void Validate(bool update, bool validateTargets)
        {
            string error = null;
            if (update)
            {
                ILiveLinkOperationResult result = m_Service.CreateUpdater().Update(new ILiveLink[] { m_Link }, m_Configuration);
                if (!result.Succeeded)
                {
                    error = LiveLinkOperationResultRenderer.Create(result).GetErrors().Trim();
                }
            }
            else
            {
                error = GetStateError(m_Link.State);
            }

            if (error == null && validateTargets)
            {
                foreach (ILiveLinkTarget target in m_Link.Targets)
                {
                    if (!target.ValidateValue(m_Link.Value, out string validationError))
                    {
                        error = validationError;
                        break;
                    }
                }
            }

            Error = error;
        }

        private static string GetStateError(LiveLinkState state)
        {
            switch (state)
            {
                case LiveLinkState.Error:
                    return Messages.SourceIsNotDefinedProperly();
                case LiveLinkState.InvalidValue:
                    return Messages.InvalidDueToErrorInReferencedValue();
                case LiveLinkState.Broken:
                    return Messages.LiveLinkIsBroken();
                default:
                    return null;
            }
        }

        public void RevertChanges()
        {
            m_Link.SetMemento(m_Memento);
        }

        public void Open()
        {
            m_Service.Open(new ILiveLink[] { m_Link }, NavigateTo.Value);
        }

        /// <summary>
        /// Takes source and value of the link on the clipboard into this link; on failure the
        /// reason goes to the feedback and false is returned.
        /// </summary>
        public bool Paste()
        {
            if (!m_Service.CreatePasteFromClipboard(m_Configuration).TryCreateLiveLinkFromClipboard(out ILiveLink pasted, out string failureReason))
            {
                m_Log.Info<RenderedLink>($"Paste into live link '{m_Link.Source}' failed: {failureReason}");
                m_Service.Feedback.NotifyOperationFailed(Messages.PasteFromClipboardOperation(), Messages.PasteFromClipboardFailed(failureReason));
                return false;
            }

            m_Link.Source = pasted.Source;
            m_Link.Value = pasted.Value;
            return true;
        }

        /// <summary>
        /// Detaches every target from the link; false when there was none to detach.
        /// </summary>
        public bool UnlinkFromTargets()
        {
            ILiveLinkTarget[] targets = m_Link.Targets.ToArray();
            foreach (ILiveLinkTarget target in targets)
            {
                target.Link = null;
                m_Link.RemoveTarget(target);
            }
            return targets.Length > 0;
        }

        /// <summary>
        /// For "Scope" the text tells where the name is defined; other properties have none.
        /// </summary>
        public string GetToolTip(string propertyName)
        {
            if (propertyName != nameof(Scope) || !m_Link.Source.IsNamed)
            {
                return string.Empty;
            }
            return m_Link.Source.HasGlobalScope
                ? Messages.XlsNameIsDefinedAtWorkbookScope(m_Link.Source.Name)
                : Messages.XlsNameIsDefinedAtWorksheetScope(m_Link.Source.Name, m_Link.Source.Scope);
        }

        public int CompareTo(object obj)
        {
            return string.Compare(ValueUrl, ((RenderedLink)obj).ValueUrl, StringComparison.CurrentCulture);
        }

        public void Dispose()
        {
            m_Link.PropertyChanged -= LinkOnPropertyChanged;
        }

        private void ChangeSource(LiveLinkSource source)
        {
            m_Link.Source = source;
            if (AutoValidate && !SupressAutoValidation)
            {
                Validate(true, true);
            }
        }

        /// <summary>
        /// The link's properties are shown under the same names here, except Source, which is
        /// shown split up.
        /// </summary>
        private void LinkOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
