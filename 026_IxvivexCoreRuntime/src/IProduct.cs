using System;

using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Represents an abstract product (this could be either an application or a set of applications)
    /// that can be started on top of the core runtime platform.
    /// </summary>
    [Experimental("DEPRECATED")]
    public interface IProduct
    {
        /// <summary>
        /// Gets the product identifier that uniquely identifies this product instance.
        /// </summary>
        [Experimental]
        string Id { get; }

        /// <summary>
        /// Gets the brand name of this product.
        /// </summary>
        string BrandName { get; }

        /// <summary>
        /// Gets the trademark name of this product.
        /// </summary>
        [Newest("v10.0.26.262")]
        string TrademarkName { get; }

        /// <summary>
        /// Gets the product family name.
        /// </summary>
        string FamilyName { get; }

        /// <summary>
        /// Gets the edition name of this current product instance.
        /// </summary>
        [Stable]
        string EditionName { get; }

        /// <summary>
        /// Gets the name of this current product instance.
        /// </summary>
        [Stable]
        string Name { get; }

        /// <summary>
        /// Gets the (globally) fully qualified product name including its version.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the product family display name - referring to the product's version name.
        /// </summary>
        string FamilyDisplayName { get; }

        /// <summary>
        /// Gets the brief description of this product instance.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the branded logo URI (unified resource identifier).
        /// </summary>
        string Logo { get; }

        /// <summary>
        /// Gets the splash-screen URI.
        /// </summary>
        string SplashScreen { get; }

        /// <summary>
        /// Gets the product version of this current product instance.
        /// The version is combined of Major, Minor, Micro and Patch.
        /// This is the officially version number shown to the customer sites.
        /// In the about box under the tab "version and license".
        /// </summary>
        [Stable]
        int[] Version { get; }

        /// <summary>
        /// Returns whether the given product property value is set or not.
        /// The lookup is not case sensitive, hence the string "apiAssemblies"
        /// is equal to the string "APIassemblies".
        /// Empty property defined is false, null property defined
        /// is true, a null property value is not autodetected as being
        /// defined unless its defined to be null.
        /// </summary>
        /// <param name="property">The property name.</param>
        /// <returns>True when defined, otherwise false.</returns>
        bool IsDefined( string property );

        /// <summary>
        /// Returns whether the given product property value is set or not.
        /// The lookup is not case sensitive, hence the string "apiAssemblies"
        /// is equal to the string "APIassemblies".
        /// Empty property defined is false, null property defined
        /// is true, a null property value is not autodetected as being
        /// defined unless its defined to be null.
        /// </summary>
        /// <param name="property">The property name.</param>
        /// <param name="defined">True when defined, otherwise false.</param>
        void IsDefined( string property, out bool defined );

        /// <summary>
        /// Gets a typed value of a given product property.
        /// If the property is not defined then an exception is about to be thrown.
        /// The lookup is not case sensitive, hence the string "apiAssemblies"
        /// is equal to the string "APIassemblies".
        /// Two underscores in a property name will usually mean something like this,
        /// i.e. the property name 'distribution__brand' is equal to the xml value of
        /// the "distribution/brand". Lookups will get matched by 
        /// this structure resolval so the string "Distribution.Brand" will map us to this property.
        /// </summary>
        /// <param name="property">The property name.</param>
        [Stable]
        T GetProperty<T>( string property ) where T : struct;

        /// <summary>
        /// Gets a typed value of a given product property.
        /// If the property is not defined then an exception is about to be thrown.
        /// The lookup is not case sensitive, hence the string "apiAssemblies"
        /// is equal to the string "APIassemblies".
        /// Two underscores in a property name will usually mean something like this,
        /// i.e. the property name 'distribution__brand' is equal to the xml value of
        /// the "distribution/brand". Lookups will get matched by 
        /// this structure resolval so the string "Distribution.Brand" will map us to this property.
        /// </summary>
        /// <param name="property">The property name.</param>
        [Stable("Should be reimplemented to unified properties.")]
        string GetProperty( string property );

        /// <summary>
        /// Gets a typed value of a given product property.
        /// If the property is not defined then an exception is about to be thrown.
        /// The lookup is not case sensitive, hence the string "apiAssemblies"
        /// is equal to the string "APIassemblies".
        /// Two underscores in a property name will usually mean something like this,
        /// i.e. the property name 'distribution__brand' is equal to the xml value of
        /// the "distribution/brand". Lookups will get matched by 
        /// this structure resolval so the string "Distribution.Brand" will map us to this property.
        /// </summary>
        /// <param name="property">The property name.</param>
        [Stable]
        T GetProperty<T>( string property, T defaultValue );

        /// <summary>
        /// Gets a typed value of a given product property.
        /// If the property is not defined then an exception is about to be thrown.
        /// The lookup is not case sensitive, hence the string "apiAssemblies"
        /// is equal to the string "APIassemblies".
        /// Two underscores in a property name will usually mean something like this,
        /// i.e. the property name 'distribution__brand' is equal to the xml value of
        /// the "distribution/brand". Lookups will get matched by 
        /// this structure resolval so the string "Distribution.Brand" will map us to this property.
        /// </summary>
        /// <param name="property">The property name.</param>
        [Stable("Should be reimplemented to unified properties.")]
        string GetProperty( string property, string defaultValue );

        /// <summary>
        /// Returns whether the platform runs on a evaluation environment.
        /// </summary>
        [Obsolete("Use GetProperty(ProductPropertyNames.IsEvaluationVersion) instead.")]
        bool IsEvaluationVersion { get; }

        /// <summary>
        /// Returns whether the platform runs on a production environment.
        /// </summary>
        [Obsolete("Use GetProperty(ProductPropertyNames.IsProductionVersion) instead.")]
        bool IsProductionVersion { get; }

        /// <summary>
        /// Returns whether the platform runs on a development environment.
        /// </summary>
        [Obsolete("Use GetProperty(ProductPropertyNames.IsDevelopmentVersion) instead.")]
        bool IsDevelopmentVersion { get; }

        /// <summary>
        /// Returns the configuration key of the product e.g. "release"
        /// or "debug". NEW: or "toolset" or "deployment".
        /// </summary>
        [Obsolete("Use GetProperty(ProductPropertyNames.Confgiuration) instead.")]
        string Configuration { get; }
    }
}
