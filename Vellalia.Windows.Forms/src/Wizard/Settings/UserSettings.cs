/*
 * Abstract serializable settings whose log path a derived class computes on first read; the cached
 * value is serialized with the object.
 */
using System;
using System.ComponentModel;
using Ixvivex.Core.Runtime.Globalization;
using Vellalia.Windows.Forms.Properties;

namespace Vellalia.Windows.Forms.Wizard.Settings
{
    [Serializable]
    [DefaultProperty("LogPath")]
    public abstract class UserSettings
    {

        string m_LogPath;
        [LocalizableDisplayName(typeof(Resources), "LogPath")]
        [Category("Internal"), Browsable(false), ReadOnly(true), Description("Log path location.")]
        public string LogPath
        {
            get
            {
                // A null or empty result is not cached, so InitializeLogPath runs again on the
                // next read.
                if (String.IsNullOrEmpty(m_LogPath))
                    m_LogPath = InitializeLogPath();
                return m_LogPath;
            }
        }

        protected abstract string InitializeLogPath();
    }
}
