/*
 * Reads and writes Proforma rows in SQL Server through the Enterprise Library SqlDatabase wrapper.
 * Every public method builds a new SqlDatabase from the connection string given by
 * Comun.Utilidades, prepares either inline SQL text or a stored-procedure command, binds
 * parameters and runs it. Rows are turned into entities through the Proforma constructor that
 * takes a DataRow; single-row readers return the first row or null, and list readers return an
 * empty list when nothing matches. State filters are built by three private helpers that must be
 * used as a set: one splits the list, one writes the numbered placeholders into the SQL, and one
 * binds the same number of values. The class keeps no fields, so calls share no state and can be
 * made in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using BelbeFen.PuntoVenta.Entidades;

namespace BelbeFen.PuntoVenta.AccesoDatos
{
    public class ProformaAccesoDatos
    {
        #region Methods

        #region General

        /// <summary>
        /// Makes a full round trip through Obtener (stored procedure paObtenerProforma), so only
        /// IdProforma of the argument matters; true when at least one row comes back.
        /// </summary>
        public bool Existe(Proforma proforma)
        {
            return Obtener(proforma) != null;
        }

        /// <summary>
        /// Turns a comma list into clean state codes: each item is trimmed, stripped of surrounding
        /// single quotes, trimmed again, and dropped if empty. Example: " '01', 07 ,," gives ["01",
        /// "07"]. A null or empty input gives an empty array, which callers then pass to
        /// NombresParametrosEstado and AgregarParametrosEstado.
        /// </summary>
        private static string[] SepararEstados(string estados)
        {
            return (estados ?? string.Empty).Split(',')
                .Select(e => e.Trim().Trim('\'').Trim())
                .Where(e => e.Length > 0)
                .ToArray();
        }

        private static string NombresParametrosEstado(int cantidad)
        {
            return cantidad == 0 ? "null" : string.Join(",", Enumerable.Range(0, cantidad).Select(i => "@Estado" + i));
        }

        /// <summary>
        /// Binds one value per placeholder written by NombresParametrosEstado; both must get the
        /// same array, or the names in the SQL and the bound parameters will not line up.
        /// </summary>
        private static void AgregarParametrosEstado(SqlDatabase database, DbCommand command, string[] estados)
        {
            for (int i = 0; i < estados.Length; i++)
            {
                database.AddInParameter(command, "@Estado" + i, DbType.AnsiString, estados[i]);
            }
        }

        #endregion

        #region DML

        /// <summary>
        /// Inserts one row with all 21 columns, including IdProforma, whose value comes from the
        /// caller rather than from this statement. The column is spelled FechaRegsitro in the table
        /// and must stay spelled that way here.
        /// </summary>
        public int Insertar(Proforma proforma)
        {
            string query = @"insert into Proforma 	
	                            (
		                            IdProforma,
		                            Numero,
		                            FechaRegsitro,
		                            ModoPago,
		                            SubTotal,
		                            DescuentoPorcentaje,
		                            DescuentoMonto,
		                            TotalImpuestos,
		                            Total,
		                            Estado,
		                            Observaciones,
                                    IdCliente,
                                    Moneda,
                                    TipoCambioCompra,
                                    Vence,
                                    IdMesa,
                                    ANombre,
                                    NumeroFactura,
                                    Mesero,
                                    Usuario,
                                    IdClienteSucursal
	                            )
	                            values 	
	                            (
		                            @IdProforma,
		                            @Numero,
		                            @FechaRegsitro,
		                            @ModoPago,
		                            @SubTotal,
		                            @DescuentoPorcentaje,
		                            @DescuentoMonto,
		                            @TotalImpuestos,
		                            @Total,
		                            @Estado,
		                            @Observaciones,
                                    @IdCliente,
                                    @Moneda,
                                    @TipoCambioCompra,
                                    @Vence,
                                    @IdMesa,
                                    @ANombre,
                                    @NumeroFactura,
                                    @Mesero,
                                    @Usuario,
                                    @IdClienteSucursal
	                            )";

            // A new SqlDatabase is created from the connection string on each call.
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(query);

            // Every placeholder in the insert text needs a parameter with the same name. ModoPago,
            // Estado and Moneda are sent as fixed-length non-Unicode text, while ANombre,
            // NumeroFactura, Mesero and Usuario are sent as Unicode.
            database.AddInParameter(command, "@IdProforma", DbType.Int32, proforma.IdProforma);
            database.AddInParameter(command, "@Numero", DbType.Int32, proforma.Numero);
            database.AddInParameter(command, "@FechaRegsitro", DbType.DateTime, proforma.FechaRegsitro);
            database.AddInParameter(command, "@ModoPago", DbType.AnsiStringFixedLength, proforma.ModoPago);
            database.AddInParameter(command, "@SubTotal", DbType.Decimal, proforma.SubTotal);
            database.AddInParameter(command, "@DescuentoPorcentaje", DbType.Decimal, proforma.DescuentoPorcentaje);
            database.AddInParameter(command, "@DescuentoMonto", DbType.Decimal, proforma.DescuentoMonto);
            database.AddInParameter(command, "@TotalImpuestos", DbType.Decimal, proforma.TotalImpuestos);
            database.AddInParameter(command, "@Total", DbType.Decimal, proforma.Total);
            database.AddInParameter(command, "@Estado", DbType.AnsiStringFixedLength, proforma.Estado);
            database.AddInParameter(command, "@Observaciones", DbType.AnsiString, proforma.Observaciones);
            database.AddInParameter(command, "@IdCliente", DbType.Int32, proforma.IdCliente);
            database.AddInParameter(command, "@Moneda", DbType.AnsiStringFixedLength, proforma.Moneda);
            database.AddInParameter(command, "@TipoCambioCompra", DbType.Decimal, proforma.TipoCambioCompra);
            database.AddInParameter(command, "@Vence", DbType.Int32, proforma.Vence);
            database.AddInParameter(command, "@IdMesa", DbType.Int32, proforma.IdMesa);
            database.AddInParameter(command, "@ANombre", DbType.String, proforma.ANombre);
            database.AddInParameter(command, "@NumeroFactura", DbType.String, proforma.NumeroFactura);
            database.AddInParameter(command, "@Mesero", DbType.String, proforma.Mesero);
            database.AddInParameter(command, "@Usuario", DbType.String, proforma.Usuario);
            database.AddInParameter(command, "@IdClienteSucursal", DbType.Int32, proforma.IdClienteSucursal);

            // Returns the affected-row count from ExecuteNonQuery, so 1 means the row was written.
            return database.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Updates the row matched by IdProforma. NumeroFactura and Usuario are not in the set
        /// list, so they keep their stored values, and this method cannot change them. Returns 0
        /// when no row has that id.
        /// </summary>
        public int Modificar(Proforma proforma)
        {
            string query = @"
                    update	Proforma
	                    set 	Numero = @Numero,
			                    FechaRegsitro = @FechaRegsitro,
			                    ModoPago = @ModoPago,
			                    SubTotal = @SubTotal,
			                    DescuentoPorcentaje = @DescuentoPorcentaje,
			                    DescuentoMonto = @DescuentoMonto,
			                    TotalImpuestos = @TotalImpuestos,
			                    Total = @Total,
			                    Estado = @Estado,
			                    Observaciones = @Observaciones,
			                    IdCliente = @IdCliente,
			                    Moneda = @Moneda,
			                    TipoCambioCompra = @TipoCambioCompra,
                                Vence= @Vence,
                                IdMesa= @IdMesa,
                                ANombre= @ANombre,
                                Mesero= @Mesero,
                                IdClienteSucursal= @IdClienteSucursal
	                    where	IdProforma = @IdProforma
                            ";

            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(query);

            // The set list binds 19 parameters, NumeroFactura and Usuario left out; any column
            // added to the set list needs a matching parameter here.
            database.AddInParameter(command, "@IdProforma", DbType.Int32, proforma.IdProforma);
            database.AddInParameter(command, "@Numero", DbType.Int32, proforma.Numero);
            database.AddInParameter(command, "@FechaRegsitro", DbType.DateTime, proforma.FechaRegsitro);
            database.AddInParameter(command, "@ModoPago", DbType.AnsiStringFixedLength, proforma.ModoPago);
            database.AddInParameter(command, "@SubTotal", DbType.Decimal, proforma.SubTotal);
            database.AddInParameter(command, "@DescuentoPorcentaje", DbType.Decimal, proforma.DescuentoPorcentaje);
            database.AddInParameter(command, "@DescuentoMonto", DbType.Decimal, proforma.DescuentoMonto);
            database.AddInParameter(command, "@TotalImpuestos", DbType.Decimal, proforma.TotalImpuestos);
            database.AddInParameter(command, "@Total", DbType.Decimal, proforma.Total);
            database.AddInParameter(command, "@Estado", DbType.AnsiStringFixedLength, proforma.Estado);
            database.AddInParameter(command, "@Observaciones", DbType.AnsiString, proforma.Observaciones);
            database.AddInParameter(command, "@IdCliente", DbType.Int32, proforma.IdCliente);
            database.AddInParameter(command, "@Moneda", DbType.AnsiStringFixedLength, proforma.Moneda);
            database.AddInParameter(command, "@TipoCambioCompra", DbType.Decimal, proforma.TipoCambioCompra);
            database.AddInParameter(command, "@Vence", DbType.Int32, proforma.Vence);
            database.AddInParameter(command, "@IdMesa", DbType.Int32, proforma.IdMesa);
            database.AddInParameter(command, "@ANombre", DbType.String, proforma.ANombre);
            database.AddInParameter(command, "@Mesero", DbType.String, proforma.Mesero);
            database.AddInParameter(command, "@IdClienteSucursal", DbType.Int32, proforma.IdClienteSucursal);

            return database.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Only the id is sent to the stored procedure paEliminarProforma; what else it deletes is
        /// decided there. The return value is the affected-row count reported for the procedure.
        /// </summary>
        public int Eliminar(Proforma proforma)
        {
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetStoredProcCommand("paEliminarProforma");
            
            database.AddInParameter(command, "@IdProforma", DbType.Int32, proforma.IdProforma);

            return database.ExecuteNonQuery(command);
        }

        /// <summary>
        /// Looks up by IdProforma alone through paObtenerProforma; the other fields of the argument
        /// are ignored.
        /// </summary>
        public Proforma Obtener(Proforma proforma)
        {
            DataSet dataSetProforma = null;
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetStoredProcCommand("paObtenerProforma");
            database.AddInParameter(command, "@IdProforma", DbType.Int32, proforma.IdProforma);
            dataSetProforma = database.ExecuteDataSet(command);
            // Checks for a null result, no tables and no rows in turn, so an empty result gives
            // null instead of an index error.
            if (dataSetProforma != null && dataSetProforma.Tables.Count > 0 && dataSetProforma.Tables[0].Rows.Count > 0)
            {
                return new Proforma(dataSetProforma.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Inline-SQL lookup of one proforma by id, returning the same columns as ConsultarPorMesa
        /// and the first row of the result, or null when there is none.
        /// </summary>
        public Proforma ObtenerDetalle(int idProforma)
        {
            DataSet dataSetProforma = null; 
            string query = @"select IdProforma
                                  ,Numero
                                  ,FechaRegsitro
                                  ,ModoPago
                                  ,SubTotal
                                  ,DescuentoPorcentaje
                                  ,DescuentoMonto
                                  ,TotalImpuestos
                                  ,Total
                                  ,Estado
                                  ,Observaciones
                                  ,IdCliente
                                  ,Moneda
                                  ,TipoCambioCompra
                                  ,Vence
                                  ,IdMesa
                                  ,ANombre
                                  ,NumeroFactura
                                  ,Mesero
                                  ,Usuario
                                  ,IdClienteSucursal
	                    from 	Proforma 
                        where	(@IdProforma is null or IdProforma = @IdProforma)";


            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(query);
            database.AddInParameter(command, "@IdProforma", DbType.Int32, idProforma);
            dataSetProforma = database.ExecuteDataSet(command);
            if (dataSetProforma != null && dataSetProforma.Tables.Count > 0 && dataSetProforma.Tables[0].Rows.Count > 0)
            {
                return new Proforma(dataSetProforma.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }

        public Proforma ConsultarPorMesa(int idMesa,string estado)
        {
            DataSet dataSetProforma = null;
            string query = @"select IdProforma
                                  ,Numero
                                  ,FechaRegsitro
                                  ,ModoPago
                                  ,SubTotal
                                  ,DescuentoPorcentaje
                                  ,DescuentoMonto
                                  ,TotalImpuestos
                                  ,Total
                                  ,Estado
                                  ,Observaciones
                                  ,IdCliente
                                  ,Moneda
                                  ,TipoCambioCompra
                                  ,Vence
                                  ,IdMesa
                                  ,ANombre
                                  ,NumeroFactura
                                  ,Mesero
                                  ,Usuario
                                  ,IdClienteSucursal
	                    from 	Proforma 
                        where	(@IdMesa is null or IdMesa = @IdMesa)";
            // Starts empty so that, with no state filter, AgregarParametrosEstado below binds
            // nothing and the SQL has no @Estado placeholders.
            string[] valoresEstado = new string[0];
            // A non-blank string that holds no codes, such as ",", still adds the clause, which
            // becomes "in(null)"; no row matches and the method returns null.
            if(!string.IsNullOrWhiteSpace(estado))
            {
                valoresEstado = SepararEstados(estado);
                query += " and(Estado in(" + NombresParametrosEstado(valoresEstado.Length) +") ) ";
            }

            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(query);
            database.AddInParameter(command, "@IdMesa", DbType.Int32, idMesa);
            AgregarParametrosEstado(database, command, valoresEstado);
            dataSetProforma = database.ExecuteDataSet(command);
            if (dataSetProforma != null && dataSetProforma.Tables.Count > 0 && dataSetProforma.Tables[0].Rows.Count > 0)
            {
                return new Proforma(dataSetProforma.Tables[0].Rows[0]);
            }
            else
            {
                return null;
            }
        }

        public List<Proforma> ConsultarPorTipoMesa(string tipoMesa, string estado, int idMesa)
        {
            DataSet dataSetProforma = null;
            List<Proforma> proformas = new List<Proforma>();
            // Columns shared by name with the join, such as Numero, Estado, IdMesa and ANombre,
            // are qualified with p. so their values come from Proforma.
            string query = @"select IdProforma
                                  ,p.Numero
                                  ,FechaRegsitro
                                  ,ModoPago
                                  ,SubTotal
                                  ,DescuentoPorcentaje
                                  ,DescuentoMonto
                                  ,TotalImpuestos
                                  ,Total
                                  ,p.Estado
                                  ,Observaciones
                                  ,IdCliente
                                  ,Moneda
                                  ,TipoCambioCompra
                                  ,Vence
                                  ,p.IdMesa
                                  ,p.ANombre
                                  ,NumeroFactura
                                  ,Mesero
                                  ,Usuario
                                  ,IdClienteSucursal
	                    from 	Proforma p
                        inner join Mesa m on p.IdMesa = m.IdMesa
                        where	(@TipoMesa is null or m.TipoMesa = @TipoMesa)
	                    and		(@Estado is null or (p.Estado = @Estado or p.Estado ='07')) 
                        and	(@IdMesa is null or p.IdMesa = @IdMesa)";

            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(query);
            database.AddInParameter(command, "@TipoMesa", DbType.String, tipoMesa);
            database.AddInParameter(command, "@Estado", DbType.String, estado);
            database.AddInParameter(command, "@IdMesa", DbType.Int32, idMesa);
            dataSetProforma = database.ExecuteDataSet(command);
            if (dataSetProforma != null && dataSetProforma.Tables.Count > 0 && dataSetProforma.Tables[0].Rows.Count > 0)
            {
                // Each row becomes its own Proforma; with no rows, the empty list made above is
                // returned.
                foreach (DataRow fila in dataSetProforma.Tables[0].Rows)
                {
                    proformas.Add(new Proforma(fila));
                }
            }
            return proformas;
        }

        /// <summary>
        /// Returns at most 1000 proformas along with the client's name as nombreCliente. There is
        /// no order by, so the query does not fix which 1000 rows are returned. The left join keeps
        /// proformas that have no client, with a null name.
        /// </summary>
        public List<Proforma> ObtenerTodos()
        {
            DataSet dataSetProformas = null;
            string query = @"select top(1000) IdProforma,
			                    Numero,
			                    FechaRegsitro,
			                    ModoPago,
			                    SubTotal,
			                    DescuentoPorcentaje,
			                    DescuentoMonto,
			                    TotalImpuestos,
			                    Total,
			                    p.Estado,
			                    Observaciones,
                                p.IdCliente,
                                Moneda,
                                TipoCambioCompra,
                                c.Nombre as nombreCliente,
                                Vence,
                                IdMesa,
                                ANombre,
                                Usuario,
                                IdClienteSucursal
	                    from 	Proforma p
                            left join Cliente c on p.IdCliente = c.IdCliente
                                        ";

            List<Proforma> proformas = new List<Proforma>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(query);
            dataSetProformas = database.ExecuteDataSet(command);
            if (dataSetProformas != null && dataSetProformas.Tables.Count > 0 && dataSetProformas.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow fila in dataSetProformas.Tables[0].Rows)
                {
                    proformas.Add(new Proforma(fila));
                }
            }
            return proformas;
        }

        /// <summary>
        /// Searches by states, a partial number, a partial name and invoice status, newest first,
        /// optionally capped. The SQL text and the parameters are built under the same conditions,
        /// so any new optional filter must add both.
        /// </summary>
        public List<Proforma> ObtenerPorEstado(string estados, string numero, string aNombreDe, string top, bool? sinFacturar)
        {
            DataSet dataSetProformas = null;
            int cantidadTop;
            // Only a parsed integer reaches the SQL: "50" gives "top(50)", while null, empty or
            // "abc" give "" and no limit.
            top = int.TryParse(top, out cantidadTop) ? "top(" + cantidadTop + ")" : "";
            // The where clause always keeps rows whose Estado is null. With no state codes the
            // clause becomes "p.Estado is null or p.Estado in(null)", so only rows with a null
            // Estado come back.
            string[] valoresEstado = SepararEstados(estados);
            string query = @"select " + top + @" IdProforma,
			                    Numero,
			                    FechaRegsitro,
			                    ModoPago,
			                    SubTotal,
			                    DescuentoPorcentaje,
			                    DescuentoMonto,
			                    TotalImpuestos,
			                    Total,
			                    p.Estado,
			                    Observaciones,
                                p.IdCliente,
                                Moneda,
                                TipoCambioCompra,
                                (isnull(c.Nombre,'')+' '+ isnull(cs.Nombre,'')) as nombreCliente,
                                Vence,
                                IdMesa,
                                ANombre,
                                NumeroFactura,
                                Mesero,
                                Usuario,
                                p.IdClienteSucursal
	                    from 	Proforma p
                            left join Cliente c on p.IdCliente = c.IdCliente
                            left join ClienteSucursal cs on p.IdClienteSucursal = cs.IdClienteSucursal 
                        where (p.Estado is null or  p.Estado in(" + NombresParametrosEstado(valoresEstado.Length) + ") ) ";

            // Numero is converted to text and matched as a substring, so "12" finds 12, 112 and
            // 1203.
            if(!string.IsNullOrEmpty(numero)){
                query += " and CONVERT(varchar(10),Numero)  like  '%' + @Numero + '%' ";
            }
            
            // Matches the text inside either the free-typed ANombre or the client's name.
            // Characters such as % or _ in aNombreDe act as like wildcards.
            if (!string.IsNullOrEmpty(aNombreDe))
            {
                query += " and (ANombre like '%' + @ANombreDe + '%' or c.Nombre like '%' + @ANombreDe + '%')";                
            }

            // Only true adds the filter for rows with no invoice number (null or empty); false and
            // null both leave it off.
            if (sinFacturar.HasValue && sinFacturar.Value)
            {
                query += " and (NumeroFactura is null or NumeroFactura ='')  ";
            }          

            // Descending id order makes a top(n) limit keep the n highest ids.
            query += " order by IdProforma desc ";

            List<Proforma> proformas = new List<Proforma>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(query);
            // Binds @Estado0..n-1 from the same array used to write the placeholders above.
            AgregarParametrosEstado(database, command, valoresEstado);
            // Bound only when the matching fragment was added to the query above, so there is
            // never a parameter without a placeholder in the SQL.
            if (!string.IsNullOrEmpty(numero))
            {
                database.AddInParameter(command, "@Numero", DbType.String, numero);
            }
            if (!string.IsNullOrEmpty(aNombreDe))
            {
                database.AddInParameter(command, "@ANombreDe", DbType.String, aNombreDe);
            }
            dataSetProformas = database.ExecuteDataSet(command);
            if (dataSetProformas != null && dataSetProformas.Tables.Count > 0 && dataSetProformas.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow fila in dataSetProformas.Tables[0].Rows)
                {
                    proformas.Add(new Proforma(fila));
                }
            }
            return proformas;
        }

        /// <summary>
        /// Sends 11 fields of the argument to the stored procedure paConsultarProforma and maps
        /// every returned row. How each field filters is decided inside the procedure; IdCliente,
        /// Moneda and the later fields are not sent.
        /// </summary>
        public List<Proforma> Consultar(Proforma proforma)
        {
            DataSet dataSetProformas = null;
            List<Proforma> proformas = new List<Proforma>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetStoredProcCommand("paConsultarProforma");
            database.AddInParameter(command, "@IdProforma", DbType.Int32, proforma.IdProforma);
            database.AddInParameter(command, "@Numero", DbType.Int32, proforma.Numero);
            database.AddInParameter(command, "@FechaRegsitro", DbType.DateTime, proforma.FechaRegsitro);
            database.AddInParameter(command, "@ModoPago", DbType.AnsiStringFixedLength, proforma.ModoPago);
            database.AddInParameter(command, "@SubTotal", DbType.Decimal, proforma.SubTotal);
            database.AddInParameter(command, "@DescuentoPorcentaje", DbType.Decimal, proforma.DescuentoPorcentaje);
            database.AddInParameter(command, "@DescuentoMonto", DbType.Decimal, proforma.DescuentoMonto);
            database.AddInParameter(command, "@TotalImpuestos", DbType.Decimal, proforma.TotalImpuestos);
            database.AddInParameter(command, "@Total", DbType.Decimal, proforma.Total);
            database.AddInParameter(command, "@Estado", DbType.AnsiStringFixedLength, proforma.Estado);
            database.AddInParameter(command, "@Observaciones", DbType.AnsiString, proforma.Observaciones);
            dataSetProformas = database.ExecuteDataSet(command);
            if (dataSetProformas != null && dataSetProformas.Tables.Count > 0 && dataSetProformas.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow fila in dataSetProformas.Tables[0].Rows)
                {
                    proformas.Add(new Proforma(fila));
                }
            }
            return proformas;
        }

        /// <summary>
        /// Returns the raw DataSet for a report instead of entities. A null idProforma takes the
        /// "is null" branch and returns every proforma. FechaRegsitro is renamed FechaRegistro in
        /// the output. NombreCliente is 'A nombre de ' plus ANombre when there is no client, and
        /// the client's name otherwise; under SQL Server's default null handling, a null ANombre
        /// makes that text null.
        /// </summary>
        public DataSet ReporteProforma(int? idProforma)
        {
            string query = @"select  IdProforma, f.IdCliente, Numero, FechaRegsitro as FechaRegistro, ModoPago, 
	                                SubTotal, DescuentoPorcentaje, DescuentoMonto, TotalImpuestos, Total, f.Estado, Observaciones, Moneda, 
                                    case when f.IdCliente is null then 'A nombre de '+F.ANombre
                                        else
                                        c.Nombre
                                        end as NombreCliente, c.Identificacion,F.Vence,F.IdMesa,F.ANombre, Usuario
                                from Proforma F
                                left join Cliente c on f.IdCliente = c.IdCliente                                
                                where (@IdProforma is null or  f.IdProforma = @IdProforma)";

            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(query);
            database.AddInParameter(command, "@IdProforma", DbType.Int32, idProforma);           

            return database.ExecuteDataSet(command);
        }


         /// <summary>
         /// Lists proformas that have at least one ProformaItem with PendienteImprimir = 1, newest
         /// first. Because the test is an IN subquery rather than a join, each proforma appears
         /// once, however many of its items are pending. nombreCliente is filled with an empty
         /// string instead of a client lookup.
         /// </summary>
         public List<Proforma> ObtenerPendienteImprimir()
        {
            DataSet dataSetProformas = null;
            string query = @"select p.IdProforma,
			                    p.Numero,
			                    p.FechaRegsitro,
			                    p.ModoPago,
			                    p.SubTotal,
			                    p.DescuentoPorcentaje,
			                    p.DescuentoMonto,
			                    p.TotalImpuestos,
			                    p.Total,
			                    p.Estado,
			                    p.Observaciones,
                                p.IdCliente,
                                p.Moneda,
                                p.TipoCambioCompra,
                               '' as nombreCliente,
                                p.Vence,
                                p.IdMesa,
                                p.ANombre,
                                p.NumeroFactura,
                                p.Mesero,
                                p.Usuario,
                                p.IdClienteSucursal
	                    from 	Proforma p                            
                        where  p.IdProforma in (select IdProforma from ProformaItem pi where p.IdProforma = IdProforma and PendienteImprimir=1 ) ";
                        

            query += " order by IdProforma desc ";

            List<Proforma> proformas = new List<Proforma>();
            SqlDatabase database = new SqlDatabase(Comun.Utilidades.ObtenerStringConexion());
            DbCommand command = database.GetSqlStringCommand(query);
            dataSetProformas = database.ExecuteDataSet(command);
            if (dataSetProformas != null && dataSetProformas.Tables.Count > 0 && dataSetProformas.Tables[0].Rows.Count > 0)
            {
                // Builds one Proforma per row; with no pending items, the empty list is returned.
                foreach (DataRow fila in dataSetProformas.Tables[0].Rows)
                {
                    proformas.Add(new Proforma(fila));
                }
            }
            return proformas;
        }

        #endregion

        #endregion
    }
}
