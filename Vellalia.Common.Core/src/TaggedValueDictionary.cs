using System;
using System.Collections.Generic;

namespace Vellalia.Common.Core
{
    /// <summary>
    /// A dictionary containing the object as byte arrays.
    /// </summary>
    [Serializable]
    public class TaggedValueDictionary:Dictionary<string, byte[]>
    {
    }
}
