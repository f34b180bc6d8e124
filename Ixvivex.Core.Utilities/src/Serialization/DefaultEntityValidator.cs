/*
 * Accepts every deserialized entity as valid and makes no changes to it on update.
 */
using System;

namespace Ixvivex.Core.Utilities.Serialization
{
    public class DefaultEntityValidator : IEntityValidator
    {
        #region IEntityValidator Members

        public bool IsValid(IXmlSerializable3 deserializedEntity)
        {
            // No check is made, so even a null entity returns true.
            return true;
        }

        public void Update(IXmlSerializable3 deserializedEntity, Object parentOrNull)
        {
            return;
        }

        #endregion
    }
}
