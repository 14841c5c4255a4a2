/*
 * Reads and writes Distrito records through SQL Server stored procedures: insert, update, delete,
 * fetch by id, fetch all, and search. Each method opens a new SqlDatabase from the connection
 * string returned by Utilidades and binds entity properties as input parameters. It then either
 * returns the affected-row count or builds Distrito objects from rows of the first result table
 * through Distrito's DataRow constructor. No state is kept between calls. Existe depends on
 * Obtener returning null when no row comes back.
 */
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class DistritoAccesoDatos
    {
    
        /// <summary>
        /// Only IdDistrito reaches the query, so the other properties of the argument do not affect
        /// the result; a full row is fetched just to test for existence.
        /// </summary>
        public bool Existe(Distrito distrito)
        {
            return Obtener(distrito) == null ? false : true;
        }
    
        /// <summary>
        /// Returns the row count that ExecuteNonQuery reports for paInsertarDistrito.
        /// </summary>
        public int Insertar(Distrito distrito)
        {
            SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = bd.GetStoredProcCommand("paInsertarDistrito");
    
            bd.AddInParameter(dbCommand, "@IdDistrito", DbType.Int32, distrito.IdDistrito);
            bd.AddInParameter(dbCommand, "@IdProvincia", DbType.Int32, distrito.IdProvincia);
            bd.AddInParameter(dbCommand, "@IdCanton", DbType.Int32, distrito.IdCanton);
            // Nombre is bound as a fixed-length string, while the three ids are bound as Int32.
            bd.AddInParameter(dbCommand, "@Nombre", DbType.StringFixedLength, distrito.Nombre);
    
            return bd.ExecuteNonQuery(dbCommand);
        }
    
        /// <summary>
        /// Binds exactly the same four parameters as Insertar, so a change to the district columns
        /// must be made in both methods.
        /// </summary>
        public int Modificar(Distrito distrito)
        {
            SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = bd.GetStoredProcCommand("paModificarDistrito");
    
            bd.AddInParameter(dbCommand, "@IdDistrito", DbType.Int32, distrito.IdDistrito);
            bd.AddInParameter(dbCommand, "@IdProvincia", DbType.Int32, distrito.IdProvincia);
            bd.AddInParameter(dbCommand, "@IdCanton", DbType.Int32, distrito.IdCanton);
            bd.AddInParameter(dbCommand, "@Nombre", DbType.StringFixedLength, distrito.Nombre);
    
            return bd.ExecuteNonQuery(dbCommand);
        }
    
        /// <summary>
        /// Only IdDistrito is bound; every other property of the argument is ignored.
        /// </summary>
        public int Eliminar(Distrito distrito)
        {
            SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = bd.GetStoredProcCommand("paEliminarDistrito");
    
            bd.AddInParameter(dbCommand, "@IdDistrito", DbType.Int32, distrito.IdDistrito);
    
            return bd.ExecuteNonQuery(dbCommand);
        }
    
        public Distrito Obtener(Distrito distrito)
        {
            DataSet ds = null;
            SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = bd.GetStoredProcCommand("paObtenerDistrito");
    
            bd.AddInParameter(dbCommand, "@IdDistrito", DbType.Int32, distrito.IdDistrito);
    
            ds = bd.ExecuteDataSet(dbCommand);
    
            // Handles a missing dataset, a missing table and an empty table alike by returning
            // null. When several rows come back, only the first is turned into a Distrito.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                return new Distrito(ds.Tables[0].Rows[0]);
            else
                return null;
        }
    
        public List<Distrito> ObtenerTodos()
        {
            DataSet ds = null;
            List<Distrito> lista = new List<Distrito>();
            SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = bd.GetStoredProcCommand("paObtenerTodosDistrito");
    
            ds = bd.ExecuteDataSet(dbCommand);
    
            // When nothing is found, the empty list created above is returned, never null.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                foreach (DataRow oRow in ds.Tables[0].Rows)
                    lista.Add(new Distrito(oRow));
    
            return lista;
        }
    
        /// <summary>
        /// All four properties are sent as criteria; which rows match is decided by
        /// paConsultarDistrito.
        /// </summary>
        public List<Distrito> Consultar(Distrito distrito)
        {
            DataSet ds = null;
            List<Distrito> lista = new List<Distrito>();
            SqlDatabase bd = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand dbCommand = bd.GetStoredProcCommand("paConsultarDistrito");
    
            bd.AddInParameter(dbCommand, "@IdDistrito", DbType.Int32, distrito.IdDistrito);
            bd.AddInParameter(dbCommand, "@IdProvincia", DbType.Int32, distrito.IdProvincia);
            bd.AddInParameter(dbCommand, "@IdCanton", DbType.Int32, distrito.IdCanton);
            bd.AddInParameter(dbCommand, "@Nombre", DbType.StringFixedLength, distrito.Nombre);
    
            ds = bd.ExecuteDataSet(dbCommand);
    
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                foreach (DataRow oRow in ds.Tables[0].Rows)
                    lista.Add(new Distrito(oRow));
    
            return lista;
        }
    
    }
}
