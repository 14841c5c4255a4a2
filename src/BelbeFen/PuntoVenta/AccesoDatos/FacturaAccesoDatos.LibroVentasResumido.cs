/*
 * Produces the summarized sales ledger by sending one hand-written SQL statement through the
 * Enterprise Library data block and returning the result as a DataSet. The statement gathers
 * invoices and their customer notes in a derived table, where each row carries signed amounts and
 * a tipo2 value. It then sums those rows per tipo2 and activity code, with tipo2 descending so
 * invoice totals come first. A null or blank activity code on the invoice is replaced by the code
 * from a top(1) row of EmisorFacturaElectronica, or by fixed text when that code is null. Invoices
 * are filtered on their own FechaRegistro and notes on the note's FechaRegistro.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public partial class FacturaAccesoDatos
    {
        /// <summary>
        /// Builds the summarized sales ledger for an inclusive date range, one row per document
        /// type and activity code. A null estadoHacienda applies no status filter. Otherwise
        /// invoices are matched on their own status and notes on the note's status.
        /// </summary>
        public DataSet ReporteLibroVentasResumido(DateTime fechaInicio, DateTime fechaFinal, string estadoHacienda)
        {
            // Seven branches are joined with UNION ALL, so a note that matches more than one
            // branch is counted once per branch before the outer sum. Invoice rows are tipo2 1 and
            // positive. The two note branches filtered on TipoComprobanteElectronico '02' give
            // tipo2 -1 with positive amounts, and the other note branches give tipo2 0 with
            // negated amounts. For example, an invoice with a taxed line of Total 113,
            // TotalImpuestos 13 and no exoneration, plus an untaxed line of 50, gives
            // VentasGravadas 113 - 13 + 0 = 100, IVA_13 13 and VentasExcentas 50. A note without
            // items books its whole Total, negated, as exempt with zero tax.
            string sql = @"
select	sum(SubTotal) as SubTotal,
		sum(DescuentoPorcentaje) as DescuentoPorcentaje,
		sum(DescuentoMonto) as DescuentoMonto,
		sum(TotalImpuestos) as TotalImpuestos,
		sum(Total) as Total,
		sum(Vuelto) as Vuelto,
		sum(VentasGravadas) as VentasGravadas,
		sum(VentasExcentas) as VentasExcentas,
		sum(TotalExoneracionMonto) as TotalExoneracionMonto,
		sum(IVA_1) as IVA_1,
		sum(IVA_2) as IVA_2,
		sum(IVA_4) as IVA_4,
		sum(IVA_13) as IVA_13,
		tipo2 as Tipo,
		CodigoActividad
from (

select  1 as tipo2,
        SubTotal, 
        ISNULL(DescuentoPorcentaje,0)as  DescuentoPorcentaje, 
        DescuentoMonto, 
        TotalImpuestos, 
        SubTotal+ TotalImpuestos-ISNULL(ExoneracionMonto,0)  as Total, 
        Vuelto, 
        (select SUM(ISNULL(fi.Total,0))-SUM(ISNULL(fi.TotalImpuestos,0))+SUM(ISNULL(fi.ExoneracionMonto,0) )  from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0) as VentasGravadas,
        (select SUM(ISNULL( fi.Total ,0)) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos=0) as VentasExcentas,
        (select SUM(ISNULL(fi.ExoneracionMonto,0))*-1  from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0)as TotalExoneracionMonto,
        
        (select sum(ISNULL(fi.TotalImpuestos,0) ) from FacturaItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdFactura = f.IdFactura ) as IVA_1,
        (select sum(ISNULL(fi.TotalImpuestos,0) ) from FacturaItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdFactura = f.IdFactura ) as IVA_2,
        (select sum(ISNULL(fi.TotalImpuestos,0) ) from FacturaItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdFactura = f.IdFactura ) as IVA_4,
        (select sum(ISNULL(fi.TotalImpuestos,0) ) from FacturaItem fi where (fi.ImpuestoPorcentaje= 13 or fi.ImpuestoPorcentaje is null ) and  fi.IdFactura = f.IdFactura ) as IVA_13 ,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
    from Factura F
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
     where convert(date ,FechaRegistro) >= @FechaInicio and convert(date ,FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or f.EstadoHacienda = @EstadoHacienda )
  
    union    ALL 
    
select   0 as tipo2,
        f.SubTotal*-1, 
        ISNULL(f.DescuentoPorcentaje,0)*-1 as  DescuentoPorcentaje,  
        f.DescuentoMonto*-1, 
        f.TotalImpuestos*-1,
        (f.SubTotal+ f.TotalImpuestos-ISNULL(f.ExoneracionMonto,0) )*-1 as Total, 
        f.Vuelto, 
        (select (SUM(ISNULL( fi.Total ,0))-SUM(ISNULL( fi.TotalImpuestos ,0))+SUM(ISNULL(fi.ExoneracionMonto,0)))*-1 from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0) as VentasGravadas,
        (select SUM(ISNULL( fi.Total ,0)) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos=0)*-1 as VentasExcentas,
        (select SUM(ISNULL(fi.ExoneracionMonto,0))  from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0)as TotalExoneracionMonto,
       
        (select sum(fi.TotalImpuestos ) *-1 from FacturaItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdFactura = f.IdFactura ) as IVA_1,
        (select sum(fi.TotalImpuestos ) *-1 from FacturaItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdFactura = f.IdFactura ) as IVA_2,
        (select sum(fi.TotalImpuestos )*-1 from FacturaItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdFactura = f.IdFactura ) as IVA_4,
        (select sum(fi.TotalImpuestos )*-1 from FacturaItem fi where (fi.ImpuestoPorcentaje= 13 or fi.ImpuestoPorcentaje is null ) and  fi.IdFactura = f.IdFactura ) as IVA_13 ,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
        
    from Factura F
    inner join NotaCliente nc on nc.IdFactura = f.IdFactura
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
     where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and ( nc.InformacionReferenciaTipoDocumento is null or nc.InformacionReferenciaTipoDocumento='01')
   
      union   ALL  
    
select  0 as tipo2,
        nc.SubTotal*-1, 
        ISNULL(nc.DescuentoPorcentaje,0) *-1, 
        nc.DescuentoMonto*-1,         
         0 as TotalImpuestos, 
         nc.Total*-1, 
         nc.Vuelto,        
       0 VentasGravadas, 
        --(select SUM(fi.Total)-SUM(fi.TotalImpuestos) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0) as VentasGravadas,
        nc.Total*-1 as VentasExcentas,        
        --(select SUM(fi.Total)*-1 from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos=0) as VentasExcentas,
        0 as TotalExoneracionMonto,   
        
        (0) as IVA_1,
        (0 ) as IVA_2,
        (0) as IVA_4,
        (0) as IVA_13,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
        
         
    from Factura F
    inner join NotaCliente nc on nc.IdFactura = f.IdFactura
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
    where
(select count(nci.IdNotaCliente) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente )=0
and convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <=  @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and ( nc.InformacionReferenciaTipoDocumento is null or nc.InformacionReferenciaTipoDocumento='03')
    and (select COUNT(*) from dbo.NotaClienteItem nci where nci.IdNotaCliente= nc.IdNotaCliente)=0

 union ALL

select 0 as tipo2,
        nc.SubTotal*-1, 
        ISNULL(nc.DescuentoPorcentaje,0) *-1, 
        nc.DescuentoMonto*-1,         
         0 as TotalImpuestos, 
         (ISNULL( nc.Total ,0))*-1 as Total,
		nc.Vuelto,        
       (select SUM(ISNULL( nci.Total ,0))-SUM(ISNULL( nci.TotalImpuestos ,0))  from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos>0)*-1  as VentasGravadas, 
         (select SUM(ISNULL( nci.Total ,0)) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos=0)*-1 as VentasExcentas,
        (select SUM(ISNULL(fi.ExoneracionMonto,0))  from NotaClienteItem nci 
         inner join FacturaItem fi on fi.IdFactura = nci.IdFactura and fi.NumeroLinea = nci.NumeroLinea
         where nci.IdNotaCliente = nc.IdNotaCliente  and fi.TotalImpuestos>0)as TotalExoneracionMonto,
     
        (select sum(ISNULL( nci.TotalImpuestos ,0) )*-1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 1 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_1,
        (select sum(ISNULL( nci.TotalImpuestos ,0) )*-1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 2 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_2,
        (select sum(ISNULL( nci.TotalImpuestos ,0) )*-1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 4 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_4,
        (select sum(ISNULL( nci.TotalImpuestos ,0) )*-1 from NotaClienteItem nci where (nci.ImpuestoPorcentaje= 13 ) and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_13,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
        
      
    from Factura F
    inner join NotaCliente nc on nc.IdFactura = f.IdFactura
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
     where nc.TipoComprobanteElectronico='03' and
     (F.ExoneracionMonto is null or F.ExoneracionMonto=0) and  (select count(nci.IdNotaCliente) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente )>0
    and  convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <=  @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
     and ( nc.InformacionReferenciaTipoDocumento is null or nc.InformacionReferenciaTipoDocumento='03')
    
union ALL

select  0 as tipo2,
        nc.SubTotal*-1, 
        ISNULL(nc.DescuentoPorcentaje,0) *-1, 
        nc.DescuentoMonto*-1,         
         0 as TotalImpuestos, 
         (ISNULL(nc.Total,0))*-1 as Total,
          ISNULL(nc.Vuelto,0) as Vuelto,       
       (select SUM(ISNULL(nci.subTotal,0))  from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos>0)*-1  as VentasGravadas, 
       --(select (SUM(fi.Total))*-1 from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0) as VentasGravadas,
        --(select SUM(fi.Total)-SUM(fi.TotalImpuestos) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0) as VentasGravadas,
        (select SUM(ISNULL(nci.Total,0)) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos=0)*-1 as VentasExcentas,
        
        --(select SUM(fi.Total)*-1 from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos=0) as VentasExcentas,
         --(select SUM(nci.TotalImpuestos)  from NotaClienteItem nci  where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos>0)as TotalExoneracionMonto,
         (select SUM(ISNULL(nci.ExoneracionMonto, 0) ) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente ) as  TotalExoneracionMonto,
     
        (select sum(ISNULL(nci.TotalImpuestos,0))*-1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 1 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_1,
        (select sum(ISNULL(nci.TotalImpuestos,0) )*-1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 2 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_2,
        (select sum(ISNULL(nci.TotalImpuestos,0) )*-1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 4 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_4,
        (select sum(ISNULL(nci.TotalImpuestos,0) )*-1 from NotaClienteItem nci where (nci.ImpuestoPorcentaje= 13 ) and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_13,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
        
      
    from Factura F
    inner join NotaCliente nc on nc.IdFactura = f.IdFactura
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
     where nc.TipoComprobanteElectronico='03' and
       ( F.ExoneracionMonto>0) and  (select count(nci.IdNotaCliente) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente )>0
    and  convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <=  @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
     and ( nc.InformacionReferenciaTipoDocumento is null or nc.InformacionReferenciaTipoDocumento='03')

----------------------Nota debito
union ALL

select -1 as tipo2,-- el tipo -1 por el orden q parece en reporte
        nc.SubTotal*1, 
        ISNULL(nc.DescuentoPorcentaje,0) *1, 
        nc.DescuentoMonto*1,         
         0 as TotalImpuestos, 
         (ISNULL( nc.Total ,0))*1 as Total,
		nc.Vuelto,        
       (select SUM(ISNULL( nci.Total ,0))-SUM(ISNULL( nci.TotalImpuestos ,0))  from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos>0)*1  as VentasGravadas, 
         (select SUM(ISNULL( nci.Total ,0)) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos=0)*1 as VentasExcentas,
        (select SUM(ISNULL(fi.ExoneracionMonto,0))  from NotaClienteItem nci 
         inner join FacturaItem fi on fi.IdFactura = nci.IdFactura and fi.NumeroLinea = nci.NumeroLinea
         where nci.IdNotaCliente = nc.IdNotaCliente  and fi.TotalImpuestos>0)as TotalExoneracionMonto,
     
        (select sum(ISNULL( nci.TotalImpuestos ,0) )*1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 1 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_1,
        (select sum(ISNULL( nci.TotalImpuestos ,0) )*1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 2 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_2,
        (select sum(ISNULL( nci.TotalImpuestos ,0) )*1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 4 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_4,
        (select sum(ISNULL( nci.TotalImpuestos ,0) )*1 from NotaClienteItem nci where (nci.ImpuestoPorcentaje= 13 ) and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_13,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
        
      
    from Factura F
    inner join NotaCliente nc on nc.IdFactura = f.IdFactura
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
     where nc.TipoComprobanteElectronico='02' and
     (F.ExoneracionMonto is null or F.ExoneracionMonto=0) and  (select count(nci.IdNotaCliente) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente )>0
    and  convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <=  @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
     and ( nc.InformacionReferenciaTipoDocumento is null or nc.InformacionReferenciaTipoDocumento='03')
    
union ALL

select  -1 as tipo2,
        nc.SubTotal*1, 
        ISNULL(nc.DescuentoPorcentaje,0) *1, 
        nc.DescuentoMonto*1,         
         0 as TotalImpuestos, 
         (ISNULL(nc.Total,0))*1 as Total,
          ISNULL(nc.Vuelto,0) as Vuelto,       
       (select SUM(ISNULL(nci.subTotal,0))  from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos>0)*1  as VentasGravadas, 
       --(select (SUM(fi.Total))*-1 from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0) as VentasGravadas,
        --(select SUM(fi.Total)-SUM(fi.TotalImpuestos) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0) as VentasGravadas,
        (select SUM(ISNULL(nci.Total,0)) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos=0)*1 as VentasExcentas,
        
        --(select SUM(fi.Total)*1 from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos=0) as VentasExcentas,
         --(select SUM(nci.TotalImpuestos)  from NotaClienteItem nci  where nci.IdNotaCliente = nc.IdNotaCliente and nci.TotalImpuestos>0)as TotalExoneracionMonto,
         (select SUM(ISNULL(nci.ExoneracionMonto, 0) ) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente ) as  TotalExoneracionMonto,
     
        (select sum(ISNULL(nci.TotalImpuestos,0))*1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 1 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_1,
        (select sum(ISNULL(nci.TotalImpuestos,0) )*1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 2 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_2,
        (select sum(ISNULL(nci.TotalImpuestos,0) )*1 from NotaClienteItem nci where nci.ImpuestoPorcentaje= 4 and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_4,
        (select sum(ISNULL(nci.TotalImpuestos,0) )*1 from NotaClienteItem nci where (nci.ImpuestoPorcentaje= 13 ) and  nci.IdNotaCliente = nc.IdNotaCliente ) as IVA_13,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
        
      
    from Factura F
    inner join NotaCliente nc on nc.IdFactura = f.IdFactura
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
     where nc.TipoComprobanteElectronico='02' and
       ( F.ExoneracionMonto>0) and  (select count(nci.IdNotaCliente) from NotaClienteItem nci where nci.IdNotaCliente = nc.IdNotaCliente )>0
    and  convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <=  @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
     and ( nc.InformacionReferenciaTipoDocumento is null or nc.InformacionReferenciaTipoDocumento='03')



  ) as t 
  group by tipo2,CodigoActividad 
  order by tipo2 desc
";
            // A new SqlDatabase is built from the shared connection string on every call. No state
            // is kept between reports.
            Database db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            // The SQL is sent as plain text. All user-supplied values travel only through the
            // three parameters below.
            DbCommand cmd = db.GetSqlStringCommand(sql);
            // The start bound goes as its day alone: a time part would leave out that day, since
            // the columns are cut to a date.
            db.AddInParameter(cmd, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            // The end bound is inclusive. A record dated on fechaFinal is included whatever its
            // time of day, because the stored value is cut to a date and that date is at or before
            // the datetime parameter.
            db.AddInParameter(cmd, "@FechaFinal", DbType.DateTime, fechaFinal);
            // Passing null sends DBNull. This makes "@EstadoHacienda is null" true, and every
            // status is then returned.
            db.AddInParameter(cmd, "@EstadoHacienda", DbType.String, estadoHacienda);
            // A timeout of 0 lets the command run with no time limit. The query runs a correlated
            // subquery per column per document, so long ranges can take a long time. While it
            // runs, the calling thread blocks indefinitely.
            cmd.CommandTimeout = 0;

            // ExecuteDataSet returns a single table. When nothing matches it has zero rows, and
            // callers must handle that case.
            return db.ExecuteDataSet(cmd);
        }
    }
}
