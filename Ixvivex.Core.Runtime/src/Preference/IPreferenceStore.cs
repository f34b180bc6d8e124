using System;
using System.ComponentModel;

namespace Ixvivex.Core.Runtime.Preference
{
    /// <summary>
    /// A store of preferences: an instance of a settings class, persisted per user.
    /// </summary>
    public interface IPreferenceStore : INotifyPropertyChanged, IDisposable
    {
        string Id { get; }

        /// <summary>
        /// Gets the settings instance holding the preferences.
        /// </summary>
        object GetInnerPreferences();

        void Save();
    }
}
