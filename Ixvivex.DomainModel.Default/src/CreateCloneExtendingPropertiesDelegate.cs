/*
 * Callback signature that receives a clone target together with the extending property values
 * collected for it.
 */
using System.Collections.Generic;
using Ixvivex.Core.Runtime;
using Ixvivex.DomainModel;

namespace Ixvivex.DomainModel.Default
{
    public delegate void CreateCloneExtendingPropertiesDelegate(IDeepCloneable target, IEnumerable<KeyValuePair<IExtendingProperty, object>> clonedExtendingProperties);
}
