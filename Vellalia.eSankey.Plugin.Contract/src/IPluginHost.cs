/*
 * Services a plugin reaches through the host: document lifecycle events, plus arrow, entry, flow,
 * process and unit lookups, all keyed by DocumentId. User-interface and clipboard access are also
 * provided.
 */
using Vellalia.eSankey.Plugin.Contract.DomainModel;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;
using Vellalia.eSankey.Plugin.Contract.UserInterface;
using Vellalia.eSankey.Plugin.Contract.UserInterface.Clipboard;

namespace Vellalia.eSankey.Plugin.Contract
{
    public interface IPluginHost
    {
        IDocumentService Documents { get; }
        IArrowService Arrows { get; }
        IEntryService Entries { get; }
        IFlowService Flows { get; }
        IProcessService Processes { get; }
        IUnitService Units { get; }

        IUserInterfaceService UserInterface { get; }
        IClipboardService ClipboardService { get; }
    }
}
