using System;

namespace Vellalia.Shared.FileHandling.Exceptions
{
    /// <summary>
    /// The item is missing or deleted in its storage; ItemName names it.
    /// </summary>
    public class UniversalFileNotFoundException : Exception
    {
        public UniversalFileNotFoundException(string itemName, string message)
            : base(message)
        {
            ItemName = itemName;
        }

        public string ItemName { get; }
    }
}
