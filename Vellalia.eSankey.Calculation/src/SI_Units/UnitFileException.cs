using System;

namespace Vellalia.eSankey.Calculation.SI_Units
{
	/// <summary>
	/// This class is thrown when reading the external units.xml file.
	/// </summary>
	public class UnitFileException : Exception
	{
		private string m_Detail;
		public string Detail { get {return m_Detail; } }
		
		public UnitFileException(string message, string detail) : base(message)
		{
			m_Detail = detail;
		}
		/// <summary>
		/// Detail stays null with this constructor.
		/// </summary>
		public UnitFileException(string message) : base(message) { }
	}
}
