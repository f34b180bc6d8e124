using System;
using System.Globalization;
using Ixvivex.Core.Runtime.CodeAnalysis;
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime
{
    /// <summary>
    /// Declares a component: an implementation registered in the IoC container under an id and a contract,
    /// as extension of the point <c>ixvivex.core.runtime.components</c>. Its configuration is
    /// <c>&lt;component interface='...' implementation='...' id='...' /&gt;</c>, read as
    /// <see cref="ComponentConfiguration"/>.
    /// </summary>
    [Stable]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class ComponentAttribute : ExtensionAttribute
    {
        private readonly Type m_Contract;
        private string m_Configuration;

        public ComponentAttribute(Type contract, Type implementation, string id, string bundleId)
            : base(id, bundleId, Constants.Points.Components, implementation)
        {
            if (contract == null)
                throw new ArgumentNullException("contract");

            m_Contract = contract;
        }

        public Type Contract
        {
            get { return m_Contract; }
        }

        public override string Configuration
        {
            get
            {
                return m_Configuration ??
                       (m_Configuration = string.Format(CultureInfo.InvariantCulture,
                                                        "<component interface='{0}' implementation='{1}' id='{2}' />",
                                                        Utils.GetImplementationName(Contract),
                                                        Utils.GetImplementationName(Implementation), Id));
            }
            set { m_Configuration = value; }
        }
    }
}
