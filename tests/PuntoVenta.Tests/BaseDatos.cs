using System;
using System.Data;
using System.Data.Common;
using Comun;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Stores the rows of tables that no class of the library writes (customers, items, ...), by
    /// parameterized SQL on the library's own connection.
    /// </summary>
    internal static class BaseDatos
    {
        public static int Ejecutar(string sql, params (string Nombre, object Valor)[] parametros)
        {
            SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = bd.GetSqlStringCommand(sql);
            foreach ((string nombre, object valor) in parametros)
            {
                DbType tipo = valor is int ? DbType.Int32 : valor is decimal ? DbType.Decimal : valor is DateTime ? DbType.DateTime
                    : valor is bool ? DbType.Boolean : DbType.String;
                bd.AddInParameter(comando, "@" + nombre, tipo, valor);
            }
            return bd.ExecuteNonQuery(comando);
        }

        /// <summary>
        /// A customer: the Cliente table is only read by the library.
        /// </summary>
        public static void Cliente(int idCliente, string nombre, string identificacion = null)
        {
            Ejecutar("insert into Cliente (IdCliente, Nombre, Identificacion) values (@IdCliente, @Nombre, @Identificacion)",
                ("IdCliente", idCliente), ("Nombre", nombre), ("Identificacion", identificacion));
        }
    }
}
