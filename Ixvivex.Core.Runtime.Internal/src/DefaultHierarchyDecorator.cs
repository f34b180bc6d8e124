using System;
using System.Collections;

namespace Ixvivex.Core.Runtime.Internal {
    /// <summary>
    /// The decorator for objects no other decorator fits: it accepts any object and gives it no
    /// children.
    /// </summary>
    internal sealed class DefaultHierarchyDecorator : IHierarchyDecorator {
        public const string DefaultId = "ixvivex.core.runtime.defaultHierarchyDecorator";

        public Type DecoratedType {
            get { return typeof(object); }
        }

        public bool CanDecorate(object decorated) {
            return true;
        }

        public IEnumerable GetChildren(object decorated) {
            return new object[0];
        }

        public bool HasChildren(object decorated) {
            return false;
        }

        public string Id {
            get { return DefaultId; }
        }
    }
}
