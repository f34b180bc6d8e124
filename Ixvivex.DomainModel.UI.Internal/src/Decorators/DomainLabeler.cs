using Ixvivex.Core.Runtime;
namespace Ixvivex.DomainModel.UI.Internal.Decorators {

    ///<summary>
    /// Implementation of LabelDecorator that computes the label for runtime parts.
    ///</summary>
    internal sealed class DomainLabeler : LabelDecorator<IRuntimePart> {
        /// <summary>
        /// The label name is the part's Id, and the description is always empty.
        /// </summary>
        protected override string GetName(IRuntimePart decorated) {
            return decorated.Id;
        }
        protected override string GetDescription(IRuntimePart decorated) {
            return string.Empty;
        }
    }
}
