using Ixvivex.Core.Runtime;
using Ixvivex.UI.Dialogs;
using Ixvivex.UI.WinForms.Properties;

namespace Ixvivex.UI.WinForms
{
    /// <summary>
    /// Reads and writes the per-context "do not show again" choices kept in the user-scoped
    /// DoNotDisplayAgain setting.
    /// </summary>
    public static class DoNotShowAgainSettingsAccessor
    {
        /// <summary>
        /// Returns true only when the context has an entry equal to Positive. A missing settings
        /// object or a missing entry both read as false.
        /// </summary>
        public static bool GetDoNotShowAgainForContext(string context)
        {
            if (Settings.Default.DoNotDisplayAgain == null)
            {
                return false;
            }

            DecisionRequestResult foundStatus;
            return (Settings.Default.DoNotDisplayAgain.Settings.TryGetValue(context, out foundStatus) && foundStatus == DecisionRequestResult.Positive);
        }

        /// <summary>
        /// Sets the do not show dialog mode value for a specific context to the desired value.
        /// </summary>
        /// <param name="context">The context for which to set the DoNotShowDialog value.</param>
        /// <param name="value">Value for the DoNotShowDialog mode. Boolean.</param>
        public static void SetDoNotShowAgainForContext(string context, bool value)
        {
            //this is necessary when the do not show again check box is checked for the first time (Settings file does not contain the generic type data structure in this cited)
            if (Settings.Default.DoNotDisplayAgain == null)
            {
                Settings.Default.DoNotDisplayAgain = new DoNotShowAgainSettings();
            }

            // Only Positive is ever stored. Clearing the choice removes the entry instead of
            // storing another value.
            if (value)
            {
                DecisionRequestResult foundStatus;
                if (Settings.Default.DoNotDisplayAgain.Settings.TryGetValue(context, out foundStatus))
                {
                    Settings.Default.DoNotDisplayAgain.Settings[context] = DecisionRequestResult.Positive;
                }
                else
                {
                    Settings.Default.DoNotDisplayAgain.Settings.Add(context, DecisionRequestResult.Positive);
                }
            }
            else
            {
                DecisionRequestResult foundStatus;
                if (Settings.Default.DoNotDisplayAgain.Settings.TryGetValue(context, out foundStatus))
                {
                    Settings.Default.DoNotDisplayAgain.Settings.Remove(context);
                }
            }

            // Every call saves the user settings, even when nothing was changed.
            Settings.Default.Save();
        }
    }
}
