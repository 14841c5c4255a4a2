/*
 * Reads and writes province records in SQL Server through stored procedures, using the Enterprise
 * Library SqlDatabase wrapper. Every method builds its own SqlDatabase from the shared connection
 * string, prepares one stored-procedure command with the entity's fields as input parameters and
 * runs it, so no state is kept between calls. Write methods return the count from ExecuteNonQuery,
 * while read methods turn rows of the first result table into Provincia objects. Existe is built
 * on Obtener and only asks whether a lookup by IdProvincia found anything.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;


namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class ProvinciaAccesoDatos
    {
        /// <summary>
        /// True when Obtener finds a row for provincia.IdProvincia; Nombre plays no part in the
        /// check, and each call costs a full database round trip.
        /// </summary>
        public bool Existe(Entidades.Provincia provincia)
        {
            return this.Obtener(provincia) != null;
        }
        /// <summary>
        /// Sends both IdProvincia and Nombre, so the key comes from the caller rather than from
        /// this method; the result is whatever count ExecuteNonQuery reports for the procedure.
        /// </summary>
        public int Insertar(Entidades.Provincia provincia)
        {
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            System.Data.Common.DbCommand comando = baseDatos.GetStoredProcCommand("paInsertarProvincia");
            baseDatos.AddInParameter(comando, "@IdProvincia", DbType.Int32, provincia.IdProvincia);
            // Nombre goes as AnsiString, a non-Unicode string type.
            baseDatos.AddInParameter(comando, "@Nombre", DbType.AnsiString, provincia.Nombre);

            return baseDatos.ExecuteNonQuery(comando);

        }
        public int Modificar(Entidades.Provincia provincia)
        {
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            System.Data.Common.DbCommand comando = baseDatos.GetStoredProcCommand("paModificarProvincia");
            baseDatos.AddInParameter(comando, "@IdProvincia", DbType.Int32, provincia.IdProvincia);
            baseDatos.AddInParameter(comando, "@Nombre", DbType.AnsiString, provincia.Nombre);

            return baseDatos.ExecuteNonQuery(comando);

        }
        /// <summary>
        /// Only IdProvincia is sent; the other fields of the argument are ignored.
        /// </summary>
        public int Eliminar(Entidades.Provincia provincia)
        {
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            System.Data.Common.DbCommand comando = baseDatos.GetStoredProcCommand("paEliminarProvincia");
            baseDatos.AddInParameter(comando, "@IdProvincia", DbType.Int32, provincia.IdProvincia);

            return baseDatos.ExecuteNonQuery(comando);

        }
        public Entidades.Provincia Obtener(Entidades.Provincia provincia)
        {
            DataSet registros = null;
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            Entidades.Provincia myEntity;

            System.Data.Common.DbCommand comando = baseDatos.GetStoredProcCommand("paObtenerProvincia");
            baseDatos.AddInParameter(comando, "@IdProvincia", DbType.Int32, provincia.IdProvincia);

            registros = baseDatos.ExecuteDataSet(comando);
            // A missing DataSet, a missing table or an empty table yields null, which Existe
            // relies on; when several rows come back, only the first is used.
            if (registros != null && registros.Tables.Count > 0 && registros.Tables[0].Rows.Count > 0)
            {
                myEntity = new Entidades.Provincia(registros.Tables[0].Rows[0]);
            }
            else
            {
                myEntity = null;
            }

            return myEntity;

        }
        public List<Entidades.Provincia> ObtenerTodos()
        {
            DataSet registros = null;
            List<Entidades.Provincia> listaEntities = new List<Entidades.Provincia>();
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            System.Data.Common.DbCommand comando = baseDatos.GetStoredProcCommand("paObtenerTodosProvincia");
            registros = baseDatos.ExecuteDataSet(comando);

            // When no rows come back, the list stays empty and is still returned, never null, so
            // callers can iterate without a null check.
            if (registros != null && registros.Tables.Count > 0 && registros.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow registro in registros.Tables[0].Rows)
                {
                    listaEntities.Add(new Entidades.Provincia(registro));
                }
            }

            return listaEntities;

        }
        public List<Entidades.Provincia> Consultar(Entidades.Provincia provincia)
        {
            DataSet registros = null;
            List<Entidades.Provincia> listaEntities = new List<Entidades.Provincia>();
            SqlDatabase baseDatos = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            System.Data.Common.DbCommand comando = baseDatos.GetStoredProcCommand("paConsultarProvincia");
            // Passes both IdProvincia and Nombre to the search procedure; which rows match is
            // decided there, and an empty list comes back when nothing matches.
            baseDatos.AddInParameter(comando, "@IdProvincia", DbType.Int32, provincia.IdProvincia);
            baseDatos.AddInParameter(comando, "@Nombre", DbType.AnsiString, provincia.Nombre);

            registros = baseDatos.ExecuteDataSet(comando);

            if (registros != null && registros.Tables.Count > 0 && registros.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow registro in registros.Tables[0].Rows)
                {
                    listaEntities.Add(new Entidades.Provincia(registro));
                }
            }

            return listaEntities;

        }
    }
}
