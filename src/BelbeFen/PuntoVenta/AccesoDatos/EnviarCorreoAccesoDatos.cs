/*
 * Reads and writes email-sending records through SQL Server stored procedures, using Enterprise
 * Library's SqlDatabase. Each method builds its own SqlDatabase from
 * Utilidades.ObtenerStringConexion, so calls share no connection or state and need no set order.
 * The write methods map EnviarCorreo properties to named parameters and return the count from
 * ExecuteNonQuery. The read methods turn rows of the first result table into EnviarCorreo objects
 * through the constructor that takes a DataRow.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

using BelbeFen.PuntoVenta.Entidades;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public  class  EnviarCorreoAccesoDatos
    {
        /// <summary>
        /// Only IdEnviarCorreo is used, because it is the one value Obtener sends. The check
        /// fetches the whole row, PDF included, just to test whether it exists.
        /// </summary>
        public bool Existe(EnviarCorreo enviarCorreo)
        {
            return Obtener(enviarCorreo) != null;
        }

        /// <summary>
        /// The caller supplies IdEnviarCorreo along with the other fields. This method neither
        /// reads back nor returns a generated key.
        /// </summary>
        public int Insertar(EnviarCorreo enviarCorreo)
        {
            SqlDatabase miConexion = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand   miComandoSql = miConexion.GetStoredProcCommand("paInsertarEnviarCorreo"); 
            miConexion.AddInParameter(miComandoSql, "@IdEnviarCorreo", DbType.Int32  , enviarCorreo.IdEnviarCorreo); 
            miConexion.AddInParameter(miComandoSql, "@IdComprobanteElectronico", DbType.Int32  , enviarCorreo.IdComprobanteElectronico); 
            miConexion.AddInParameter(miComandoSql, "@IdFactura", DbType.Int32  , enviarCorreo.IdFactura); 
            miConexion.AddInParameter(miComandoSql, "@IdEmisorFacturaElectronica", DbType.Int32  , enviarCorreo.IdEmisorFacturaElectronica); 
            miConexion.AddInParameter(miComandoSql, "@Para", DbType.AnsiString   , enviarCorreo.Para); 
            miConexion.AddInParameter(miComandoSql, "@CC", DbType.AnsiString   , enviarCorreo.CC); 
            // The PDF bytes travel as a binary parameter. A large attachment is sent in full on
            // every insert.
            miConexion.AddInParameter(miComandoSql, "@PDF", DbType.Binary   , enviarCorreo.PDF); 
            miConexion.AddInParameter(miComandoSql, "@Texto", DbType.AnsiString   , enviarCorreo.Texto); 
            // Estado is sent as a fixed-length ANSI string, so the stored procedure's column width
            // decides how it is padded or compared.
            miConexion.AddInParameter(miComandoSql, "@Estado", DbType.AnsiStringFixedLength   , enviarCorreo.Estado); 
            // The return value is whatever row count ExecuteNonQuery reports for the procedure,
            // not the new record's id.
            return  miConexion.ExecuteNonQuery(miComandoSql);
        }

        /// <summary>
        /// Every field is sent, so the caller should load the current record first. Otherwise unset
        /// properties go to the procedure as their default or null values.
        /// </summary>
        public int Modificar(EnviarCorreo enviarCorreo)
        {
            SqlDatabase miConexion = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand   miComandoSql = miConexion.GetStoredProcCommand("paModificarEnviarCorreo");               
            miConexion.AddInParameter(miComandoSql, "@IdEnviarCorreo", DbType.Int32  , enviarCorreo.IdEnviarCorreo); 
            miConexion.AddInParameter(miComandoSql, "@IdComprobanteElectronico", DbType.Int32  , enviarCorreo.IdComprobanteElectronico); 
            miConexion.AddInParameter(miComandoSql, "@IdFactura", DbType.Int32  , enviarCorreo.IdFactura); 
            miConexion.AddInParameter(miComandoSql, "@IdEmisorFacturaElectronica", DbType.Int32  , enviarCorreo.IdEmisorFacturaElectronica); 
            miConexion.AddInParameter(miComandoSql, "@Para", DbType.AnsiString   , enviarCorreo.Para); 
            miConexion.AddInParameter(miComandoSql, "@CC", DbType.AnsiString   , enviarCorreo.CC); 
            miConexion.AddInParameter(miComandoSql, "@PDF", DbType.Binary   , enviarCorreo.PDF); 
            miConexion.AddInParameter(miComandoSql, "@Texto", DbType.AnsiString   , enviarCorreo.Texto); 
            miConexion.AddInParameter(miComandoSql, "@Estado", DbType.AnsiStringFixedLength   , enviarCorreo.Estado); 
            return  miConexion.ExecuteNonQuery(miComandoSql);
        }

        /// <summary>
        /// Only IdEnviarCorreo from the passed object is sent. Every other property is ignored.
        /// </summary>
        public int Eliminar(EnviarCorreo enviarCorreo)
        {
            SqlDatabase miConexion = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand   miComandoSql = miConexion.GetStoredProcCommand("paEliminarEnviarCorreo");            
            miConexion.AddInParameter(miComandoSql, "@IdEnviarCorreo", DbType.Int32  , enviarCorreo.IdEnviarCorreo);             
            return  miConexion.ExecuteNonQuery(miComandoSql);
        }

        /// <summary>
        /// The lookup uses only IdEnviarCorreo, and the other properties of the argument are not
        /// read. The method returns null when nothing matches, so callers must check for null, as
        /// Existe does.
        /// </summary>
        public EnviarCorreo Obtener(EnviarCorreo enviarCorreo)
        { 
            DataSet conjuntoRegistros= null;
            SqlDatabase miConexion = new SqlDatabase(Utilidades.ObtenerStringConexion());
            EnviarCorreo mienviarCorreo ; 
            DbCommand   miComandoSql = miConexion.GetStoredProcCommand("paObtenerEnviarCorreo");            
            miConexion.AddInParameter(miComandoSql, "@IdEnviarCorreo", DbType.Int32  , enviarCorreo.IdEnviarCorreo); 
            conjuntoRegistros=  miConexion.ExecuteDataSet(miComandoSql);

            // All three checks guard against a missing result set or an empty table, so no row is
            // read out of range.
            if  (conjuntoRegistros!= null && conjuntoRegistros.Tables.Count>0 && conjuntoRegistros.Tables[0].Rows.Count>0)
            {
                // Only the first row is used. If the procedure returns two rows for one id, the
                // second is dropped without notice.
                mienviarCorreo=   new EnviarCorreo (conjuntoRegistros.Tables[0].Rows [0]);
            }
            else
            {
                mienviarCorreo=null;
            }
            return mienviarCorreo;
        }

        /// <summary>
        /// The method returns an empty list, never null, when the procedure yields no rows.
        /// </summary>
        public List<EnviarCorreo> ObtenerTodos()
        {
             DataSet conjuntoRegistros= null;
            List<EnviarCorreo> listaenviarCorreoS = new List<EnviarCorreo>();  
            SqlDatabase miConexion = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand   miComandoSql = miConexion.GetStoredProcCommand("paObtenerTodosEnviarCorreo");             
            conjuntoRegistros=  miConexion.ExecuteDataSet(miComandoSql);

            // The row-count test only skips the loop early, since a foreach over zero rows would
            // also add nothing.
            if (conjuntoRegistros!= null && conjuntoRegistros.Tables.Count>0 && conjuntoRegistros.Tables[0].Rows.Count>0)
            {
                foreach (DataRow fila in conjuntoRegistros.Tables[0].Rows)
			    {                 
                    listaenviarCorreoS.Add(new EnviarCorreo(fila));
			    }
            }

            return listaenviarCorreoS;
        }

        /// <summary>
        /// Every property of the argument is passed as a search parameter, including PDF and Texto.
        /// How each one filters the results is decided inside paConsultarEnviarCorreo.
        /// </summary>
        public List<EnviarCorreo> Consultar(EnviarCorreo enviarCorreo)
        {   
            DataSet conjuntoRegistros= null;
            List<EnviarCorreo> listaenviarCorreoS = new List<EnviarCorreo>();
           
            SqlDatabase miConexion = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand   miComandoSql = miConexion.GetStoredProcCommand("paConsultarEnviarCorreo");
            miConexion.AddInParameter(miComandoSql, "@IdEnviarCorreo", DbType.Int32, enviarCorreo.IdEnviarCorreo); 
            miConexion.AddInParameter(miComandoSql, "@IdComprobanteElectronico", DbType.Int32, enviarCorreo.IdComprobanteElectronico); 
            miConexion.AddInParameter(miComandoSql, "@IdFactura", DbType.Int32, enviarCorreo.IdFactura); 
            miConexion.AddInParameter(miComandoSql, "@IdEmisorFacturaElectronica", DbType.Int32, enviarCorreo.IdEmisorFacturaElectronica); 
            miConexion.AddInParameter(miComandoSql, "@Para", DbType.AnsiString, enviarCorreo.Para); 
            miConexion.AddInParameter(miComandoSql, "@CC", DbType.AnsiString, enviarCorreo.CC); 
            miConexion.AddInParameter(miComandoSql, "@PDF", DbType.Binary, enviarCorreo.PDF); 
            miConexion.AddInParameter(miComandoSql, "@Texto", DbType.AnsiString, enviarCorreo.Texto); 
            miConexion.AddInParameter(miComandoSql, "@Estado", DbType.AnsiStringFixedLength, enviarCorreo.Estado);             
            conjuntoRegistros=  miConexion.ExecuteDataSet(miComandoSql);

            if (conjuntoRegistros!= null && conjuntoRegistros.Tables.Count>0 && conjuntoRegistros.Tables[0].Rows.Count>0)
            {
                foreach (DataRow fila in conjuntoRegistros.Tables[0].Rows)
			    {                 
                    listaenviarCorreoS.Add(new EnviarCorreo(fila));
			    }
            }
            // As with ObtenerTodos, no match gives an empty list. Each row becomes a separate
            // EnviarCorreo in the order the procedure returns them.
            return listaenviarCorreoS;
        }
    }
}
