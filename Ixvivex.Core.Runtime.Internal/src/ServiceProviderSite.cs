using System;
using System.ComponentModel;

namespace Ixvivex.Core.Runtime.Internal
{

	/// <summary>
	/// This is an implementation of the <see cref="ISite"/> interface. It allow Windows
	/// Forms controls to get services that they are in detached form. This class allows
	/// the service provider (the one implementing the service, i.e. the extension) to hand
	/// over a control, which can access services later.
	/// </summary>
	internal sealed class ServiceProviderSite : ISite
	{
		private readonly IServiceProvider m_ServiceProvider;

		public ServiceProviderSite(IServiceProvider serviceProvider) {
			m_ServiceProvider = serviceProvider;
		}

		#region Implementation of ISite

		/// <summary>
		/// No component, container or design mode is attached: this site only forwards service
		/// lookups.
		/// </summary>
		public IComponent Component {
			get { return null; }
		}

		public IContainer Container {
			get { return null; }
		}

		public bool DesignMode {
			get { return false; }
		}

		public string Name {
			get; 
			set;
		}

		#endregion

		#region Implementation of IServiceProvider

		/// <summary>
		/// Every lookup goes to the provider given at construction; a null provider fails here, not
		/// in the constructor.
		/// </summary>
		public object GetService(Type serviceType) {
			return m_ServiceProvider.GetService(serviceType);
		}

		#endregion
	}

}
