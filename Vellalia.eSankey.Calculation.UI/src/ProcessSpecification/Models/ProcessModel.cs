/*
 * Holds the id and name of a process and never changes them; equality and hashing use the id
 * alone, so the model can key a dictionary whatever its name.
 */
using System;
using Vellalia.eSankey.Calculation.DomainModel.Processes;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    /// <summary>
    /// A process as the specification dialogs show it. Two models of the same process are equal.
    /// </summary>
    public class ProcessModel : IEquatable<ProcessModel>
    {
        public ProcessModel(ProcessId id, string name)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            // A null name is kept as an empty string, which ToString then returns.
            Name = name ?? string.Empty;
        }

        public ProcessId Id { get; }

        public string Name { get; }

        public bool Equals(ProcessModel other)
        {
            // A null other gives false, and names are not compared: models with the same id and
            // different names are equal.
            return !(other is null) && Id.Equals(other.Id);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ProcessModel);
        }

        public override int GetHashCode()
        {
            // The hash uses the id only, which matches Equals.
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
