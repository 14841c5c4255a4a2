// Stand-in for Enterprise Library Data's SqlDatabase (Microsoft.Practices.EnterpriseLibrary.Data.Sql),
// run on PostgreSQL instead of SQL Server; see Database.cs.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace Microsoft.Practices.EnterpriseLibrary.Data.Sql
{
    public class SqlDatabase : Database
    {
        public SqlDatabase(string connectionString) : base(connectionString)
        {
        }

        public void AddInParameter(DbCommand command, string name, SqlDbType dbType, object value)
        {
            SqlParameter parametro = new SqlParameter(name, dbType);
            parametro.Value = value ?? DBNull.Value;
            command.Parameters.Add(parametro);
        }
    }
}
