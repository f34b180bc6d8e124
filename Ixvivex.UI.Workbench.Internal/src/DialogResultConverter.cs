/*
 * Translates dialog results between the WinForms DialogResult enum and the runtime's
 * DecisionRequestResult enum. The two static methods are inverse mappings over the same eight
 * same-named outcomes, so a value that goes one way and back comes out unchanged. Any value
 * outside those eight throws instead of being mapped to a default.
 */
#region Using directives

    using System;

    using WFForms = System.Windows.Forms;

    using Ixvivex.Core.Runtime;


#endregion

namespace Ixvivex.UI.Workbench.Internal
{
    /// <summary>
    /// Has only static members and keeps no state, so it needs no instance.
    /// </summary>
    internal class DialogResultConverter
    {
        /// <summary>
        /// Converts a <see cref="WFForms.DialogResult"/> value to a <see cref="DecisionRequestResult"/> value.
        /// </summary>
        /// <param name="dialogResult"><see cref="WFForms.DialogResult"/> value to convert.</param>
        /// <returns><see cref="DecisionRequestResult"/> value corresponding to <paramref name="dialogResult"/>.</returns>
        public static DecisionRequestResult ConvertToResult(WFForms.DialogResult dialogResult)
        {
            // Each case pairs members with the same meaning; for example OK becomes Ok and Yes
            // becomes Yes.
            switch (dialogResult)
            {
                case WFForms.DialogResult.None:
                    return DecisionRequestResult.None;
                case WFForms.DialogResult.OK:
                    return DecisionRequestResult.Ok;
                case WFForms.DialogResult.Cancel:
                    return DecisionRequestResult.Cancel;
                case WFForms.DialogResult.Abort:
                    return DecisionRequestResult.Abort;
                case WFForms.DialogResult.Retry:
                    return DecisionRequestResult.Retry;
                case WFForms.DialogResult.Ignore:
                    return DecisionRequestResult.Ignore;
                case WFForms.DialogResult.Yes:
                    return DecisionRequestResult.Yes;
                case WFForms.DialogResult.No:
                    return DecisionRequestResult.No;
                // Reached by any integer cast to DialogResult that is not one of the eight named
                // members, since C# enums accept unnamed values.
                default:
                    throw new ArgumentException("Unexpected DialogResult element");
            }
        }

        /// <summary>
        /// Converts a <see cref="DecisionRequestResult"/> value to a <see cref="WFForms.DialogResult"/> value.
        /// </summary>
        /// <param name="result"><see cref="DecisionRequestResult"/> value to convert.</param>
        /// <returns><see cref="WFForms.DialogResult"/> value corresponding to <paramref name="result"/>.</returns>
        public static WFForms.DialogResult ConvertToDialogResult(DecisionRequestResult result)
        {
            // Mirrors ConvertToResult case by case, so Ok gives back OK.
            switch (result)
            {
                case DecisionRequestResult.None:
                    return WFForms.DialogResult.None;
                case DecisionRequestResult.Ok:
                    return WFForms.DialogResult.OK;
                case DecisionRequestResult.Cancel:
                    return WFForms.DialogResult.Cancel;
                case DecisionRequestResult.Abort:
                    return WFForms.DialogResult.Abort;
                case DecisionRequestResult.Retry:
                    return WFForms.DialogResult.Retry;
                case DecisionRequestResult.Ignore:
                    return WFForms.DialogResult.Ignore;
                case DecisionRequestResult.Yes:
                    return WFForms.DialogResult.Yes;
                case DecisionRequestResult.No:
                    return WFForms.DialogResult.No;
                // Reached by any DecisionRequestResult value not listed above, including unnamed
                // integer values.
                default:
                    throw new ArgumentException("Unexpected DecisionRequestResult element");
            }
        }
    }
}
