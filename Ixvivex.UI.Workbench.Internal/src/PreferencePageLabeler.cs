using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.Preference;

namespace Ixvivex.UI.Workbench.Internal
{
	/// <summary>
	/// Labels the preference pages in the preferences' navigator: a page shows under its name.
	/// </summary>
	internal sealed class PreferencePageLabeler : LabelDecorator<IPreferencePage>
	{
		protected override string GetName(IPreferencePage decorated)
		{
			return decorated.Name;
		}
	}
}
