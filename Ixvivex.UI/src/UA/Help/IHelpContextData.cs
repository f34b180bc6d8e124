using Ixvivex.Core.Runtime.Parameterization;
using System.Collections.Generic;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// Data a help context carries: the references to show and free-form user data.
    /// </summary>
    public interface IHelpContextData
    {
        /// <summary>
        /// Help references.
        /// </summary>
        IEnumerable<HelpReference> HelpReferences { get; set; }

        /// <summary>
        /// Collection of user defined data.
        /// UI frameworks can store their control states here.
        /// </summary>
        ICollection<IParameter> UserData { get; }
    }
}
