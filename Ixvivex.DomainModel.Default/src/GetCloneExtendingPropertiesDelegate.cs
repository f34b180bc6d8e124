using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;

namespace Ixvivex.DomainModel.Default
{
    /// <summary>
    /// Provides IExtendingProperties that will be set to the target . 
    /// </summary>
    public delegate IEnumerable<KeyValuePair<IExtendingProperty, object>> GetCloneExtendingPropertiesDelegate(IDeepCloneable cloneable);
}
