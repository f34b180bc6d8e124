using System.Collections.Generic;
using System.Drawing;

namespace Ixvivex.Core.Runtime
{
	/// <summary>
	/// A standard implementaion of <see cref="IProductProvider"/>.
	/// </summary>
	public class ProductProvider : IProductProvider
	{
		private readonly PlatformConfigurationProvider m_PlatformConfiguration
			= new PlatformConfigurationProvider();

		private readonly IDictionary<string, object> m_ProductProperties
			= new Dictionary<string, object>();


		/// <summary>
		/// Leaves ApplicationLaunchable null.
		/// </summary>
		public ProductProvider()
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="applicationLaunchable">The launchable to start the application with.</param>
		public ProductProvider(string applicationLaunchable)
		{
			// Writes into the owned configuration, which is created with its field before this
			// constructor body runs.
			PlatformConfiguration.ApplicationLaunchable = applicationLaunchable;
		}

		#region IProductProvider Members

		/// <summary>
		/// Override the name of the product.
		/// </summary>
		public string OverrideName { get; set; }

		/// <summary>
		/// Override the internal short name of the product.
		/// </summary>
		public string OverrideInternalName { get; set; }

		/// <summary>
		/// Override the company information.
		/// </summary>
		public string OverrideCompanyName { get; set; }

		/// <summary>
		/// A URL to the product home page.
		/// </summary>
		public string HomeUrl { get; set; }

		/// <summary>
		/// An email address for support inquiries.
		/// </summary>
		public string SupportEmailAddress { get; set; }

		/// <summary>
		/// Override the product icon.
		/// </summary>
		public Icon OverrideIcon { get; set; }

		/// <summary>
		/// Set to override the default of showing a splash screen on startup.
		/// </summary>
		public bool? OverrideShowSplashScreen { get; set; }

		/// <summary>
		/// Override the version information.
		/// </summary>
		public ProductVersion OverrideVersion { get; set; }

		/// <summary>
		/// Encapsulation of universal information about the product.
		/// </summary>
		/// <remarks>
		/// Implementers can use this object to store additional information about the
		/// product, such as marketing info, user interface information, etc.
		/// </remarks>
		public IDictionary<string, object> ProductProperties { get { return m_ProductProperties; } }

		/// <summary>
		/// Information on how to set up the platform for launch.
		/// </summary>
		public PlatformConfigurationProvider PlatformConfiguration { get { return m_PlatformConfiguration; } }

		/// <summary>
		/// The explicit interface member returns the same instance as the concrete
		/// PlatformConfiguration property.
		/// </summary>
		IPlatformConfigurationProvider IProductProvider.PlatformConfiguration
		{
			get { return m_PlatformConfiguration; }
		}
		#endregion
	}
}
