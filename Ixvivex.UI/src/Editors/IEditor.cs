/*
 * Extends the viewer contract with editing: a single value or an array of values is edited under a
 * context string, with a CanEdit check for each shape.
 */
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.UI.Viewers;
using System.Diagnostics.CodeAnalysis;

namespace Ixvivex.UI.Editors
{
    [Experimental("Needs review.")]
    public interface IEditor : IViewer
    {
        void Edit(object value, string context);
        void Edit(object[] values, string context);

        bool CanEdit(object value);
        bool CanEdit(object[] values);

        bool IsCached { get; }

        void ClearBoundData();
    }
}
