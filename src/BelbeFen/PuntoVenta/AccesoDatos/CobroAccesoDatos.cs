/*
 * Reads and writes payment records (Cobro) through SQL Server stored procedures, and builds two
 * reports from inline SQL, using Enterprise Library's SqlDatabase. Each method creates its own
 * SqlDatabase from the connection string that Comun.Utilidades.ObtenerStringConexion returns. It
 * then adds parameters taken from the arguments and runs either ExecuteNonQuery or ExecuteDataSet.
 * Methods that read rows use the first table of the result and turn each row into a Cobro through
 * its DataRow constructor, while the two reports hand back the raw DataSet. Nothing is kept
 * between calls, so the methods can be called in any order.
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
    /// Has no fields, so any instance serves any call, and each call opens its work against a
    /// freshly built SqlDatabase.
    /// </summary>
    public class CobroAccesoDatos
    {
        /// <summary>
        /// Costs a full round trip and builds a whole Cobro just to test for null; only IdCobro of
        /// the argument is used, because Obtener sends nothing else.
        /// </summary>
        public bool Existe(Cobro cobro)
        {
            return this.Obtener( cobro ) != null;
        }

        /// <summary>
        /// Returns whatever ExecuteNonQuery reports for paInsertarCobro. IdCobro is sent only as an
        /// input parameter and is not read back, so this call writes no key into the caller's
        /// Cobro.
        /// </summary>
        public int Insertar(Cobro cobro)
        {
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetStoredProcCommand("paInsertarCobro");
            database.AddInParameter(command, "@IdCobro", DbType.Int32, cobro.IdCobro);
            database.AddInParameter(command, "@Login", DbType.AnsiString, cobro.Login);
            database.AddInParameter(command, "@IdCliente", DbType.Int32, cobro.IdCliente);
            database.AddInParameter(command, "@IdCaja", DbType.Int32, cobro.IdCaja);
            database.AddInParameter(command, "@FechaRegistro", DbType.DateTime, cobro.FechaRegistro);
            database.AddInParameter(command, "@Monto", DbType.Decimal, cobro.Monto);
            database.AddInParameter(command, "@Vuelto", DbType.Decimal, cobro.Vuelto);
            // Estado goes as a fixed-length non-Unicode string; ReporteMediosPago counts only
            // cobros whose estado is '02'.
            database.AddInParameter(command, "@Estado", DbType.AnsiStringFixedLength, cobro.Estado);
            return database.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Sends the same eight parameters, in the same order and with the same types, as Insertar;
        /// a change to the Cobro columns has to be made in both lists and in Consultar.
        /// </summary>
        public int Modificar(Cobro cobro)
        {
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetStoredProcCommand("paModificarCobro");
            database.AddInParameter(command, "@IdCobro", DbType.Int32, cobro.IdCobro);
            database.AddInParameter(command, "@Login", DbType.AnsiString, cobro.Login);
            database.AddInParameter(command, "@IdCliente", DbType.Int32, cobro.IdCliente);
            database.AddInParameter(command, "@IdCaja", DbType.Int32, cobro.IdCaja);
            database.AddInParameter(command, "@FechaRegistro", DbType.DateTime, cobro.FechaRegistro);
            database.AddInParameter(command, "@Monto", DbType.Decimal, cobro.Monto);
            database.AddInParameter(command, "@Vuelto", DbType.Decimal, cobro.Vuelto);
            database.AddInParameter(command, "@Estado", DbType.AnsiStringFixedLength, cobro.Estado);
            return database.ExecuteNonQuery(command);
        }
        /// <summary>
        /// Only IdCobro is read from the argument, so a Cobro with just that property set is
        /// enough.
        /// </summary>
        public int Eliminar(Cobro cobro)
        {
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetStoredProcCommand("paEliminarCobro");
            database.AddInParameter(command, "@IdCobro", DbType.Int32, cobro.IdCobro);
            return database.ExecuteNonQuery(command);
        }
    
        /// <summary>
        /// Only IdCobro is sent. The result is null when the procedure returns no table or no rows,
        /// and when it returns several rows, only the first becomes the Cobro.
        /// </summary>
        public Cobro Obtener(Cobro cobro)
        {
            DataSet dataSet = null;
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            Cobro objCobro;
            DbCommand command = database.GetStoredProcCommand("paObtenerCobro");
            database.AddInParameter(command, "@IdCobro", DbType.Int32, cobro.IdCobro);
            dataSet = database.ExecuteDataSet(command);
            // Guards Tables[0] and Rows[0] so an empty result gives null instead of an exception;
            // Existe depends on that null.
            if (((dataSet != null) && (dataSet.Tables.Count > 0)) && (dataSet.Tables[0].Rows.Count > 0))
            {
                objCobro = new Cobro(dataSet.Tables[0].Rows[0]); 
            }
            else
            {
                objCobro = null;
            }
            return objCobro;
        }
        /// <summary>
        /// Always returns a list, never null; it is empty when the procedure gives no rows.
        /// </summary>
        public List<Cobro> ObtenerTodos()
        {
            DataSet dataSet = null;
            List<Cobro> lista = new List<Cobro>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetStoredProcCommand("paObtenerTodosCobro");
            dataSet = database.ExecuteDataSet(command);
            // Without this guard, a result with no tables would throw on Tables[0]; with it, the
            // empty list is returned unchanged.
            if (((dataSet != null) && (dataSet.Tables.Count > 0)) && (dataSet.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {                    
                    lista.Add(new Cobro(dr));
                } 
            }
            return lista;
        }
        /// <summary>
        /// Passes all eight Cobro properties, so the filtering rules for each field are those of
        /// paConsultarCobro; when nothing matches, the result is an empty list, not null.
        /// </summary>
        public List<Cobro> Consultar(Cobro cobro)
        {
            DataSet dataSet = null;
            List<Cobro> lista = new List<Cobro>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetStoredProcCommand("paConsultarCobro");
            database.AddInParameter(command, "@IdCobro", DbType.Int32, cobro.IdCobro);
            database.AddInParameter(command, "@Login", DbType.AnsiString, cobro.Login);
            database.AddInParameter(command, "@IdCliente", DbType.Int32, cobro.IdCliente);
            database.AddInParameter(command, "@IdCaja", DbType.Int32, cobro.IdCaja);
            database.AddInParameter(command, "@FechaRegistro", DbType.DateTime, cobro.FechaRegistro);
            database.AddInParameter(command, "@Monto", DbType.Decimal, cobro.Monto);
            database.AddInParameter(command, "@Vuelto", DbType.Decimal, cobro.Vuelto);
            database.AddInParameter(command, "@Estado", DbType.AnsiStringFixedLength, cobro.Estado);
            dataSet = database.ExecuteDataSet(command);
            if (((dataSet != null) && (dataSet.Tables.Count > 0)) && (dataSet.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {                    
                    lista.Add(new Cobro(dr));
                } 
            }
            return lista;
        }

        /// <summary>
        /// Reads cobro.Cliente.Nombre, so the argument needs a non-null Cliente, or a
        /// NullReferenceException is thrown before any query runs. Unlike Consultar, it sends no
        /// FechaRegistro, Monto or Vuelto.
        /// </summary>
        public List<Cobro> ConsultarConDetalla(Cobro cobro)
        {
            DataSet dataSet = null;
            List<Cobro> lista = new List<Cobro>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetStoredProcCommand("paConsultarCobroConDetalle");
            database.AddInParameter(command, "@IdCobro", DbType.Int32, cobro.IdCobro);
            database.AddInParameter(command, "@Login", DbType.AnsiString, cobro.Login);
            database.AddInParameter(command, "@IdCliente", DbType.Int32, cobro.IdCliente);
            database.AddInParameter(command, "@IdCaja", DbType.Int32, cobro.IdCaja);
            database.AddInParameter(command, "@NombreCliente", DbType.AnsiString, cobro.Cliente.Nombre);
            database.AddInParameter(command, "@Estado", DbType.AnsiStringFixedLength, cobro.Estado);
            dataSet = database.ExecuteDataSet(command);
            if (((dataSet != null) && (dataSet.Tables.Count > 0)) && (dataSet.Tables[0].Rows.Count > 0))
            {
                foreach (DataRow dr in dataSet.Tables[0].Rows)
                {
                    lista.Add(new Cobro(dr));
                }
            }
            return lista;
        }



        public DataSet ReporteCobros(int? idCliente, string numeroFactura, string tipoMedioPago, string tajeta, string cheque, string comprobante, int? idCobro)
        {
            // There is one row per account receivable paid by the cobro, so a cobro covering three
            // accounts appears three times with the same cobro columns. The inner joins drop
            // cobros with no linked account, and the IN subquery drops cobros with no
            // CobroMedioPago row even when every filter is null. Monto sums all payment parts, and
            // Documento joins the positive parts with '|' while STUFF removes the leading one. A
            // cash part plus a card part ending 1234 gives "x Efectivo|y Tarjeta: 1234".
            string sql = @"
                                select	c.IdCobro,
		                        cl.Nombre,
		                        c.IdCaja,
		                        c.FechaRegistro,
		                        c.Login,
		                        c.Monto as MontoCobro,
		                        c.Vuelto,
		                        f.NumeroComprobanteElectronico,
		                        ccxc.SaldoInicial,
		                        ccxc.MontoCobrado,
		                        ccxc.SaldoFinal,
		                        (select sum(cmp.Monto)
		                        from  dbo.CobroMedioPago cmp 
		                        where c.IdCobro = cmp.IdCobro) as Monto,
		                        --cmp.Monto,		
		                        STUFF((select '|', case 
			                        when cmp.IdMedioPago='01' then convert(varchar, cmp.Monto )  + ' Efectivo'
			                        when cmp.IdMedioPago='02' then  convert(varchar, cmp.Monto )  +' Tarjeta: '+ ISNULL(cmp.Ultimos4Digitos, '') 
			                        when cmp.IdMedioPago='03' then  convert(varchar, cmp.Monto )  +' Cheque: '+ ISNULL(cmp.NumeroCheque, '') 
			                        when cmp.IdMedioPago='04' then  convert(varchar, cmp.Monto )  +' Transf Comprbt: '+ISNULL(cmp.Comprobante, '') 
			                        else ''
		                        end  
		                        from  dbo.CobroMedioPago cmp 
		                        where cmp.Monto>0 
		                        and  c.IdCobro = cmp.IdCobro
		                        FOR XML PATH('')), 1, 1, '')as Documento		
                        from dbo.Cobro c 
                        inner join dbo.CobroCuentaPorCobrar ccxc on ccxc.IdCobro = c.IdCobro
                        inner join dbo.CuentaPorCobrar cxc on  cxc.IdCuentaPorCobrar = ccxc.IdCuentaPorCobrar
                        left join Factura f on cxc.IdFactura = f.IdFactura
                        left join Cliente cl on c.IdCliente = cl.IdCliente
                        where c.IdCobro in( select c2.IdCobro
					                        from Cobro  c2
					                        Inner join dbo.CobroMedioPago cmp2 	on c2.IdCobro = cmp2.IdCobro
					                        where (@IdMedioPago is null or cmp2.IdMedioPago = @IdMedioPago)
                                            and (@Ultimos4Digitos is null or cmp2.Ultimos4Digitos like '%'+ @Ultimos4Digitos+'%')
                                            and (@NumeroCheque is null or cmp2.NumeroCheque like '%'+ @NumeroCheque+'%')
                                            and (@Comprobante is null or cmp2.Comprobante like '%'+ @Comprobante+'%')                                                                                        
					                        )
                         and (@IdCliente is null or c.IdCliente = @IdCliente)
                        and (@IdCobro is null or c.IdCobro = @IdCobro)
                         and (@NumeroComprobanteElectronico is null or f.NumeroComprobanteElectronico like '%'+ @NumeroComprobanteElectronico+'%' )
                        order by c.IdCobro 
                         ";
            
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(sql);
            // The medio-pago filters are applied inside the IN subquery, so a cobro is kept if any
            // one of its payment parts matches. The report row still lists all of its parts in
            // Documento.
            database.AddInParameter(command, "@IdMedioPago", DbType.StringFixedLength, tipoMedioPago);
            database.AddInParameter(command, "@Ultimos4Digitos", DbType.StringFixedLength, tajeta); 
            database.AddInParameter(command, "@NumeroCheque", DbType.StringFixedLength, cheque);
            database.AddInParameter(command, "@Comprobante", DbType.StringFixedLength, comprobante);
            database.AddInParameter(command, "@IdCliente", DbType.StringFixedLength, idCliente);
            database.AddInParameter(command, "@NumeroComprobanteElectronico", DbType.StringFixedLength, numeroFactura);
            // idCobro narrows the report to one cobro, and it can be combined with the other
            // filters.
            database.AddInParameter(command, "@IdCobro", DbType.Int32, idCobro); 

            return database.ExecuteDataSet(command);
        }


        /// <summary>
        /// Combines paid invoices and cobros (estado '02') into one list. Each payment amount is
        /// placed in a column for its medio pago code, filtered by cash register, user, reference
        /// text and registration day.
        /// </summary>
        public DataSet ReporteMediosPago(
            DateTime fechaInicio, DateTime fechaFin,
            string documento, 
            string login,
            int? idCaja)
        {
            // PIVOT groups by every non-pivoted column, including Comprobante. A document paid
            // with cash (reference text of spaces only) and a card ending 1234 therefore gives two
            // rows with the same Total: Efectivo is filled in one and Tarjeta in the other. A code
            // outside 01, 02, 03, 06 and 07, such as '04', still makes a row, but its five amount
            // columns are NULL. The @Documento filter and the date range are applied after the
            // pivot, on the reference text rather than on Numero.
            string sql = @"                                
                                select Tipo,
                                Numero,
                                Vuelto,
                                Comprobante,
                                FechaRegistro,
                                Total,
                                [01] as Efectivo,[02] as Tarjeta,[03] as Cheque,[06] as Dolares,[07] as Sinpe
                                from (
                                select 'Factura' as Tipo,
                                fmp.IdMedioPago, 
                                ISNULL(fmp.Monto, 0) as Monto, 
                                f.NumeroComprobanteElectronico as Numero,
                                f.Vuelto,
                                f.FechaRegistro,
                                f.Total as Total,
                                ISNULL(Ultimos4Digitos, '') + ' ' + ISNULL(Comprobante, '') + ' ' + ISNULL(NumeroCheque, '') AS Comprobante --f.FechaRegistro,Ultimos4Digitos,comprobante,NumeroCheque,
                                from FacturaMedioPago fmp
                                inner join Factura f on fmp.IdFactura = f.IdFactura
                                inner join Caja c on f.IdCaja= c.IdCaja
                                inner join Usuario u on c.Login= u.Login
                                and fmp.Monto>0
                                where f.estado='02' and (@IdCaja is null or c.IdCaja = @IdCaja) and (@Login is null or u.Login = @Login)

                                Union all

                                select 'Cobro' as Tipo,
                                cmp.IdMedioPago, 
                                ISNULL(cmp.Monto, 0) as Monto, 
                                CONVERT(varchar(50), c.IdCobro) as Numero,
                                c.Vuelto,
                                c.FechaRegistro,
                                c.Monto as Total,
                                ISNULL(cmp.Ultimos4Digitos, '') + ' ' + ISNULL(cmp.Comprobante, '') + ' ' + ISNULL(cmp.NumeroCheque, '') AS Comprobante --f.FechaRegistro,Ultimos4Digitos,comprobante,NumeroCheque,
                                from CobroMedioPago cmp
                                inner join Cobro c on cmp.IdCobro = c.IdCobro
                                and cmp.Monto>0
                                inner join Caja cj on c.IdCaja= cj.IdCaja
                                inner join Usuario u on cj.Login= u.Login
                                where c.estado='02' and (@IdCaja is null or cj.IdCaja = @IdCaja) and (@Login is null or u.Login = @Login)
                                )as t
                                PIVOT (
                                  SUM(t.Monto)
                                  FOR t.IdMedioPago IN([01],[02],[03],[06],[07]   )
                                )as p
                                where 1 = 1 and                                
                                (@Documento is null or Comprobante like '%'+@Documento+'%') and
                                convert(date ,FechaRegistro) >= @FechaInicio and convert(date ,FechaRegistro) <=  @FechaFinal                                
                                order by FechaRegistro
                                ";

            // Returns the DataSet as the query builds it, with the columns Tipo, Numero, Vuelto,
            // Comprobante, FechaRegistro, Total, Efectivo, Tarjeta, Cheque, Dolares and Sinpe,
            // ordered by FechaRegistro.
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(sql);
           
            // The start bound goes as its day alone: the query cuts FechaRegistro to the day, so a
            // time in fechaInicio would leave out that day. A time in fechaFin changes nothing.
            database.AddInParameter(command, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            database.AddInParameter(command, "@FechaFinal", DbType.DateTime, fechaFin);
            // Matched against the concatenated Ultimos4Digitos, Comprobante and NumeroCheque text,
            // so a card's last digits or a cheque number both find the row; null disables it.
            database.AddInParameter(command, "@Documento", DbType.String, documento);
            // Filters on the Login of the user who owns the cash register (Caja.Login joined to
            // Usuario), not on the Login stored on the cobro or invoice.
            database.AddInParameter(command, "@Login", DbType.String, login);
            // Null includes every cash register; a value keeps only invoices and cobros registered
            // on that IdCaja.
            database.AddInParameter(command, "@IdCaja", DbType.Int32, idCaja);

            return database.ExecuteDataSet(command);
        }



    }
}
