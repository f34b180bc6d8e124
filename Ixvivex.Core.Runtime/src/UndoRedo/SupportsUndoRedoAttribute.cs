using System;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    /// <summary>
    /// Attribute for marking components (commands, queries etc.) indicating if they support undo/redo
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class SupportsUndoRedoAttribute : Attribute
    {
        private readonly bool m_SupportsUndoRedo;

        public SupportsUndoRedoAttribute(bool supportsUndoRedo)
        {
            m_SupportsUndoRedo = supportsUndoRedo;
        }

        public bool SupportsUndoRedo
        {
            get { return m_SupportsUndoRedo; }
        }
    }
}
