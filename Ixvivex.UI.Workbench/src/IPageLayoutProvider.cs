using System;
using System.Collections.Generic;
using Ixvivex.UI.Actions;
using Ixvivex.Core.Runtime;
using System.ComponentModel;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Arranges parts on a page and reports the currently selected part. The hierarchy decorator
    /// ids below must match their registered decorators.
    /// </summary>
    public interface IPageLayoutProvider : IRuntimePart, IIdentifiable<string>
    {
        #region properties

        /// <summary>
        /// Used to build the toolbars of the parts this provider lays out.
        /// </summary>
        IToolbarFactory ToolbarFactory { get; set; }

        #region hierarchy decorators
        
        [HierarchyDecorator("page2PageLayoutProvider")]
        IPage Page { get; }
        
        [HierarchyDecoratorCategory("Available Views", "availableViews")]
        ICollection<IViewPart> AvailableViews { get; }

        [HierarchyDecoratorCategory("Visible Parts", "visibleParts")]
        ICollection<IWorkbenchPart> VisibleParts { get; }

        #endregion

        /// <summary>
        /// Layout areas of the page. Show and GetContainingArea refer to these areas.
        /// </summary>
        ICollection<Area> Areas { get; }

        /// <summary>
        /// May change as focus moves between parts. SelectedPartChanged reports each change.
        /// </summary>
        [HierarchyDecorator("selectedPart")]
        IWorkbenchPart SelectedPart { get; }

        IWorkbenchConfiguration WorkbenchConfiguration { get; set; }

        /// <summary>
        /// The current layout in serializable form. Perspectives are created from it by
        /// CreatePerspectiveFromCurrentPage.
        /// </summary>
        IPageLayout PageConfiguration { get; }

        #endregion
        #region events

        /// <summary>
        /// The argument's Part may be null, for example when no part is selected.
        /// </summary>
        event EventHandler<WorkbenchPartEventArgs> SelectedPartChanged;


        #endregion

        #region functions

        /// <summary>
        /// Shows the part if someone contributed it to the page provider.
        /// </summary>
        /// <param name="part">View to show.</param>
        void Show(IWorkbenchPart part);

        /// <summary>
        /// Shows the view.
        /// </summary>
        /// <param name="view">View to show.</param>
        /// <param name="area">Returns area containing view.</param>
        void Show(IViewPart view, Area area);

        /// <summary>
        /// Shows the view.
        /// </summary>
        /// <param name="view">View to show.</param>
        /// <param name="layoutPartner">Area relative to show this view</param>
        /// <param name="layoutArgs">Parameters describing how and where to show</param>
        void Show(IViewPart view, IViewPart layoutPartner, IPartLayout layoutArgs);

        /// <summary>
        /// Returns the area that contains the part
        /// </summary>
        /// <param name="part"></param>
        /// <returns></returns>
        Area GetContainingArea(IWorkbenchPart part);

        /// <summary>
        /// Hides the IWorkbench part.
        /// </summary>
        /// <param name="part">View to hide.</param>
        void Hide(IWorkbenchPart part);
        /// <summary>
        /// Close the IWorkbench part.
        /// </summary>
        /// <param name="part">View to hide.</param>
        void Close(IWorkbenchPart part);

        /// <summary>
        /// Captures the current arrangement as a new perspective with the given name and id.
        /// </summary>
        IPerspective CreatePerspectiveFromCurrentPage(string name, string id);
        /// <summary>
        /// Builds a perspective from a declared perspective configuration.
        /// </summary>
        IPerspective CreatePerspectiveFromExtension(PerspectiveConfiguration extension);

        /// <summary>
        /// Rearranges the page to match the given perspective.
        /// </summary>
        void ApplyPerspective(IPerspective perspective);

        /// <summary>
        /// Handlers can cancel a part close through CancelEventArgs.Cancel.
        /// </summary>
        event EventHandler<CancelEventArgs> PartClosing;
        #endregion
    }
}
