/*
 * Reads and writes purchase rows in the Compra table of a SQL Server database through Enterprise
 * Library's SqlDatabase, and turns each result row into a Compra through its DataRow constructor.
 * Every method except Existe creates its own SqlDatabase from Utilidades.ObtenerStringConexion().
 * It then builds either a parameterized SQL text command or a stored procedure command, runs it,
 * and returns a row count, one entity, a list or a raw DataSet. The class has no fields, so calls
 * share no state and need no set order. Existe is built on Obtener, so both look a purchase up
 * only by IdCompra.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using BelbeFen.PuntoVenta.Entidades;
using System.Linq;
using Comun;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
namespace BelbeFen.PuntoVenta.AccesoDatos
{
    /// <summary>
    /// Holds no fields, so an instance can be created per call or reused with the same result;
    /// every method reads what it needs from its arguments.
    /// </summary>
    public class CompraAccesoDatos
    {
        /// <summary>
        /// Reads only compra.IdCompra; every other field of the argument is ignored. It runs the
        /// full Obtener select with its Proveedor join just to test for a row, so it costs as much
        /// as loading the purchase.
        /// </summary>
        public Boolean Existe(Compra compra)
        {
            return Obtener(compra) != null;
        }

        /// <summary>
        /// IdCompra is written from the caller's value, so the caller must assign the key before
        /// calling. Returns the count reported by ExecuteNonQuery, which is 1 when the single row
        /// is inserted.
        /// </summary>
        public int Insertar(Compra compra)
        {
            string SP = @"insert into Compra 	
	(
		IdCompra, 
        IdProveedor,
        FechaRegistro,
         ModoPago,
         SubTotal, 
        Descuento, 
        Impuestos, 
        Total, 
        Numero, 
        TipoComprobanteElectronico, 
        NumeroComprobanteElectronico, 
        Clave, 
        Estado, 
        EstadoHacienda, 
        PedienteEnviarHacienda, 
        Observaciones,
        Moneda, 
        TipoCambioCompra, 
        DiasVencimiento, 
        GenerarFacturaCompra,
        TipoConfirmacionComprobanteElectronico,
        CodigoActividad,
        IdCompraAnular,
        ClaveCEOrigen
	)
	values 	
	(
        @IdCompra, 
        @IdProveedor,
        @FechaRegistro,
        @ModoPago,
        @SubTotal, 
        @Descuento, 
        @Impuestos, 
        @Total, 
        @Numero, 
        @TipoComprobanteElectronico, 
        @NumeroComprobanteElectronico, 
        @Clave, 
        @Estado, 
        @EstadoHacienda, 
        @PedienteEnviarHacienda, 
        @Observaciones,
        @Moneda, 
        @TipoCambioCompra, 
        @DiasVencimiento, 
        @GenerarFacturaCompra,
        @TipoConfirmacionComprobanteElectronico,
        @CodigoActividad,
        @IdCompraAnular,
        @ClaveCEOrigen
	)";

            // A new SqlDatabase is built on each call from the connection string Utilidades
            // supplies, so a change to that string takes effect on the next call.
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            DbCommand command = dataBase.GetSqlStringCommand(SP);


            // SQL Server binds these by name, so each name must match a placeholder in the SQL
            // text exactly; the order of the AddInParameter calls does not matter.
            dataBase.AddInParameter(command, "@IdCompra", DbType.Int32, compra.IdCompra);
            dataBase.AddInParameter(command, "@IdProveedor", DbType.Int32, compra.IdProveedor);
            dataBase.AddInParameter(command, "@FechaRegistro", DbType.DateTime, compra.FechaRegistro);
            // AnsiStringFixedLength sends ModoPago as a non-Unicode fixed-length string; Numero
            // below is sent the same way.
            dataBase.AddInParameter(command, "@ModoPago", DbType.AnsiStringFixedLength, compra.ModoPago);
            dataBase.AddInParameter(command, "@SubTotal", DbType.Decimal, compra.SubTotal);
            dataBase.AddInParameter(command, "@Descuento", DbType.Decimal, compra.Descuento);
            dataBase.AddInParameter(command, "@Impuestos", DbType.Decimal, compra.Impuestos);
            dataBase.AddInParameter(command, "@Total", DbType.Decimal, compra.Total);
            dataBase.AddInParameter(command, "@Numero", DbType.AnsiStringFixedLength, compra.Numero);
            dataBase.AddInParameter(command, "@TipoComprobanteElectronico", DbType.String, compra.TipoComprobanteElectronico);
            dataBase.AddInParameter(command, "@NumeroComprobanteElectronico", DbType.String, compra.NumeroComprobanteElectronico);
            dataBase.AddInParameter(command, "@Clave", DbType.String, compra.Clave);
            dataBase.AddInParameter(command, "@Estado", DbType.String, compra.Estado);
            dataBase.AddInParameter(command, "@EstadoHacienda", DbType.String, compra.EstadoHacienda);
            dataBase.AddInParameter(command, "@PedienteEnviarHacienda", DbType.Boolean, compra.PedienteEnviarHacienda);
            dataBase.AddInParameter(command, "@Observaciones", DbType.String, compra.Observaciones);
            dataBase.AddInParameter(command, "@Moneda", DbType.String, compra.Moneda);
            dataBase.AddInParameter(command, "@TipoCambioCompra", DbType.Decimal, compra.TipoCambioCompra);
            // DiasVencimiento is sent as a Decimal, and IdCompraAnular further down as a String,
            // so the values passed must convert to those parameter types.
            dataBase.AddInParameter(command, "@DiasVencimiento", DbType.Decimal, compra.DiasVencimiento);
            dataBase.AddInParameter(command, "@GenerarFacturaCompra", DbType.Boolean, compra.GenerarFacturaCompra);
            dataBase.AddInParameter(command, "@TipoConfirmacionComprobanteElectronico", DbType.String, compra.TipoConfirmacionComprobanteElectronico);
            dataBase.AddInParameter(command, "@CodigoActividad", DbType.String, compra.CodigoActividad);
            dataBase.AddInParameter(command, "@IdCompraAnular", DbType.String, compra.IdCompraAnular);
            dataBase.AddInParameter(command, "@ClaveCEOrigen", DbType.String, compra.ClaveCEOrigen);


            return dataBase.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Overwrites every column of the row with the entity's values except IdCompra,
        /// TipoConfirmacionComprobanteElectronico and IdCompraAnular, which keep the values set at
        /// insert. Returns the rows affected, so 0 means no purchase has that IdCompra.
        /// </summary>
        public int Modificar(Compra compra)
        {
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            string SP = @"update	Compra
	                        set                    
                                IdProveedor = @IdProveedor,
                                FechaRegistro = @FechaRegistro,
                                ModoPago = @ModoPago,
                                SubTotal = @SubTotal, 
                                Descuento = @Descuento, 
                                Impuestos = @Impuestos, 
                                Total = @Total, 
                                Numero = @Numero, 
                                TipoComprobanteElectronico = @TipoComprobanteElectronico, 
                                NumeroComprobanteElectronico = @NumeroComprobanteElectronico, 
                                Clave = @Clave, 
                                Estado = @Estado, 
                                EstadoHacienda = @EstadoHacienda, 
                                PedienteEnviarHacienda = @PedienteEnviarHacienda, 
                                Observaciones = @Observaciones,
                                Moneda = @Moneda, 
                                TipoCambioCompra = @TipoCambioCompra, 
                                DiasVencimiento = @DiasVencimiento, 
                                GenerarFacturaCompra = @GenerarFacturaCompra, 
                                CodigoActividad = @CodigoActividad, 
                                ClaveCEOrigen = @ClaveCEOrigen
	                        where	IdCompra = @IdCompra";


            // Text command rather than a stored procedure; the SQL above is the whole statement
            // that runs.
            DbCommand command = dataBase.GetSqlStringCommand(SP);


            dataBase.AddInParameter(command, "@IdCompra", DbType.Int32, compra.IdCompra);
            dataBase.AddInParameter(command, "@IdProveedor", DbType.Int32, compra.IdProveedor);
            dataBase.AddInParameter(command, "@FechaRegistro", DbType.DateTime, compra.FechaRegistro);
            dataBase.AddInParameter(command, "@ModoPago", DbType.AnsiStringFixedLength, compra.ModoPago);
            dataBase.AddInParameter(command, "@SubTotal", DbType.Decimal, compra.SubTotal);
            dataBase.AddInParameter(command, "@Descuento", DbType.Decimal, compra.Descuento);
            dataBase.AddInParameter(command, "@Impuestos", DbType.Decimal, compra.Impuestos);
            dataBase.AddInParameter(command, "@Total", DbType.Decimal, compra.Total);
            dataBase.AddInParameter(command, "@Numero", DbType.AnsiStringFixedLength, compra.Numero);
            dataBase.AddInParameter(command, "@TipoComprobanteElectronico", DbType.String, compra.TipoComprobanteElectronico);
            dataBase.AddInParameter(command, "@NumeroComprobanteElectronico", DbType.String, compra.NumeroComprobanteElectronico);
            dataBase.AddInParameter(command, "@Clave", DbType.String, compra.Clave);
            dataBase.AddInParameter(command, "@Estado", DbType.String, compra.Estado);
            dataBase.AddInParameter(command, "@EstadoHacienda", DbType.String, compra.EstadoHacienda);
            dataBase.AddInParameter(command, "@PedienteEnviarHacienda", DbType.Boolean, compra.PedienteEnviarHacienda);
            dataBase.AddInParameter(command, "@Observaciones", DbType.String, compra.Observaciones);
            dataBase.AddInParameter(command, "@Moneda", DbType.String, compra.Moneda);
            dataBase.AddInParameter(command, "@TipoCambioCompra", DbType.Decimal, compra.TipoCambioCompra);
            dataBase.AddInParameter(command, "@DiasVencimiento", DbType.Decimal, compra.DiasVencimiento);
            dataBase.AddInParameter(command, "@GenerarFacturaCompra", DbType.Boolean, compra.GenerarFacturaCompra);
            dataBase.AddInParameter(command, "@CodigoActividad", DbType.String, compra.CodigoActividad);
            dataBase.AddInParameter(command, "@ClaveCEOrigen", DbType.String, compra.ClaveCEOrigen);

            return dataBase.ExecuteNonQuery(command);
        }


        /// <summary>
        /// The delete itself is done inside the stored procedure paEliminarCompra, which receives
        /// only IdCompra. The returned number is whatever ExecuteNonQuery reports for that
        /// procedure, so it reflects the procedure's own row counting.
        /// </summary>
        public int Eliminar(Compra compra)
        {
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand command = dataBase.GetStoredProcCommand("paEliminarCompra");

            dataBase.AddInParameter(command, "@IdCompra", DbType.Int32, compra.IdCompra);

            return dataBase.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Loads one purchase by compra.IdCompra, or returns null when none exists. The left join
        /// keeps a purchase whose IdProveedor has no Proveedor row, in which case NombreProveedor
        /// comes back as NULL.
        /// </summary>
        public Compra Obtener(Compra compra)
        {
            DataSet dataSet = null;
            string SQL = @"SELECT  IdCompra,
                                        c.IdProveedor, 
                                        FechaRegistro,
                                        ModoPago, 
                                        SubTotal,
                                        Descuento, 
                                        Impuestos, 
                                        Total,
                                        Numero,
                                        TipoComprobanteElectronico, 
                                        NumeroComprobanteElectronico, 
                                        Clave, 
                                        c.Estado, 
                                        EstadoHacienda, 
                                        PedienteEnviarHacienda,
                                        c.Observaciones, 
                                        Moneda, 
                                        TipoCambioCompra,
                                        DiasVencimiento,
                                        p.Nombre as NombreProveedor,
                                        GenerarFacturaCompra,
                                        TipoConfirmacionComprobanteElectronico,
                                        CodigoActividad,
                                        IdCompraAnular,
                                        ClaveCEOrigen
                                        FROM   Compra c
                                        left join Proveedor p  on p.IdProveedor = c.IdProveedor
                                        where c.IdCompra = @IdCompra";


            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());

            DbCommand command = dataBase.GetSqlStringCommand(SQL);

            dataBase.AddInParameter(command, "@IdCompra", DbType.Int32, compra.IdCompra);

            dataSet = dataBase.ExecuteDataSet(command);

            Compra item;
            // Guards against a missing table or an empty result; only the first row is mapped,
            // which is enough because IdCompra is matched for equality.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                item = new Compra(dataSet.Tables[0].Rows[0]);
            }
            else
            {
                item = null;
            }

            return item;
        }
        /// <summary>
        /// top is an optional row limit given as text. Null or empty means no limit, because
        /// concatenating null into the SQL adds nothing.
        /// </summary>
        public List<Compra> ObtenerTodos(string top)
        {
            if (!string.IsNullOrEmpty(top))
            {
                int cantidad;
                // Only a text that parses as an int reaches the SQL, wrapped as top(N); any other
                // text becomes empty and the limit is dropped. For example, "50" gives "SELECT
                // top(50) IdCompra, ..." and "abc" returns all rows. This matters because top is
                // concatenated into the statement, not passed as a parameter.
                top = int.TryParse(top, out cantidad) ? "top(" + cantidad + ")" : string.Empty;
            }
            DataSet dataSet = null;
            // The order by IdCompra desc is what makes top(N) return the N highest IdCompra values
            // rather than an arbitrary N rows.
            string SQL = @"SELECT     " + top + @" IdCompra,
                                        c.IdProveedor, 
                                        FechaRegistro,
                                        ModoPago, 
                                        SubTotal,
                                        Descuento, 
                                        Impuestos, 
                                        Total,
                                        Numero,
                                        TipoComprobanteElectronico, 
                                        NumeroComprobanteElectronico, 
                                        Clave, 
                                        c.Estado, 
                                        EstadoHacienda, 
                                        PedienteEnviarHacienda,
                                        c.Observaciones, 
                                        Moneda, 
                                        TipoCambioCompra,
                                        DiasVencimiento,
                                        p.Nombre as NombreProveedor,
                                        GenerarFacturaCompra,
                                        TipoConfirmacionComprobanteElectronico,
                                        CodigoActividad,
                                        IdCompraAnular,
                                        ClaveCEOrigen
                                        FROM   Compra c
                                        left join Proveedor p  on p.IdProveedor = c.IdProveedor
                                        order by c.IdCompra desc
                                        ";


            List<Compra> lista = new List<Compra>();
            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand command = dataBase.GetSqlStringCommand(SQL);
            dataSet = dataBase.ExecuteDataSet(command);

            // When no rows come back the method returns the empty list created above, never null;
            // the list-returning methods below follow the same pattern.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lista.Add(new Compra(dataRow));
                }
            }

            return lista;
        }

        /// <summary>
        /// Passes IdCompra, IdProveedor, FechaRegistro, ModoPago and the four amounts to the stored
        /// procedure paConsultarCompra. How these filter the rows is decided inside the procedure,
        /// and every row it returns goes through Compra(DataRow).
        /// </summary>
        public List<Compra> Consultar(Compra compra)
        {
            DataSet dataSet = null;

            List<Compra> lista = new List<Compra>();

            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand command = dataBase.GetStoredProcCommand("paConsultarCompra");

            dataBase.AddInParameter(command, "@IdCompra", DbType.Int32, compra.IdCompra);
            dataBase.AddInParameter(command, "@IdProveedor", DbType.Int32, compra.IdProveedor);
            dataBase.AddInParameter(command, "@FechaRegistro", DbType.DateTime, compra.FechaRegistro);
            dataBase.AddInParameter(command, "@ModoPago", DbType.AnsiStringFixedLength, compra.ModoPago);
            dataBase.AddInParameter(command, "@SubTotal", DbType.Decimal, compra.SubTotal);
            dataBase.AddInParameter(command, "@Descuento", DbType.Decimal, compra.Descuento);
            dataBase.AddInParameter(command, "@Impuestos", DbType.Decimal, compra.Impuestos);
            dataBase.AddInParameter(command, "@Total", DbType.Decimal, compra.Total);

            dataSet = dataBase.ExecuteDataSet(command);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lista.Add(new Compra(dataRow));
                }
            }

            return lista;
        }

        /// <summary>
        /// Lists purchases that meet all four conditions: GenerarFacturaCompra = 1, EstadoHacienda
        /// '04', Estado '02' and Total &gt; 0. Each row is filtered by the registration date range
        /// and, optionally, by the supplier's Identificacion. The '08' column is a fixed literal
        /// put on every row, not read from the table.
        /// </summary>
        public List<Compra> ReporteComprasEnviadasHacienda(DateTime fechaInicio, DateTime fechaFinal, string identificacionProveedor)
        {
            DataSet dataSet = null;
            // The correlated subqueries total each purchase's CompraItem lines. TotalGravada sums
            // Subtotal for lines with ImpuestoPorcentaje > 0, and TotalExento sums those with 0.
            // TotalImpuesto1, 2, 4 and 13 sum ImpuestoMonto for lines at exactly that rate. SUM
            // over no matching lines yields NULL even with ISNULL inside. For example, a purchase
            // whose lines are all at 13 gets values in TotalGravada and TotalImpuesto13, while
            // TotalExento and the other rate totals are NULL.
            string SQL = @"SELECT 
                           [IdCompra]
      ,c.[IdProveedor]
      ,[FechaRegistro]
      ,[ModoPago]
      ,[SubTotal]
      ,[Descuento]
      ,[Impuestos]
      ,[Total]
      ,[Numero]
      ,[TipoComprobanteElectronico]
      ,[NumeroComprobanteElectronico]
      ,[Clave]
      ,c.[Estado]
      ,[EstadoHacienda]
      ,[PedienteEnviarHacienda]
      ,c.[Observaciones]
      ,[TipoCambioCompra]
      ,[DiasVencimiento]
      ,[Moneda]
      ,[GenerarFacturaCompra]
      ,'08' as [TipoConfirmacionComprobanteElectronico]
      ,p.Identificacion as IdentificacionProveedor
      ,p.Nombre as NombreProveedor
     ,(select sum (ISNULL( Subtotal ,0)) 
		from CompraItem ci
		where ci.IdCompra = c.IdCompra
		and ci.ImpuestoPorcentaje > 0) as TotalGravada
       ,(select sum (ISNULL( Subtotal ,0)) 
		from CompraItem ci
		where ci.IdCompra = c.IdCompra
		and ci.ImpuestoPorcentaje = 0) as TotalExento
      ,(select sum (ISNULL( ImpuestoMonto ,0)) 
		from CompraItem ci
		where ci.IdCompra = c.IdCompra
		and ci.ImpuestoPorcentaje = 1) as TotalImpuesto1,
        (select sum (ISNULL( ImpuestoMonto ,0)) 
		from CompraItem ci
		where ci.IdCompra = c.IdCompra
		and ci.ImpuestoPorcentaje = 2) as TotalImpuesto2,
        (select sum (ISNULL( ImpuestoMonto ,0)) 
		from CompraItem ci
		where ci.IdCompra = c.IdCompra
		and ci.ImpuestoPorcentaje = 4) as TotalImpuesto4,
        (select sum (ISNULL( ImpuestoMonto ,0)) 
		from CompraItem ci
		where ci.IdCompra = c.IdCompra
		and ci.ImpuestoPorcentaje = 13) as TotalImpuesto13
  FROM [Compra] c
 left join Proveedor p on c.IdProveedor = p.IdProveedor
  where c.GenerarFacturaCompra = 1 and EstadoHacienda ='04' and c.Total > 0 and c.Estado ='02'
and (@IdentificacionProveedor is null or  p.Identificacion = @IdentificacionProveedor)
  and convert(date ,[FechaRegistro]) >= @FechaInicio and convert(date ,[FechaRegistro]) <= @FechaFinal
";

            List<Compra> lista = new List<Compra>();

            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand command = dataBase.GetSqlStringCommand(SQL);

            // FechaRegistro is cut to a date and compared with this datetime, so the date side
            // counts as midnight. A final value of midnight therefore still includes purchases
            // registered anywhere on that day.
            dataBase.AddInParameter(command, "@FechaFinal", DbType.DateTime, fechaFinal);
            // The start is truncated to its date, so the range begins at midnight of fechaInicio
            // whatever time the caller passes.
            dataBase.AddInParameter(command, "@FechaInicio", DbType.DateTime, fechaInicio.Date);
            // When this value reaches SQL Server as NULL, the "@IdentificacionProveedor is null"
            // branch matches every supplier. An empty string is not NULL and matches only an empty
            // Identificacion.
            dataBase.AddInParameter(command, "@IdentificacionProveedor", DbType.String, identificacionProveedor);


            dataSet = dataBase.ExecuteDataSet(command);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lista.Add(new Compra(dataRow));
                }
            }

            return lista;
        }

        /// <summary>
        /// Finds purchases by ClaveCEOrigen. When the parameter is NULL the where clause matches
        /// every purchase, so the whole table is returned. It reads Compra alone with no Proveedor
        /// join, so no NombreProveedor column is selected here.
        /// </summary>
        public List<Compra> Consultar(string claveCEOrigen)
        {
            DataSet dataSet = null;
            string SQL = @"SELECT IdCompra,
                                    IdProveedor,
                                    FechaRegistro,
                                    ModoPago,
                                    SubTotal,
                                    Descuento,
                                    Impuestos,
                                    Total,
                                    Numero,
                                    TipoComprobanteElectronico,
                                    NumeroComprobanteElectronico,
                                    Clave,
                                    Estado,
                                    EstadoHacienda,
                                    PedienteEnviarHacienda,
                                    Observaciones,
                                    TipoCambioCompra, 
                                    DiasVencimiento,
                                    Moneda,
                                    GenerarFacturaCompra,
                                    TipoConfirmacionComprobanteElectronico,
                                    CodigoActividad,
                                    IdCompraAnular,
                                    ClaveCEOrigen
                                    FROM   Compra 
                                    where (@ClaveCEOrigen is null or  ClaveCEOrigen = @ClaveCEOrigen)
                                    ";


            List<Compra> lista = new List<Compra>();

            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand command = dataBase.GetSqlStringCommand(SQL);

            dataBase.AddInParameter(command, "@ClaveCEOrigen", DbType.String, claveCEOrigen);

            dataSet = dataBase.ExecuteDataSet(command);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dataRow in dataSet.Tables[0].Rows)
                {
                    lista.Add(new Compra(dataRow));
                }
            }

            return lista;
        }

        /// <summary>
        /// Returns the raw DataSet rather than entities. It has the purchase header columns plus
        /// the supplier's nombre and Identificacion from a left join, and omits
        /// PedienteEnviarHacienda, GenerarFacturaCompra, TipoConfirmacionComprobanteElectronico,
        /// IdCompraAnular and ClaveCEOrigen.
        /// </summary>
        public DataSet ReporteCompra(int? idCompra)
        {
            string SQL = @"SELECT  IdCompra
                                      ,e.IdProveedor
                                      ,FechaRegistro
                                      ,ModoPago
                                      ,SubTotal
                                      ,Descuento
                                      ,Impuestos
                                      ,Total
                                      ,Numero
                                      ,TipoComprobanteElectronico
                                      ,NumeroComprobanteElectronico
                                      ,Clave
                                      ,e.Estado
                                      ,EstadoHacienda      
                                      ,e.Observaciones
                                      ,TipoCambioCompra
                                      ,DiasVencimiento
                                      ,Moneda
                                      ,CodigoActividad   
                                      ,p.nombre as NombreProveedor
                                      ,p.Identificacion as Identificacion
                                  FROM Compra e
	                                LEFT JOIN Proveedor p on e.IdProveedor = p.IdProveedor
                                where (@IdCompra is null or  e.IdCompra = @IdCompra)";

            SqlDatabase dataBase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand command = dataBase.GetSqlStringCommand(SQL);

            // The parameter is typed Int32 and carries the nullable value; when it is NULL in SQL,
            // "@IdCompra is null" is true for every row and all purchases are returned.
            dataBase.AddInParameter(command, "@IdCompra", DbType.Int32, idCompra);

            return dataBase.ExecuteDataSet(command);
        }
    }
}
