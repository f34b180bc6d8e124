namespace Ixvivex.UI.Navigator 
{
	/// <summary>Factory that creates instances of INavigators.</summary>
	/// <seealso cref="INavigator"/>
	public interface INavigatorFactory
	{
		/// <summary>Creates a new <see cref="INavigator"/>.</summary>
		/// <param name="navigatorConfigurationId">A id of a registered <see cref="NavigatorConfiguration"/>.</param>
		/// <returns>New <see cref="INavigator"/> instance.</returns>
		INavigator CreateNavigator(string navigatorConfigurationId);

		/// <summary>Creates a new <see cref="INavigator"/>.</summary>
		/// <param name="configuration">Instances of the <see cref="NavigatorConfiguration"/> to be used to configure a to be constructed navigator.</param>
		/// <returns>New <see cref="INavigator"/> instance.</returns>
		INavigator CreateNavigator(NavigatorConfiguration configuration);
	}
}
