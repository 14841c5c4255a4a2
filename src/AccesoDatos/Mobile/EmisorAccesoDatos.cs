/*
 * Reads and writes rows of the EmisorComprobanteElectronico table using inline SQL text and
 * Enterprise Library's SqlDatabase, with one row per issuer record keyed by
 * IdEmisorFacturaElectronica. Each public method builds its own SqlDatabase from the connection
 * string returned by Utilidades.ObtenerStringConexionCEMobile. The class therefore keeps no state,
 * and its methods can be called in any order. The two write methods bind all nineteen columns from
 * an EmisorFacturaElectronica entity and return the rows-affected count. The two read methods
 * select the same nineteen columns and turn each row into an entity through CrearEntidadApp.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using AccesoDatos.Mobile;
using Comun;
using BelbeFen.PuntoVenta.Entidades;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

#endregion

namespace AccesoDatos.Mobile
{
    /// <summary>
    /// Declares no fields, and every method creates its own database object, so one instance can be
    /// shared or recreated freely.
    /// </summary>
    public class EmisorAccesoDatos
    {
        #region Metodos

        /// <summary>
        /// Metodo para insertar un registro en la tabla EmisorComprobanteElectronico
        /// </summary>
        /// <param name="emisorFacturaElectronica">Entidad</param>
        /// <returns>Retorna un valor para saber si se agrego el registro</returns>
        public int Insertar(EmisorFacturaElectronica emisorFacturaElectronica)
        {
            // The key IdEmisorFacturaElectronica is in the column list, so the database is not
            // asked to generate it and the caller must set it on the entity first. The values list
            // follows the column list one to one, and each @name here must match a parameter added
            // below.
            const string scriptSql = @"insert into EmisorComprobanteElectronico 	
	                            (
		                           IdEmisorFacturaElectronica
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
	                            )
	                            values 	
	                            (
		                           @IdEmisorFacturaElectronica
                                  ,@TipoIdentificacion
                                  ,@Identificacion
                                  ,@NombreComercial
                                  ,@Telefono
                                  ,@CorreoElectronico
                                  ,@UsuarioATV
                                  ,@Contrasenna
                                  ,@Pin
                                  ,@LlaveCriptograficaATV
                                  ,@NombreLlaveCriptograficaATV
                                  ,@IdProvincia
                                  ,@IdCanton
                                  ,@IdDistrito
                                  ,@OtrasSennas
                                  ,@CodigoActividad
                                  ,@NombreDuenno
                                  ,@EmiteComprobanteElectronico
                                  ,@EnviaProduccion
	                            )";

            // A new SqlDatabase is built on every call from the mobile connection string, so
            // nothing is cached between Insertar, Modificar and the reads.
            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexionCEMobile());
            // GetSqlStringCommand treats the text as plain SQL rather than as a stored procedure
            // name.
            var dbCommand = baseDatos.GetSqlStringCommand(scriptSql);

            // Parameters bind by name, so the order of these AddInParameter calls need not follow
            // the order in the SQL text; only the names have to match.
            baseDatos.AddInParameter(dbCommand, "@IdEmisorFacturaElectronica", DbType.Int32, emisorFacturaElectronica.IdEmisorFacturaElectronica);
            // AnsiStringFixedLength sends a fixed-length non-Unicode value, the char kind of type
            // rather than varchar.
            baseDatos.AddInParameter(dbCommand, "@TipoIdentificacion", DbType.AnsiStringFixedLength, emisorFacturaElectronica.TipoIdentificacion);
            // AnsiString sends a non-Unicode string (varchar), as every other AnsiString parameter
            // below does.
            baseDatos.AddInParameter(dbCommand, "@Identificacion", DbType.AnsiString, emisorFacturaElectronica.Identificacion);
            baseDatos.AddInParameter(dbCommand, "@NombreComercial", DbType.AnsiString, emisorFacturaElectronica.NombreComercial);
            // The phone goes to the database as a 32-bit integer, so it has to fit the Int32
            // range, at most 2147483647.
            baseDatos.AddInParameter(dbCommand, "@Telefono", DbType.Int32, emisorFacturaElectronica.Telefono);
            baseDatos.AddInParameter(dbCommand, "@CorreoElectronico", DbType.AnsiString, emisorFacturaElectronica.CorreoElectronico);
            baseDatos.AddInParameter(dbCommand, "@UsuarioATV", DbType.AnsiString, emisorFacturaElectronica.UsuarioATV);
            baseDatos.AddInParameter(dbCommand, "@Contrasenna", DbType.AnsiString, emisorFacturaElectronica.Contrasenna);
            baseDatos.AddInParameter(dbCommand, "@Pin", DbType.AnsiString, emisorFacturaElectronica.Pin);
            // Bound as binary, so the entity's value is sent as raw bytes, and its name is stored
            // separately in the next parameter.
            baseDatos.AddInParameter(dbCommand, "@LlaveCriptograficaATV", DbType.Binary, emisorFacturaElectronica.LlaveCriptograficaATV);
            baseDatos.AddInParameter(dbCommand, "@NombreLlaveCriptograficaATV", DbType.AnsiString, emisorFacturaElectronica.NombreLlaveCriptograficaATV);
            // Province, canton and district are sent as three separate Int32 ids.
            baseDatos.AddInParameter(dbCommand, "@IdProvincia", DbType.Int32, emisorFacturaElectronica.IdProvincia);
            baseDatos.AddInParameter(dbCommand, "@IdCanton", DbType.Int32, emisorFacturaElectronica.IdCanton);
            baseDatos.AddInParameter(dbCommand, "@IdDistrito", DbType.Int32, emisorFacturaElectronica.IdDistrito);
            baseDatos.AddInParameter(dbCommand, "@OtrasSennas", DbType.AnsiString, emisorFacturaElectronica.OtrasSennas);
            baseDatos.AddInParameter(dbCommand, "@CodigoActividad", DbType.AnsiString, emisorFacturaElectronica.CodigoActividad);
            baseDatos.AddInParameter(dbCommand, "@NombreDuenno", DbType.AnsiString, emisorFacturaElectronica.NombreDuenno);
            // DbType.Boolean maps to a bit value on SQL Server, as does EnviaProduccion below.
            baseDatos.AddInParameter(dbCommand, "@EmiteComprobanteElectronico", DbType.Boolean, emisorFacturaElectronica.EmiteComprobanteElectronico);
            baseDatos.AddInParameter(dbCommand, "@EnviaProduccion", DbType.Boolean, emisorFacturaElectronica.EnviaProduccion);

            // ExecuteNonQuery returns the rows-affected count, which is 1 for a successful
            // single-row insert; a database error surfaces as an exception rather than as a return
            // value.
            return baseDatos.ExecuteNonQuery(dbCommand);
        }  

        /// <summary>
        /// Metodo para modificar un registro de la tabla EmisorComprobanteElectronico
        /// </summary>
        /// <param name="emisorFacturaElectronica">Entidad</param>
        /// <returns>Devuelve un valor para saber si se modifico el registro</returns>
        public int Modificar(EmisorFacturaElectronica emisorFacturaElectronica)
        {
            // Every column except the key is overwritten. A caller must therefore pass a fully
            // loaded entity, because any property left at its default replaces the stored value.
            // The WHERE clause filters on IdEmisorFacturaElectronica alone, so only rows with that
            // id change.
            const string scriptSql = @"update	EmisorComprobanteElectronico
	                            set 	
		                            TipoIdentificacion = @TipoIdentificacion,
		                            Identificacion= @Identificacion,
		                            NombreComercial= @NombreComercial,
		                            Telefono= @Telefono,
		                            CorreoElectronico= @CorreoElectronico,
		                            UsuarioATV= @UsuarioATV,
		                            Contrasenna= @Contrasenna,
		                            Pin= @Pin,
		                            LlaveCriptograficaATV= @LlaveCriptograficaATV,
		                            NombreLlaveCriptograficaATV= @NombreLlaveCriptograficaATV,
		                            IdProvincia= @IdProvincia,
		                            IdCanton= @IdCanton,
		                            IdDistrito= @IdDistrito,
		                            OtrasSennas= @OtrasSennas,
		                            CodigoActividad= @CodigoActividad,
		                            NombreDuenno= @NombreDuenno 
                                    ,EmiteComprobanteElectronico= @EmiteComprobanteElectronico 
                                    ,EnviaProduccion= @EnviaProduccion 
	                            where	IdEmisorFacturaElectronica = @IdEmisorFacturaElectronica ";
            
            // As in Insertar, a fresh SqlDatabase is built from the mobile connection string for
            // this single command.
            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexionCEMobile());

            var dbCommand = baseDatos.GetSqlStringCommand(scriptSql);

            // The id is bound only for the WHERE clause, and this update never changes it.
            baseDatos.AddInParameter(dbCommand, "@IdEmisorFacturaElectronica", DbType.Int32, emisorFacturaElectronica.IdEmisorFacturaElectronica);
            baseDatos.AddInParameter(dbCommand, "@TipoIdentificacion", DbType.AnsiStringFixedLength, emisorFacturaElectronica.TipoIdentificacion);
            baseDatos.AddInParameter(dbCommand, "@Identificacion", DbType.AnsiString, emisorFacturaElectronica.Identificacion);
            baseDatos.AddInParameter(dbCommand, "@NombreComercial", DbType.AnsiString, emisorFacturaElectronica.NombreComercial);
            // Unlike Insertar, which reads Telefono, this method fills the Telefono column from
            // the entity's TelefonoApp property.
            baseDatos.AddInParameter(dbCommand, "@Telefono", DbType.Int32, emisorFacturaElectronica.TelefonoApp);
            baseDatos.AddInParameter(dbCommand, "@CorreoElectronico", DbType.AnsiString, emisorFacturaElectronica.CorreoElectronico);
            baseDatos.AddInParameter(dbCommand, "@UsuarioATV", DbType.AnsiString, emisorFacturaElectronica.UsuarioATV);
            baseDatos.AddInParameter(dbCommand, "@Contrasenna", DbType.AnsiString, emisorFacturaElectronica.Contrasenna);
            baseDatos.AddInParameter(dbCommand, "@Pin", DbType.AnsiString, emisorFacturaElectronica.Pin);
            // Rewritten on every update, so a caller changing only other fields must still supply
            // the current bytes.
            baseDatos.AddInParameter(dbCommand, "@LlaveCriptograficaATV", DbType.Binary, emisorFacturaElectronica.LlaveCriptograficaATV);
            baseDatos.AddInParameter(dbCommand, "@NombreLlaveCriptograficaATV", DbType.AnsiString, emisorFacturaElectronica.NombreLlaveCriptograficaATV);
            baseDatos.AddInParameter(dbCommand, "@IdProvincia", DbType.Int32, emisorFacturaElectronica.IdProvincia);
            baseDatos.AddInParameter(dbCommand, "@IdCanton", DbType.Int32, emisorFacturaElectronica.IdCanton);
            baseDatos.AddInParameter(dbCommand, "@IdDistrito", DbType.Int32, emisorFacturaElectronica.IdDistrito);
            baseDatos.AddInParameter(dbCommand, "@OtrasSennas", DbType.AnsiString, emisorFacturaElectronica.OtrasSennas);
            baseDatos.AddInParameter(dbCommand, "@CodigoActividad", DbType.AnsiString, emisorFacturaElectronica.CodigoActividad);
            baseDatos.AddInParameter(dbCommand, "@NombreDuenno", DbType.AnsiString, emisorFacturaElectronica.NombreDuenno);
            baseDatos.AddInParameter(dbCommand, "@EmiteComprobanteElectronico", DbType.Boolean, emisorFacturaElectronica.EmiteComprobanteElectronico);
            baseDatos.AddInParameter(dbCommand, "@EnviaProduccion", DbType.Boolean, emisorFacturaElectronica.EnviaProduccion);

            // Returns 0 when no row has the given id. For example, an id with no stored row yields
            // 0 and no exception, which lets callers tell a missing record from a successful
            // change.
            return baseDatos.ExecuteNonQuery(dbCommand);
        }

        /// <summary>
        /// Metodo para consultar un registro de la tabla EmisorComprobanteElectronico
        /// </summary>
        /// <param name="idEmisorFacturaElectronica">Variable para el filtro</param>
        /// <returns>Entidad EmisorFacturaElectronica</returns>
        public EmisorFacturaElectronica Obtener(int idEmisorFacturaElectronica)
        {
            DataSet dsTabla = null;

            // Selects the same nineteen columns in the same order as ObtenerTodos, so
            // CrearEntidadApp receives the same row shape from both methods.
            const string scriptSql = @"SELECT IdEmisorFacturaElectronica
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

            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexionCEMobile());
            EmisorFacturaElectronica emisorFacturaElectronica;
            var dbCommand = baseDatos.GetSqlStringCommand(scriptSql);

            // The id is the only filter, bound as Int32 just as in the write methods.
            baseDatos.AddInParameter(dbCommand, "@IdEmisorFacturaElectronica", DbType.Int32, idEmisorFacturaElectronica);

            // ExecuteDataSet loads the whole result into an in-memory DataSet before any row is
            // examined.
            dsTabla = baseDatos.ExecuteDataSet(dbCommand);

            // The three checks guard against a missing DataSet, a result with no table and a table
            // with no rows. The first row is mapped only when all three pass. If more than one row
            // shared the id, only the first would be used.
            if (dsTabla != null && dsTabla.Tables.Count > 0 && dsTabla.Tables[0].Rows.Count > 0)
                emisorFacturaElectronica = new EmisorFacturaElectronica().CrearEntidadApp(dsTabla.Tables[0].Rows[0]);
            else
                emisorFacturaElectronica = null;

            // Returns null when no row matches, so callers must test for null before using the
            // entity.
            return emisorFacturaElectronica;
        }

        /// <summary>
        /// Metodo para consultar todos los registros de la tabla EmisorComprobanteElectronico
        /// </summary>
        /// <returns>Lista de entidad EmisorFacturaElectronica</returns>
        public List<EmisorFacturaElectronica> ObtenerTodos()
        {
            DataSet dsTabla = null;

            // Has no WHERE or ORDER BY clause, so every row is returned in whatever order the
            // server produces.
            const string scriptSql = @"SELECT IdEmisorFacturaElectronica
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
                              FROM dbo.EmisorComprobanteElectronico ";

            // Created before the query so that the method returns an empty list, never null, when
            // the table has no rows.
            var emisoresFacturaElectronica = new List<EmisorFacturaElectronica>();

            // Built per call like the other methods, with no connection shared between reads.
            var baseDatos = new SqlDatabase(Utilidades.ObtenerStringConexionCEMobile());

            // No parameters are added because the query has no filter.
            var dbCommand = baseDatos.GetSqlStringCommand(scriptSql);

            // All rows are loaded into the DataSet at once, so memory use grows with the size of
            // the table.
            dsTabla = baseDatos.ExecuteDataSet(dbCommand);

            // When the guard fails, the foreach is skipped and the empty list created above is
            // returned.
            if (dsTabla != null && dsTabla.Tables.Count > 0 && dsTabla.Tables[0].Rows.Count > 0)
                foreach (DataRow drTabla in dsTabla.Tables[0].Rows)
                {
                    // Each row gets a fresh entity from CrearEntidadApp, so no two list items
                    // share an instance, and the list order follows the DataSet row order.
                    emisoresFacturaElectronica.Add(new EmisorFacturaElectronica().CrearEntidadApp(drTabla));
                }

            // Callers receive one entry per table row; three stored issuers, for example, give a
            // list whose Count is 3.
            return emisoresFacturaElectronica;
        }
        #endregion
    }
}
