/*
 * Reads and writes rows of the Terminal table through Enterprise Library's SqlDatabase. Inline
 * parameterised SQL covers everything except deletion, which goes through a stored procedure.
 * Every method builds its own SqlDatabase from Utilidades.ObtenerStringConexion(), so the class
 * holds no state and its methods can be called in any order. The Terminal passed in supplies both
 * the values to write and the key or filters to read by. Each result row becomes an entity by
 * handing its DataRow to the Terminal constructor.
 */
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class TerminalAccesoDatos
    {
        /// <summary>
        /// Answers by running the full select in Obtener and checking whether an entity came back,
        /// so it costs the same round trip as fetching the terminal.
        /// </summary>
        public bool Existe(Terminal terminal)
        {
            return this.Obtener(terminal) != null;
        }

        /// <summary>
        /// The caller supplies IdTerminal itself, and it is written into the key column along with
        /// the four other columns. The result is the affected-row count reported by
        /// ExecuteNonQuery.
        /// </summary>
        public int Insertar(Terminal terminal)
        {
            string sentencia = @"insert into Terminal 	
	                            (
		                            IdTerminal,
		                            Nombre,
		                            Estado,
		                            ImpresoraFacturar,
		                            ImpresoraCocina
	                            )
	                            values 	
	                            (
		                            @IdTerminal,
		                            @Nombre,
		                            @Estado,
		                            @ImpresoraFacturar,
		                            @ImpresoraCocina
	                            )";
            // A new SqlDatabase is created on every call, and the connection is opened and closed
            // inside the Execute call, so nothing stays open between methods.
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetSqlStringCommand(sentencia);

            database.AddInParameter(comando, "@IdTerminal", DbType.Int32, terminal.IdTerminal);
            database.AddInParameter(comando, "@Nombre", DbType.AnsiString, terminal.Nombre);
            database.AddInParameter(comando, "@Estado", DbType.Boolean, terminal.Estado);
            database.AddInParameter(comando, "@ImpresoraFacturar", DbType.AnsiString, terminal.ImpresoraFacturar);
            database.AddInParameter(comando, "@ImpresoraCocina", DbType.AnsiString, terminal.ImpresoraCocina);

            return database.ExecuteNonQuery(comando);
        }
        /// <summary>
        /// Matches on IdTerminal only and overwrites Nombre, Estado and both printer columns with
        /// the entity's current values, so a property left unset is written as it stands. The key
        /// itself is never changed, and a result of 0 means no row had that IdTerminal.
        /// </summary>
        public int Modificar(Terminal terminal)
        {
            string sentencia = @" update	Terminal
	                        set 	Nombre = @Nombre,
			                        Estado = @Estado,
			                        ImpresoraFacturar = @ImpresoraFacturar,
			                        ImpresoraCocina = @ImpresoraCocina
	                        where	IdTerminal = @IdTerminal ";
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetSqlStringCommand(sentencia);

            database.AddInParameter(comando, "@IdTerminal", DbType.Int32, terminal.IdTerminal);
            database.AddInParameter(comando, "@Nombre", DbType.AnsiString, terminal.Nombre);
            database.AddInParameter(comando, "@Estado", DbType.Boolean, terminal.Estado);
            database.AddInParameter(comando, "@ImpresoraFacturar", DbType.AnsiString, terminal.ImpresoraFacturar);
            database.AddInParameter(comando, "@ImpresoraCocina", DbType.AnsiString, terminal.ImpresoraCocina);

            return database.ExecuteNonQuery(comando);
        }
        /// <summary>
        /// Deletion is delegated to paEliminarTerminal with IdTerminal as the only parameter, and
        /// the method returns whatever row count that call reports.
        /// </summary>
        public int Eliminar(Terminal terminal)
        {
            Database database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetStoredProcCommand("paEliminarTerminal");
            
            database.AddInParameter(comando, "@IdTerminal", DbType.Int32, terminal.IdTerminal);

            return database.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// Looks up by IdTerminal alone and ignores every other property of the argument.
        /// </summary>
        public Terminal Obtener(Terminal terminal)
        {
            DataSet dataSet = null;
            Terminal tmpTerminal;
            string sentencia = @"select	IdTerminal,
			                            Nombre,
			                            Estado,
			                            ImpresoraFacturar,
			                            ImpresoraCocina
	                            from	Terminal
	                            where	IdTerminal = @IdTerminal";
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetSqlStringCommand(sentencia);
            database.AddInParameter(comando, "@IdTerminal", DbType.Int32, terminal.IdTerminal);
            dataSet = database.ExecuteDataSet(comando);
            // A missing data set, a missing table and an empty table all lead to null, which is
            // what Existe tests for.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Only the first row is mapped if more than one comes back.
                tmpTerminal = new Terminal(dataSet.Tables[0].Rows[0]);
            }
            else
            {
                tmpTerminal = null;
            }
            return tmpTerminal;
        }
        /// <summary>
        /// Returns every terminal unfiltered, as an empty list rather than null when the table has
        /// no rows.
        /// </summary>
        public List<Terminal> ObtenerTodos()
        {
            DataSet dataSet = null;
            List<Terminal> lstTerminal = new List<Terminal>();
            string sentencia = @"select 	IdTerminal,
			                        Nombre,
			                        Estado,
			                        ImpresoraFacturar,
			                        ImpresoraCocina
	                        from 	Terminal";
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetSqlStringCommand(sentencia);
            dataSet = database.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lstTerminal.Add(new Terminal(dataRow));
                }
            }
            return lstTerminal;
        }
        public List<Terminal> Consultar(Terminal terminal)
        {
            DataSet dataSet = null;
            List<Terminal> lstTerminal = new List<Terminal>();
            // Each condition has the form (@p is null or column matches @p), so a parameter that
            // reaches SQL as NULL drops its filter. With all three NULL the query returns the
            // whole table, just as ObtenerTodos does.
            string sentencia = @"select	IdTerminal,
			                        Nombre,
			                        Estado,
			                        ImpresoraFacturar,
			                        ImpresoraCocina 
	                        from	Terminal
	                        where	(@IdTerminal is null or IdTerminal = @IdTerminal)
	                        and		(@Nombre is null or Nombre like @Nombre)
	                        and		(@Estado is null or Estado = @Estado)";
            SqlDatabase database = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = database.GetSqlStringCommand(sentencia);
            database.AddInParameter(comando, "@IdTerminal", DbType.Int32, terminal.IdTerminal);
            // Nombre is compared with LIKE and sent unchanged, so any wildcard must already be in
            // the value. For example, "Caja%" matches "Caja 1" and "Caja 2", while "Caja" matches
            // only a name equal to it.
            database.AddInParameter(comando, "@Nombre", DbType.AnsiString, terminal.Nombre);
            database.AddInParameter(comando, "@Estado", DbType.Boolean, terminal.Estado);
            dataSet = database.ExecuteDataSet(comando);
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lstTerminal.Add(new Terminal(dataRow));
                }
            }
            return lstTerminal;
        }
    }
}
