namespace Ixvivex.Core.Utilities
{
    using System.Collections;

    /// <summary>
    /// Defines an interface for collections of weak references.
    /// </summary>
    public interface IWeakReferenceCollection : ICollection
    {
        /// <summary>
        /// Removes references to objects that have been garbage collected.
        /// </summary>
        void RemoveDeadReferences();
    }
}
