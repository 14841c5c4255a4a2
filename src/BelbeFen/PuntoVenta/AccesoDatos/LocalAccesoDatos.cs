/*
 * Reads and writes rows of the Local table in SQL Server through Enterprise Library's SqlDatabase,
 * mapping Local entities to parameterized commands and result rows back to Local objects. Each
 * method builds its own SqlDatabase from Utilidades.ObtenerStringConexion, so calls share no state
 * and need no particular order. Insert and update run inline SQL text. Delete, list-all and
 * filtered search call stored procedures. Reads turn each DataRow into an entity with the
 * Local(DataRow) constructor, and Existe is built on Obtener, so both run the same single-key
 * query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    /// <summary>
    /// Holds no fields, so any instance can be created and used at any time.
    /// </summary>
    public  class LocalAccesoDatos
    {
        /// <summary>
        /// Only local.IdLocal is consulted; the other properties of the argument are ignored. It
        /// runs the full Obtener select, Logo included, just to test for a row.
        /// </summary>
        public Boolean Existe(Local local)
        {
            return this.Obtener(local) != null;
        }

        /// <summary>
        /// The caller supplies IdLocal, which is written explicitly rather than generated here.
        /// Returns the affected-row count from ExecuteNonQuery. Mail account, credentials, port,
        /// host, SSL and the BajarCE settings are not in this insert, so they are not set by it and
        /// need a later Modificar call.
        /// </summary>
        public Int32 Insertar(Local local)
        {
            String sql = @"
insert into Local 	
	(
		IdLocal,
		Nombre,
		Direccion,
		Telefono,
		CorreoElectronico,
		EmiteFacturaElectronica,
		TipoFacturacion,
Logo
	)
	values 	
	(
		@IdLocal,
		@Nombre,
		@Direccion,
		@Telefono,
		@CorreoElectronico,
		@EmiteFacturaElectronica,
		@TipoFacturacion,
@Logo
	)
                            ";
            // A new SqlDatabase per call means connection handling is left to Enterprise Library
            // for the duration of this one command.
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand command = db.GetSqlStringCommand(sql);
            db.AddInParameter(command, "@IdLocal", DbType.Int32, local.IdLocal);
            db.AddInParameter(command, "@Nombre", DbType.AnsiString, local.Nombre);
            db.AddInParameter(command, "@Direccion", DbType.AnsiString, local.Direccion);
            db.AddInParameter(command, "@Telefono", DbType.AnsiString, local.Telefono);
            db.AddInParameter(command, "@CorreoElectronico", DbType.AnsiString, local.CorreoElectronico);
            db.AddInParameter(command, "@EmiteFacturaElectronica", DbType.Boolean, local.EmiteFacturaElectronica);
            // TipoFacturacion is sent as fixed-length non-Unicode text; Modificar and Consultar
            // use the same DbType so the three commands treat the value alike.
            db.AddInParameter(command, "@TipoFacturacion", DbType.AnsiStringFixedLength, local.TipoFacturacion);
            db.AddInParameter(command, "@Logo", DbType.Binary, local.Logo);
            return db.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Overwrites every editable column of the row whose IdLocal matches, including both mail
        /// setting groups and Logo. Properties left unset on the entity therefore replace stored
        /// values. Returns the affected-row count, which is 0 when no row has that IdLocal.
        /// </summary>
        public Int32 Modificar(Local local)
        {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            String sql = @"
                            update	Local
	                        set 	Nombre = @Nombre,
			                        Direccion = @Direccion,
			                        Telefono = @Telefono,
			                        CorreoElectronico = @CorreoElectronico,
			                        EmiteFacturaElectronica = @EmiteFacturaElectronica,
			                        TipoFacturacion = @TipoFacturacion,
                                    CuentaCorreo = @CuentaCorreo,
                                    Credenciales = @Credenciales,
                                    Puerto = @Puerto,
                                    Host = @Host,
                                    EnableSsl = @EnableSsl,
                                    Logo = @Logo,
                                    CuentaCorreoBajarCE = @CuentaCorreoBajarCE,
                                    CredencialesBajarCE = @CredencialesBajarCE,
                                    PuertoBajarCE = @PuertoBajarCE,
                                    HostBajarCE = @HostBajarCE,
                                    EnableSslBajarCE = @EnableSslBajarCE
	                        where	IdLocal = @IdLocal
                            ";
            DbCommand command = db.GetSqlStringCommand(sql);

            // Parameters bind by name, so their order here need not follow the SET list; for
            // example EnableSsl is added before Host while the SQL lists Host first.
            db.AddInParameter(command, "@IdLocal", DbType.Int32, local.IdLocal);
            db.AddInParameter(command, "@Nombre", DbType.AnsiString, local.Nombre);
            db.AddInParameter(command, "@Direccion", DbType.AnsiString, local.Direccion);
            db.AddInParameter(command, "@Telefono", DbType.AnsiString, local.Telefono);
            db.AddInParameter(command, "@CorreoElectronico", DbType.AnsiString, local.CorreoElectronico);
            db.AddInParameter(command, "@EmiteFacturaElectronica", DbType.Boolean, local.EmiteFacturaElectronica);
            db.AddInParameter(command, "@TipoFacturacion", DbType.AnsiStringFixedLength, local.TipoFacturacion);

            db.AddInParameter(command, "@CuentaCorreo", DbType.AnsiString, local.CuentaCorreo);
            db.AddInParameter(command, "@Credenciales", DbType.AnsiString, local.Credenciales);
            db.AddInParameter(command, "@Puerto", DbType.Int32, local.Puerto);
            db.AddInParameter(command, "@EnableSsl", DbType.Boolean, local.EnableSsl);
            db.AddInParameter(command, "@Host", DbType.AnsiString, local.Host);

            db.AddInParameter(command, "@Logo", DbType.Binary, local.Logo);

            db.AddInParameter(command, "@CuentaCorreoBajarCE", DbType.AnsiString, local.CuentaCorreoBajarCE);
            db.AddInParameter(command, "@CredencialesBajarCE", DbType.AnsiString, local.CredencialesBajarCE);
            db.AddInParameter(command, "@PuertoBajarCE", DbType.Int32, local.PuertoBajarCE);
            db.AddInParameter(command, "@EnableSslBajarCE", DbType.Boolean, local.EnableSslBajarCE);
            db.AddInParameter(command, "@HostBajarCE", DbType.AnsiString, local.HostBajarCE);
            return db.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Only IdLocal is passed to paEliminarLocal. The returned count is whatever the procedure
        /// reports, which is -1 if it runs with NOCOUNT on.
        /// </summary>
        public Int32 Eliminar(Local local)
        {
            SqlDatabase db = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand command = db.GetStoredProcCommand("paEliminarLocal");
            db.AddInParameter(command, "@IdLocal", DbType.Int32, local.IdLocal);
            return db.ExecuteNonQuery(command);

        }

        /// <summary>
        /// Looks up a single Local by IdLocal and returns null when none exists. The select lists
        /// the columns the Local(DataRow) constructor reads, so a column added to the entity must
        /// also be added here.
        /// </summary>
        public Local Obtener(Local local)
        {
            DataSet ds = null;
            Local localResultado;

            String sql = @"
                            select	IdLocal,
			                        Nombre,
			                        Direccion,
			                        Telefono,
			                        CorreoElectronico,
			                        EmiteFacturaElectronica,
			                        TipoFacturacion
                                    ,CuentaCorreo
                                    ,Credenciales
                                    ,Puerto
                                    ,Host
                                    ,EnableSsl
                                    ,Logo
                                    ,CuentaCorreoBajarCE
                                    ,CredencialesBajarCE
                                    ,PuertoBajarCE
                                    ,HostBajarCE
                                    ,EnableSslBajarCE
	                            from	Local
	                            where	IdLocal = @IdLocal
                            ";
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = db.GetSqlStringCommand(sql);
            db.AddInParameter(comando, "@IdLocal", DbType.Int32, local.IdLocal);
            ds = db.ExecuteDataSet(comando);
            // A null DataSet, a DataSet with no tables, or an empty first table all lead to null.
            // When several rows match, only the first is used.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                localResultado = new Local(ds.Tables[0].Rows[0]);
            }
            else
            {
                localResultado = null;
            }
            return localResultado;
        }
        /// <summary>
        /// Returns every row produced by paObtenerTodosLocal. The list is never null; it comes back
        /// empty when the procedure yields no rows.
        /// </summary>
        public List<Local> ObtenerTodos()
        {
            DataSet ds = null;
            List<Local> listaLocal = new List<Local>();

            Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase db = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand comando = db.GetStoredProcCommand("paObtenerTodosLocal");

            ds = db.ExecuteDataSet(comando);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Rows are added in the order the procedure returns them; no sorting is done here.
                foreach (DataRow localObteneDataRow in ds.Tables[0].Rows)
                {
                    listaLocal.Add(new Local(localObteneDataRow));
                }
            }
            return listaLocal;
        }
        /// <summary>
        /// Sends the seven basic fields of the argument as filter values to paConsultarLocal. How
        /// each one narrows the result is decided inside the procedure. Mail settings and Logo are
        /// not sent, so they cannot filter. Returns an empty list, not null, when nothing matches.
        /// </summary>
        public List<Local> Consultar(Local local)
        {
            DataSet ds = null;
            List<Local> listaLocal = new List<Local>();

            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = db.GetStoredProcCommand("paConsultarLocal");
            db.AddInParameter(comando, "@IdLocal", DbType.Int32, local.IdLocal);
            db.AddInParameter(comando, "@Nombre", DbType.AnsiString, local.Nombre);
            db.AddInParameter(comando, "@Direccion", DbType.AnsiString, local.Direccion);
            db.AddInParameter(comando, "@Telefono", DbType.AnsiString, local.Telefono);
            db.AddInParameter(comando, "@CorreoElectronico", DbType.AnsiString, local.CorreoElectronico);
            db.AddInParameter(comando, "@EmiteFacturaElectronica", DbType.Boolean, local.EmiteFacturaElectronica);
            db.AddInParameter(comando, "@TipoFacturacion", DbType.AnsiStringFixedLength, local.TipoFacturacion);
            // Only the first table of the result is read; any further result sets returned by the
            // procedure are ignored.
            ds = db.ExecuteDataSet(comando);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow localConsulta in ds.Tables[0].Rows)
                {
                    listaLocal.Add(new Local(localConsulta));
                }
            }
            return listaLocal;
        }
    }
}
