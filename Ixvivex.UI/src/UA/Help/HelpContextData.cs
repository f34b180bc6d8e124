using System.Collections.Generic;
using Ixvivex.Core.Runtime.Parameterization;

namespace Ixvivex.UI.UA.Help
{
    /// <summary>
    /// A default implementation of <see cref="IHelpContextData"/>.
    /// </summary>
    public sealed class HelpContextData : IHelpContextData
    {
        private IEnumerable<HelpReference> m_HelpReferences;
        private ParameterList m_UserData;

        /// <summary>
        /// Get the help references.
        /// </summary>
        public IEnumerable<HelpReference> HelpReferences
        {
            // The getter never returns null. The setter ignores null, so once a list is assigned
            // it cannot be reset.
            get { return m_HelpReferences ?? (m_HelpReferences = new List<HelpReference>()); }
            set
            {
                if (value != null)
                {
                    m_HelpReferences = value;
                }
            }
        }

        /// <summary>
        /// Gets the user's data.
        /// </summary>
        public ICollection<IParameter> UserData
        {
            get
            {
                // Created on first access, so UserData is never null.
                return m_UserData ?? (m_UserData = new ParameterList());
            }
        }
    }
}
