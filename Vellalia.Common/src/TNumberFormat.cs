namespace Vellalia.Common
{
	/// <summary>
	/// Summary description for TNumberFormat.
	/// </summary>
	public enum TNumberFormat
	{
		/// <summary>
		/// nfStandard is zero and therefore the default value.
		/// </summary>
		nfStandard,
		nfFixedDigits,
		nfScientific
	}
}
