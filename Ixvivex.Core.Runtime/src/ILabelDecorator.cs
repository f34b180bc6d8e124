/*
 * Label Decorators extension contract: for objects CanDecorate accepts, supplies a name, a type
 * description, a description and icon ids for the normal and selected states. It is configured
 * with a string through IConfigurable.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review.")]
    [ExtensionContract(Constants.Points.LabelDecorators)]
    public interface ILabelDecorator : IConfigurable<string>, IRuntimePart, IIdentifiable<string>
    {
        bool CanDecorate(object decorated);

        string GetName(object decorated);

        string GetTypeDescription(object decorated);

        string GetDescription(object decorated);

        string GetIconId(object decorated);

        string GetSelectedIconId(object decorated);
    }
}
