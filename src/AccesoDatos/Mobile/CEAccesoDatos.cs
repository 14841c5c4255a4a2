/*
 * Reads and updates ComprobanteElectronico records in the database given by
 * ObtenerStringConexionCEMobile. Every method opens its own SqlDatabase, runs an inline SQL text
 * command through Enterprise Library, and then does one of two things: it maps result rows to
 * Entidades.Mobile.CE through its DataRow constructor, or it returns the affected-row count. The
 * two queue queries split records by the PedienteEnviarHacienda flag. Rows flagged 1 come back
 * with their XML, and rows flagged 0 whose EstadoHacienda is '01' or '04' come back without XML.
 * ActualizarDatosHacienda writes that flag and state, so its values decide which queue query a
 * record falls into next. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data;
using System.Data.Common;


namespace AccesoDatos.Mobile
{
    public class CEAccesoDatos
    {
        /// <summary>
        /// Returns every record flagged PedienteEnviarHacienda = 1, including its XML, sorted by
        /// IdEmisorFacturaElectronica so records sharing that value arrive together. The list is
        /// empty, never null, when nothing is pending.
        /// </summary>
        public List<Entidades.Mobile.CE> ObtenerPendientesEnvioHacienda()
        {
            DataSet ds = null;
            // The same column list is repeated in every select of this class and differs only in
            // whether RespuestaMensajeHacienda and XML are commented out, so a new column has to
            // be added to each copy.
            var SQL = @"SELECT IdComprobanteElectronico
                              ,NumeroGuia
                              ,IdEmisorFacturaElectronica
                              ,Tipo
                              ,Clave
                              ,Numero
                              ,IdTerminal
                              ,TipoIdentificacionReceptor
                              ,IdentificacionReceptor
                              ,CorreoReceptor
                              ,TelefonoReceptor
                              ,FechaRegistro
                              ,ModoPago
                              ,SubTotal
                              ,DescuentoPorcentaje
                              ,DescuentoMonto
                              ,TotalImpuestos
                              ,Total
                              ,EstadoHacienda
                              ,PedienteEnviarHacienda
                              ,Observaciones                              
                              ,Moneda
                              ,TipoCambioCompra
                              ,DiasVencimiento
                              ,TotalImpuestosNeto
                              ,TipoExoneracion
                              ,ExoneracionNumero
                              ,ExoneracionInstitucion
                              ,ExoneracionFechaEmision
                              ,ExoneracionMonto
                              ,ExoneracionPorcentaje
                              ,CodigoActividad                             
                              ,ANombreDe
                              ,ReferenciaTipoDocumento
                              ,ReferenciaCodigoReferencia
                              ,ReferenciaFecha
                              ,ReferenciaNumeroDocumento
                              ,ReferenciaRazon
                              ,RespuestaMensajeHacienda
                              ,XML
                          FROM dbo.ComprobanteElectronico
                          where PedienteEnviarHacienda = 1
                          order by IdEmisorFacturaElectronica";
            var resultado = new List<Entidades.Mobile.CE>();
            // A new SqlDatabase is built on every call from the connection string; the class holds
            // no connection or command between calls.
            var sqlDB = new SqlDatabase(Comun.Utilidades.ObtenerStringConexionCEMobile());
            var cmd = sqlDB.GetSqlStringCommand(SQL);
            
            // ExecuteDataSet buffers every returned row in memory, so the whole pending backlog,
            // XML included, is loaded at once.
            ds = sqlDB.ExecuteDataSet(cmd);

            // Guards against a missing table or zero rows; in both cases the method falls through
            // and returns the empty list.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Each row becomes one CE through its DataRow constructor, and the list keeps
                    // the SQL ordering.
                    resultado.Add(new Entidades.Mobile.CE(dr));
                }
            }
            return resultado;
        }
        /// <summary>
        /// Returns records already marked not pending (flag 0) whose EstadoHacienda is '01' or
        /// '04', which the SQL comment labels emitted and received. XML is left out of the select,
        /// so the rows handed to the CE constructor here lack that column, unlike those from
        /// ObtenerPendientesEnvioHacienda.
        /// </summary>
        public List<Entidades.Mobile.CE> ObtenerPendientesConsultarEstado()
        {
            DataSet ds = null;
            var SQL = @"SELECT IdComprobanteElectronico
                              ,NumeroGuia
                              ,IdEmisorFacturaElectronica
                              ,Tipo
                              ,Clave
                              ,Numero
                              ,IdTerminal
                              ,TipoIdentificacionReceptor
                              ,IdentificacionReceptor
                              ,CorreoReceptor
                              ,TelefonoReceptor
                              ,FechaRegistro
                              ,ModoPago
                              ,SubTotal
                              ,DescuentoPorcentaje
                              ,DescuentoMonto
                              ,TotalImpuestos
                              ,Total
                              ,EstadoHacienda
                              ,PedienteEnviarHacienda
                              ,Observaciones                              
                              ,Moneda
                              ,TipoCambioCompra
                              ,DiasVencimiento
                              ,TotalImpuestosNeto
                              ,TipoExoneracion
                              ,ExoneracionNumero
                              ,ExoneracionInstitucion
                              ,ExoneracionFechaEmision
                              ,ExoneracionMonto
                              ,ExoneracionPorcentaje
                              ,CodigoActividad                             
                              ,ANombreDe
                              ,ReferenciaTipoDocumento
                              ,ReferenciaCodigoReferencia
                              ,ReferenciaFecha
                              ,ReferenciaNumeroDocumento
                              ,ReferenciaRazon
                              ,RespuestaMensajeHacienda
                              --,XML
                          FROM dbo.ComprobanteElectronico
                          where PedienteEnviarHacienda = 0
                          and EstadoHacienda in ('01','04')-- 01 emitido, 04 recibido
                          order by IdEmisorFacturaElectronica";
            var resultado = new List<Entidades.Mobile.CE>();
            var sqlDB = new SqlDatabase(Comun.Utilidades.ObtenerStringConexionCEMobile());
            var cmd = sqlDB.GetSqlStringCommand(SQL);

            ds = sqlDB.ExecuteDataSet(cmd);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    resultado.Add(new Entidades.Mobile.CE(dr));
                }
            }
            return resultado;
        }

        /// <summary>
        /// Loads one record by IdComprobanteElectronico, including XML and
        /// RespuestaMensajeHacienda, and returns null when no row matches.
        /// </summary>
        public Entidades.Mobile.CE ObtenerConXMl(int idComprobanteElectronico)
        {
            DataSet ds = null;
            var SQL = @"SELECT IdComprobanteElectronico
                              ,NumeroGuia
                              ,IdEmisorFacturaElectronica
                              ,Tipo
                              ,Clave
                              ,Numero
                              ,IdTerminal
                              ,TipoIdentificacionReceptor
                              ,IdentificacionReceptor
                              ,CorreoReceptor
                              ,TelefonoReceptor
                              ,FechaRegistro
                              ,ModoPago
                              ,SubTotal
                              ,DescuentoPorcentaje
                              ,DescuentoMonto
                              ,TotalImpuestos
                              ,Total
                              ,EstadoHacienda
                              ,PedienteEnviarHacienda
                              ,Observaciones                              
                              ,Moneda
                              ,TipoCambioCompra
                              ,DiasVencimiento
                              ,TotalImpuestosNeto
                              ,TipoExoneracion
                              ,ExoneracionNumero
                              ,ExoneracionInstitucion
                              ,ExoneracionFechaEmision
                              ,ExoneracionMonto
                              ,ExoneracionPorcentaje
                              ,CodigoActividad                             
                              ,ANombreDe
                              ,ReferenciaTipoDocumento
                              ,ReferenciaCodigoReferencia
                              ,ReferenciaFecha
                              ,ReferenciaNumeroDocumento
                              ,ReferenciaRazon
                              ,RespuestaMensajeHacienda
                              ,XML
                          FROM dbo.ComprobanteElectronico
                          where IdComprobanteElectronico = @IdComprobanteElectronico ";
            Entidades.Mobile.CE resultado = null;

            var sqlDB = new SqlDatabase(Comun.Utilidades.ObtenerStringConexionCEMobile());
            var cmd = sqlDB.GetSqlStringCommand(SQL);
            // The id travels as a typed Int32 parameter instead of being concatenated into the SQL
            // text.
            sqlDB.AddInParameter(cmd, "@IdComprobanteElectronico", DbType.Int32, idComprobanteElectronico);
            ds = sqlDB.ExecuteDataSet(cmd);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                resultado = new Entidades.Mobile.CE(ds.Tables[0].Rows[0]);               
            }
            else
            {
                resultado = null;
            }
            return resultado;
        }
        /// <summary>
        /// Looks up a record by NumeroGuia, but only when its Tipo is '01' or '04'. It selects
        /// neither RespuestaMensajeHacienda nor XML and returns null when nothing matches.
        /// </summary>
        public Entidades.Mobile.CE Obtener(string numeroGuia)
        {
            DataSet ds = null;
            var SQL = @"SELECT IdComprobanteElectronico
                              ,NumeroGuia
                              ,IdEmisorFacturaElectronica
                              ,Tipo
                              ,Clave
                              ,Numero
                              ,IdTerminal
                              ,TipoIdentificacionReceptor
                              ,IdentificacionReceptor
                              ,CorreoReceptor
                              ,TelefonoReceptor
                              ,FechaRegistro
                              ,ModoPago
                              ,SubTotal
                              ,DescuentoPorcentaje
                              ,DescuentoMonto
                              ,TotalImpuestos
                              ,Total
                              ,EstadoHacienda
                              ,PedienteEnviarHacienda
                              ,Observaciones                              
                              ,Moneda
                              ,TipoCambioCompra
                              ,DiasVencimiento
                              ,TotalImpuestosNeto
                              ,TipoExoneracion
                              ,ExoneracionNumero
                              ,ExoneracionInstitucion
                              ,ExoneracionFechaEmision
                              ,ExoneracionMonto
                              ,ExoneracionPorcentaje
                              ,CodigoActividad                             
                              ,ANombreDe
                              ,ReferenciaTipoDocumento
                              ,ReferenciaCodigoReferencia
                              ,ReferenciaFecha
                              ,ReferenciaNumeroDocumento
                              ,ReferenciaRazon
                              --,RespuestaMensajeHacienda
                              --,XML
                          FROM dbo.ComprobanteElectronico
                          where NumeroGuia = @NumeroGuia and Tipo in ('01','04') ";
            Entidades.Mobile.CE resultado = null;

            var sqlDB = new SqlDatabase(Comun.Utilidades.ObtenerStringConexionCEMobile());
            var cmd = sqlDB.GetSqlStringCommand(SQL);
            sqlDB.AddInParameter(cmd, "@NumeroGuia", DbType.String, numeroGuia);
            ds = sqlDB.ExecuteDataSet(cmd);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // If several rows share the NumeroGuia and a qualifying Tipo, only the first is
                // returned, and with no ORDER BY the query does not fix which one that is.
                resultado = new Entidades.Mobile.CE(ds.Tables[0].Rows[0]);
            }
            else
            {
                resultado = null;
            }
            return resultado;
        }
        /// <summary>
        /// Writes back the Hacienda state and the pending-send flag for one record, and the pair
        /// decides which queue query returns it next. For example, flag false with state '01' puts
        /// it in ObtenerPendientesConsultarEstado. Returns the number of updated rows, 0 when the
        /// id does not exist.
        /// </summary>
        public int ActualizarDatosHacienda(Entidades.Mobile.CE ce)
        {
            var SQL = @"update	ComprobanteElectronico
	                    set 	EstadoHacienda = @EstadoHacienda,
	                     	    PedienteEnviarHacienda = @PedienteEnviarHacienda
	                    where	IdComprobanteElectronico = @IdComprobanteElectronico ";

            var sqlDB = new SqlDatabase(Comun.Utilidades.ObtenerStringConexionCEMobile());
            var cmd = sqlDB.GetSqlStringCommand(SQL);

            // Sent as a fixed-length ANSI string; the queue queries compare it against
            // two-character codes such as '01' and '04'.
            sqlDB.AddInParameter(cmd, "@EstadoHacienda", DbType.AnsiStringFixedLength, ce.EstadoHacienda);
            sqlDB.AddInParameter(cmd, "@PedienteEnviarHacienda", DbType.Boolean, ce.PedienteEnviarHacienda);
            sqlDB.AddInParameter(cmd, "@IdComprobanteElectronico", DbType.Int32, ce.IdComprobanteElectronico);


            return (sqlDB.ExecuteNonQuery(cmd));

        }
        /// <summary>
        /// Replaces the stored XML of one record and returns the number of rows changed, 0 for an
        /// unknown id.
        /// </summary>
        public int ActualizarXML(int idComprobanteElectronico, string xml)
        {
            var SQL = @"update	ComprobanteElectronico
	                    set 	XML = @XML
	                    where	IdComprobanteElectronico = @IdComprobanteElectronico ";

            var sqlDB = new SqlDatabase(Comun.Utilidades.ObtenerStringConexionCEMobile());
            var cmd = sqlDB.GetSqlStringCommand(SQL);

            // The XML goes as a non-Unicode AnsiString parameter rather than DbType.String.
            sqlDB.AddInParameter(cmd, "@XML", DbType.AnsiString, xml);
            sqlDB.AddInParameter(cmd, "@IdComprobanteElectronico", DbType.Int32, idComprobanteElectronico);


            return (sqlDB.ExecuteNonQuery(cmd));
        }
        /// <summary>
        /// Stores the Hacienda response text for one record. Every select in this class except
        /// Obtener reads this column back.
        /// </summary>
        public int ActualizarRespuestaMensajeHacienda(int idComprobanteElectronico,string respuestaMensajeHacienda)
        {
            var SQL = @"update	ComprobanteElectronico
	                    set 	RespuestaMensajeHacienda = @RespuestaMensajeHacienda
	                    where	IdComprobanteElectronico = @IdComprobanteElectronico ";

            var sqlDB = new SqlDatabase(Comun.Utilidades.ObtenerStringConexionCEMobile());
            var cmd = sqlDB.GetSqlStringCommand(SQL);

            sqlDB.AddInParameter(cmd, "@RespuestaMensajeHacienda", DbType.AnsiString, respuestaMensajeHacienda);
            sqlDB.AddInParameter(cmd, "@IdComprobanteElectronico", DbType.Int32, idComprobanteElectronico);


            return (sqlDB.ExecuteNonQuery(cmd));
        }
    }
}
