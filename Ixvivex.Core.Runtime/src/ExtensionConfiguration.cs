/*
 * Holds the declaration of one extension, built either from explicit values or from an
 * ExtensionAttribute. The attribute constructor forwards to the value constructor and then adds
 * the attribute's configuration XML. Id and point id must be non-empty, while implementation,
 * configuration and filter end up as empty strings rather than null.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// The declaration of an extension, given by its values or by an <see cref="ExtensionAttribute"/>.
    /// </summary>
    public class ExtensionConfiguration : IExtensionConfiguration
    {
        public ExtensionConfiguration(string id, string bundleId, string name, string description, string pointId,
                                      string implementation, string filter)
        {
            // A null or empty id or point id throws, but bundle id, name and description may stay
            // null.
            if (string.IsNullOrEmpty(id))
                throw new StringArgumentException("id");
            if (string.IsNullOrEmpty(pointId))
                throw new StringArgumentException("pointId");

            Id = id;
            BundleId = bundleId;
            Name = name;
            Description = description;
            PointId = pointId;
            Implementation = implementation ?? string.Empty;
            // The value constructor never sets configuration XML; only the attribute constructor
            // or the public setter fills it.
            Configuration = string.Empty;
            Filter = filter ?? string.Empty;
        }

        /// <summary>
        /// Takes the values of an extension attribute, including its configuration XML.
        /// </summary>
        public ExtensionConfiguration(ExtensionAttribute attribute)
            : this(CheckNotNull(attribute).Id, attribute.BundleId, attribute.Name, attribute.Description, attribute.Point,
                   attribute.Implementation == null ? null : attribute.Implementation.AssemblyQualifiedName, null)
        {
            // This runs after the chained constructor has set the configuration to empty. A null
            // attribute never reaches this line because CheckNotNull throws while the base-call
            // arguments are evaluated.
            Configuration = attribute.Configuration ?? string.Empty;
        }

        private static ExtensionAttribute CheckNotNull(ExtensionAttribute attribute)
        {
            if (attribute == null)
                throw new ArgumentNullException("attribute");
            return attribute;
        }

        public string Id { get; private set; }

        public string BundleId { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string PointId { get; private set; }

        public string Implementation { get; private set; }

        public string Configuration { get; set; }

        public string Filter { get; private set; }

        public override string ToString()
        {
            return string.Format("{0} -> {1}", Id, PointId);
        }
    }
}
