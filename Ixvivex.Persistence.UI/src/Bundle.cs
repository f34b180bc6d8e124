/*
 * Declares the bundle's identifier as a constant and provides an empty public constructor.
 */
using Ixvivex.Core.Runtime.Commands;
using Ixvivex.UI.Dialogs;

namespace Ixvivex.Persistence.UI
{
    public sealed class Bundle
    {
        public const string BundleId = "Ixvivex.Persistence.UI";

        public Bundle()
        {

        }
    }
}
