/*
 * Extension-aware runtime part that returns a widget for a content binding, either typed
 * generically, by a Type argument, or untyped as object.
 */
using System.ComponentModel;
using Ixvivex.Core.Runtime;
using Ixvivex.Core.Runtime.CodeAnalysis;

namespace Ixvivex.UI.Viewers
{
    [Experimental("Needs review.")]
    public interface IWidgetProvider : IExtensionAware, IConfigurable<IExtension>, IRuntimePart
    {
        TWidget GetWidget<TWidget>(ICustomTypeDescriptor contentBinding)
            where TWidget: class;

        object GetWidget(ICustomTypeDescriptor contentBinding, System.Type widgetType);
        object GetWidget(ICustomTypeDescriptor contentBinding);
    }
}
