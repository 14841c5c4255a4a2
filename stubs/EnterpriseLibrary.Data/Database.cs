// Stand-in for Enterprise Library Data (Microsoft.Practices.EnterpriseLibrary.Data) and for SQL Server.
// It holds only the members the data access classes call. Commands are real SqlCommands, as the
// classes expect; on execution they run on PostgreSQL through Npgsql: a stored procedure as the
// PostgreSQL function of the same name, called with named arguments, and T-SQL text after the
// small rewrites in TraductorTSql. The database objects it relies on are in tsql.sql.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
        private readonly string cadenaConexion;

        protected Database(string connectionString)
        {
            cadenaConexion = connectionString;
        }

        public DbCommand GetStoredProcCommand(string storedProcedureName)
        {
            return new SqlCommand(storedProcedureName) { CommandType = CommandType.StoredProcedure };
        }

        public DbCommand GetSqlStringCommand(string query)
        {
            return new SqlCommand(query) { CommandType = CommandType.Text };
        }

        public void AddInParameter(DbCommand command, string name, DbType dbType, object value)
        {
            SqlParameter parametro = new SqlParameter();
            parametro.ParameterName = name;
            parametro.DbType = dbType;
            parametro.Value = value ?? DBNull.Value;
            command.Parameters.Add(parametro);
        }

        public DataSet ExecuteDataSet(DbCommand command)
        {
            DataSet resultado = new DataSet();
            using (NpgsqlConnection conexion = new NpgsqlConnection(cadenaConexion))
            {
                conexion.Open();
                using (NpgsqlCommand comando = Preparar(command, conexion, false))
                using (NpgsqlDataReader lector = comando.ExecuteReader())
                {
                    // As a DataAdapter fills it: a table per result with columns, "Table", "Table1", ...;
                    // a repeated column name gets a number, and a date column holds DateTime as SqlClient gives it.
                    do
                    {
                        if (lector.FieldCount == 0) continue;
                        DataTable tabla = resultado.Tables.Add(resultado.Tables.Count == 0 ? "Table" : "Table" + resultado.Tables.Count);
                        for (int c = 0; c < lector.FieldCount; c++)
                        {
                            string nombre = lector.GetName(c);
                            for (int n = 1; tabla.Columns.Contains(nombre); n++) nombre = lector.GetName(c) + n;
                            tabla.Columns.Add(nombre, lector.GetFieldType(c) == typeof(DateOnly) ? typeof(DateTime) : lector.GetFieldType(c));
                        }
                        object[] valores = new object[lector.FieldCount];
                        while (lector.Read())
                        {
                            for (int c = 0; c < valores.Length; c++) valores[c] = Valor(lector, c);
                            tabla.Rows.Add(valores);
                        }
                    } while (lector.NextResult());
                }
            }
            return resultado;
        }

        // A numeric result with more digits than a decimal holds (PostgreSQL keeps every digit of a
        // division or product, where SQL Server caps a decimal at 38) comes rounded to fit. A date
        // comes as a DateTime at midnight.
        private static object Valor(NpgsqlDataReader lector, int columna)
        {
            try
            {
                object valor = lector.GetValue(columna);
                return valor is DateOnly dia ? dia.ToDateTime(TimeOnly.MinValue) : valor;
            }
            catch (OverflowException) when (lector.GetDataTypeName(columna) == "numeric")
            {
                // Its binary form: count of digits, weight, sign, scale, then the digits in base 10000.
                MemoryStream datos = new MemoryStream();
                lector.GetStream(columna).CopyTo(datos);
                byte[] b = datos.ToArray();
                Func<int, int> leer = i => b[2 * i] << 8 | b[2 * i + 1];
                int cifras = leer(0), peso = (short)leer(1);
                StringBuilder entero = new StringBuilder(leer(2) == 0x4000 ? "-0" : "0"), fraccion = new StringBuilder(".");
                for (int e = Math.Max(peso, 0); e >= Math.Min(peso - cifras + 1, -1); e--)
                {
                    int i = peso - e;
                    (e >= 0 ? entero : fraccion).Append((i >= 0 && i < cifras ? leer(4 + i) : 0).ToString("D4"));
                }
                return decimal.Parse(entero.Append(fraccion).ToString(), CultureInfo.InvariantCulture);
            }
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            using (NpgsqlConnection conexion = new NpgsqlConnection(cadenaConexion))
            {
                conexion.Open();
                using (NpgsqlCommand comando = Preparar(command, conexion, true))
                {
                    if (command.CommandType != CommandType.StoredProcedure)
                        return comando.ExecuteNonQuery();
                    // A procedure's function returns how many rows it changed.
                    object filas = comando.ExecuteScalar();
                    return filas == null || filas == DBNull.Value ? -1 : Convert.ToInt32(filas);
                }
            }
        }

        private static NpgsqlCommand Preparar(DbCommand command, NpgsqlConnection conexion, bool sinFilas)
        {
            bool procedimiento = command.CommandType == CommandType.StoredProcedure;
            List<NpgsqlParameter> parametros = command.Parameters.Cast<DbParameter>().Select(p => Convertir(p, procedimiento)).ToList();
            string texto;
            if (procedimiento)
            {
                string argumentos = string.Join(", ", parametros.Select(p => p.ParameterName + " => @" + p.ParameterName));
                texto = (sinFilas ? "select " : "select * from ") + command.CommandText + "(" + argumentos + ")";
            }
            else
            {
                texto = TraductorTSql.Traducir(command.CommandText, out string asignado, out string expresion);
                if (asignado != null)
                    Asignar(conexion, parametros, asignado, expresion);
            }
            NpgsqlCommand comando = new NpgsqlCommand(texto, conexion);
            comando.Parameters.AddRange(parametros.ToArray());
            return comando;
        }

        // A leading "set @p = expr" of the T-SQL text: the value is worked out first and the
        // parameter takes it for the rest of the text.
        private static void Asignar(NpgsqlConnection conexion, List<NpgsqlParameter> parametros, string nombre, string expresion)
        {
            using (NpgsqlCommand comando = new NpgsqlCommand("select " + expresion, conexion))
            {
                comando.Parameters.AddRange(parametros.Select(p => p.Clone()).ToArray());
                object valor = comando.ExecuteScalar();
                NpgsqlParameter parametro = parametros.First(p => string.Equals(p.ParameterName, nombre, StringComparison.OrdinalIgnoreCase));
                parametro.Value = valor ?? DBNull.Value;
            }
        }

        private static NpgsqlParameter Convertir(DbParameter origen, bool procedimiento)
        {
            NpgsqlParameter parametro = new NpgsqlParameter();
            parametro.ParameterName = origen.ParameterName.TrimStart('@');
            object valor = origen.Value ?? DBNull.Value;
            bool nulo = valor == DBNull.Value;
            switch (origen.DbType)
            {
                case DbType.AnsiString:
                case DbType.AnsiStringFixedLength:
                case DbType.String:
                case DbType.StringFixedLength:
                case DbType.Xml:
                    // Text goes untyped, as a literal would: the server gives it the type of the
                    // column or argument it meets, as SQL Server converts it.
                    parametro.NpgsqlDbType = procedimiento ? NpgsqlDbType.Unknown : NpgsqlDbType.Text;
                    valor = nulo ? valor : Convert.ToString(valor, CultureInfo.InvariantCulture);
                    // Its size, given or, as SqlClient infers it, its value's length: a longer
                    // value that a leading "set @p = expr" gives it is cut to that, as on SQL Server.
                    parametro.Size = origen.Size;
                    break;
                case DbType.Boolean:
                    // bit columns are smallint: true and false go as 1 and 0.
                    parametro.NpgsqlDbType = NpgsqlDbType.Smallint;
                    valor = nulo ? valor : (object)(short)(Convert.ToBoolean(valor) ? 1 : 0);
                    break;
                case DbType.Byte:
                case DbType.Int16:
                    parametro.NpgsqlDbType = NpgsqlDbType.Smallint;
                    valor = nulo ? valor : Convert.ToInt16(valor);
                    break;
                case DbType.Int32:
                    parametro.NpgsqlDbType = NpgsqlDbType.Integer;
                    valor = nulo ? valor : Convert.ToInt32(valor);
                    break;
                case DbType.Int64:
                    parametro.NpgsqlDbType = NpgsqlDbType.Bigint;
                    valor = nulo ? valor : Convert.ToInt64(valor);
                    break;
                case DbType.Decimal:
                case DbType.Currency:
                    parametro.NpgsqlDbType = NpgsqlDbType.Numeric;
                    valor = nulo ? valor : Convert.ToDecimal(valor);
                    break;
                case DbType.Double:
                    parametro.NpgsqlDbType = NpgsqlDbType.Double;
                    valor = nulo ? valor : Convert.ToDouble(valor);
                    break;
                case DbType.Date:
                case DbType.DateTime:
                case DbType.DateTime2:
                    parametro.NpgsqlDbType = NpgsqlDbType.Timestamp;
                    valor = nulo ? valor : DateTime.SpecifyKind(Convert.ToDateTime(valor), DateTimeKind.Unspecified);
                    break;
                case DbType.Binary:
                    parametro.NpgsqlDbType = NpgsqlDbType.Bytea;
                    break;
            }
            parametro.Value = valor;
            return parametro;
        }
    }

    public static class DatabaseFactory
    {
        /// <summary>
        /// The database of the connection string of that name in the settings.
        /// </summary>
        public static Database CreateDatabase(string name)
        {
            return new Sql.SqlDatabase(System.Configuration.ConfigurationManager.ConnectionStrings[name].ConnectionString);
        }
    }
}
