/*
 * Converts ids between the host contract and the calculation domain. Model and document ids pass
 * through their text form. The other host ids are turned into text and parsed as a Guid, so text
 * that is not a Guid throws FormatException. Going back, the domain id's Guid is wrapped directly.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.Arrows;
using Vellalia.eSankey.Calculation.DomainModel.Entries;
using Vellalia.eSankey.Calculation.DomainModel.Processes;
using Vellalia.eSankey.Calculation.DomainModel.Units;
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;
using Host = Vellalia.eSankey.Plugin.Contract.DomainModel;

namespace Vellalia.eSankey.Calculation.UI.Integration
{
    /// <summary>
    /// Translates between the host's ids and the calculation's. Both sides wrap the same Guid; a
    /// model is the host's document, known by the document's id text.
    /// </summary>
    internal static class HostIds
    {
        public static DocumentId ToDocument(ModelId modelId) => new DocumentId(modelId.ToString());
        public static ModelId ToModel(DocumentId documentId) => new ModelId(documentId.ToString());

        /// <summary>
        /// ToCalculation maps null to null. ToHost below reads id.Guid, so it needs a non-null id.
        /// </summary>
        public static ProcessId ToCalculation(Host.ProcessId id) => id == null ? null : new ProcessId(Guid.Parse(id.ToString()));
        public static ArrowId ToCalculation(Host.ArrowId id) => id == null ? null : new ArrowId(Guid.Parse(id.ToString()));
        public static EntryId ToCalculation(Host.EntryId id) => id == null ? null : new EntryId(Guid.Parse(id.ToString()));
        public static UnitId ToCalculation(Host.UnitId id) => id == null ? null : new UnitId(Guid.Parse(id.ToString()));
        public static UnitTypeId ToCalculation(Host.UnitTypeId id) => id == null ? null : new UnitTypeId(Guid.Parse(id.ToString()));

        public static Host.ProcessId ToHost(ProcessId id) => new Host.ProcessId(id.Guid);
        public static Host.ArrowId ToHost(ArrowId id) => new Host.ArrowId(id.Guid);
        public static Host.EntryId ToHost(EntryId id) => new Host.EntryId(id.Guid);
        public static Host.UnitId ToHost(UnitId id) => new Host.UnitId(id.Guid);
        public static Host.UnitTypeId ToHost(UnitTypeId id) => new Host.UnitTypeId(id.Guid);
    }
}
