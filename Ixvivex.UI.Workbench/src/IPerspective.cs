/*
 * Identifiable runtime perspective with a name, an editable description and icon id, a page
 * layout, and the id of its page layout provider.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench
{
    public interface IPerspective : IRuntimePart, IIdentifiable<string>
    {
        #region hierarchy decorators

        [HierarchyDecorator("pageLayout2Perspective")]
        IPageLayout PageLayout { get; }

        [HierarchyDecoratorCategory("All contained areas", "allAreas2Perspective")]
        ICollection<Area> Areas { get; }

        #endregion
        string Name { get; }
        string Description { get; set; }
        string IconId { get; set; }
        string PageLayoutProviderId { get; }
        /// <summary>
        /// Both lookups use the try pattern: the bool result says whether a match exists, and the
        /// out parameter returns the area that matched.
        /// </summary>
        bool ContainesArea(string areaName, out Area area);

        bool ContainesContentType(string typeId, out Area area);
    }
}
