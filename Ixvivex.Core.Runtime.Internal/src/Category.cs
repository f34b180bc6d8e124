/*
 * Creates a category from an id alone, then fills in its name, description and index later through
 * Define, which also marks it defined.
 */
using Ixvivex.Core.Runtime.Common;

namespace Ixvivex.Core.Runtime.Internal
{
    internal sealed class Category : IndexedNamedHandleObject, ICategory
    {
        public Category(string id)
            : base(id)
        {
        }

        public void Define(string name, string description, int index)
        {
            Name = name;
            Description = description;
            Index = index;
            Defined = true;
        }

        /// <summary>
        /// Exposes the inherited Index through ICategory.
        /// </summary>
        int ICategory.Index
        {
            get
            {
                return Index;
            }
        }
    }
}
