namespace Ixvivex.DomainModel.Common
{
  /// <summary>
  /// Represents DomainModel-specific string. Provides Value property that wraps string
  /// provided by .NET
  /// </summary>
  public class DomainString : DomainValue
  {
    #region properties

    /// <summary>
    /// Represents the value of a domain string based on a .NET value
    /// </summary>
    protected const string ValuePropertyName = "Value";

    /// <summary>
    /// Represents the XML bucket name for the ValueProperty value
    /// </summary>
    protected const string XmlValuePropertyName = "Value";


    private string m_Value;
    /// <summary>
    /// Gets or sets the Value property
    /// </summary>
    public string Value
    {
      get { return m_Value; }
      set
      {
        // Uses string equality, so an equal string in a new instance is no change and no callback
        // runs.
        if (m_Value != value)
        {
          string oldValue = m_Value;
          m_Value = value;

          OnValueChanged(oldValue, value);
        }
      }
    }

    #endregion // properties

    #region constructors

    public DomainString()
    {
    }

    #endregion // constructors

    #region methods

    /// <summary>
    /// Called only when the value really changes, with the old and new value; setting the same
    /// value again raises nothing.
    /// </summary>
    protected virtual void OnValueChanged(string oldValue, string newValue)
    {
    }

		#endregion // methods
	}
}
