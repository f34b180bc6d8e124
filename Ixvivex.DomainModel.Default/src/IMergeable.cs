/*
 * Single-method contract: MergeFrom receives another object whose state is merged into this one.
 */
namespace Ixvivex.DomainModel.Default
{
    public interface IMergeable
    {
        void MergeFrom(object other);
    }
}
