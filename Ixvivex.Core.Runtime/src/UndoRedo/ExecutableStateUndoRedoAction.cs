/*
 * Records a change of one object's executable flag as a reversible step. Redo applies the recorded
 * value and undo applies its negation, both through a call that raises no events. The object is
 * reported for synchronization only when it also implements ISyncable, and filters match it by
 * reference.
 */
using System;
using System.Collections.Generic;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime.UndoRedo
{
    public class ExecutableStateUndoRedoAction : IUndoRedoAction
    {
        private readonly IChangeExecutableState m_Executable;
        private readonly bool m_IsExecutable;

        public ExecutableStateUndoRedoAction(IChangeExecutableState executable, bool isExecutable)
        {
            if (executable == null)
                throw new ArgumentNullException("executable");

            m_Executable = executable;
            m_IsExecutable = isExecutable;
        }

        public void Undo()
        {
            // Undo assumes the flag held the opposite value before the change; a recorded true is
            // undone by setting false.
            m_Executable.SetExecutableWithoutRaisingEvents(!m_IsExecutable);
        }

        public void Redo()
        {
            m_Executable.SetExecutableWithoutRaisingEvents(m_IsExecutable);
        }

        public IEnumerable<ISyncable> Syncable
        {
            get
            {
                var syncable = m_Executable as ISyncable;

                if (syncable != null)
                    yield return syncable;
            }
        }

        public bool Matches(object filterObject)
        {
            return m_Executable == filterObject;
        }

        public override string ToString()
        {
            return String.Format("{0} [{1}]", m_Executable, m_IsExecutable);
        }
    }
}
