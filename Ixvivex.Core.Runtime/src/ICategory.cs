/*
 * A named handle with a string Id and an int Index.
 */
using System;

namespace Ixvivex.Core.Runtime
{
    public interface ICategory : INamedHandleObject, IRuntimePart, IIdentifiable<string>
    {
        int Index { get; }
    }
}
