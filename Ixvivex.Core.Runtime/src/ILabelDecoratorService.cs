/*
 * Label lookups for any element: name, description, type description and icon ids. Each comes in a
 * form without a decorator id and a form taking decoratorId to pick one decorator. Contains tells
 * whether a decorator id is known, and the two icon lookups also have Try forms reporting through
 * a bool and an out string.
 */
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.Core.Runtime
{
    [Experimental("Needs review.")]
    public interface ILabelDecoratorService
    {
        string GetName(object element);

        string GetName(object element, string decoratorId);

        string GetDescription(object element);

        string GetDescription(object element, string decoratorId);

        string GetTypeDescription(object element);

        string GetTypeDescription(object element, string decoratorId);

        string GetIconId(object element);

        bool TryGetIconId(object element, out string id);

        string GetIconId(object element, string decoratorId);

        string GetSelectedIconId(object element);

        string GetSelectedIconId(object element, string decoratorId);

        bool TryGetSelectedIconId(object element, out string id);

        bool Contains(string decoratorId);
    }
}
