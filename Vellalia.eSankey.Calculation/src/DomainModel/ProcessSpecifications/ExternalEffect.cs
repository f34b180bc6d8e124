/*
 * Sign of an external effect: negative or positive.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    public enum ExternalEffect
    {
        Negative,//        Sink
        Positive//        Source
    }
}
