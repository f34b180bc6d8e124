/*
 * Gives access to an IDomainModelStore through a registered context, and reads the store from the
 * activation data of the Context base.
 */
using System.ComponentModel;
using Ixvivex.Core.Runtime.Contexts;

namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Registers this type as a context under the given id and bundle id, with the display name
  /// "Domain Model Store Context".
  /// </summary>
  [Context("ixvivex.domainModel.context.domainModelStoreContext", "ixvivex.domainModel", typeof(DomainModelStoreContext), Name = "Domain Model Store Context")]
  public class DomainModelStoreContext:Context
  {
    #region Constants 

    private const string ContextName = "Domain Model Store Context"; 

    #endregion Constants 

    #region Constructor

    /// <summary>
    /// Creates a new instance of the DomainModelStoreContext class.
    /// </summary>
    /// <param name="contextService"></param>
    public DomainModelStoreContext(IContextService contextService) : base(contextService)
    {
    }

    #endregion Constructor

    #region Public Properties

    /// <summary>
    /// Provides an  <see cref="IDomainModelStore"/> instance.
    /// </summary>
    [TypeConverter(typeof(StringConverter))]
    public IDomainModelStore DomainModelStore
    {
      get
      {
        // The cast gives null when ActivationData is null, and throws InvalidCastException when it
        // holds an object that is not an IDomainModelStore.
        return (IDomainModelStore) ActivationData;
      }
    }

    #endregion Public Properties
  }
}
