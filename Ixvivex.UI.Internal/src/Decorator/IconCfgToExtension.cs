using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;
using System;
using System.Collections;

namespace Ixvivex.UI.Internal.Decorator
{
    [Experimental("Needs review and refactoring.")]
    public class IconCfgToExtension : IHierarchyDecorator
    {
        #region Implementation of IHierarchyDecorator

        /// <summary>
        /// Returns the type that can be decorated by this <see cref="IHierarchyDecorator"/>.
        /// </summary>
        Type IHierarchyDecorator.DecoratedType => typeof(IExtension);

        /// <summary>
        /// Returns whether this instance can decorate the specified object.
        /// </summary>
        /// <param name="decorated">The object to check decoration for.</param>
        /// <returns>true, if the object can be decorated by this instance.</returns>
        bool IHierarchyDecorator.CanDecorate(object decorated)
        {
            // Only extensions declared on the "ixvivex.ui.icons" point are decorated. Passing
            // null throws here, because GetType is called before any type test.
            return typeof(IExtension).IsAssignableFrom(decorated.GetType()) && ((IExtension)decorated).Point == "ixvivex.ui.icons";
        }

        /// <summary>
        /// Returns the children of the decorated object. Depending on implementation, the result sequence can be read-only.
        /// </summary>
        /// <param name="decorated">The object to return the decoration children for.</param>
        /// <returns>A sequence of children decorating the object.</returns>
        IEnumerable IHierarchyDecorator.GetChildren(object decorated)
        {
            var extension = (IExtension) decorated;
            // A new sequence of icon configurations is built from the extension's XML on every
            // call, so the children are not cached between calls.
            return extension.BuildConfigurationsFromXml<IconConfiguration>();
        }

        /// <summary>
        /// Returns whether the decorated object has any children.
        /// </summary>
        /// <param name="decorated">The object to get the children decoration of.</param>
        /// <returns>true, if the object has any children.</returns>
        bool IHierarchyDecorator.HasChildren(object decorated)
        {
            // The 'as' cast yields null for anything other than an IExtension, so a non-extension
            // argument throws here instead of returning false.
            return (decorated as IExtension).HasConfiguration;
        }

        #endregion Implementation of IHierarchyDecorator

        #region Implementation of IIdentifiable<string>

        /// <summary>
        /// Returns the identifier of this API component.
        /// </summary>
        string IIdentifiable<string>.Id => "ixvivex.ui.internal.hierarchyDecorators.iconCfg2Extension";

        #endregion
    }
}
