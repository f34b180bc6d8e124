/*
 * A typed Id shown as read-only text in property grids, with a display name from resource key
 * DisplayNameId. IntelliSense lists it only when advanced members are shown.
 */
using System.ComponentModel;

using Ixvivex.Core.Runtime.Globalization;
using Ixvivex.Core.Runtime.Properties;

namespace Ixvivex.Core.Runtime
{
    public interface IIdentifiable<T>
    {
        [Browsable(true)]
        [ReadOnly(true)]
        [TypeConverter( typeof( StringConverter ) )]
        [LocalizableDisplayName( typeof( Properties.Resources ), "DisplayNameId" )]
        [Description("The identifier.")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        T Id { get; }
    }
}
