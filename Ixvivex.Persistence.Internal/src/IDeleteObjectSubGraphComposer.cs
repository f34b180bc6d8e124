namespace Ixvivex.Persistence.Internal
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Ixvivex.Core.Utilities;

    using Iesi.Collections;

    using NHibernate.Metadata;

    /// <summary>
    /// Builds the set of objects a delete touches, grouped by type, and finds objects whose
    /// references must be handled when a target is deleted.
    /// </summary>
    internal interface IDeleteObjectSubGraphComposer : IDeleteInstanceStatus
    {
        /// <summary>
        /// Gets or sets the class metadata.
        /// </summary>
        /// <value>
        /// The class metadata.
        /// </value>
        IDictionary<string, IClassMetadata> ClassMetadata { get; set; }

        /// <summary>
        /// Gets the delete sub graph.
        /// </summary>
        /// <value>
        /// The delete sub graph.
        /// </value>
        DefaultValueDictionary<Type, ISet> DeleteSubGraph { get; }

        /// <summary>
        /// Adds the set to graph.
        /// </summary>
        /// <param name="setOfObjects">The set of objects.</param>
        /// <returns>
        /// A set of objects.
        /// </returns>
        ISet AddSetToGraph(ISet setOfObjects);

        /// <summary>
        /// Adds the object to graph.
        /// </summary>
        /// <param name="o">The object.</param>
        /// <returns>
        /// A set of objects.
        /// </returns>
        ISet AddObjectToGraph(object o);

        /// <summary>
        /// Objects the requested for deletion.
        /// </summary>
        /// <returns>A stack.</returns>
        Stack ObjectsRequestedForDeletion();

        /// <summary>
        /// Gets the object that have props that reference a deleted object.
        /// </summary>
        /// <returns>
        /// A hash set of objects.
        /// </returns>
        ICollection<object> GetObjectsWithReferencesToDeletedObjects();

        /// <summary>
        /// Gets the handlers for object with nullable references.
        /// </summary>
        /// <param name="o">The object.</param>
        /// <returns>
        /// A set of rule.
        /// </returns>
        Iesi.Collections.Generic.ISet<IDeleteRule> GetHandlersForObjectWithNullableReferences(object o);
    }
}
