// Namespaces that files of this part import but from which they use nothing; they hold no types.
namespace Ixvivex.UI.Presentation
{
}

namespace Ixvivex.Core.Runtime.Cfg
{
}

namespace Ixvivex.UI.Workbench.UndoRedo
{
}
