/*
 * An immutable pair of table name and schema name of the kind DatabaseMetaInformation collects.
 * The constructor takes the name first and then the schema, and stores both exactly as given, null
 * included.
 */
namespace Ixvivex.Persistence
{
	/// <summary>
	/// Represents some database table information.
	/// </summary>
	public class TableMetaInformation
	{
		#region Constructors

		public TableMetaInformation( string tableName, string tableSchema )
		{
			m_TableName = tableName;
			m_TableSchema = tableSchema;
		}

		#endregion

		#region Instance Properties

		public string TableSchema
		{
			get { return m_TableSchema; }
		}

		public string TableName
		{
			get { return m_TableName; }
		}

		#endregion

		#region Fields

		private readonly string m_TableName;
		private readonly string m_TableSchema;

		#endregion
	}
}
