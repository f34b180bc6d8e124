using System;
using Ixvivex.DomainModel.Cloning;

namespace Ixvivex.DomainModel.Default
{
    public interface IDeepCloneable
        : ICloneable
    {
        /// <summary>
        /// Copies this object's state onto target. isDeepClone chooses between deep and shallow
        /// copying.
        /// </summary>
        void CloneProperties(object target, CloneContext context, bool isDeepClone);

        /// <summary>
        /// Deep clones the current object.
        /// </summary>
        /// <param name="context">The clone context.</param>
        /// <returns>The clone of this instance.</returns>
        object DeepClone(CloneContext context);

        /// <summary>
        /// Shallow clones the current object.
        /// </summary>
        /// <param name="context">The clone context.</param>
        /// <returns>The clone of this instance.</returns>
        object ShallowClone(CloneContext context);
    }
}
