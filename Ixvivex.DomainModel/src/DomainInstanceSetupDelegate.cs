/*
 * Callback type that the CreateAndSetupInstance overloads accept for a TInstance.
 */
namespace Ixvivex.DomainModel
{
  public delegate void DomainInstanceSetupDelegate<TInstance>(TInstance domainObjectInstance);
}
