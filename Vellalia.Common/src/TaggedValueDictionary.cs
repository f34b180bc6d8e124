/*
 * Serializable dictionary mapping string keys to byte arrays, adding nothing to Dictionary.
 */
using System;
using System.Collections.Generic;

namespace Vellalia.Common
{
    [Serializable]
    public class TaggedValueDictionary : Dictionary<string, byte[]>
    {
        public TaggedValueDictionary()
            :
            base()
        {
        }
    }
}
