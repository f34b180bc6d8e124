/*
 * Registry of IDomainModelListener objects kept by string id. It suspends, resumes and queries
 * listeners through that id.
 */
namespace Ixvivex.DomainModel
{
  public interface IDomainModelListenerService
  {
    void SuspendListener(string id);

    void ResumeListener(string id);

    bool IsListenerSuspended(string id);

    void AddListener(IDomainModelListener listener);
    
    bool TryGetListenerById(string id, out IDomainModelListener domainModelListener);
  }
}
