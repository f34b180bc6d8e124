/*
 * An editor that holds other editors and is configured with an IEditorResolver; editors can be
 * added, removed and looked up by instance or by id, with one settable default editor.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Editors
{
    [Experimental("Needs review.")]
    public interface IEditorContainer : IEditor, IConfigurable<IEditorResolver>
    {
        IEditor DefaultEditor { get; set; }

        IEnumerable<IEditor> Editors { get; }

        void Add(IEditor editor);
        void Remove(IEditor editor);

        bool Contains(IEditor editor);
        bool Contains(string editorId);

        IEditorResolver Resolver { get; }
    }
}
