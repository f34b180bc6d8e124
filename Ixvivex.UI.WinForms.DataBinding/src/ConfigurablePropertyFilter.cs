/*
 * Adapts an IFilter<PropertyDescriptor> to the IPropertyFilter contract that
 * FilteringTypeDescriptor uses, deciding per descriptor whether it is kept and what replaces it. A
 * descriptor is kept when the configured filter accepts it. When the configuration is a
 * CompositeFilter, its nested filters are also searched for one that provides a replacement
 * descriptor. Without such a replacement the input is kept unchanged.
 */
namespace Ixvivex.UI.WinForms.DataBinding
{
  #region Using Directives

  using System.ComponentModel;

  using Core.Runtime;
  using Core.Runtime.Filters;

  #endregion

  public sealed class ConfigurablePropertyFilter : IPropertyFilter
  {
    #region Overrides

    #region IPropertyFilter members

    /// <summary>
    /// When the configuration rejects the input, output stays null and the result is false.
    /// Otherwise output is the replacement or the input itself, and the result is true.
    /// </summary>
    public bool ApplyFilter(PropertyDescriptor input, out PropertyDescriptor output)
    {
      output = null;
      if (FilterConfiguration.MeetsCriteria(input))
      {
        output = input;
        PropertyDescriptor propertyDescriptor = GetCustomPropertyDescriptors(input);
        // A null from the search means no provider matched, so the input passes unchanged.
        output = propertyDescriptor ?? output;
      }
      return output != null;
    }

    #endregion

    #endregion

    #region Non-Public Members

    /// <summary>
    /// Only a CompositeFilter configuration is searched, and nested filters are tried in their
    /// listed order. A nested filter that matches but provides no descriptors is skipped, so the
    /// search goes on. The first matching provider decides the result.
    /// </summary>
    private PropertyDescriptor GetCustomPropertyDescriptors(PropertyDescriptor originalPropertyDescriptor)
    {
      CompositeFilter<PropertyDescriptor> filter = FilterConfiguration as CompositeFilter<PropertyDescriptor>;

      if (filter != null)
      {
        foreach (IFilter<PropertyDescriptor> nestedFilter in filter.Filters)
        {
          if (nestedFilter.MeetsCriteria(originalPropertyDescriptor))
          {
            var providingFilter = nestedFilter as IPropertyDescriptorProvidingFilter;
            if (providingFilter != null)
            {
              return providingFilter.GetCustomDescriptor(originalPropertyDescriptor);
            }
          }
        }
      }
      return null;
    }

    #endregion

    private IFilter<PropertyDescriptor> m_FilterConfiguration;

    public IFilter<PropertyDescriptor> FilterConfiguration
    {
      get { return m_FilterConfiguration; }
      set { m_FilterConfiguration = value; }
    }

    public ConfigurablePropertyFilter()
    {
      // Starts from an AlwaysTrueFilter configuration, which callers may replace through
      // FilterConfiguration.
      FilterConfiguration = new AlwaysTrueFilter<PropertyDescriptor>();
    }

    public ConfigurablePropertyFilter(IFilter<PropertyDescriptor> filter)
    {
      FilterConfiguration = filter;
    }
  }
}
