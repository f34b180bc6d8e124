// Area imports this namespace; nothing it uses lives there, so it holds no types.
namespace Ixvivex.Core.Utilities.Expressions
{
}
