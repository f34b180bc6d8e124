/*
 * Holds the table descriptions of a database as a sequence. It keeps the reference it is given
 * without copying it, so later changes to a backing collection show through, and a lazy query runs
 * again on each enumeration.
 */
using System.Collections.Generic;

namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents some database meta information.
	/// </summary>
	public class DatabaseMetaInformation
	{
		#region Constructors

		public DatabaseMetaInformation( IEnumerable<TableMetaInformation> tableMetaInformation )
		{
			m_TableMetaInformation = tableMetaInformation;
		}

		#endregion

		#region Instance Properties

		public IEnumerable<TableMetaInformation> TableMetaInformation
		{
			get { return m_TableMetaInformation; }
		}

		#endregion

		#region Fields

		private readonly IEnumerable<TableMetaInformation> m_TableMetaInformation;

		#endregion
	}
}
