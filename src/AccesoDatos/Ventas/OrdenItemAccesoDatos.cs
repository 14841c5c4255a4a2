/*
 * Links invoice lines to an order and reads those lines back. Insertar records an order item by
 * IdOrden together with the IdFactura, IdItem and NumeroLinea of a FacturaItem line.
 * ListaFacturaItem joins OrdenItem to FacturaItem on exactly those three values, so an order item
 * appears in the listing only when a matching FacturaItem line exists. Each method opens its own
 * SqlDatabase from Utilidades.ObtenerStringConexion and keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Entidades.Ventas;
using Comun;

namespace AccesoDatos.Ventas
{
    public class OrdenItemAccesoDatos
    {
        /// <summary>
        /// Inserts the link row with the caller's IdOrdenItem and all five values bound as Int32.
        /// Returns the affected-row count, 1 when the row is written.
        /// </summary>
        public int Insertar(Entidades.Ventas.OrdenItem ordenItem)
        {
            string sql = @"insert into OrdenItem 	
	(
		IdOrdenItem
      ,IdOrden
      ,IdFactura
      ,IdItem
      ,NumeroLinea
	)
	values 	
	(
       @IdOrdenItem
      ,@IdOrden
      ,@IdFactura
      ,@IdItem
      ,@NumeroLinea
	)";
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            var cmd = database.GetSqlStringCommand(sql);
            database.AddInParameter(cmd, "@IdOrdenItem", DbType.Int32, ordenItem.IdOrdenItem);
            database.AddInParameter(cmd, "@IdOrden", DbType.Int32, ordenItem.IdOrden);
            database.AddInParameter(cmd, "@IdFactura", DbType.Int32, ordenItem.IdFactura);
            database.AddInParameter(cmd, "@IdItem", DbType.Int32, ordenItem.IdItem);
            database.AddInParameter(cmd, "@NumeroLinea", DbType.Int32, ordenItem.NumeroLinea);
            int resultado = database.ExecuteNonQuery(cmd);
            return resultado;
        }

        /// <summary>
        /// Returns the FacturaItem lines of one order in the column shape that the FacturaItem
        /// DataRow constructor reads, sorted by NumeroLinea and then Comentario. An order with no
        /// linked lines yields an empty list, not null.
        /// </summary>
        public List<BelbeFen.PuntoVenta.Entidades.FacturaItem> ListaFacturaItem(int idOrden)
        {
            DataSet ds = null;
            List<BelbeFen.PuntoVenta.Entidades.FacturaItem> l_facturaItem = new List<BelbeFen.PuntoVenta.Entidades.FacturaItem>();
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(Utilidades.ObtenerStringConexion());
            // TotalImpuestos is reported net of exoneration, with a NULL ExoneracionMonto counted
            // as 0: a tax of 13 with an exoneration of 5 gives 8, and a tax of 13 with no
            // exoneration stays 13. Codigo comes back as an empty string, TipoArticulo and
            // UnidadMedida are repeated under FI aliases, and Comentario also serves as
            // itemNombre.
            string sql = @"select fi.IdFactura,
                                        fi.IdItem,
                                        fi.IdBodega,
                                        fi.Cantidad,
                                        fi.PrecioConImpuesto,
                                        fi.PrecioSinImpuesto,
                                        fi.DescuentoPorcentaje, 
                                        fi.DescuentoMonto,
                                        fi.ImpuestoPorcentaje,
                                        fi.TotalImpuestos - isnull(ExoneracionMonto, 0) as TotalImpuestos,
                                        fi.SubTotal,
                                        fi.Total,
                                        fi.TipoArticulo,
                                        fi.TipoArticulo as TipoArticuloFI,
	                                    '' as Codigo, 
	                                    fi.Comentario, 
	                                    fi.Observaciones, 
	                                    fi.UnidadMedida,
	                                    fi.UnidadMedida as UnidadMedidaFI,
	                                    fi.Comentario as itemNombre,
	                                    fi.TipoFacturaItem, 
	                                    fi.NumeroLinea,
	                                    TipoExoneracion, 
	                                    fi.ExoneracionNumero, 
	                                    fi.ExoneracionInstitucion, 
	                                    fi.ExoneracionFechaEmision, 
	                                    fi.ExoneracionMonto, 
	                                    fi.ExoneracionPorcentaje,  
	                                    fi.ImpuestoNeto, 
	                                    fi.ImpuestoPorcentajeNeto, 
	                                    fi.Cabys,
                                        fi.TieneReceta,
                                        fi.CategoriaMenu,
                                        fi.TipoCocina,
                                        fi.ParaLlevar,
                                        fi.CostoUnitario
                                        from OrdenItem oi
                                        inner join FacturaItem fi on oi.IdFactura = fi.IdFactura and oi.IdItem = fi.IdItem and oi.NumeroLinea = fi.NumeroLinea
                                        where oi.IdOrden = @IdOrden                                       
                                        order by  fi.NumeroLinea, fi.Comentario";
            var cmd = database.GetSqlStringCommand(sql);
            // The single @IdOrden parameter selects all linked lines, and the three-column join
            // means two lines with the same IdItem on different NumeroLinea values stay separate
            // rows.
            database.AddInParameter(cmd, "@IdOrden", DbType.Int32, idOrden);
            ds = database.ExecuteDataSet(cmd);
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    l_facturaItem.Add(new BelbeFen.PuntoVenta.Entidades.FacturaItem(dr));
                }
            }
            return l_facturaItem;
        }        
    }
    
}
