using System;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// A storage place a stock reference of a specification may point to.
    /// </summary>
    public class StorageModel
    {
        public StorageModel(ProcessId id, string name)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Name = name ?? string.Empty;
        }

        public ProcessId Id { get; }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
