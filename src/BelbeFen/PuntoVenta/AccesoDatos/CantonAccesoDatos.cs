/*
 * Reads and writes canton records in SQL Server through Enterprise Library's SqlDatabase, with
 * each method running one stored procedure. Every method builds its own SqlDatabase from the
 * connection string returned by Comun.Utilidades.ObtenerStringConexion, so the methods share no
 * state and need no call order. The write methods return the count from ExecuteNonQuery. The read
 * methods turn rows of the first result table into Entidades.Canton objects through its DataRow
 * constructor. Existe just checks whether Obtener found a row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.SqlClient;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class CantonAccesoDatos
    {
        /// <summary>
        /// Verifica si existe un registro guardado en la BD
        /// </summary>
        /// <param name="canton">Objeto de tipo Canton</param>
        /// <returns>verdadero si existe el registro </returns>
        public Boolean Existe(Entidades.Canton canton)
        {
            //SE EVALUA QUE EXISTA
            return Obtener(canton) != null;
        }
        /// <summary>
        /// Permite insertar un nuevo registro
        /// </summary>
        /// <param name="canton"></param>
        /// <returns></returns>
        public Int32 Insertar(Entidades.Canton canton)
        {
            DbCommand cmd;
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            // The caller's IdCanton is sent along with the province and name, so the key comes
            // from the object rather than from anything read back here.
            cmd = database.GetStoredProcCommand("paInsertarCanton");
            database.AddInParameter(cmd, "@IdCanton", DbType.Int32, canton.IdCanton);
            database.AddInParameter(cmd, "@IdProvincia", DbType.Int32, canton.IdProvincia);
            database.AddInParameter(cmd, "@Nombre", DbType.AnsiString, canton.Nombre);
            
            // Returns the affected-row count that SQL Server reports. If the procedure suppresses
            // counts with SET NOCOUNT ON, the value is -1 instead of the number of rows.
            return database.ExecuteNonQuery(cmd);
        }
        /// <summary>
        /// Permite modificar un registro existente
        /// </summary>
        /// <param name="canton"></param>
        /// <returns></returns>
        public Int32 Modificar(Entidades.Canton canton)
        {
            DbCommand cmd;
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            // This sends the same three parameters as Insertar, with IdCanton identifying the row
            // the procedure works on.
            cmd = database.GetStoredProcCommand("paModificarCanton");
            database.AddInParameter(cmd, "@IdCanton", DbType.Int32, canton.IdCanton);
            database.AddInParameter(cmd, "@IdProvincia", DbType.Int32, canton.IdProvincia);
            database.AddInParameter(cmd, "@Nombre", DbType.AnsiString, canton.Nombre);
            
            // This follows the same return convention as Insertar, so a caller checking for
            // success must read the count the same way.
            return database.ExecuteNonQuery(cmd);
        }
        /// <summary>
        /// Permite eliminar un registro existente
        /// </summary>
        /// <param name="canton"></param>
        /// <returns></returns>
        public Int32 Eliminar(Entidades.Canton canton)
        {
            DbCommand cmd;
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            cmd = database.GetStoredProcCommand("paEliminarCanton");
            // Only the key is sent, so the province and name on the passed object have no effect
            // on the delete.
            database.AddInParameter(cmd, "@IdCanton", DbType.Int32, canton.IdCanton);
            
            return database.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Obtiene un registro existente
        /// </summary>
        /// <param name="canton"></param>
        /// <returns></returns>
        public Entidades.Canton Obtener(Entidades.Canton canton)
        {
            DataSet dts = null;
            Entidades.Canton oCanton;
            
            DbCommand cmd;
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            cmd = database.GetStoredProcCommand("paObtenerCanton");
            // IdCanton is the only lookup value. Existe therefore answers by id alone, even if the
            // name or province on the argument differ from the stored row.
            database.AddInParameter(cmd, "@IdCanton", DbType.Int32, canton.IdCanton);
            

            dts = database.ExecuteDataSet(cmd);
            // A missing result set, no tables or an empty first table all give null, which Existe
            // reads as not found. If several rows come back, only the first is mapped.
            if (dts != null && dts.Tables.Count > 0 && (dts.Tables[0].Rows.Count > 0))
            {
                oCanton = new  Entidades.Canton(dts.Tables[0].Rows[0]);
            }
            else
            {
                oCanton = null;
            }

            return oCanton;
        }

        /// <summary>
        /// Obtiene todos los registros del modelo
        /// </summary>
        /// <returns></returns>
        public List<Entidades.Canton> ObtenerTodos()
        {
            DataSet dts = null;
            List<Entidades.Canton> lcanton = new List<Entidades.Canton>();

            DbCommand cmd;
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            cmd = database.GetStoredProcCommand("paObtenerTodosCanton");
            
            // With no rows, the list created above is returned empty, never null, so callers can
            // iterate without a null check.
            dts = database.ExecuteDataSet(cmd);
            if (dts != null && dts.Tables.Count > 0 && (dts.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow dr in dts.Tables[0].Rows)
                {
                    lcanton.Add(new Entidades.Canton(dr));
                }
            }

            return lcanton;
        }


        /// <summary>
        /// Consulta los registros que cumplen con los datos indicados
        /// </summary>
        /// <returns></returns>
        public List<Entidades.Canton> Consultar(Entidades.Canton canton)
        {
            DataSet dts = null;
            List<Entidades.Canton> lcanton = new List<Entidades.Canton>();

            DbCommand cmd;
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            cmd = database.GetStoredProcCommand("paConsultarCanton");
            database.AddInParameter(cmd, "@IdCanton", DbType.Int32, canton.IdCanton);
            database.AddInParameter(cmd, "@IdProvincia", DbType.Int32, canton.IdProvincia);
            // All three fields are sent whatever their values. How zero or empty values act as
            // filters is decided inside paConsultarCanton, not here.
            database.AddInParameter(cmd, "@Nombre", DbType.AnsiString, canton.Nombre);
            

            dts = database.ExecuteDataSet(cmd);
            // This applies the same guard as ObtenerTodos, but every returned row is mapped rather
            // than only the first, and an empty result gives an empty list.
            if (dts != null && dts.Tables.Count > 0 && (dts.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow dr in dts.Tables[0].Rows)
                {
                    lcanton.Add(new Entidades.Canton(dr));
                }
            }

            return lcanton;
        }
    }
}
