// IDeepCloneable imports this namespace; nothing it uses lives there, so it holds no types.
namespace Ixvivex.DomainModel.Cloning
{
}
