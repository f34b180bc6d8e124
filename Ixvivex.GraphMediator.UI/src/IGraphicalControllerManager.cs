/*
 * Declares a lookup returning a graphical controller for a given logical net.
 */
namespace Ixvivex.GraphMediator.UI
{
    public interface IGraphicalControllerManager
    {
        IGraphicalController Get(IGraphNet logicalNet);
    }
}
