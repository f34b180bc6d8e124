/*
 * Implements IHelpManager so that activation and registration calls have no effect and every help
 * context request yields the same HelpContext. A shared instance is exposed through Instance.
 */
using System;
using System.Collections.Generic;

using Ixvivex.Core.Runtime.Parameterization;
using Ixvivex.UI.UA.Help;
using Ixvivex.UI.UA.Help.Contexts;

namespace Ixvivex.UI.Advanced.NullObjects {
    /// <summary>
    /// Null object for <see cref="IHelpManager"/>.
    /// </summary>
    public sealed class NullHelpManager : IHelpManager {
        private static readonly NullHelpManager m_Instance = new NullHelpManager();
        /// <summary>
        /// Created once per manager and returned by every ConfigureHelpContext call whatever the
        /// owner, id or type, so all callers get the same object.
        /// </summary>
        private readonly IHelpContext m_NullHelpContext = new HelpContext();

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static NullHelpManager Instance {
            get { return m_Instance; }
        }

        #region IHelpManager Members

        /// <summary>
        /// Ignores the context type and the parameters; nothing is enumerated or kept.
        /// </summary>
        public void Activate( string helpContextType, IEnumerable<IParameter> parameters ) {
        }

        public void RegisterReference( object referenceOwner, HelpReference reference ) {
        }

        public void UnregisterReference( object referenceOwner ) {
        }

        public IHelpContext ConfigureHelpContext( object contextOwner, string helpContextId, string helpContextType ) {
            return m_NullHelpContext;
        }

        public void UnregisterHelpContexts( object contextOwner ) {
        }

        public void RegisterHelpDisplay( RegisterHelpDisplayRequest displayRequest ) {
            throw new NotImplementedException();
        }

        public void UnregisterHelpDisplay( string helpDisplayId ) {
            throw new NotImplementedException();
        }

        #endregion
    }
}
