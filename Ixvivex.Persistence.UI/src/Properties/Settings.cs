using Ixvivex.Core.Runtime.Preference;

namespace Ixvivex.Persistence.UI.Properties
{
	/// <summary>
	/// The preferences of the database commands: the folder their file dialogs open on.
	/// </summary>
	[PreferenceStore(PersistenceUIConstants.PreferenceStoreId, PersistenceUIConstants.BundleId, typeof(Settings))]
	public sealed class Settings
	{
		public string InitialPath { get; set; }
	}
}
