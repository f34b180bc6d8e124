namespace Ixvivex.Core.Runtime.Preference
{
    /// <summary>
    /// Gives access to the preference stores and pages.
    /// </summary>
    public interface IPreferenceService
    {
        IPreferenceStore GetStore(string id);

        bool TryGetStore(string id, out IPreferenceStore store);

        bool HasStore(string id);

        IPreferencePage[] GetRootPages();
    }
}
