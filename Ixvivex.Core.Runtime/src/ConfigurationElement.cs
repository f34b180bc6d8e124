#region Using Directives

using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Diagnostics;
using Ixvivex.Core.Runtime.Xml.Serialization;

#endregion

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Base class supporting default implementation for <see cref="IConfigurationElement"/>
    /// to simplify configuration/bundle management.
    /// </summary>
    [ExtensionContract]
    public abstract class ConfigurationElement : XmlSerializableIdentifiable, IConfigurationElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationElement"/> class.
        /// </summary>
        protected ConfigurationElement()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationElement"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        protected ConfigurationElement(string id) : base(id)
        {
            
        }

        /// <summary>
        /// Gets the declaring extension.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public IExtension DeclaringExtension
		{
            // The setter is private so Configure is the only place it is assigned, which is what
            // enforces the write-once rule.
            get;
            private set;
        }

        /// <summary>
        /// Configures the specified declaring extension.
        /// </summary>
        /// <param name="declaringExtension">The declaring extension.</param>
        /// <exception cref="ArgumentNullException">if <paramref name="declaringExtension"/> is null</exception>
        public void Configure(IExtension declaringExtension)
		{
			// Null is rejected before the write-once check, so a null argument never uses up the
			// single allowed assignment.
			if (declaringExtension == null)
				throw new ArgumentNullException("declaringExtension");
			// Only the first call assigns; any later call, even with the same extension, throws
			// WriteOnceViolatedException.
			if (DeclaringExtension == null)
			{
			    DeclaringExtension = declaringExtension;
			}
			else
			{
				throw new WriteOnceViolatedException("declaringExtension");
			}
		}
    }
}
