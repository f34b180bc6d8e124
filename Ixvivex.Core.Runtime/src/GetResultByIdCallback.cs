/*
 * Delegate that maps a string id to a result of type TResult.
 */
namespace Ixvivex.Core.Runtime
{
    public delegate TResult GetResultByIdCallback<TResult>(string id);
}
