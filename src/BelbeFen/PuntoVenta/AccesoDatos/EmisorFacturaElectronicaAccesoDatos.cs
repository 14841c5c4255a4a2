/*
 * Reads and writes electronic-invoice issuer records in SQL Server through Enterprise Library's
 * SqlDatabase, converting between DataRow results and EmisorFacturaElectronica entities. Every
 * method builds its own SqlDatabase from a connection string fetched at call time, so the class
 * holds no state and its methods can be called in any order. Inserts, updates and single-row reads
 * use inline parameterized SQL, while deletion and filtered search go through stored procedures.
 * Existe is built on Obtener, and reads return null or an empty list when no row comes back.
 * ObtenerEmisorMobile alone reads a second database and table with a different column set.
 */
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
	/// <summary>
	/// The class has no fields, and each method builds its command, runs it and maps the results on
	/// its own, so one instance can be shared or a new one made for each call.
	/// </summary>
	public class EmisorFacturaElectronicaAccesoDatos
    {
		/// <summary>
		/// Reports whether a row with the entity's IdEmisorFacturaElectronica is stored by running
		/// the full single-row select in Obtener and testing for null. Only the id is compared, so
		/// an entity whose other fields differ from the stored row still counts as existing. For
		/// example, if id 7 is absent, Obtener returns null and this returns false.
		/// </summary>
		public Boolean Existe(EmisorFacturaElectronica emisorFacturaElectronica)
        {
			return Obtener(emisorFacturaElectronica) != null;
		}
		
		/// <summary>
		/// Writes one new row with all nineteen columns taken from the entity, including
		/// IdEmisorFacturaElectronica, so the caller supplies the key and none is read back. The
		/// return value is the rows-affected count from ExecuteNonQuery, not an id. Existe lets a
		/// caller choose between this method and Modificar.
		/// </summary>
		public int Insertar(EmisorFacturaElectronica emisorFacturaElectronica)
        {
			string sql = @"insert into EmisorFacturaElectronica 	
	                            (
		                            IdEmisorFacturaElectronica,
		                            TipoIdentificacion,
		                            Identificacion,
		                            NombreComercial,
		                            Telefono,
		                            CorreoElectronico,
		                            UsuarioATV,
		                            Contrasenna,
		                            Pin,
		                            LlaveCriptograficaATV,
		                            NombreLlaveCriptograficaATV,
		                            IdProvincia,
		                            IdCanton,
		                            IdDistrito,
		                            OtrasSennas,
		                            CodigoActividad,
		                            Celular,
		                            Web,
									RegimenSimplificado
	                            )
	                            values 	
	                            (
		                            @IdEmisorFacturaElectronica,
		                            @TipoIdentificacion,
		                            @Identificacion,
		                            @NombreComercial,
		                            @Telefono,
		                            @CorreoElectronico,
		                            @UsuarioATV,
		                            @Contrasenna,
		                            @Pin,
		                            @LlaveCriptograficaATV,
		                            @NombreLlaveCriptograficaATV,
		                            @IdProvincia,
		                            @IdCanton,
		                            @IdDistrito,
		                            @OtrasSennas,
		                            @CodigoActividad,
		                            @Celular,
		                            @Web,
									@RegimenSimplificado
	                            )";
        	// The column list and the parameter names must stay in step. Each @name in the SQL
        	// needs a matching AddInParameter below, so adding a column means changing both the
        	// text and the parameter calls.
        	SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = db.GetSqlStringCommand(sql);
			db.AddInParameter(comando, "@IdEmisorFacturaElectronica", DbType.Int32, emisorFacturaElectronica.IdEmisorFacturaElectronica);
			// TipoIdentificacion is bound as a fixed-length ANSI string, unlike the other text
			// fields, which are bound as variable-length.
			db.AddInParameter(comando, "@TipoIdentificacion", DbType.AnsiStringFixedLength, emisorFacturaElectronica.TipoIdentificacion);
			db.AddInParameter(comando, "@Identificacion", DbType.AnsiString, emisorFacturaElectronica.Identificacion);
			db.AddInParameter(comando, "@NombreComercial", DbType.AnsiString, emisorFacturaElectronica.NombreComercial);
			// Telefono is bound as a 32-bit integer while Celular below is bound as text, so the
			// entity's Telefono value has to fit Int32.
			db.AddInParameter(comando, "@Telefono", DbType.Int32, emisorFacturaElectronica.Telefono);
			db.AddInParameter(comando, "@CorreoElectronico", DbType.AnsiString, emisorFacturaElectronica.CorreoElectronico);
			db.AddInParameter(comando, "@UsuarioATV", DbType.AnsiString, emisorFacturaElectronica.UsuarioATV);
			db.AddInParameter(comando, "@Contrasenna", DbType.AnsiString, emisorFacturaElectronica.Contrasenna);
			db.AddInParameter(comando, "@Pin", DbType.AnsiString, emisorFacturaElectronica.Pin);
			// The cryptographic key goes to the database as raw bytes through DbType.Binary, with
			// its name kept in the separate NombreLlaveCriptograficaATV column.
			db.AddInParameter(comando, "@LlaveCriptograficaATV", DbType.Binary, emisorFacturaElectronica.LlaveCriptograficaATV);
			db.AddInParameter(comando, "@NombreLlaveCriptograficaATV", DbType.AnsiString, emisorFacturaElectronica.NombreLlaveCriptograficaATV);
			db.AddInParameter(comando, "@IdProvincia", DbType.Int32, emisorFacturaElectronica.IdProvincia);
			db.AddInParameter(comando, "@IdCanton", DbType.Int32, emisorFacturaElectronica.IdCanton);
			db.AddInParameter(comando, "@IdDistrito", DbType.Int32, emisorFacturaElectronica.IdDistrito);
			db.AddInParameter(comando, "@OtrasSennas", DbType.AnsiString, emisorFacturaElectronica.OtrasSennas);
			db.AddInParameter(comando, "@CodigoActividad", DbType.AnsiString, emisorFacturaElectronica.CodigoActividad);
			db.AddInParameter(comando, "@Celular", DbType.AnsiString, emisorFacturaElectronica.Celular);
			db.AddInParameter(comando, "@Web", DbType.AnsiString, emisorFacturaElectronica.Web);
			// RegimenSimplificado is bound as a Boolean and is written only by Insertar and
			// Modificar. Consultar does not pass it.
			db.AddInParameter(comando, "@RegimenSimplificado", DbType.Boolean, emisorFacturaElectronica.RegimenSimplificado);
            // Returns the affected-row count as the server reports it. An insert the server
            // rejects surfaces as an exception from the provider, not as a zero count.
            return db.ExecuteNonQuery(comando);
		}
		
		/// <summary>
		/// Overwrites every non-key column of the row whose IdEmisorFacturaElectronica matches, so
		/// the entity must carry the full current record. Whatever each property holds is written,
		/// including the key bytes. Returns 0 when no row has that id, which lets a caller tell a
		/// missing record from a successful update.
		/// </summary>
		public int Modificar(EmisorFacturaElectronica emisorFacturaElectronica)
        {
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			string sql = @"update	EmisorFacturaElectronica
	                            set 	TipoIdentificacion = @TipoIdentificacion,
			                            Identificacion = @Identificacion,
			                            NombreComercial = @NombreComercial,
			                            Telefono = @Telefono,
			                            CorreoElectronico = @CorreoElectronico,
			                            UsuarioATV = @UsuarioATV,
			                            Contrasenna = @Contrasenna,
			                            Pin = @Pin,
			                            LlaveCriptograficaATV = @LlaveCriptograficaATV,
			                            NombreLlaveCriptograficaATV = @NombreLlaveCriptograficaATV,
			                            IdProvincia = @IdProvincia,
			                            IdCanton = @IdCanton,
			                            IdDistrito = @IdDistrito,
			                            OtrasSennas = @OtrasSennas,
			                            CodigoActividad = @CodigoActividad,
			                            Celular = @Celular,
			                            Web = @Web,
										RegimenSimplificado = @RegimenSimplificado
	                            where	IdEmisorFacturaElectronica = @IdEmisorFacturaElectronica ";
            DbCommand comando = db.GetSqlStringCommand(sql);
			// The id only selects the row in the WHERE clause and is not among the SET targets, so
			// this method cannot change a record's key.
			db.AddInParameter(comando, "@IdEmisorFacturaElectronica", DbType.Int32, emisorFacturaElectronica.IdEmisorFacturaElectronica);
			db.AddInParameter(comando, "@TipoIdentificacion", DbType.AnsiStringFixedLength, emisorFacturaElectronica.TipoIdentificacion);
			db.AddInParameter(comando, "@Identificacion", DbType.AnsiString, emisorFacturaElectronica.Identificacion);
			db.AddInParameter(comando, "@NombreComercial", DbType.AnsiString, emisorFacturaElectronica.NombreComercial);
			db.AddInParameter(comando, "@Telefono", DbType.Int32, emisorFacturaElectronica.Telefono);
			db.AddInParameter(comando, "@CorreoElectronico", DbType.AnsiString, emisorFacturaElectronica.CorreoElectronico);
			db.AddInParameter(comando, "@UsuarioATV", DbType.AnsiString, emisorFacturaElectronica.UsuarioATV);
			db.AddInParameter(comando, "@Contrasenna", DbType.AnsiString, emisorFacturaElectronica.Contrasenna);
			db.AddInParameter(comando, "@Pin", DbType.AnsiString, emisorFacturaElectronica.Pin);
			db.AddInParameter(comando, "@LlaveCriptograficaATV", DbType.Binary, emisorFacturaElectronica.LlaveCriptograficaATV);
			db.AddInParameter(comando, "@NombreLlaveCriptograficaATV", DbType.AnsiString, emisorFacturaElectronica.NombreLlaveCriptograficaATV);
			db.AddInParameter(comando, "@IdProvincia", DbType.Int32, emisorFacturaElectronica.IdProvincia);
			db.AddInParameter(comando, "@IdCanton", DbType.Int32, emisorFacturaElectronica.IdCanton);
			db.AddInParameter(comando, "@IdDistrito", DbType.Int32, emisorFacturaElectronica.IdDistrito);
			db.AddInParameter(comando, "@OtrasSennas", DbType.AnsiString, emisorFacturaElectronica.OtrasSennas);
			db.AddInParameter(comando, "@CodigoActividad", DbType.AnsiString, emisorFacturaElectronica.CodigoActividad);
			db.AddInParameter(comando, "@Celular", DbType.AnsiString, emisorFacturaElectronica.Celular);
			db.AddInParameter(comando, "@Web", DbType.AnsiString, emisorFacturaElectronica.Web);
			db.AddInParameter(comando, "@RegimenSimplificado", DbType.Boolean, emisorFacturaElectronica.RegimenSimplificado);
			return db.ExecuteNonQuery(comando);
		}
		
		/// <summary>
		/// Deletes through the stored procedure paEliminarEmisorFacturaElectronica, passing only
		/// the id, so every other property of the argument is ignored. The returned count comes
		/// from ExecuteNonQuery and therefore depends on how the procedure reports affected rows.
		/// </summary>
		public int Eliminar(EmisorFacturaElectronica emisorFacturaElectronica)
        {
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = db.GetStoredProcCommand(@"paEliminarEmisorFacturaElectronica");
			db.AddInParameter(comando, "@IdEmisorFacturaElectronica", DbType.Int32, emisorFacturaElectronica.IdEmisorFacturaElectronica);
            return db.ExecuteNonQuery(comando);
		}

        /// <summary>
        /// Loads one issuer by the id on the argument, which serves only as a key holder, and reads
        /// none of its other properties. When the query returns a row, a new entity is built from
        /// it with the DataRow constructor. Otherwise the result is null, so callers must check
        /// before using it.
        /// </summary>
        public EmisorFacturaElectronica Obtener(EmisorFacturaElectronica emisorFacturaElectronica)
        {
            DataSet ds = null;
            EmisorFacturaElectronica emisorFacturaElectronicaObtenido;
            string sql = @"select	IdEmisorFacturaElectronica,
			                        TipoIdentificacion,
			                        Identificacion,
			                        NombreComercial,
			                        Telefono,
			                        CorreoElectronico,
			                        UsuarioATV,
			                        Contrasenna,
			                        Pin,
			                        LlaveCriptograficaATV,
			                        NombreLlaveCriptograficaATV,
			                        IdProvincia,
			                        IdCanton,
			                        IdDistrito,
			                        OtrasSennas,
			                        CodigoActividad,
		                            Celular,
		                            Web,
									RegimenSimplificado
	                        from	EmisorFacturaElectronica
	                        where	IdEmisorFacturaElectronica = @IdEmisorFacturaElectronica";
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = db.GetSqlStringCommand(sql);
			db.AddInParameter(comando, "@IdEmisorFacturaElectronica", DbType.Int32, emisorFacturaElectronica.IdEmisorFacturaElectronica);
			ds = db.ExecuteDataSet(comando);
            // A missing DataSet, a result with no tables and an empty table all lead to null. For
            // id 7 with no stored row, Rows.Count is 0 and the else branch runs.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Only the first row is mapped, and any further rows the query returned are
                // dropped.
                emisorFacturaElectronicaObtenido = new EmisorFacturaElectronica(ds.Tables[0].Rows[0]);
            }
            else
            {
                emisorFacturaElectronicaObtenido = null;
            }

            return emisorFacturaElectronicaObtenido;
		}
		
		/// <summary>
		/// Returns every issuer in the table, each mapped with the DataRow constructor, in whatever
		/// order the server returns them, since the query has no ORDER BY. An empty table yields an
		/// empty list rather than null, so callers can iterate without a null check.
		/// </summary>
		public List<EmisorFacturaElectronica> ObtenerTodos()
        {
            DataSet ds = null;
            string sql = @"select 	IdEmisorFacturaElectronica,
			                        TipoIdentificacion,
			                        Identificacion,
			                        NombreComercial,
			                        Telefono,
			                        CorreoElectronico,
			                        UsuarioATV,
			                        Contrasenna,
			                        Pin,
			                        LlaveCriptograficaATV,
			                        NombreLlaveCriptograficaATV,
			                        IdProvincia,
			                        IdCanton,
			                        IdDistrito,
			                        OtrasSennas,
			                        CodigoActividad,
		                            Celular,
		                            Web,
									RegimenSimplificado
	                        from 	EmisorFacturaElectronica ";
            List<EmisorFacturaElectronica> listaEmisorFacturaElectronica = new List<EmisorFacturaElectronica>();
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand comando = db.GetSqlStringCommand(sql);
            ds = db.ExecuteDataSet(comando);
            // If the DataSet is null or has no tables, the guard skips the loop and the list stays
            // empty instead of an exception being thrown.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    listaEmisorFacturaElectronica.Add(new EmisorFacturaElectronica(dr));
                }
            }
            return listaEmisorFacturaElectronica;
		}

        /// <summary>
        /// Filtered search through the stored procedure paConsultarEmisorFacturaElectronica.
        /// Fifteen properties of the argument, from the id through OtrasSennas, are passed as
        /// parameters, while CodigoActividad, Celular, Web and RegimenSimplificado are not sent.
        /// How each parameter filters is decided inside the procedure. Matches come back as a list
        /// of entities, which is empty when no row matches.
        /// </summary>
        public List<EmisorFacturaElectronica> Consultar(EmisorFacturaElectronica emisorFacturaElectronica)
        {
            DataSet ds = null;
            List<EmisorFacturaElectronica> listaEmisorFacturaElectronica = new List<EmisorFacturaElectronica>();
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
			DbCommand comando = db.GetStoredProcCommand(@"paConsultarEmisorFacturaElectronica");
			db.AddInParameter(comando, "@IdEmisorFacturaElectronica", DbType.Int32, emisorFacturaElectronica.IdEmisorFacturaElectronica);
			db.AddInParameter(comando, "@TipoIdentificacion", DbType.AnsiStringFixedLength, emisorFacturaElectronica.TipoIdentificacion);
			db.AddInParameter(comando, "@Identificacion", DbType.AnsiString, emisorFacturaElectronica.Identificacion);
			db.AddInParameter(comando, "@NombreComercial", DbType.AnsiString, emisorFacturaElectronica.NombreComercial);
			db.AddInParameter(comando, "@Telefono", DbType.Int32, emisorFacturaElectronica.Telefono);
			db.AddInParameter(comando, "@CorreoElectronico", DbType.AnsiString, emisorFacturaElectronica.CorreoElectronico);
			db.AddInParameter(comando, "@UsuarioATV", DbType.AnsiString, emisorFacturaElectronica.UsuarioATV);
			db.AddInParameter(comando, "@Contrasenna", DbType.AnsiString, emisorFacturaElectronica.Contrasenna);
			db.AddInParameter(comando, "@Pin", DbType.AnsiString, emisorFacturaElectronica.Pin);
			db.AddInParameter(comando, "@LlaveCriptograficaATV", DbType.Binary, emisorFacturaElectronica.LlaveCriptograficaATV);
			db.AddInParameter(comando, "@NombreLlaveCriptograficaATV", DbType.AnsiString, emisorFacturaElectronica.NombreLlaveCriptograficaATV);
			db.AddInParameter(comando, "@IdProvincia", DbType.Int32, emisorFacturaElectronica.IdProvincia);
			db.AddInParameter(comando, "@IdCanton", DbType.Int32, emisorFacturaElectronica.IdCanton);
			db.AddInParameter(comando, "@IdDistrito", DbType.Int32, emisorFacturaElectronica.IdDistrito);
			db.AddInParameter(comando, "@OtrasSennas", DbType.AnsiString, emisorFacturaElectronica.OtrasSennas);
            // Each returned row goes through the same DataRow constructor as Obtener, so the
            // procedure's result set has to carry the columns that constructor reads.
            ds = db.ExecuteDataSet(comando);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    listaEmisorFacturaElectronica.Add(new EmisorFacturaElectronica(dr));
                }
            }
            return listaEmisorFacturaElectronica;
        }
        /// <summary>
        /// Looks up an issuer by a plain integer id in the EmisorComprobanteElectronico table
        /// rather than EmisorFacturaElectronica. Its columns differ from the other queries: it adds
        /// NombreDuenno, EmiteComprobanteElectronico and EnviaProduccion and leaves out Celular,
        /// Web and RegimenSimplificado.
        /// </summary>
        public EmisorFacturaElectronica ObtenerEmisorMobile(int idEmisorFacturaElectronica)
        {
            DataSet ds = null;
            EmisorFacturaElectronica EmisorFacturaElectronicaObtenido;
            string sql = @"SELECT IdEmisorFacturaElectronica
                                  ,TipoIdentificacion
                                  ,Identificacion
                                  ,NombreComercial
                                  ,Telefono
                                  ,CorreoElectronico
                                  ,UsuarioATV
                                  ,Contrasenna
                                  ,Pin
                                  ,LlaveCriptograficaATV
                                  ,NombreLlaveCriptograficaATV
                                  ,IdProvincia
                                  ,IdCanton
                                  ,IdDistrito
                                  ,OtrasSennas
                                  ,CodigoActividad
                                  ,NombreDuenno
                                  ,EmiteComprobanteElectronico
                                  ,EnviaProduccion
                              FROM dbo.EmisorComprobanteElectronico 
	                          where	IdEmisorFacturaElectronica = @IdEmisorFacturaElectronica";
            // This connection string differs from the one every other method here uses, so this
            // read and the writes above can reach different databases.
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexionCEMobile());
            DbCommand comando = db.GetSqlStringCommand(sql);
            db.AddInParameter(comando, "@IdEmisorFacturaElectronica", DbType.Int32, idEmisorFacturaElectronica);
            ds = db.ExecuteDataSet(comando);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Maps the row with CrearEntidadApp on a freshly created entity rather than with
                // the DataRow constructor used elsewhere, to suit the different column set. The
                // method returns whatever CrearEntidadApp gives back.
                EmisorFacturaElectronicaObtenido = new EmisorFacturaElectronica().CrearEntidadApp(ds.Tables[0].Rows[0]);
            }
            else
            {
                // As in Obtener, a null DataSet, a missing table or zero rows all give null.
                EmisorFacturaElectronicaObtenido = null;
            }

            return EmisorFacturaElectronicaObtenido;
        }
    }
}
