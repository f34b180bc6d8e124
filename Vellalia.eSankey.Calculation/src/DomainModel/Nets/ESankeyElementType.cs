/*
 * Kinds of element in a net, ranging from variants and processes to tables and frames.
 */
namespace Vellalia.eSankey.Calculation.DomainModel.Nets
{
    public enum ESankeyElementType
    {
        Variant,
        Process,
        Input,
        Output,
        Storage,
        Connection,
        Link,
        Table,
        Frame
    }
}
