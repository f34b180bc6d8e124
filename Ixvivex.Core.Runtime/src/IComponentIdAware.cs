/*
 * Carries, as a string, the id a component is registered under. The attributes make property grids
 * show it as read-only text in the "Runtime" category, with a display name from resource key
 * DisplayNameComponentId. ReadOnly(true) only affects designers, so code can still call the
 * setter.
 */
using System.ComponentModel;

using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Runtime.Properties;

namespace Ixvivex.Core.Runtime
{
    [Stable]
    public interface IComponentIdAware
    {
        [Browsable(true)]
        [ReadOnly(true)]
        [TypeConverter(typeof(StringConverter))]
        [LocalizableDisplayName(typeof(Properties.Resources), "DisplayNameComponentId")]
        [System.ComponentModel.Category("Runtime")]
        [Description("The ID (identification string) of the component with which it's registered in the IoC container.")]
        string ComponentId { get; set; }
    }
}
