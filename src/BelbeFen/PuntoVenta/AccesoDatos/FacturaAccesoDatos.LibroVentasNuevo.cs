/*
 * Builds a sales ledger of invoices, credit notes and debit notes for a range of days and returns
 * it from SQL Server as a DataSet. ReporteLibroVentasNuevo holds one large UNION ALL query that
 * gives one signed row per document. The query splits documents by currency group and by a cutoff
 * date, and the cutoff chooses between two ways of reading exoneration and tax. When resumen is
 * set, the query is wrapped in a grouped sum per Tipo and CodigoActividad. Parameters are bound by
 * name through Enterprise Library, and the command runs with no time limit.
 */
using System;
using System.Linq;
using BelbeFen.PuntoVenta.Entidades;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Comun;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public partial class FacturaAccesoDatos
    {
        /// <summary>
        /// No argument is checked here; each one is passed to the query as a named parameter. A
        /// fechaInicio later than fechaFinal returns no rows, because the two day conditions can
        /// never both hold. fechaInicio and fechaFinal bound, inclusively, the day a row's document
        /// was registered. For any note row, including rows that show a cancelled invoice, that is
        /// the note's day. fechaCambioExoneracion decides which half of the query handles a
        /// document, and resumen chooses grouped totals over detail rows. Errors from the
        /// connection or the command are not caught and reach the caller.
        /// </summary>
        public DataSet ReporteLibroVentasNuevo(DateTime fechaInicio, DateTime fechaFinal, string estadoHacienda, bool resumen, DateTime fechaCambioExoneracion, int? idCliente, int? idEmisor)
        {
            // Sixteen SELECT branches are joined by UNION ALL. The query has two halves split at
            // @FechaCambioExoneracion, each half has a group for Moneda NULL or '01' and a group
            // for Moneda '02', and each group has four branches. These are invoices (Tipo 1), type
            // '03' credit notes with no items that repeat their invoice (Tipo 2), type '02' debit
            // notes (Tipo 3) and type '03' credit notes with items (Tipo 2). EXISTS and NOT EXISTS
            // put each type '03' note in one kind only. UNION ALL pairs columns by position and
            // names them from the first branch, so all sixteen branches must keep the same 21
            // columns in order.
            string sql = @"
                                select  1 as Tipo,--Factura
		case when f.NumeroComprobanteElectronico is null 
                then CONVERT(varchar(50),f.Numero)
                else f.NumeroComprobanteElectronico 
             end as  NumeroComprobanteElectronico, 
        'Tiquete/Factura ' as DescripcionTipoCE, 
        c.Nombre as NombreCliente,
        f.FechaRegistro,
        SubTotal, 
        ISNULL(DescuentoPorcentaje,0)as  DescuentoPorcentaje, 
        DescuentoMonto, 
        TotalImpuestos, 
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 ) as ExoneracionMonto,
        SubTotal+ TotalImpuestos-ISNULL(DescuentoMonto,0)-ISNULL(ExoneracionMonto,0)  as Total, 
        Vuelto, 
        (select SUM(ISNULL(fi.SubTotal,0))  from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0)-
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 ) as VentasGravadas,
        (select SUM(ISNULL( fi.SubTotal ,0)) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos=0) as VentasExcentas,
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 )as TotalExoneracionMonto,
        
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdFactura = f.IdFactura ) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdFactura = f.IdFactura ) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdFactura = f.IdFactura ) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 8 and  fi.IdFactura = f.IdFactura ) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where (fi.ImpuestoPorcentaje= 13 ) and  fi.IdFactura = f.IdFactura ) as IVA_13 ,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
    from Factura F
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
    where convert(date ,FechaRegistro) >= @FechaInicio and convert(date ,FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or f.EstadoHacienda = @EstadoHacienda )
    and (F.Moneda is null or F.Moneda ='01')
    and FechaRegistro <@FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))


  union    ALL 
    
	select   2 as Tipo,--Nota Credito anula documento
			case when f.NumeroComprobanteElectronico is null 
                then CONVERT(varchar(50),f.Numero)
                else f.NumeroComprobanteElectronico 
             end as  NumeroComprobanteElectronico,  
        'Nota Crédito' as DescripcionTipoCE,
        c.Nombre as NombreCliente,
        f.FechaRegistro,
        f.SubTotal*-1, 
        ISNULL(f.DescuentoPorcentaje,0)*-1 as  DescuentoPorcentaje,  
        f.DescuentoMonto*-1, 
        f.TotalImpuestos*-1,
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 )*-1 as ExoneracionMonto,
        (f.SubTotal+ f.TotalImpuestos-ISNULL(f.DescuentoMonto,0)-ISNULL(f.ExoneracionMonto,0) )*-1 as Total, 
        f.Vuelto, 
        (select (SUM(ISNULL(fi.SubTotal,0)))*-1 from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0)+
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 ) as VentasGravadas,
        (select SUM(ISNULL(fi.SubTotal,0)) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos=0)*-1 as VentasExcentas,
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 )*-1 as  TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdFactura = f.IdFactura )*-1 as IVA_1,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdFactura = f.IdFactura )*-1 as IVA_2,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdFactura = f.IdFactura )*-1 as IVA_4,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 8 and  fi.IdFactura = f.IdFactura )*-1 as IVA_8,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where (fi.ImpuestoPorcentaje= 13 ) and  fi.IdFactura = f.IdFactura )*-1 as IVA_13 ,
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
    and not exists (select nci.IdNotaCliente from dbo.NotaClienteItem nci where nci.IdNotaCliente= nc.IdNotaCliente)
    and nc.TipoComprobanteElectronico='03'   
    and (F.Moneda is null or F.Moneda ='01')
    and nc.FechaRegistro <@FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))

  union    ALL 
    
	select   3 as Tipo,--Nota Debito Corrige Monto
			nc.NumeroComprobanteElectronico as NumeroComprobanteElectronico,  
        'Nota Debito' as DescripcionTipoCE,
        c.Nombre as NombreCliente,       
        nc.FechaRegistro,
        nc.SubTotal, 
        ISNULL(nc.DescuentoPorcentaje,0) as  DescuentoPorcentaje,  
        nc.DescuentoMonto, 
        nc.TotalImpuestos,
        0,
        (nc.SubTotal+ nc.TotalImpuestos-ISNULL(nc.DescuentoMonto,0)-0 ) as Total, 
        nc.Vuelto, 
        (select (SUM(ISNULL(fi.SubTotal,0))) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos>0) -0 as VentasGravadas,
        (select SUM(ISNULL(fi.SubTotal,0)) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos=0) as VentasExcentas,
        (select SUM(ISNULL(fi.ExoneracionMonto,0))  from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos>0)as TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 8 and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where (fi.ImpuestoPorcentaje= 13 ) and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_13 ,
        (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		 as CodigoActividad
        
    from NotaCliente nc 
    left join Cliente c on nc.IdCliente = c.IdCliente
    left join Caja ca on nc.IdCaja = ca.IdCaja
    left join Factura F on nc.IdFactura = F.IdFactura
     where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and nc.TipoComprobanteElectronico='02'   
    and (nc.Moneda is null or nc.Moneda ='01')
    and nc.FechaRegistro <@FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))

  union    ALL 
    
	select   2 as Tipo,--Nota Credito Corrige Monto
	nc.NumeroComprobanteElectronico as NumeroComprobanteElectronico,
	'Nota Crédito' as DescripcionTipoCE,  
        c.Nombre as NombreCliente,        
        nc.FechaRegistro,
        ISNULL(nc.SubTotal,0)*-1, 
        ISNULL(nc.DescuentoPorcentaje,0)*-1 as  DescuentoPorcentaje,  
        ISNULL(nc.DescuentoMonto,0)*-1, 
        ISNULL(nc.TotalImpuestos,0)*-1,
        0,
        (ISNULL(nc.SubTotal,0)+ ISNULL(nc.TotalImpuestos,0)-ISNULL(nc.DescuentoMonto,0)-0 )*-1 as Total, 
        ISNULL(nc.Vuelto,0), 
        (select (SUM(ISNULL(fi.SubTotal,0)))*-1 from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos>0) -0 as VentasGravadas,
        (select ISNULL(SUM(ISNULL(fi.SubTotal,0)),0) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos=0)*-1 as VentasExcentas,
        (select SUM(ISNULL(fi.ExoneracionMonto,0))  from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos>0)*-1as TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_1,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_2,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_4,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 8 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_8,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where (fi.ImpuestoPorcentaje= 13 ) and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_13 ,
          (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		 as CodigoActividad
        
    from NotaCliente nc 
    left join Cliente c on nc.IdCliente = c.IdCliente
    left join Caja ca on nc.IdCaja = ca.IdCaja
    left join Factura F on nc.IdFactura = F.IdFactura
     where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and exists (select nci.IdNotaCliente from dbo.NotaClienteItem nci where nci.IdNotaCliente= nc.IdNotaCliente)
    and nc.TipoComprobanteElectronico='03'
    and (nc.Moneda is null or nc.Moneda ='01')
    and nc.FechaRegistro <@FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))


    --- Filtro en Dolares

     union    ALL 
     
    select  1 as Tipo,--Factura
		case when f.NumeroComprobanteElectronico is null 
                then CONVERT(varchar(50),f.Numero)
                else f.NumeroComprobanteElectronico 
             end as  NumeroComprobanteElectronico, 
        'Tiquete/Factura ' as DescripcionTipoCE, 
        c.Nombre as NombreCliente,
        f.FechaRegistro,
        SubTotal* ISNULL(f.TipoCambioCompra,1), 
        ISNULL(DescuentoPorcentaje,0) as  DescuentoPorcentaje, 
        DescuentoMonto* ISNULL(f.TipoCambioCompra,1), 
        TotalImpuestos* ISNULL(f.TipoCambioCompra,1), 
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0)* ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 ) as ExoneracionMonto,
        SubTotal* ISNULL(f.TipoCambioCompra,1)+ TotalImpuestos* ISNULL(f.TipoCambioCompra,1)-ISNULL(DescuentoMonto,0)* ISNULL(f.TipoCambioCompra,1)-ISNULL(ExoneracionMonto,0)* ISNULL(f.TipoCambioCompra,1)  as Total, 
        Vuelto, 
        (select SUM(ISNULL(fi.SubTotal,0))* ISNULL(f.TipoCambioCompra,1)  from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0)-
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0)* ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 ) as VentasGravadas,
        (select SUM(ISNULL( fi.SubTotal ,0))* ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos=0) as VentasExcentas,
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0)* ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 )as TotalExoneracionMonto,
        
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 8 and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where (fi.ImpuestoPorcentaje= 13 ) and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_13 ,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
    from Factura F
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
    where convert(date ,FechaRegistro) >= @FechaInicio and convert(date ,FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or f.EstadoHacienda = @EstadoHacienda )
	and (F.Moneda ='02')-- Dolares '02'
    and FechaRegistro <@FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))
	
  union    ALL 
    
	select   2 as Tipo,--Nota Credito anula documento
			case when f.NumeroComprobanteElectronico is null 
                then CONVERT(varchar(50),f.Numero)
                else f.NumeroComprobanteElectronico 
             end as  NumeroComprobanteElectronico,  
        'Nota Crédito' as DescripcionTipoCE,
        c.Nombre as NombreCliente,
        f.FechaRegistro,
        f.SubTotal*-1* ISNULL(f.TipoCambioCompra,1), 
        ISNULL(f.DescuentoPorcentaje,0)*-1 as  DescuentoPorcentaje,  
        f.DescuentoMonto*-1* ISNULL(f.TipoCambioCompra,1), 
        f.TotalImpuestos*-1* ISNULL(f.TipoCambioCompra,1),
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 )*-1 * ISNULL(f.TipoCambioCompra,1) as ExoneracionMonto,
        (f.SubTotal+ f.TotalImpuestos-ISNULL(f.DescuentoMonto,0)-ISNULL(f.ExoneracionMonto,0) )*-1* ISNULL(f.TipoCambioCompra,1) as Total, 
        f.Vuelto, 
        (select (SUM(ISNULL(fi.SubTotal,0)))*-1* ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos>0)+
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) * ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 ) as VentasGravadas,
        (select SUM(ISNULL(fi.SubTotal,0)) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.TotalImpuestos=0)*-1 * ISNULL(f.TipoCambioCompra,1) as VentasExcentas,
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.TotalImpuestos>0 )*-1 * ISNULL(f.TipoCambioCompra,1) as  TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where fi.ImpuestoPorcentaje= 8 and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(fi.ExoneracionPorcentaje,0)/100)),0) from FacturaItem fi where (fi.ImpuestoPorcentaje= 13 ) and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_13 ,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
        
    from Factura F
    inner join NotaCliente nc on nc.IdFactura = f.IdFactura
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
    where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
	and not exists (select nci.IdNotaCliente from dbo.NotaClienteItem nci where nci.IdNotaCliente= nc.IdNotaCliente)
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and nc.TipoComprobanteElectronico='03'
    and (f.Moneda ='02')-- Dolares '02'
    and nc.FechaRegistro <@FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))
   
  union    ALL 
    
	select   3 as Tipo,--Nota Debito Corrige Monto
			nc.NumeroComprobanteElectronico as NumeroComprobanteElectronico,
        'Nota Debito' as DescripcionTipoCE,  
        c.Nombre as NombreCliente,
        nc.FechaRegistro,
        nc.SubTotal * ISNULL(nc.TipoCambioCompra,1), 
        ISNULL(nc.DescuentoPorcentaje,0) as  DescuentoPorcentaje,  
        nc.DescuentoMonto * ISNULL(nc.TipoCambioCompra,1), 
        nc.TotalImpuestos * ISNULL(nc.TipoCambioCompra,1),
        0,
        (nc.SubTotal+ nc.TotalImpuestos-ISNULL(nc.DescuentoMonto,0)-0 ) * ISNULL(nc.TipoCambioCompra,1) as Total, 
        nc.Vuelto * ISNULL(nc.TipoCambioCompra,1), 
        (select (SUM(ISNULL(fi.SubTotal,0))) * ISNULL(nc.TipoCambioCompra,1) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos>0) -0 as VentasGravadas,
        (select SUM(ISNULL(fi.SubTotal,0)) * ISNULL(nc.TipoCambioCompra,1) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos=0) as VentasExcentas,
        (select SUM(ISNULL(fi.ExoneracionMonto,0)) * ISNULL(nc.TipoCambioCompra,1) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos>0)as TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 8 and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where (fi.ImpuestoPorcentaje= 13 ) and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_13 ,
          (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		 as CodigoActividad
        
    from NotaCliente nc 
    left join Cliente c on nc.IdCliente = c.IdCliente
    left join Caja ca on nc.IdCaja = ca.IdCaja
    left join Factura F on nc.IdFactura = F.IdFactura
    where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and nc.TipoComprobanteElectronico='02'   
    and (nc.Moneda ='02')-- Dolares '02'
    and nc.FechaRegistro <@FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))
   
  union    ALL 
    
	select   2 as Tipo,--Nota Credito Corrige Monto
	nc.NumeroComprobanteElectronico as NumeroComprobanteElectronico,
	'Nota Crédito' as DescripcionTipoCE,  
        c.Nombre as NombreCliente,        
        nc.FechaRegistro,
        ISNULL(nc.SubTotal,0)*-1 * ISNULL(nc.TipoCambioCompra,1), 
        ISNULL(nc.DescuentoPorcentaje,0)*-1 as  DescuentoPorcentaje,  
        ISNULL(nc.DescuentoMonto,0)*-1 * ISNULL(nc.TipoCambioCompra,1), 
        ISNULL(nc.TotalImpuestos,0)*-1 * ISNULL(nc.TipoCambioCompra,1),
        0,
        (ISNULL(nc.SubTotal,0)+ ISNULL(nc.TotalImpuestos,0)-ISNULL(nc.DescuentoMonto,0)-0 )*-1 * ISNULL(nc.TipoCambioCompra,1) as Total, 
        ISNULL(nc.Vuelto,0), 
        (select (SUM(ISNULL(fi.SubTotal,0)))*-1 from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos>0) * ISNULL(nc.TipoCambioCompra,1) as VentasGravadas,
        (select ISNULL(SUM(ISNULL(fi.SubTotal,0)),0) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos=0)*-1 * ISNULL(nc.TipoCambioCompra,1) as VentasExcentas,
        (select SUM(ISNULL(fi.ExoneracionMonto,0))  from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.TotalImpuestos>0)*-1 * ISNULL(nc.TipoCambioCompra,1) as TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 1 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 2 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 4 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where fi.ImpuestoPorcentaje= 8 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.TotalImpuestos,0) - (ISNULL(fi.TotalImpuestos,0) * ISNULL(0,0)/100)),0) from NotaClienteItem fi where (fi.ImpuestoPorcentaje= 13 ) and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_13 ,
          (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		 as CodigoActividad
        
    from NotaCliente nc 
    left join Cliente c on nc.IdCliente = c.IdCliente
    left join Caja ca on nc.IdCaja = ca.IdCaja
    left join Factura F on nc.IdFactura = F.IdFactura
    where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
	and exists (select nci.IdNotaCliente from dbo.NotaClienteItem nci where nci.IdNotaCliente= nc.IdNotaCliente)
    and nc.TipoComprobanteElectronico='03'
    and (nc.Moneda ='02')-- Dolares '02'
    and nc.FechaRegistro <@FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))
    
    
    ------------------------------------------------------------------------------------------------
    ------------------------------------------------------------------------------------------------
    ------------------------------------- DESPUES DEL CAMBIO EXONERACION ---------------------------
    ------------------------------------------------------------------------------------------------
    ------------------------------------------------------------------------------------------------
    ------------------------------------------------------------------------------------------------
    Union all
    
      select  1 as Tipo,--Factura
		case when f.NumeroComprobanteElectronico is null 
                then CONVERT(varchar(50),f.Numero)
                else f.NumeroComprobanteElectronico 
             end as  NumeroComprobanteElectronico, 
        'Tiquete/Factura ' as DescripcionTipoCE, 
        c.Nombre as NombreCliente,
        f.FechaRegistro,
        SubTotal, 
        ISNULL(DescuentoPorcentaje,0)as  DescuentoPorcentaje, 
        DescuentoMonto, 
        TotalImpuestosNeto, 
        (select ISNULL(sum((ISNULL(fi.ExoneracionMonto,0))),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto=0) as ExoneracionMonto,
        SubTotal+ TotalImpuestos-ISNULL(DescuentoMonto,0)-ISNULL(ExoneracionMonto,0)  as Total, 
        Vuelto,         
        (select ISNULL(sum((ISNULL(fi.SubTotal,0))),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto>0 ) as VentasGravadas,
        (select ISNULL(SUM(ISNULL( fi.SubTotal ,0)),0) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje =0) as VentasExcentas,
        (select ISNULL(sum((ISNULL(fi.SubTotal,0))),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje >0)as TotalExoneracionMonto,
        
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 1 and  fi.IdFactura = f.IdFactura ) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 2 and  fi.IdFactura = f.IdFactura ) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 4 and  fi.IdFactura = f.IdFactura ) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 8 and  fi.IdFactura = f.IdFactura ) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from FacturaItem fi where (fi.ImpuestoPorcentajeNeto= 13 ) and  fi.IdFactura = f.IdFactura ) as IVA_13 ,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
    from Factura F
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
    where convert(date ,FechaRegistro) >= @FechaInicio and convert(date ,FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or f.EstadoHacienda = @EstadoHacienda )
    and (F.Moneda is null or F.Moneda ='01')
    and FechaRegistro >= @FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))

  union    ALL 
    
	select   2 as Tipo,--Nota Credito anula documento
			case when f.NumeroComprobanteElectronico is null 
                then CONVERT(varchar(50),f.Numero)
                else f.NumeroComprobanteElectronico 
             end as  NumeroComprobanteElectronico,  
        'Nota Crédito' as DescripcionTipoCE,
        c.Nombre as NombreCliente,
        f.FechaRegistro,
        f.SubTotal*-1, 
        ISNULL(f.DescuentoPorcentaje,0)*-1 as  DescuentoPorcentaje,  
        f.DescuentoMonto*-1, 
        f.TotalImpuestosNeto*-1,
        (select ISNULL(sum((ISNULL(fi.ExoneracionMonto,0) )),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto=0)*-1 as ExoneracionMonto,
        (f.SubTotal+ f.TotalImpuestos-ISNULL(f.DescuentoMonto,0)-ISNULL(f.ExoneracionMonto,0) )*-1 as Total, 
        f.Vuelto, 
        (select ISNULL(sum((ISNULL(fi.SubTotal,0))),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto>0 )*-1 as VentasGravadas,
        (select ISNULL(SUM(ISNULL( fi.SubTotal ,0)),0) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje =0)*-1 as VentasExcentas,
        (select ISNULL(sum((ISNULL(fi.SubTotal,0))),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje >0)*-1as TotalExoneracionMonto,       
        
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 1 and  fi.IdFactura = f.IdFactura )*-1 as IVA_1,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 2 and  fi.IdFactura = f.IdFactura )*-1 as IVA_2,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 4 and  fi.IdFactura = f.IdFactura )*-1 as IVA_4,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 8 and  fi.IdFactura = f.IdFactura )*-1 as IVA_8,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from FacturaItem fi where (fi.ImpuestoPorcentajeNeto= 13 ) and  fi.IdFactura = f.IdFactura )*-1 as IVA_13 ,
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
    and not exists (select nci.IdNotaCliente from dbo.NotaClienteItem nci where nci.IdNotaCliente= nc.IdNotaCliente)
    and nc.TipoComprobanteElectronico='03'   
    and (F.Moneda is null or F.Moneda ='01')
    and nc.FechaRegistro >= @FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))

  union    ALL 
    
	select   3 as Tipo,--Nota Debito Corrige Monto
			nc.NumeroComprobanteElectronico as NumeroComprobanteElectronico,  
        'Nota Debito' as DescripcionTipoCE,
        c.Nombre as NombreCliente,       
        nc.FechaRegistro,
        nc.SubTotal, 
        ISNULL(nc.DescuentoPorcentaje,0) as  DescuentoPorcentaje,  
        nc.DescuentoMonto, 
        nc.TotalImpuestos,
        0,
        (nc.SubTotal+ nc.TotalImpuestos-ISNULL(nc.DescuentoMonto,0)-0 ) as Total, 
        nc.Vuelto, 
        (select ISNULL((SUM(ISNULL(fi.SubTotal,0))),0) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto>0)  as VentasGravadas,
        (select ISNULL(SUM(ISNULL(fi.SubTotal,0)),0) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje =0) as VentasExcentas,
        (select ISNULL(SUM(ISNULL(fi.SubTotal,0)),0)  from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje >0)as TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 1 and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 2 and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 4 and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 8 and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where (fi.ImpuestoPorcentajeNeto= 13 ) and  fi.IdNotaCliente = nc.IdNotaCliente ) as IVA_13 ,
        (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		 as CodigoActividad
        
    from NotaCliente nc 
    left join Cliente c on nc.IdCliente = c.IdCliente
    left join Caja ca on nc.IdCaja = ca.IdCaja
    left join Factura F on nc.IdFactura = F.IdFactura
     where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and nc.TipoComprobanteElectronico='02'   
    and (nc.Moneda is null or nc.Moneda ='01')
    and nc.FechaRegistro >= @FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))

  union    ALL 
    
	select   2 as Tipo,--Nota Credito Corrige Monto
	nc.NumeroComprobanteElectronico as NumeroComprobanteElectronico,
	'Nota Crédito' as DescripcionTipoCE,  
        c.Nombre as NombreCliente,        
        nc.FechaRegistro,
        ISNULL(nc.SubTotal,0)*-1, 
        ISNULL(nc.DescuentoPorcentaje,0)*-1 as  DescuentoPorcentaje,  
        ISNULL(nc.DescuentoMonto,0)*-1, 
        ISNULL(nc.TotalImpuestos,0)*-1,
        0,
        (ISNULL(nc.SubTotal,0)+ ISNULL(nc.TotalImpuestos,0)-ISNULL(nc.DescuentoMonto,0)-0 )*-1 as Total, 
        ISNULL(nc.Vuelto,0), 
        (select (SUM(ISNULL(fi.SubTotal,0))) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto>0)*-1 as VentasGravadas,
        (select ISNULL(SUM(ISNULL(fi.SubTotal,0)),0) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje =0)*-1 as VentasExcentas,
        (select ISNULL(SUM(ISNULL(fi.SubTotal,0)),0)  from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje >0)*-1as TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 1 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_1,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 2 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_2,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 4 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_4,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 8 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_8,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where (fi.ImpuestoPorcentajeNeto= 13 ) and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 as IVA_13 ,
          (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		 as CodigoActividad
        
    from NotaCliente nc 
    left join Cliente c on nc.IdCliente = c.IdCliente
    left join Caja ca on nc.IdCaja = ca.IdCaja
    left join Factura F on nc.IdFactura = F.IdFactura
     where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and exists (select nci.IdNotaCliente from dbo.NotaClienteItem nci where nci.IdNotaCliente= nc.IdNotaCliente)
    and nc.TipoComprobanteElectronico='03'
    and (nc.Moneda is null or nc.Moneda ='01')
    and nc.FechaRegistro >= @FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))

    --- Filtro en Dolares

     union    ALL 
     
    select  1 as Tipo,--Factura
		case when f.NumeroComprobanteElectronico is null 
                then CONVERT(varchar(50),f.Numero)
                else f.NumeroComprobanteElectronico 
             end as  NumeroComprobanteElectronico, 
        'Tiquete/Factura ' as DescripcionTipoCE, 
        c.Nombre as NombreCliente,
        f.FechaRegistro,
        SubTotal* ISNULL(f.TipoCambioCompra,1), 
        ISNULL(DescuentoPorcentaje,0) as  DescuentoPorcentaje, 
        DescuentoMonto* ISNULL(f.TipoCambioCompra,1), 
        TotalImpuestos* ISNULL(f.TipoCambioCompra,1), 
         (select ISNULL(sum((ISNULL(fi.ExoneracionMonto,0))),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto=0)* ISNULL(f.TipoCambioCompra,1) as ExoneracionMonto,
        SubTotal* ISNULL(f.TipoCambioCompra,1)+ TotalImpuestos* ISNULL(f.TipoCambioCompra,1)-ISNULL(DescuentoMonto,0)* ISNULL(f.TipoCambioCompra,1)-ISNULL(ExoneracionMonto,0)* ISNULL(f.TipoCambioCompra,1)  as Total, 
        Vuelto,         
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) )),0)* ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto>0 ) as VentasGravadas,
        (select SUM(ISNULL( fi.SubTotal ,0))* ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje =0) as VentasExcentas,
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) )),0)* ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where  fi.IdFactura = f.IdFactura  and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje >0)as TotalExoneracionMonto,
        
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 1 and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 2 and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 4 and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 8 and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where (fi.ImpuestoPorcentajeNeto= 13 ) and  fi.IdFactura = f.IdFactura )* ISNULL(f.TipoCambioCompra,1) as IVA_13 ,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
    from Factura F
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
    where convert(date ,FechaRegistro) >= @FechaInicio and convert(date ,FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or f.EstadoHacienda = @EstadoHacienda )
	and (F.Moneda ='02')-- Dolares '02'
    and FechaRegistro >= @FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))
	
  union    ALL 
    
	select   2 as Tipo,--Nota Credito anula documento
			case when f.NumeroComprobanteElectronico is null 
                then CONVERT(varchar(50),f.Numero)
                else f.NumeroComprobanteElectronico 
             end as  NumeroComprobanteElectronico,  
        'Nota Crédito' as DescripcionTipoCE,
        c.Nombre as NombreCliente,
        f.FechaRegistro,
        f.SubTotal*-1* ISNULL(f.TipoCambioCompra,1), 
        ISNULL(f.DescuentoPorcentaje,0)*-1 as  DescuentoPorcentaje,  
        f.DescuentoMonto*-1* ISNULL(f.TipoCambioCompra,1), 
        f.TotalImpuestos*-1* ISNULL(f.TipoCambioCompra,1),
        (select ISNULL(sum((ISNULL(fi.ExoneracionMonto,0))),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto=0)*-1 * ISNULL(f.TipoCambioCompra,1) as ExoneracionMonto,
        (f.SubTotal+ f.TotalImpuestos-ISNULL(f.DescuentoMonto,0)-ISNULL(f.ExoneracionMonto,0) )*-1* ISNULL(f.TipoCambioCompra,1) as Total, 
        f.Vuelto,         
        (select ISNULL(sum((ISNULL(fi.SubTotal,0))),0) * ISNULL(f.TipoCambioCompra,1) from FacturaItem fi where  fi.IdFactura = f.IdFactura and fi.ImpuestoNeto>0 )*-1 as VentasGravadas,
        (select SUM(ISNULL(fi.SubTotal,0)) from FacturaItem fi where f.IdFactura = fi.IdFactura and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje =0)*-1 * ISNULL(f.TipoCambioCompra,1) as VentasExcentas,
        (select ISNULL(sum((ISNULL(fi.SubTotal,0) )),0) from FacturaItem fi where  fi.IdFactura = f.IdFactura  and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje >0)*-1 * ISNULL(f.TipoCambioCompra,1) as  TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 1 and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 2 and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 4 and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where fi.ImpuestoPorcentajeNeto= 8 and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0)  from FacturaItem fi where (fi.ImpuestoPorcentajeNeto= 13 ) and  fi.IdFactura = f.IdFactura )*-1 * ISNULL(f.TipoCambioCompra,1) as IVA_13 ,
         case when (F.CodigoActividad is null or F.CodigoActividad = '') 
			then (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		else F.CodigoActividad
		end as CodigoActividad
        
    from Factura F
    inner join NotaCliente nc on nc.IdFactura = f.IdFactura
    left join Cliente c on f.IdCliente = c.IdCliente
    left join Caja ca on f.IdCaja = ca.IdCaja
    where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
	and not exists (select nci.IdNotaCliente from dbo.NotaClienteItem nci where nci.IdNotaCliente= nc.IdNotaCliente)
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and nc.TipoComprobanteElectronico='03'
    and (f.Moneda ='02')-- Dolares '02'
    and nc.FechaRegistro >= @FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))
   
  union    ALL 
    
	select   3 as Tipo,--Nota Debito Corrige Monto
			nc.NumeroComprobanteElectronico as NumeroComprobanteElectronico,
        'Nota Debito' as DescripcionTipoCE,  
        c.Nombre as NombreCliente,
        nc.FechaRegistro,
        nc.SubTotal * ISNULL(nc.TipoCambioCompra,1), 
        ISNULL(nc.DescuentoPorcentaje,0) as  DescuentoPorcentaje,  
        nc.DescuentoMonto * ISNULL(nc.TipoCambioCompra,1), 
        nc.TotalImpuestos * ISNULL(nc.TipoCambioCompra,1),
        0,
        (nc.SubTotal+ nc.TotalImpuestos-ISNULL(nc.DescuentoMonto,0)-0 ) * ISNULL(nc.TipoCambioCompra,1) as Total, 
        nc.Vuelto * ISNULL(nc.TipoCambioCompra,1), 
        (select (SUM(ISNULL(fi.SubTotal,0))) * ISNULL(nc.TipoCambioCompra,1) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto>0) -0 as VentasGravadas,
        (select SUM(ISNULL(fi.SubTotal,0)) * ISNULL(nc.TipoCambioCompra,1) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje =0) as VentasExcentas,
        (select SUM(ISNULL(fi.SubTotal,0)) * ISNULL(nc.TipoCambioCompra,1) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje >0)as TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 1 and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 2 and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 4 and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 8 and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where (fi.ImpuestoPorcentajeNeto= 13 ) and  fi.IdNotaCliente = nc.IdNotaCliente ) * ISNULL(nc.TipoCambioCompra,1) as IVA_13 ,
          (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		 as CodigoActividad
        
    from NotaCliente nc 
    left join Cliente c on nc.IdCliente = c.IdCliente
    left join Caja ca on nc.IdCaja = ca.IdCaja
    left join Factura F on nc.IdFactura = F.IdFactura
    where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
    and nc.TipoComprobanteElectronico='02'   
    and (nc.Moneda ='02')-- Dolares '02'
    and nc.FechaRegistro >= @FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))
   
  union    ALL 
    
	select   2 as Tipo,--Nota Credito Corrige Monto
	nc.NumeroComprobanteElectronico as NumeroComprobanteElectronico,
	'Nota Crédito' as DescripcionTipoCE,  
        c.Nombre as NombreCliente,        
        nc.FechaRegistro,
        ISNULL(nc.SubTotal,0)*-1 * ISNULL(nc.TipoCambioCompra,1), 
        ISNULL(nc.DescuentoPorcentaje,0)*-1 as  DescuentoPorcentaje,  
        ISNULL(nc.DescuentoMonto,0)*-1 * ISNULL(nc.TipoCambioCompra,1), 
        ISNULL(nc.TotalImpuestos,0)*-1 * ISNULL(nc.TipoCambioCompra,1),
        0,
        (ISNULL(nc.SubTotal,0)+ ISNULL(nc.TotalImpuestos,0)-ISNULL(nc.DescuentoMonto,0)-0 )*-1 * ISNULL(nc.TipoCambioCompra,1) as Total, 
        ISNULL(nc.Vuelto,0), 
        (select (SUM(ISNULL(fi.SubTotal,0)))*-1 from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto>0) * ISNULL(nc.TipoCambioCompra,1) as VentasGravadas,
        (select ISNULL(SUM(ISNULL(fi.SubTotal,0)),0) from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje =0)*-1 * ISNULL(nc.TipoCambioCompra,1) as VentasExcentas,
        (select SUM(ISNULL(fi.SubTotal,0))  from NotaClienteItem fi where nc.IdNotaCliente = fi.IdNotaCliente and fi.ImpuestoNeto=0 and fi.ImpuestoPorcentaje >0)*-1 * ISNULL(nc.TipoCambioCompra,1) as TotalExoneracionMonto,
       
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 1 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_1,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 2 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_2,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 4 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_4,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where fi.ImpuestoPorcentajeNeto= 8 and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_8,
        (select ISNULL(sum(ISNULL(fi.ImpuestoNeto,0)),0) from NotaClienteItem fi where (fi.ImpuestoPorcentajeNeto= 13 ) and  fi.IdNotaCliente = nc.IdNotaCliente )*-1 * ISNULL(nc.TipoCambioCompra,1) as IVA_13 ,
          (select top(1) IsNull(CodigoActividad, 'Sin códgo actividad') from EmisorFacturaElectronica)
		 as CodigoActividad
        
    from NotaCliente nc 
    left join Cliente c on nc.IdCliente = c.IdCliente
    left join Caja ca on nc.IdCaja = ca.IdCaja
    left join Factura F on nc.IdFactura = F.IdFactura
    where convert(date ,nc.FechaRegistro) >= @FechaInicio and convert(date ,nc.FechaRegistro) <= @FechaFinal
    and (@EstadoHacienda is null or nc.EstadoHacienda = @EstadoHacienda )
	and exists (select nci.IdNotaCliente from dbo.NotaClienteItem nci where nci.IdNotaCliente= nc.IdNotaCliente)
    and nc.TipoComprobanteElectronico='03'
    and (nc.Moneda ='02')-- Dolares '02'
    and nc.FechaRegistro >= @FechaCambioExoneracion
    and (@IdCliente is null or c.IdCliente = @IdCliente )
    and ((@IdEmisorCE =1 and F.IdEmisorCE is null ) or (@IdEmisorCE is null or F.IdEmisorCE = @IdEmisorCE ))

                                ";

            // When resumen is true, the detail query becomes a derived table and only its amount
            // columns are summed, one row per pair of Tipo and CodigoActividad. Item-less and
            // itemized credit notes both carry Tipo 2, so they share a row. Rows come out as Tipo
            // 3, then 2, then 1, with no set order among activity codes within one Tipo.
            // DescuentoPorcentaje is summed like an amount, so two invoices at 10 percent show 20.
            // For example, invoices of one activity plus one debit note give two rows: Tipo 3
            // first, then Tipo 1.
            if (resumen)
            {
                // NumeroComprobanteElectronico, DescripcionTipoCE, NombreCliente, FechaRegistro
                // and ExoneracionMonto are dropped here. The summed TotalImpuestos takes its name
                // from the first branch, while after-cutoff colones invoices and their annulments
                // feed it TotalImpuestosNeto. SUM skips NULL values, and a group whose values are
                // all NULL yields NULL, not 0.
                sql = "select	sum(SubTotal) as SubTotal,"+
		                    "sum(DescuentoPorcentaje) as DescuentoPorcentaje,"+
		                    "sum(DescuentoMonto) as DescuentoMonto,"+
		                    "sum(TotalImpuestos) as TotalImpuestos,"+
		                    "sum(Total) as Total,"+
		                    "sum(Vuelto) as Vuelto,"+
		                    "sum(VentasGravadas) as VentasGravadas,"+
		                    "sum(VentasExcentas) as VentasExcentas,"+
		                    "sum(TotalExoneracionMonto) as TotalExoneracionMonto,"+
		                    "sum(IVA_1) as IVA_1,"+
		                    "sum(IVA_2) as IVA_2,"+
		                    "sum(IVA_4) as IVA_4,"+
		                    "sum(IVA_8) as IVA_8,"+
		                    "sum(IVA_13) as IVA_13,"+
		                    "Tipo as Tipo,"+
		                    "CodigoActividad"+
                    " from (" +sql + ") as t " +
                              "group by Tipo,CodigoActividad " +
                              @"order by Tipo desc ";
            }

            // db is local to this call, so no connection or command is shared between calls. The
            // connection string comes from Comun.Utilidades.ObtenerStringConexion each time the
            // method runs.
            SqlDatabase db = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());

            // By this point sql holds either the detail query or the summary wrapper around it.
            // Both forms use the same six named parameters, so the bindings below serve either
            // form. Each name must match the query text exactly, because SQL Server rejects a
            // command that uses a variable it was never given.
            DbCommand dbCommand = db.GetSqlStringCommand(sql);

            // The query casts column values to date before comparing, so the start bound goes as
            // its day alone: a time part would leave out that day.
            db.AddInParameter(dbCommand, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            // Unlike the start bound, the end bound keeps its time part without harm. Each
            // converted date is raised to a datetime at midnight before the comparison. With
            // fechaFinal at 15:30 on the last day, a document registered at 18:00 that day
            // converts to midnight of that day, which is not after 15:30, so the document stays
            // in. Any time on the final day therefore includes the whole day.
            db.AddInParameter(dbCommand, "@FechaFinal", DbType.DateTime, fechaFinal);
            // When @EstadoHacienda is NULL in the query, this filter drops out in every branch.
            // Invoice rows test the invoice's EstadoHacienda, while all note rows, including those
            // that repeat a cancelled invoice, test the note's own state. A cancelling note can
            // therefore appear even when its invoice's state differs from the one asked for.
            db.AddInParameter(dbCommand, "@EstadoHacienda", DbType.String, estadoHacienda);
            // A document goes to the first half when its FechaRegistro is earlier than this value,
            // and to the second half otherwise. The full date and time are compared, so a document
            // at exactly this instant goes to the second half. In the first half, invoice
            // exoneration is computed from ExoneracionPorcentaje on items with TotalImpuestos
            // above 0. For example, SubTotal 1000, TotalImpuestos 130, ImpuestoPorcentaje 13 and
            // 50 percent give ExoneracionMonto 500, VentasGravadas 1000 - 500 = 500 and IVA_13 130
            // - 65 = 65.
            db.AddInParameter(dbCommand, "@FechaCambioExoneracion", DbType.DateTime, fechaCambioExoneracion);
            // A NULL @IdCliente keeps every row. Cliente is left-joined, so c.IdCliente is NULL
            // for documents with no client row, and any set value removes them. Item-less credit
            // rows test the invoice's client, while other note rows test the note's IdCliente.
            // NombreCliente is NULL wherever no client row matches.
            db.AddInParameter(dbCommand, "@IdCliente", DbType.Int32, idCliente);
            // The value 1 has a special meaning in the query: it also keeps invoices with no
            // issuer. Every branch reads it; a note takes the issuer of its invoice.
            db.AddInParameter(dbCommand, "@IdEmisorCE", DbType.Int32, idEmisor);

            // Zero removes the ADO.NET command time limit, so the call waits for SQL Server
            // however long it takes. Each detail row runs around ten correlated subqueries against
            // FacturaItem or NotaClienteItem, across sixteen branches. Cost therefore grows with
            // the number of documents and items in the range.
            dbCommand.CommandTimeout = 0;

            // The command returns one result set, so the DataSet holds one table. In detail mode
            // its rows come in no set order, because the UNION ALL has no ORDER BY. Callers read
            // columns by the names set in the first branch or in the summary select list.
            return db.ExecuteDataSet(dbCommand);
        }

    }
}
