/*
 * A process specification, made of its interface to arrows and places, its data set, and its
 * locked and specified flags.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public interface IProcessSpecification
    {
        ISpecificationInterface Interface { get; }

        ISpecificationDataSet DataSet { get; }

        bool Locked { get; }

        bool IsSpecified { get; }

    }
}
