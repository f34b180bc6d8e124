namespace Ixvivex.DomainModel.Common
{
	/// <summary>
	/// Represents a DomainValue
	/// </summary>
	public class DomainValue
	{
		#region constructors

		/// <summary>
		/// Common base of domain values; has no state.
		/// </summary>
		public DomainValue()
		{
		}

		#endregion // constructors
	}
}
