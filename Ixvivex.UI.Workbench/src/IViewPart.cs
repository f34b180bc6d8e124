using System;

using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// A view part is also a selection provider, so other parts can react to what the user selects
    /// in it.
    /// </summary>
    public interface IViewPart : IWorkbenchPart, ISelectionProvider, IConfigurable<ISelectionProvider>
    {
        IView View { get; }

        bool Selected { get; }

        event EventHandler SelectionReceived;

        event EventHandler SelectionLost;

        [Experimental("testing")]
        bool Dirty { get; set; }

        [Experimental("testing")]
        void HandleDirtyState();

        /// <summary>
        /// Matters because several views may share one TypeId from IWorkbenchPart.
        /// </summary>
        bool SingleInstance { get; }

        string IconId { get; }

        System.Collections.Generic.ICollection<IToolbarPart> Toolbars { get; }

        string ConfigurationXml { get; }

        [Experimental("Reconsider this or document accordingly")]
        System.Collections.Generic.IDictionary<string, string> ConfigurationBag { get;  }
    
        /// <summary>
        /// Works together with SelectionReceived and SelectionLost when the view gains focus.
        /// </summary>
        bool RaiseSelectionOnFocus { get; set; }

        /// <summary>
        /// If this property returns TRUE, then the user cannot close the 
        /// view with the close button.
        /// 
        /// EXPERIMENTAL: This development is highly experimental and subject
        /// to change.
        /// </summary>
        [Experimental]
        bool DisableClose { get;  }

        void Hide();

        /// <summary>
        /// Paired with Hide; see the Recovering and Recovered states in WorkbenchPartState.
        /// </summary>
        void Recover();
    }
}
