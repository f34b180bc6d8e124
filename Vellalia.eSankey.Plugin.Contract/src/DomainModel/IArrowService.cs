/*
 * Looks up an arrow by id within one document, Try-style: a bool result plus the arrow as an out
 * parameter.
 */
using Vellalia.eSankey.Plugin.Contract.DomainModel.Document;

namespace Vellalia.eSankey.Plugin.Contract.DomainModel
{
    public interface IArrowService
    {
        bool TryGetArrow(DocumentId documentId, ArrowId arrowId, out IArrow arrow);
    }
}
