/*
 * Two-step hook for domain instances: Prepare returns an object, and AfterPreparation takes one.
 */
namespace Ixvivex.DomainModel
{
  public interface IDomainInstancePreparer
  {
    object Prepare(object instance);
    
    void AfterPreparation(object instance);
  }
}
