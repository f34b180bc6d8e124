/*
 * Empty application event that FeatureRatingService dispatches from its remind-me-later command.
 */
using Vellalia.Core.Application;

namespace Vellalia.eSankey.Calculation.UI.Feedback
{
    public class FeatureRatingRemindMeLater : ApplicationEvent
    {
    }
}
