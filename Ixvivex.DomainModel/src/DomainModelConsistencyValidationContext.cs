namespace Ixvivex.DomainModel
{
	/// <summary>
	/// Summary description for DomainModelConsistencyValidationContext.
	/// </summary>
	public class DomainModelConsistencyValidationContext
	{
    /// <summary>
    /// Specifies whether any errors found should be repaired. 
    /// The default value is false, meanning that only issues are reported.
    /// </summary>
    public bool Repair { get; set; }

    /// <summary>
    /// Context to be passed to the validator defined by this context
    /// </summary>
    public object Context { get; set; }

    #region Construction

    /// <summary>
    /// Repair defaults to false and Context to null, so validation only reports issues unless told
    /// otherwise.
    /// </summary>
    public DomainModelConsistencyValidationContext()
		{
		}

    #endregion
	}
}
