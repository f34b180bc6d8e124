/*
 * Toolbar that is both a workbench part and a collection of actions. It carries a WinForms control
 * widget and can look up an action by id.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixvivex.UI.Actions;
using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Workbench
{
    public interface IToolbarPart : IWorkbenchPart, IRuntimePart, IIdentifiable<string>, IDisposable, ICollection<IAction>
    {
        ToolbarType ToolbarType { get; }

        Control Widget { get; set; }

        bool TryGetAction(string actionId, out IAction action);
    }
}
