using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Actions;
using System.ComponentModel;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Provides services related to the active <see cref="IWorkbenchPage"/>.
    /// </summary>
    [Experimental("No tests implemented")]
    public interface IPageService
    {
        /// <summary>
        /// Set this to <code>true</code> to automatically set the selected part as the current page's selection
        /// as soon as the focus changes to another part. This property is useful when implementing <see cref="ActionHandler">action handlers</see>.
        /// Default is <code>false</code>, selection has to be explicitly triggered.
        /// </summary>
        /// <see cref="ActionHandler.AsyncHandledWorkbenchContext"/>
        bool SetSelectedPartOnFocusChange { get; set; }

        /// <summary>
        /// Creates a page for the given perspective.
        /// </summary>
        IPage CreatePage(string perspectiveId);

        /// <summary>
        /// Overload for an already created perspective instance.
        /// </summary>
        IPage CreatePage(IPerspective perspective);
        
        /// <summary>
        /// Shows the part if one instance exists.
        /// </summary>
        /// <param name="partTypeId">Part type id of the part instance to show.</param>
        IWorkbenchPart Show(string partTypeId);

        /// <summary>
        /// Shows the part.
        /// </summary>
        /// <param name="part">View to show.</param>
        void Show(IWorkbenchPart part);

        /// <summary>
        /// Shows the view.
        /// </summary>
        /// <param name="view">View to show.</param>
        /// <param name="area">Relative to show this view.</param>
        void Show(IViewPart view, Area area);

        /// <summary>
        /// Shows the view.
        /// </summary>
        /// <param name="view">View to show.</param>
        /// <param name="layoutPartner">Area relative to show this view</param>
        /// <param name="layoutArgs">Parameters describing how and where to show</param>
        void Show(IViewPart view, IViewPart layoutPartner, IPartLayout layoutArgs);

        /// <summary>
        /// Shows the view.
        /// </summary>
        IViewPart Show(string viewTypeId, string layoutPartnerId, IPartLayout layoutArgs);

        /// <summary>
        /// Closes the part identified by its instance id, whether visible or not.
        /// </summary>
        /// <param name="partInstanceId">The part instance id of the part to close.</param>
        void ClosePart(string partInstanceId);

        /// <summary>
        /// Closes the part visible, whether visible or not.
        /// </summary>
        /// <param name="part">The part to close.</param>
        void ClosePart(IWorkbenchPart part);

        /// <summary>
        /// Gets or sets the selected part.
        /// </summary>
        IWorkbenchPart SelectedPart { get; set; }

        /// <summary>
        /// Is the part currently visible?.
        /// </summary>
        /// <param name="partTypeId">Id of the part to check.</param>
        /// <returns><code>true</code> if the part is visible.</returns>
        bool IsVisible(string partTypeId);

        /// <summary>Gets the current page instance.</summary>
        IPage CurrentPage { get; }

        /// <summary>Gets the list of available views which may be shown</summary>
        ICollection<IViewPart> AvailableViews { get; }

        /// <summary>
        /// Gets the current perspective instance
        /// </summary>
        IPerspective CurrentPerspective { get; }

        /// <summary>
        /// Gets the list of available perspectives.
        /// </summary>
        IEnumerable<PerspectiveConfiguration> AvailablePerspectives { get; }

        /// <summary>
        /// Returns false when no perspective has the given id.
        /// </summary>
        bool TryGetPerspective(string perspectiveId, out IPerspective perspective);

        /// <summary>
        /// Use this method to load and apply a pre-defined perspective of the workbench.
        /// </summary>
        /// <param name="perspectiveId">The id of the perspective to load as defined with a <code>perspective</code>
        /// configuration element.</param>
        void LoadPerspective(string perspectiveId);

        /// <summary>
        /// Applies an existing perspective instance instead of looking one up by id.
        /// </summary>
        void LoadPerspective(IPerspective perspective);
        /// <summary>
        /// User perspectives are stored separately from declared ones. IsUserPerspective
        /// distinguishes them.
        /// </summary>
        void AddUserPerspective(PerspectiveConfiguration perspectiveCfg);
        void RemoveUserPerspective(string perspectiveId);
        /// <summary>
        /// Checks whether a perspective with the given id exists.
        /// </summary>
        bool PerspectiveExists(string perspectiveId);
        bool IsUserPerspective(string perspectiveId);
        /// <summary>
        /// Like the page layout provider's capture, but it also sets a description and an icon id.
        /// </summary>
        IPerspective CreatePerspectiveFromCurrentLayout(string id, string name, string description, string iconId);

        event EventHandler<WorkbenchPartEventArgs> SelectedPartChanged;
        /// <summary>
        /// Raised when the current perspective changes, for example after LoadPerspective.
        /// </summary>
        event EventHandler<PerspectiveChangedEventArgs> PerspectiveChanged;
        /// <summary>
        /// Handlers may veto a part close by setting Cancel.
        /// </summary>
        event EventHandler<CancelEventArgs> PartClosing;
    }
}
