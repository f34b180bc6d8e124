namespace Ixvivex.DomainModel
{
	/// <summary>
	/// Inteface for creating a <c>IDomainActivator</c> instance.
	/// </summary>
	public interface IDomainActivatorBuilder
	{
    /// <summary>
    /// Builds the activator bound to the given store.
    /// </summary>
    IDomainActivator BuildActivator(IDomainModelStore domainModelStore);
	}
}
