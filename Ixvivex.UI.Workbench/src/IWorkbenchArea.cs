using System.Xml.Serialization;
using System.Collections.Generic;

using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// EXPERIMENTAL: This development is highly experimental and subject
    /// to change. Do not use it.
    /// 
    /// This is not in use at the moment. Perhaps it will later
    /// be used to improve the already existing Area concept.
    /// </summary>
    [Experimental("Not in use. Will be part of improvements of area handling in IPageService")]
    public interface IWorkbenchArea : IXmlSerializable
    {
        /// <summary>
        /// Returns the area id.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Returns a collection which contains strings which determine
        /// which WorkbenchPart types can be assigned to this IWorkbenchArea.
        /// If the collection is empty, every type can be assigned.
        /// 
        /// Examples for this Ids: IEditorPartfor editors, IViewPart for views,
        /// IToolbarPart for toolbars and IStatusbarAreaPart for Info bars
        /// -- in general every type can be used to validate if a part can be
        /// assigned to that area.
        /// </summary>
        ICollection<string> PartTypes { get; }

        /// <summary>
        /// Returns a collection of nested (child) IWorkbenchArea objects.
        /// </summary>
        ICollection<IWorkbenchArea> NestedAreas { get; }
    }
}
