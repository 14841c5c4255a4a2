/*
 * Reads the line items of one ComprobanteElectronico from the ComprobanteElectronicoDetalle table
 * in the database given by ObtenerStringConexionCEMobile. ObtenerPorCE runs a single parameterised
 * select filtered by IdComprobanteElectronico and maps each row to Entidades.Mobile.CEDetalle
 * through its DataRow constructor.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System.Data;
using System.Data.Common;

namespace AccesoDatos.Mobile
{
    public class CEDetalleAccesoDatos
    {
        /// <summary>
        /// Returns every detail row of one record; the list is empty, never null, when the id has
        /// no lines or does not exist.
        /// </summary>
        public List<Entidades.Mobile.CEDetalle> ObtenerPorCE(int idComprobanteElectronico)
        {
            DataSet ds = null;
            // The query has no ORDER BY, so it does not fix the order of the lines; sort by
            // NumeroLinea wherever order matters.
            var SQL = @"SELECT NumeroLinea
                              ,IdComprobanteElectronico
                              ,Cantidad
                              ,PrecioConImpuesto
                              ,PrecioSinImpuesto
                              ,DescuentoPorcentaje
                              ,DescuentoMonto
                              ,ImpuestoPorcentaje
                              ,TotalImpuestos
                              ,SubTotal
                              ,Total
                              ,Descripcion
                              ,CABYS
                              ,Regalia
                              ,TipoExoneracion
                              ,ExoneracionNumero
                              ,ExoneracionInstitucion
                              ,ExoneracionFechaEmision
                              ,ExoneracionMonto
                              ,ExoneracionPorcentaje
                              ,UnidadMedida
                              ,TipoFacturaItem
                              ,Observaciones
                              ,TipoArticulo
                              ,TarifaImpuesto
                              ,CodigoImpuesto
                              ,ImpuestoNeto
                              ,ImpuestoPorcentajeNeto
                              ,Codigo
                          FROM ComprobanteElectronicoDetalle
                          WHERE IdComprobanteElectronico = @IdComprobanteElectronico ";
            var resultado = new List<Entidades.Mobile.CEDetalle>();
            var sqlDB = new SqlDatabase(Comun.Utilidades.ObtenerStringConexionCEMobile());
            var cmd = sqlDB.GetSqlStringCommand(SQL);
            // Same Int32 id that CEAccesoDatos reads and writes as IdComprobanteElectronico, sent
            // as a typed parameter.
            sqlDB.AddInParameter(cmd, "@IdComprobanteElectronico", DbType.Int32, idComprobanteElectronico);
            ds = sqlDB.ExecuteDataSet(cmd);

            // A missing table or zero rows leaves the list empty instead of raising an error.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    resultado.Add(new Entidades.Mobile.CEDetalle(dr));
                }
            }
            return resultado;
        }
    }
}
