using System.Xml.Serialization;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Workbench
{
    /// <summary>
    /// This class is not in use. The concept of areas will be
    /// integrated into the already existing concept.
    /// </summary>
    [Experimental("Not in use. Will be part of improvements of area handling in IPageService")]
    public interface IWorkbenchAreaLayout : IXmlSerializable
    {
        /// <summary>
        /// Marked experimental and unused, like IWorkbenchArea, so no caller should depend on it
        /// yet.
        /// </summary>
        string ProviderId { get; }
    }
}
