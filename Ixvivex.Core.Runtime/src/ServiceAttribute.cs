using System;
using System.Globalization;
using System.Text;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;


namespace Ixvivex.Core.Runtime {

    /// <summary>
    /// Serves as a base class to mark a class as a service. To be used directly or through derived classes.
    /// </summary>
    ///
    /// <threadsafety static="true" instance="false"/>
    /// <seealso cref="ExtensionAttribute"/>
    [Stable]
    [BaseTypeRequired( typeof( IService ) )]
    [AttributeUsage( AttributeTargets.Class, AllowMultiple = false, Inherited = false )]
    public sealed class ServiceAttribute : ExtensionAttribute {
        /// <summary>
        /// Allocates and initializes a service attribute.
        /// </summary>
        /// <param name="serviceInterface">The type of the service.</param>
        /// <param name="implementation">The type of the implementing class.</param>
        /// <param name="id">The unique identifier of the service.</param>
        /// <param name="bundleId">The identifier of the bundle where the service was declared.</param>
        /// <exception cref="ArgumentNullException"><paramref name="serviceInterface"/> is <see langword="null"/>.</exception>
        public ServiceAttribute( Type serviceInterface, Type implementation, string id, string bundleId )
            : base( id, bundleId, "ixvivex.core.runtime.services", implementation ) {
            // The base constructor has already run by the time this check executes. A null
            // interface would make Configuration unusable.
            if ( serviceInterface == null ) {
                throw new ArgumentNullException( "serviceInterface" );
            }
            m_ServiceInterface = serviceInterface;
        }

        /// <summary>
        /// Gets the type of the service interface.
        /// </summary>
        public Type ServiceInterface {
            get { return m_ServiceInterface; }
        }

        #region XmlSerializable Members

        /// <summary>
        /// Gets or sets the XML representation of this service.
        /// </summary>
        /// <returns>The service's XML representation.</returns>
        public override string Configuration {
            get {
                // Built once and cached, for example "<service interface='I' implementation='C'
                // id='x' />". A value set through the setter is returned as given; setting null
                // makes the next read rebuild it.
                if ( m_Configuration == null ) {
                    StringBuilder builder = new StringBuilder();
                    builder.Append( string.Format( CultureInfo.InvariantCulture,
                                                   "<service interface='{0}' implementation='{1}' id='{2}' />",
                                                   Utils.GetImplementationName( ServiceInterface ),
                                                   Utils.GetImplementationName( Implementation ),
                                                   Id ) );
                    m_Configuration = builder.ToString();
                }
                return m_Configuration;
            }
            set { m_Configuration = value; }
        }

        #endregion

        #region Fields

        private readonly Type m_ServiceInterface;
        private string m_Configuration;

        #endregion
    }
}
