using System;
using System.Collections.Generic;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// EXPERIMENTAL: This development is highly experimental and subject
    /// to change. Do not use it.
    /// 
    /// This not in us at the moment. Should determine preferred
    /// area for opened views.
    /// </summary>
    [Experimental("This not in us at the moment. Should determine preferred area for opened views")]
    public interface IWorkbenchPartLayout
    {
        /// <summary>
        /// EXPERIMENTAL: This development is highly experimental and subject
        /// to change. Do not use it.
        /// 
        /// This is not in us at the moment. Should determine preferred
        /// area for opened views.
        /// </summary>
        Queue<String> PreferredAreas { get; }
    }
}
