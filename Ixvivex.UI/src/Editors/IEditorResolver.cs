/*
 * Chooses editors by value type and context string: it can return a single editor, all editor ids
 * or the active ones, a default editor id or container id, and check which editors a container
 * accepts.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Editors
{
    [Experimental("Needs review.")]
    public interface IEditorResolver
    {
        bool Accepts(IEditorContainer container, IEditor editor);

        IEditor ResolveSingleEditor(Type type, string context);

        IList<string> ResolveAllEditorIds(Type type);
        IList<string> ResolveAllActiveEditorIds(Type type);

        IEditor ResolveEditor(string id);

        string ResolveDefaultEditorId(Type type, string context);
        IEditor ResolveDefaultEditor(IEnumerable<IEditor> editors, string defaultEditorId);

        string ResolveDefaultEditorContainerId(Type type, string context);

        /// <summary>
        /// The bool result is paired with an out editor, so callers can test and fetch a match in
        /// one call.
        /// </summary>
        bool ContainsEditor(IEnumerable<IEditor> editors, string id, out IEditor editor);

        bool TryGetTypeEditorAssociations(Type type, out IList<string> editorIds);

        void Reset();
    }
}
