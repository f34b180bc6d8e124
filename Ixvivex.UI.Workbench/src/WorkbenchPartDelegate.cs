using System;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// Signature of a method that is called upon a <see cref="WorkbenchPartEventArgs"/>
    /// event.
    /// </summary>
    /// <param name="e"><see cref="WorkbenchPartEventArgs"/> object</param>
    public delegate void WorkbenchPartListener(WorkbenchPartEventArgs e);

    /// <summary>
    /// Signature of a method that is called upon a <see cref="StatusBarChangeEventArgs"/>
    /// Event.
    /// </summary>
    public delegate void OnSegmentsChange(Object sender, StatusBarChangeEventArgs e);


    /// <summary>
    /// Signature of a method that is called upon a <see cref="StatusBarChangeEventArgs"/>
    /// Event.
    /// </summary>
    public delegate void OnStatusChange(Object sender, StatusBarChangeEventArgs e);
}
