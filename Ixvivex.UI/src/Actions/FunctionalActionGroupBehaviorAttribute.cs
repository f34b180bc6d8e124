/*
 * Marks a functional action group behavior type, passing id, bundle id and implementation under a
 * fixed extension point name.
 */
using System;

using Ixvivex.Core.Runtime;

namespace Ixvivex.UI.Actions {
    public class FunctionalActionGroupBehaviorAttribute : ExtensionAttribute {
        public FunctionalActionGroupBehaviorAttribute( string id, string bundleId, Type implementation )
            : base( id, bundleId, "ixvivex.ui.actions.functionalActionGroups.behaviors", implementation ) {
        }
    }
}
