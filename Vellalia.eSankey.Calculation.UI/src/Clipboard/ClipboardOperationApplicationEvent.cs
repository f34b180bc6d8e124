/*
 * Defines two clipboard events. The paste event carries the target model, a map between GUIDs and
 * a callback that opens a data stream by name. The copy event carries a model, the processes to
 * copy and the same kind of stream callback. Both only store their constructor arguments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.Clipboard
{
    public class PasteFromClipboard : ApplicationEvent
    {
        public ModelId ModelId { get; }

        public IDictionary<Guid, Guid> IdMapping { get; }

        /// <summary>
        /// Given a string, the callback returns a Stream; the event itself never calls it.
        /// </summary>
        public Func<string, Stream> GetDataStream { get; }


        public PasteFromClipboard(ModelId modelId, IDictionary<Guid, Guid> idMapping, Func<string, Stream> getDataStream)
        {
            ModelId = modelId;
            IdMapping = idMapping;
            GetDataStream = getDataStream;
        }
    }

    public class CopyToClipboard : ApplicationEvent
    {
        public ModelId ModelId { get; }

        public IEnumerable<ProcessId> ProcessIds { get; }

        public Func<string, Stream> GetDataStream { get; }

        public CopyToClipboard(ModelId modelId, IEnumerable<ProcessId> processIds, Func<string, Stream> getDataStream)
        {
            ModelId = modelId;
            ProcessIds = processIds;
            GetDataStream = getDataStream;
        }
    }
}
