/*
 * Exposes four user-scoped editor settings through ApplicationSettingsBase. Each property reads,
 * and where it has a setter writes, the base indexer under a key equal to its own name. Each
 * property's first-use value comes from the string in its DefaultSettingValue attribute.
 * FileExtensionFilters has only a getter, so it cannot be replaced through this class.
 */
using System;
using System.Configuration;

namespace Vellalia.SyntaxEditor.Settings
{
    [Serializable]
    public sealed class ControlSettings : ApplicationSettingsBase
    {
        [UserScopedSetting]
        [DefaultSettingValueAttribute("All Files|*.*")]
        public string DefaultFileExtension
        {
            get
            {
                // The indexer key must match a declared settings property name exactly; a misspelt
                // key makes ApplicationSettingsBase throw SettingsPropertyNotFoundException at run
                // time rather than failing to compile.
                return ((string)(this["DefaultFileExtension"]));
            }
            set
            {
                this["DefaultFileExtension"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValueAttribute("All Files|*.*;;C# Files|*.cs;;C++ Files|*.cpp;;C Files|*.c,*.h;;Text Files|*.txt")]
        public FileExtensionFilterCollection FileExtensionFilters
        {
            get
            {
                return ((FileExtensionFilterCollection)(this["FileExtensionFilters"]));
            }
        }

        [UserScopedSetting]
        [DefaultSettingValueAttribute("true")]
        public bool ShowLineNumbers
        {
            get
            {
                return ((bool)(this["ShowLineNumbers"]));
            }
            set
            {
                this["ShowLineNumbers"] = value;
            }
        }

        [UserScopedSetting]
        [DefaultSettingValueAttribute("false")]
        public bool LineNumbersOnGutter
        {
            get
            {
                return ((bool)(this["LineNumbersOnGutter"]));
            }
            set
            {
                this["LineNumbersOnGutter"] = value;
            }
        }
    }
}
