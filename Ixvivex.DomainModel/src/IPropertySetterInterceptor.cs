namespace Ixvivex.DomainModel
{
  /// <summary>
  /// Provides an interface for an object who wants to control domain instance property values.
  /// </summary>
  public interface IPropertySetterInterceptor
  {
    /// <summary>
    /// Returns false to refuse the new value, giving the reason in the out parameter.
    /// </summary>
    bool HandleNewPropertyValue(string propertyName, object newValue, out string reason);
  }
}
