/*
 * Test doubles that this test bundle adds to the platform in place of the workbench's own
 * contributions. Each double keeps its state in static fields, because the platform creates the
 * instances and the test cannot reach them. A test sets ReferenceId or NextResult before the
 * workbench acts, then reads Runs, Presented or Shown afterwards. The help activator raises
 * Activated with a reference to the test's id, and the dialog records itself and answers at once.
 * The drop handlers and the page service give fixed, predictable answers. Nothing in these classes
 * resets the static fields, so their values carry over between tests in one process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.DragDrop;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;
using Ixvivex.UI.Workbench;

// The test assembly is a bundle too (it lies in the bundle path): what its embedded bundle XML
// (bundle.xml) and these attributes register stands where the workbench's own contributions stand.
namespace Ixvivex.UI.Internal.Tests
{
    internal static class TestBundle
    {
        /// <summary>
        /// The owning bundle named in the HelpPresenter, DropHandler and Component attributes
        /// below; every contribution id there starts with this same text.
        /// </summary>
        public const string Id = "ixvivex.ui.internal.tests";
    }

    /// <summary>
    /// The executable of the test command: counts its runs.
    /// </summary>
    public class CountingExecutable : IExecutable
    {
        /// <summary>
        /// Static so a test can read it without the instance the platform created. It only ever
        /// grows, so a test compares the value before and after a run to count its own runs.
        /// </summary>
        public static int Runs;

        /// <summary>
        /// Ignores the arguments and always reports success, so a command bound to this executable
        /// never fails.
        /// </summary>
        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            Runs++;
            return ExecutionResult.CreateSuccess();
        }
    }

    /// <summary>
    /// The executable of the F1 help command.
    /// </summary>
    public class HelpRequestExecutable : IExecutable
    {
        /// <summary>
        /// A separate counter from CountingExecutable, so runs of the help command and runs of the
        /// plain command are counted apart.
        /// </summary>
        public static int Runs;

        public IExecutionResult Execute(IExecutionArguments arguments)
        {
            Runs++;
            return ExecutionResult.CreateSuccess();
        }
    }

    /// <summary>
    /// Keeps the help context data it was asked to present.
    /// </summary>
    [HelpPresenter("ixvivex.ui.internal.tests.help.presenter", TestBundle.Id, typeof(RecordingHelpPresenter))]
    public class RecordingHelpPresenter : IHelpPresenter
    {
        /// <summary>
        /// Holds only the latest data: each Present overwrites it, and it stays null until the
        /// first call.
        /// </summary>
        public static IHelpContextData Presented;

        /// <summary>
        /// The configuration is ignored, and the display methods below keep nothing.
        /// </summary>
        public void Configure(HelpPresenterConfigurationData cfg)
        {
        }

        /// <summary>
        /// Keeps the context's data rather than the context itself, so a test can inspect the help
        /// references that were asked for.
        /// </summary>
        public void Present(IHelpContext helpContext)
        {
            Presented = helpContext.HelpContextData;
        }

        public void RegisterHelpDisplay(string id, IHelpDisplay helpDisplay)
        {
        }

        public void UnregisterHelpDisplay(string id)
        {
        }

        /// <summary>
        /// Reports that no display is in use, consistent with RegisterHelpDisplay storing nothing.
        /// </summary>
        public bool UsingHelpDisplay(string id)
        {
            return false;
        }
    }

    /// <summary>
    /// Activates help for the reference the test sets.
    /// </summary>
    public class TestHelpContextActivator : IHelpContextActivator
    {
        /// <summary>
        /// Read at each Activate call, so changing it between activations changes the next data. A
        /// null value yields a reference whose Id is null.
        /// </summary>
        public static string ReferenceId;

        public void Configure(HelpContextActivatorConfigurationData cfg)
        {
        }

        /// <summary>
        /// Accepts any parameters, null included, so this activator never refuses activation.
        /// </summary>
        public bool CanActivate(IEnumerable<IParameter> parameters)
        {
            return true;
        }

        /// <summary>
        /// Passes null; the overload below does not look at its parameters.
        /// </summary>
        public void Activate()
        {
            Activate(null);
        }

        public void Activate(IEnumerable<IParameter> parameters)
        {
            // Builds fresh data on each call with exactly one HelpReference carrying ReferenceId.
            // Subscribers receive this data through ActivateEventArgs.
            var data = new HelpContextData { HelpReferences = new[] { new HelpReference { Id = ReferenceId } } };
            // With no subscriber the null-conditional call does nothing, so an activation before
            // anything listens is lost.
            Activated?.Invoke(this, new ActivateEventArgs(data));
        }

        public event EventHandler<ActivateEventArgs> Activated;

        /// <summary>
        /// Holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Stands for the workbench's dialogs: records what was shown and answers with NextResult.
    /// </summary>
    public class RecordingDialog : IMessageDialog, ICustomizableDialog, IDialogInitialize
    {
        /// <summary>
        /// Each modal show from any instance is appended here. Nothing in this class clears the
        /// list, so it accumulates across tests unless a test clears it.
        /// </summary>
        public static readonly List<RecordingDialog> Shown = new List<RecordingDialog>();
        /// <summary>
        /// Returned by every ShowModal and kept for later shows, so a test sets it before the
        /// dialog is shown to steer the decision.
        /// </summary>
        public static DecisionRequestResult NextResult = DecisionRequestResult.OK;

        /// <summary>
        /// Set by Dispose, so a test can check that whoever showed the dialog also disposed it.
        /// </summary>
        public bool Disposed;

        public string Id { get { return "recording"; } }
        public string Context { get; set; }
        public string Title { get; set; }
        public string MessageText { get; set; }
        public MessageDialogStyle Style { get; set; }
        public ButtonType[] Buttons { get; set; }
        public ButtonType SelectedButton { get; set; }
        public bool ShowDoNotDisplayAgain { get; set; }
        public IDialogAware Content { get; set; }
        public Icon Icon { get; set; }
        public DialogStartPosition StartPosition { get; set; }
        public bool AutomaticCloseOnButtonClick { get; set; }

        /// <summary>
        /// Records the dialog itself, so a test can read the Title, MessageText, Buttons and other
        /// values the caller set, then answers with NextResult without showing anything.
        /// </summary>
        public DecisionRequestResult ShowModal()
        {
            Shown.Add(this);
            return NextResult;
        }

        /// <summary>
        /// The owner is ignored, so both overloads record and answer the same way.
        /// </summary>
        public DecisionRequestResult ShowModal(object owner) { return ShowModal(); }
        public void Dispose() { Disposed = true; }

        /// <summary>
        /// Members the recording does not support throw NotSupportedException, so a call to one of
        /// them ends in that exception rather than in a default value.
        /// </summary>
        string IMessageBoxDialog.Content { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public void SetStyleFromSeverity(Severity severity) { throw new NotSupportedException(); }
        public void Close() { throw new NotSupportedException(); }
        public void Close(DecisionRequestResult result) { throw new NotSupportedException(); }
        public void Show() { throw new NotSupportedException(); }
        public void Show(object owner) { throw new NotSupportedException(); }
        public void SetButtonsFromPossibleDecisions(DecisionRequestResult defaultDecision, IEnumerable<DecisionRequestResult> possibleDecisions) { throw new NotSupportedException(); }
        public DecisionRequestResult DecisionRequestResult { get { throw new NotSupportedException(); } }
        public void ResetDecision() { throw new NotSupportedException(); }
        /// <summary>
        /// Plain auto-properties like this one only hold what is set on them.
        /// </summary>
        public bool FocusContentControl { get; set; }
        public void Reconfigure(ButtonType buttonType, string caption, DecisionRequestResult result) { throw new NotSupportedException(); }
        public void DisableButtons(params ButtonType[] buttons) { throw new NotSupportedException(); }
        public void EnableButtons(params ButtonType[] buttons) { throw new NotSupportedException(); }
        public bool IsButtonEnabled(ButtonType button) { throw new NotSupportedException(); }
        public bool DoNotDisplayAgain { get; set; }
        public Size MinimumSize { get; set; }
        public Size MaximumSize { get; set; }
        public bool Resizable { get; set; }
        public bool ShowControlBox { get; set; }
        public event EventHandler<DialogButtonClickedEventArgs> ButtonClicked;
        public event EventHandler<DialogClosingEventArgs> Closing;
        public event EventHandler<DialogContentChangedArgs> DialogContentChanged;
    }

    /// <summary>
    /// Stands for the workbench's dialog control adapter.
    /// </summary>
    public class TestDialogAdapter : IAdapter, IDialogAware
    {
        /// <summary>
        /// Reports object as the adapted type, and Adapt stores any adaptee without checking its
        /// type.
        /// </summary>
        public Type AdaptedType { get { return typeof(object); } }
        public object Adapted { get; private set; }
        public IDialog OwningDialog { get; private set; }
        /// <summary>
        /// The control is the adaptee itself; nothing wraps it.
        /// </summary>
        public object Control { get { return Adapted; } }

        public void Adapt(object adaptee)
        {
            Adapted = adaptee;
        }

        /// <summary>
        /// Only stores the dialog, so OwningDialog stays null until Configure has been called.
        /// </summary>
        public void Configure(IDialog owningDialog)
        {
            OwningDialog = owningDialog;
        }
    }

    /// <summary>
    /// Drops text into a list of strings, moving it.
    /// </summary>
    [DropHandler("ixvivex.ui.internal.tests.dropHandlers.text", TestBundle.Id, typeof(TextDropHandler))]
    public class TextDropHandler : IDropHandler
    {
        /// <summary>
        /// Virtual, so UpperTextDropHandler can register under its own id and priority while
        /// reusing CanHandle and CanDrop.
        /// </summary>
        public virtual string Id { get { return "ixvivex.ui.internal.tests.dropHandlers.text"; } }
        public virtual int Priority { get { return 1; } }
        /// <summary>
        /// CanDrop reports this value, so the subclass changes the allowed operation by overriding
        /// only this property.
        /// </summary>
        protected virtual DragDropOperations Operations { get { return DragDropOperations.Move; } }

        /// <summary>
        /// Accepts only a List&lt;string&gt; target whose dragged items are all strings. All
        /// returns true for empty data, so an empty drag is accepted. A TextReference item is not a
        /// string and fails the check.
        /// </summary>
        public bool CanHandle(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData)
        {
            return dropTarget.Target is List<string> && dragDropData.Data.All(data => data is string);
        }

        /// <summary>
        /// Allows the drop without looking at the target or the data; CanHandle does the selecting,
        /// and this answer only chooses the operation.
        /// </summary>
        public CanDragDropResult CanDrop(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData)
        {
            return CanDragDropResult.CreateAllowed(Operations);
        }

        /// <summary>
        /// Appends the items in drag order. The cast relies on CanHandle having accepted the data;
        /// a non-string item would throw InvalidCastException during enumeration.
        /// </summary>
        public virtual void PerformDrop(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData)
        {
            ((List<string>)dropTarget.Target).AddRange(dragDropData.Data.Cast<string>());
        }
    }

    /// <summary>
    /// Drops text in upper case, copying it; asked before the plain text handler.
    /// </summary>
    [DropHandler("ixvivex.ui.internal.tests.dropHandlers.upperText", TestBundle.Id, typeof(UpperTextDropHandler))]
    public class UpperTextDropHandler : TextDropHandler
    {
        public override string Id { get { return "ixvivex.ui.internal.tests.dropHandlers.upperText"; } }
        public override int Priority { get { return 2; } }
        /// <summary>
        /// Copy instead of the base's Move, so a test can tell from CanDrop's answer which handler
        /// took the drop.
        /// </summary>
        protected override DragDropOperations Operations { get { return DragDropOperations.Copy; } }

        /// <summary>
        /// Uses invariant upper casing, so the result does not depend on the current culture: "abc"
        /// becomes "ABC", and "i" becomes "I" in every culture.
        /// </summary>
        public override void PerformDrop(DropTarget dropTarget, DragDropOperation dragDropOperation, DragDropData dragDropData)
        {
            ((List<string>)dropTarget.Target).AddRange(dragDropData.Data.Cast<string>().Select(text => text.ToUpperInvariant()));
        }
    }

    /// <summary>
    /// A dragged object that stands for the text it converts to.
    /// </summary>
    public class TextReference : IConvertibleObject
    {
        /// <summary>
        /// Settable, so a test chooses the object this reference converts to; nothing is converted
        /// in this class.
        /// </summary>
        public object ConvertedObject { get; set; }
    }

    /// <summary>
    /// Stands for the workbench's page service: only the perspectives are asked for.
    /// </summary>
    [Component(typeof(IPageService), typeof(TestPageService), "ixvivex.ui.internal.tests.pageService", TestBundle.Id)]
    public class TestPageService : IPageService
    {
        /// <summary>
        /// Builds a new two-element array on each read, so a caller who changes an array does not
        /// change what the next read returns.
        /// </summary>
        public IEnumerable<PerspectiveConfiguration> AvailablePerspectives
        {
            get
            {
                return new[]
                           {
                               new PerspectiveConfiguration { Id = "ixvivex.ui.internal.tests.perspectives.analysis", Name = "Analysis" },
                               new PerspectiveConfiguration { Id = "ixvivex.ui.internal.tests.perspectives.modelling", Name = "Modelling" }
                           };
            }
        }

        /// <summary>
        /// The selection properties only hold values; the other members throw
        /// NotSupportedException.
        /// </summary>
        public bool SetSelectedPartOnFocusChange { get; set; }
        public IPage CreatePage(string perspectiveId) { throw new NotSupportedException(); }
        public IPage CreatePage(IPerspective perspective) { throw new NotSupportedException(); }
        public IWorkbenchPart Show(string partTypeId) { throw new NotSupportedException(); }
        public void Show(IWorkbenchPart part) { throw new NotSupportedException(); }
        public void Show(IViewPart view, Area area) { throw new NotSupportedException(); }
        public void Show(IViewPart view, IViewPart layoutPartner, IPartLayout layoutArgs) { throw new NotSupportedException(); }
        public IViewPart Show(string viewTypeId, string layoutPartnerId, IPartLayout layoutArgs) { throw new NotSupportedException(); }
        public void ClosePart(string partInstanceId) { throw new NotSupportedException(); }
        public void ClosePart(IWorkbenchPart part) { throw new NotSupportedException(); }
        public IWorkbenchPart SelectedPart { get; set; }
        public bool IsVisible(string partTypeId) { throw new NotSupportedException(); }
        public IPage CurrentPage { get { throw new NotSupportedException(); } }
        public ICollection<IViewPart> AvailableViews { get { throw new NotSupportedException(); } }
        public IPerspective CurrentPerspective { get { throw new NotSupportedException(); } }
        public bool TryGetPerspective(string perspectiveId, out IPerspective perspective) { throw new NotSupportedException(); }
        public void LoadPerspective(string perspectiveId) { throw new NotSupportedException(); }
        public void LoadPerspective(IPerspective perspective) { throw new NotSupportedException(); }
        public void AddUserPerspective(PerspectiveConfiguration perspectiveCfg) { throw new NotSupportedException(); }
        public void RemoveUserPerspective(string perspectiveId) { throw new NotSupportedException(); }
        public bool PerspectiveExists(string perspectiveId) { throw new NotSupportedException(); }
        public bool IsUserPerspective(string perspectiveId) { throw new NotSupportedException(); }
        public IPerspective CreatePerspectiveFromCurrentLayout(string id, string name, string description, string iconId) { throw new NotSupportedException(); }
        public event EventHandler<WorkbenchPartEventArgs> SelectedPartChanged;
        public event EventHandler<PerspectiveChangedEventArgs> PerspectiveChanged;
        public event EventHandler<CancelEventArgs> PartClosing;
    }

    /// <summary>
    /// A content provider, as the editors pass them to the multi-edit.
    /// </summary>
    public class NamedContentProvider : IContentProvider
    {
        /// <summary>
        /// Used only by ToString, so providers print as their names.
        /// </summary>
        private readonly string m_Name;

        public NamedContentProvider(string name)
        {
            m_Name = name;
        }

        /// <summary>
        /// Both Content and ParentContent are always null, so the provider carries nothing but its
        /// name.
        /// </summary>
        public object Content { get { return null; } }
        public object ParentContent { get { return null; } }
        public event EventHandler<EventArgs> ContentChanged;

        /// <summary>
        /// Returns the name given to the constructor, or null if null was passed.
        /// </summary>
        public override string ToString()
        {
            return m_Name;
        }
    }
}
