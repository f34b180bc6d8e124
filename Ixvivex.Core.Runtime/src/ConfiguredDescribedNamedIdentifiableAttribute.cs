/*
 * Extends the described, named, identifiable attribute base with a settable, nullable
 * configuration string that subclasses may override.
 */
using Ixvivex.Core.Utilities;

namespace Ixvivex.Core.Runtime
{
    public class ConfiguredDescribedNamedIdentifiableAttribute : DescribedNamedIdentifiableAttribute 
    {
        protected ConfiguredDescribedNamedIdentifiableAttribute([NotNull] string id) : base (id)
        {}

        [CanBeNull]
            public virtual string Configuration { get; set; }
    }
}
