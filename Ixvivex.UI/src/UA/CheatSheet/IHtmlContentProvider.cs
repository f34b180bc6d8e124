/*
 * Returns content as a string once configured and signals updates through ContentChanged.
 */
using System;

namespace Ixvivex.UI.UA.CheatSheet
{
    public interface IHtmlContentProvider
    {
        event EventHandler<ContentChangedEventArgs> ContentChanged;

        string GetContent();

        void Configure(HtmlContentProviderConfiguration configuration);
    }

}
