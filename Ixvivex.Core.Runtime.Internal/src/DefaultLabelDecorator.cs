namespace Ixvivex.Core.Runtime.Internal {
    /// <summary>
    /// Labels any object when no other decorator fits: its text, its type name and the base
    /// class's default icon.
    /// </summary>
    internal sealed class DefaultLabelDecorator : LabelDecorator<object> {
        public const string DefaultId = "ixvivex.core.runtime.defaultLabelDecorator";

        public DefaultLabelDecorator() {
            Configure(DefaultId);
        }
    }
}
