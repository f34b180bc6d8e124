/*
 * Callback type taking a TInstance plus a saveInstance flag.
 */
namespace Ixvivex.DomainModel
{
  public delegate void DomainInstanceBuilderSetupDelegate<TInstance>(TInstance domainInstance, bool saveInstance);
}
