using System.Diagnostics.CodeAnalysis;

namespace Vellalia.Windows.Forms
{
	/// <summary>
	/// represents the method that will handle the CurrentChanged event of a CurrentSettingChangedEventArgs
	/// </summary>
	public delegate void CurrentChangedEventHandler(object sender, CurrentSettingChangedEventArgs e);
}
