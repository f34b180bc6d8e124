/*
 * Reads the schema version row from DATABASESCHEMAVERSION over a connection the caller opens and
 * owns, and returns it as a DatabaseInfo. If the table has no rows, it returns an empty component
 * with version 0.0.0.
 */
using System;
using System.Data;

namespace Ixvivex.Persistence.Internal.Database
{
  public class DatabaseInfoReader
  {
    private string Select
    {
      get { return "select component, majorversion, minorversion, releaseversion from DATABASESCHEMAVERSION;"; }
    }

    public IDatabaseInfo Read(IDbConnection connection)
    {
      using (var command = connection.CreateCommand())
      {
        command.CommandText = Select;

        using (var reader = command.ExecuteReader())
        {
          // Only the first row is used, and its columns are read by position, so the select list
          // must keep this order.
          if (reader.Read())
          {
            var component = reader.GetString(0);
            var majorversion = reader.GetInt32(1);
            var minorversion = reader.GetInt32(2);
            var releaseversion = reader.GetInt32(3);
            return new DatabaseInfo(component, new DatabaseSchemaVersion(majorversion, minorversion, releaseversion));
          }
        }
      }

      return new DatabaseInfo(String.Empty, new DatabaseSchemaVersion(0, 0, 0));
    }
  }
}
