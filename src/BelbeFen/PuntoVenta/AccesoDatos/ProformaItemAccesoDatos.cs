/*
 * Reads and writes rows of the ProformaItem table in SQL Server through the Enterprise Library
 * SqlDatabase wrapper. On the way in it turns a ProformaItem entity into command parameters; on
 * the way out it turns DataRow results back into ProformaItem objects. Every method builds its own
 * SqlDatabase from Utilidades.ObtenerStringConexion(), prepares one parameterised command and runs
 * it, so calls share no state and no transaction spans two of them. Write methods return the
 * affected row count from ExecuteNonQuery. Query methods return one entity or null, a list that is
 * empty rather than null, or a raw DataSet. Most queries use the "@param is null or column =
 * @param" pattern, so a null key widens the search instead of matching nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using BelbeFen.PuntoVenta.Entidades;
using Comun;


namespace BelbeFen.PuntoVenta.AccesoDatos
{
    /// <summary>
    /// Has no fields, so each method stands alone and instances can be created freely, as Existe
    /// does.
    /// </summary>
    public class ProformaItemAccesoDatos
    {
        /// <summary>
        /// Checks presence by running the full Obtener query through a fresh instance and
        /// discarding the row. Because it filters on IdProforma and IdProformaItem exactly as
        /// Obtener does, a key that reaches the query as null drops that filter, and any row
        /// matching the other key counts as existing.
        /// </summary>
        public bool Existe(ProformaItem proformaItem)
        {
            var proformaItemAccesoDatos = new ProformaItemAccesoDatos();
            var resultado = proformaItemAccesoDatos.Obtener(proformaItem);
            return resultado != null;
        } 
        /// <summary>
        /// Inserts one row, writing all 29 listed columns from the entity. IdProformaItem and
        /// NumeroLinea are taken from the entity as given, not produced by this statement. Returns
        /// the number of rows inserted. If the table rejects the row, ExecuteNonQuery throws
        /// instead of returning 0.
        /// </summary>
        public int Insertar(ProformaItem proformaItem)
        {
            // The column list and the values list must keep the same order and count. A column
            // added to one without the other, or without a matching AddInParameter below, makes
            // the statement fail when it runs.
            string queryInsert = "insert into ProformaItem " +
            "	(" +
            "		IdProforma," +
            "		IdItem," +
            "		Cantidad," +
            "		PrecioConImpuesto," +
            "		PrecioSinImpuesto," +
            "		DescuentoPorcentaje," +
            "		ImpuestoPorcentaje," +
            "		TotalImpuestos," +
            "		SubTotal," +
            "		Total," +
            "		Regalia," +
            "		Comentario," +
            "		TipoExoneracion," +
            "		ExoneracionNumero," +
            "		ExoneracionInstitucion," +
            "		ExoneracionFechaEmision," +
            "		ExoneracionMonto," +
            "		ExoneracionPorcentaje," +
            "UnidadMedida," +
            "TipoProformaItem," +
            "DescuentoMonto," +
            "Observaciones," +
            "NumeroLinea," +
            "IdProformaItem," +
            "EsParaLlevar," +
            "Estado," +
            "FechaRegistro," +
            "CobrarServicio," +
            "Login" +
            "	)" +
            "	values 	" +
            "	(" +
            "		@IdProforma," +
            "		@IdItem," +
            "		@Cantidad," +
            "		@PrecioConImpuesto," +
            "		@PrecioSinImpuesto," +
            "		@DescuentoPorcentaje," +
            "		@ImpuestoPorcentaje," +
            "		@TotalImpuestos," +
            "		@SubTotal," +
            "		@Total," +
            "		@Regalia," +
            "		@Comentario," +
            "		@TipoExoneracion," +
            "		@ExoneracionNumero," +
            "		@ExoneracionInstitucion," +
            "		@ExoneracionFechaEmision," +
            "		@ExoneracionMonto," +
            "		@ExoneracionPorcentaje," +
            "@UnidadMedida," +
            "@TipoProformaItem," +
            "@DescuentoMonto," +
            "@Observaciones," +
            "@NumeroLinea," +
            "@IdProformaItem," +
            "@EsParaLlevar," +
            "@Estado," +
            "@FechaRegistro," +
            "@CobrarServicio," +
            "@Login" +
            "	)";
            SqlDatabase sqlDatabase;
            // A SqlDatabase is built inside each method, so this class never holds a connection
            // between calls.
            sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = sqlDatabase.GetSqlStringCommand(queryInsert);
            // Each parameter name must match its placeholder in the SQL text exactly. The DbType
            // decides how the value is sent: Comentario goes as Unicode fixed-length text,
            // TipoExoneracion as non-Unicode fixed-length text, and Estado as Unicode text.
            sqlDatabase.AddInParameter(cmd, "@IdProforma", DbType.Int32, proformaItem.IdProforma);
            sqlDatabase.AddInParameter(cmd, "@IdItem", DbType.Int32, proformaItem.IdItem);
            sqlDatabase.AddInParameter(cmd, "@Cantidad", DbType.Decimal, proformaItem.Cantidad);
            sqlDatabase.AddInParameter(cmd, "@PrecioConImpuesto", DbType.Decimal, proformaItem.PrecioConImpuesto);
            sqlDatabase.AddInParameter(cmd, "@PrecioSinImpuesto", DbType.Decimal, proformaItem.PrecioSinImpuesto);
            sqlDatabase.AddInParameter(cmd, "@DescuentoPorcentaje", DbType.Decimal, proformaItem.DescuentoPorcentaje);
            sqlDatabase.AddInParameter(cmd, "@ImpuestoPorcentaje", DbType.Decimal, proformaItem.ImpuestoPorcentaje);
            sqlDatabase.AddInParameter(cmd, "@TotalImpuestos", DbType.Decimal, proformaItem.TotalImpuestos);
            sqlDatabase.AddInParameter(cmd, "@SubTotal", DbType.Decimal, proformaItem.SubTotal);
            sqlDatabase.AddInParameter(cmd, "@Total", DbType.Decimal, proformaItem.Total);
            sqlDatabase.AddInParameter(cmd, "@Regalia", DbType.Boolean, proformaItem.Regalia);
            sqlDatabase.AddInParameter(cmd, "@Comentario", DbType.StringFixedLength, proformaItem.Comentario);
            sqlDatabase.AddInParameter(cmd, "@TipoExoneracion", DbType.AnsiStringFixedLength, proformaItem.TipoExoneracion);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionNumero", DbType.AnsiString, proformaItem.ExoneracionNumero);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionInstitucion", DbType.AnsiString, proformaItem.ExoneracionInstitucion);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionFechaEmision", DbType.DateTime, proformaItem.ExoneracionFechaEmision);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionMonto", DbType.Decimal, proformaItem.ExoneracionMonto);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionPorcentaje", DbType.Decimal, proformaItem.ExoneracionPorcentaje);
            sqlDatabase.AddInParameter(cmd, "@UnidadMedida", DbType.AnsiString, proformaItem.UnidadMedida);
            sqlDatabase.AddInParameter(cmd, "@TipoProformaItem", DbType.AnsiString, proformaItem.TipoProformaItem);
            sqlDatabase.AddInParameter(cmd, "@DescuentoMonto", DbType.Decimal, proformaItem.DescuentoMonto);
            sqlDatabase.AddInParameter(cmd, "@Observaciones", DbType.AnsiString, proformaItem.Observaciones);
            sqlDatabase.AddInParameter(cmd, "@NumeroLinea", DbType.Int32, proformaItem.NumeroLinea);
            sqlDatabase.AddInParameter(cmd, "@IdProformaItem", DbType.Int32, proformaItem.IdProformaItem);
            sqlDatabase.AddInParameter(cmd, "@EsParaLlevar", DbType.Boolean, proformaItem.EsParaLlevar);
            sqlDatabase.AddInParameter(cmd, "@Estado", DbType.String, proformaItem.Estado);
            sqlDatabase.AddInParameter(cmd, "@FechaRegistro", DbType.DateTime, proformaItem.FechaRegistro);
            sqlDatabase.AddInParameter(cmd, "@CobrarServicio", DbType.Boolean, proformaItem.CobrarServicio);
            sqlDatabase.AddInParameter(cmd, "@Login", DbType.AnsiString, proformaItem.Login);            
            return sqlDatabase.ExecuteNonQuery(cmd);

        }

        /// <summary>
        /// Updates the row identified by the pair IdProforma and IdProformaItem, overwriting the
        /// quantity, price, tax, discount, exoneration and status columns from the entity.
        /// FechaRegistro and Login are not in the set list, so they keep whatever they held before.
        /// Returns the affected row count, 0 when no row has that key pair.
        /// </summary>
        public int Modificar(ProformaItem proformaItem)
        {
            // The where clause uses plain equality on both keys rather than the null-tolerant
            // pattern of the queries. A null key therefore matches no row, and the update changes
            // nothing.
            string queryModificar =
                            "\r\n" +
                            "update	ProformaItem\r\n" +
                            "	set 	Cantidad = @Cantidad,\r\n" +
                            "			PrecioConImpuesto = @PrecioConImpuesto,\r\n" +
                            "			PrecioSinImpuesto = @PrecioSinImpuesto,\r\n" +
                            "			DescuentoPorcentaje = @DescuentoPorcentaje,\r\n" +
                            "			ImpuestoPorcentaje = @ImpuestoPorcentaje,\r\n" +
                            "			TotalImpuestos = @TotalImpuestos,\r\n" +
                            "			SubTotal = @SubTotal,\r\n" +
                            "			Total = @Total,\r\n" +
                            "			Regalia = @Regalia,\r\n" +
                            "			Comentario = @Comentario,\r\n" +
                            "			TipoExoneracion = @TipoExoneracion,\r\n" +
                            "			ExoneracionNumero = @ExoneracionNumero,\r\n" +
                            "			ExoneracionInstitucion = @ExoneracionInstitucion,\r\n" +
                            "			ExoneracionFechaEmision = @ExoneracionFechaEmision,\r\n" +
                            "			ExoneracionMonto = @ExoneracionMonto,\r\n" +
                            "			ExoneracionPorcentaje = @ExoneracionPorcentaje,\r\n" +
                            "			UnidadMedida = @UnidadMedida,\r\n" +
                            "			TipoProformaItem = @TipoProformaItem,\r\n" +
                            "			DescuentoMonto = @DescuentoMonto,\r\n" +
                            "			Observaciones = @Observaciones,\r\n" +
                            "			NumeroLinea = @NumeroLinea,	\r\n" +
                            "            EsParaLlevar = @EsParaLlevar,	\r\n" +
                            "            Estado = @Estado,\r\n" +
                            "            CobrarServicio = @CobrarServicio\r\n" +
                            "\r\n" +
                            "	where	IdProforma = @IdProforma\r\n" +
                            "	and		IdProformaItem = @IdProformaItem\r\n" +
                            "\r\n                                ";


            SqlDatabase sqlDatabase;
            sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = sqlDatabase.GetSqlStringCommand(queryModificar);
            // SqlClient binds these by name, so their order does not need to follow the SET list.
            sqlDatabase.AddInParameter(cmd, "@IdProforma", DbType.Int32, proformaItem.IdProforma);
            sqlDatabase.AddInParameter(cmd, "@IdItem", DbType.Int32, proformaItem.IdItem);
            sqlDatabase.AddInParameter(cmd, "@Cantidad", DbType.Decimal, proformaItem.Cantidad);
            sqlDatabase.AddInParameter(cmd, "@PrecioConImpuesto", DbType.Decimal, proformaItem.PrecioConImpuesto);
            sqlDatabase.AddInParameter(cmd, "@PrecioSinImpuesto", DbType.Decimal, proformaItem.PrecioSinImpuesto);
            sqlDatabase.AddInParameter(cmd, "@DescuentoPorcentaje", DbType.Decimal, proformaItem.DescuentoPorcentaje);
            sqlDatabase.AddInParameter(cmd, "@ImpuestoPorcentaje", DbType.Decimal, proformaItem.ImpuestoPorcentaje);
            sqlDatabase.AddInParameter(cmd, "@TotalImpuestos", DbType.Decimal, proformaItem.TotalImpuestos);
            sqlDatabase.AddInParameter(cmd, "@SubTotal", DbType.Decimal, proformaItem.SubTotal);
            sqlDatabase.AddInParameter(cmd, "@Total", DbType.Decimal, proformaItem.Total);
            sqlDatabase.AddInParameter(cmd, "@Regalia", DbType.Boolean, proformaItem.Regalia);
            sqlDatabase.AddInParameter(cmd, "@Comentario", DbType.StringFixedLength, proformaItem.Comentario);
            sqlDatabase.AddInParameter(cmd, "@TipoExoneracion", DbType.AnsiStringFixedLength, proformaItem.TipoExoneracion);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionNumero", DbType.AnsiString, proformaItem.ExoneracionNumero);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionInstitucion", DbType.AnsiString, proformaItem.ExoneracionInstitucion);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionFechaEmision", DbType.DateTime, proformaItem.ExoneracionFechaEmision);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionMonto", DbType.Decimal, proformaItem.ExoneracionMonto);
            sqlDatabase.AddInParameter(cmd, "@ExoneracionPorcentaje", DbType.Decimal, proformaItem.ExoneracionPorcentaje);
            sqlDatabase.AddInParameter(cmd, "@UnidadMedida", DbType.AnsiString, proformaItem.UnidadMedida);
            sqlDatabase.AddInParameter(cmd, "@TipoProformaItem", DbType.AnsiString, proformaItem.TipoProformaItem);
            sqlDatabase.AddInParameter(cmd, "@DescuentoMonto", DbType.Decimal, proformaItem.DescuentoMonto);
            sqlDatabase.AddInParameter(cmd, "@Observaciones", DbType.AnsiString, proformaItem.Observaciones);
            sqlDatabase.AddInParameter(cmd, "@NumeroLinea", DbType.Int32, proformaItem.NumeroLinea);
            sqlDatabase.AddInParameter(cmd, "@IdProformaItem", DbType.Int32, proformaItem.IdProformaItem);
            sqlDatabase.AddInParameter(cmd, "@EsParaLlevar", DbType.Boolean, proformaItem.EsParaLlevar);
            sqlDatabase.AddInParameter(cmd, "@Estado", DbType.String, proformaItem.Estado);
            sqlDatabase.AddInParameter(cmd, "@CobrarServicio", DbType.Boolean, proformaItem.CobrarServicio);

            return sqlDatabase.ExecuteNonQuery(cmd);
        }
        /// <summary>
        /// Deletes the rows matching both IdProforma and IdProformaItem, reading only those two
        /// properties of the entity. Returns the number of rows removed, 0 when the pair is not
        /// found.
        /// </summary>
        public int Eliminar(ProformaItem proformaItem)
        {
            // Plain equality on both keys means a null key deletes nothing; it never wipes a whole
            // proforma. EliminarPorIdProforma exists for that.
            string queryEliminar =
                            "\r\n" +
                            "                            delete 	from ProformaItem\r\n" +
                            "	where	IdProforma = @IdProforma\r\n" +
                            "	and		IdProformaItem = @IdProformaItem\r\n";


            SqlDatabase sqlDatabase;
            sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = sqlDatabase.GetSqlStringCommand(queryEliminar);
            sqlDatabase.AddInParameter(cmd, "@IdProforma", DbType.Int32, proformaItem.IdProforma);
            sqlDatabase.AddInParameter(cmd, "@IdProformaItem", DbType.Int32, proformaItem.IdProformaItem);
            return sqlDatabase.ExecuteNonQuery(cmd);
        }
        
        /// <summary>
        /// Removes every line of one proforma in a single statement. For example, idProforma 42
        /// with five lines returns 5. A proforma with no lines returns 0, which is not an error.
        /// The Proforma row itself is not touched here.
        /// </summary>
        public int EliminarPorIdProforma(int idProforma)
        {
            string queryEliminar =
                            " delete  from ProformaItem\r\n" +
                            "	                        where	IdProforma = @IdProforma ";


            SqlDatabase sqlDatabase;
            sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = sqlDatabase.GetSqlStringCommand(queryEliminar);
            sqlDatabase.AddInParameter(cmd, "@IdProforma", DbType.Int32, idProforma);

            return sqlDatabase.ExecuteNonQuery(cmd);
        }

        /// <summary>
        /// Looks up lines by the same two keys as Eliminar, but through the null-tolerant filter,
        /// and joins Item to add CodigoBarras. Only the first returned row becomes the result. The
        /// query has no order by, so when several rows match, SQL Server decides which one comes
        /// first. Returns null when nothing matches, which is what Existe relies on.
        /// </summary>
        public ProformaItem Obtener(ProformaItem proformaItem)
        {

            DataSet ds = null;
            ProformaItem pi;

            // The left join keeps lines whose IdItem has no Item row. For those lines CodigoBarras
            // comes back as DBNull in the DataRow handed to the entity constructor.
            string queryObtener = "select	IdProforma,\r\n" +
                            "			pi.IdItem,\r\n" +
                            "			pi.Cantidad,\r\n" +
                            "			pi.PrecioConImpuesto,\r\n" +
                            "			pi.PrecioSinImpuesto,\r\n" +
                            "			pi.DescuentoPorcentaje,\r\n" +
                            "			pi.ImpuestoPorcentaje,\r\n" +
                            "			pi.TotalImpuestos,\r\n" +
                            "			pi.SubTotal,\r\n" +
                            "			pi.Total,\r\n" +
                            "			pi.Regalia,\r\n" +
                            "			pi.Comentario,\r\n" +
                            "			pi.TipoExoneracion,\r\n" +
                            "			pi.ExoneracionNumero,\r\n" +
                            "			pi.ExoneracionInstitucion,\r\n" +
                            "			pi.ExoneracionFechaEmision,\r\n" +
                            "			pi.ExoneracionMonto,\r\n" +
                            "			pi.ExoneracionPorcentaje,\r\n" +
                            "            pi.UnidadMedida,\r\n" +
                            "            pi.TipoProformaItem,\r\n" +
                            "            pi.DescuentoMonto,\r\n" +
                            "            pi.Observaciones,\r\n" +
                            "            pi.NumeroLinea,\r\n" +
                            "            pi.IdProformaItem,\r\n" +
                            "            i.CodigoBarras,\r\n" +
                            "            pi.EsParaLlevar,\r\n" +
                            "            pi.Estado,\r\n" +
                            "            pi.Observaciones,\r\n" +
                            "            pi.CobrarServicio,\r\n" +
                            "            pi.Login,\r\n" +
                            "            pi.IdOrden\r\n" +
                            "	from	ProformaItem pi\r\n" +
                            "            left join Item i on pi.IdItem = i.IdItem\r\n" +
                            "	where	(@IdProforma is null or pi.IdProforma = @IdProforma)\r\n" +
                            "	and		(@IdProformaItem is null or pi.IdProformaItem = @IdProformaItem) ";

            List<ProformaItem> listaProformaItem = new List<ProformaItem>();
            SqlDatabase sqlDatabase;
            sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = sqlDatabase.GetSqlStringCommand(queryObtener);
            // If either key reaches the query as null, the is-null test turns that filter off. For
            // example, a null IdProformaItem with IdProforma 7 returns the first line found for
            // proforma 7.
            sqlDatabase.AddInParameter(cmd, "@IdProforma", DbType.Int32, proformaItem.IdProforma);
            sqlDatabase.AddInParameter(cmd, "@IdProformaItem", DbType.Int32, proformaItem.IdProformaItem);

            ds = sqlDatabase.ExecuteDataSet(cmd);

            // Checks for a missing table or zero rows before indexing Rows[0], which would
            // otherwise throw.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // Maps the row through the ProformaItem(DataRow) constructor. Columns not selected
                // above, such as FechaRegistro, are absent from that row.
                pi = new ProformaItem(ds.Tables[0].Rows[0]);
            }
            else
            {
                pi = null;
            }

            return pi;
        }

        /// <summary>
        /// Returns every row that the stored procedure paObtenerTodosProformaItem yields, one
        /// entity per DataRow in the first result table. Its filtering and columns are defined in
        /// the database, not here. An empty or missing result gives an empty list, never null.
        /// </summary>
        public List<ProformaItem> ObtenerTodos() 
        {
            DataSet ds = null;
            List<ProformaItem> listaProformaItem = new List<ProformaItem>();
            SqlDatabase sqlDatabase;
            sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = sqlDatabase.GetStoredProcCommand("paObtenerTodosProformaItem");

            ds = sqlDatabase.ExecuteDataSet(cmd);

            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    listaProformaItem.Add(new ProformaItem(row));
                }
            }
            return listaProformaItem;
        }

        /// <summary>
        /// Lists lines for the given keys with the same null-tolerant filters as Obtener, and can
        /// also drop lines whose Estado appears in a comma-separated exclusion list. Unlike Obtener
        /// it returns every match, not just the first. It selects i.CategoriaMenu but not Login. An
        /// empty result gives an empty list.
        /// </summary>
        public List<ProformaItem> Consultar(ProformaItem proformaItem, string notInEstado)
        {
            DataSet ds = null;
            // The base text ends with the two key filters and a trailing space, so the optional
            // exclusion clause below can be appended directly.
            string queryConsultarItem = "select	IdProforma,\r\n" +
                            "			pi.IdItem,\r\n" +
                            "			pi.Cantidad,\r\n" +
                            "			pi.PrecioConImpuesto,\r\n" +
                            "			pi.PrecioSinImpuesto,\r\n" +
                            "			pi.DescuentoPorcentaje,\r\n" +
                            "			pi.ImpuestoPorcentaje,\r\n" +
                            "			pi.TotalImpuestos,\r\n" +
                            "			pi.SubTotal,\r\n" +
                            "			pi.Total,\r\n" +
                            "			pi.Regalia,\r\n" +
                            "			pi.Comentario,\r\n" +
                            "			pi.TipoExoneracion,\r\n" +
                            "			pi.ExoneracionNumero,\r\n" +
                            "			pi.ExoneracionInstitucion,\r\n" +
                            "			pi.ExoneracionFechaEmision,\r\n" +
                            "			pi.ExoneracionMonto,\r\n" +
                            "			pi.ExoneracionPorcentaje,\r\n" +
                            "            pi.UnidadMedida,\r\n" +
                            "            pi.TipoProformaItem,\r\n" +
                            "            pi.DescuentoMonto,\r\n" +
                            "            pi.Observaciones,\r\n" +
                            "            pi.NumeroLinea,\r\n" +
                            "            pi.IdProformaItem,\r\n" +
                            "            i.CodigoBarras,\r\n" +
                            "            pi.EsParaLlevar,\r\n" +
                            "            pi.Estado,\r\n" +
                            "            pi.Observaciones,\r\n" +
                            "            pi.CobrarServicio,\r\n" +
                            "            i.CategoriaMenu,\r\n" +
                            "            pi.IdOrden\r\n" +
                            "	from	ProformaItem pi\r\n" +
                            "            left join Item i on pi.IdItem = i.IdItem\r\n" +
                            "	where	(@IdProforma is null or pi.IdProforma = @IdProforma)\r\n" +
                            "	and		(@IdProformaItem is null or pi.IdProformaItem = @IdProformaItem) ";

            // Each exclusion value becomes its own parameter rather than text spliced into the
            // SQL, so the values never become part of the statement itself.
            List<string> estadosExcluidos = new List<string>();
            // A null or empty notInEstado adds no clause at all, so lines with any Estado,
            // including null, are returned.
            if (!string.IsNullOrEmpty(notInEstado))
            {
                List<string> nombresParametros = new List<string>();
                foreach (string valor in notInEstado.Split(','))
                {
                    // The name is taken from the list count before the value is added. Names
                    // therefore run @NotInEstado0, @NotInEstado1 and so on, in step with the
                    // indices the binding loop below uses. Reordering these two lines would shift
                    // names and values apart.
                    nombresParametros.Add("@NotInEstado" + estadosExcluidos.Count);
                    // Trims spaces, then single quotes, then spaces again, so callers may pass
                    // quoted SQL-style text or bare values: "'A', 'B'" and "A,B" both yield A and
                    // B. A blank segment, as in "A,,B", yields an empty-string value that excludes
                    // lines whose Estado is ''.
                    estadosExcluidos.Add(valor.Trim().Trim('\'').Trim());
                }
                // For two values the appended text is " and (pi.Estado is null or pi.Estado not in
                // (@NotInEstado0,@NotInEstado1))". The explicit null test keeps lines with no
                // Estado, which NOT IN alone would drop because comparing null yields unknown.
                queryConsultarItem += $" and (pi.Estado is null or pi.Estado not in ({string.Join(",", nombresParametros)}))";
            }

            List<ProformaItem> listaProformaItem = new List<ProformaItem>();
            SqlDatabase sqlDatabase;
            sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = sqlDatabase.GetSqlStringCommand(queryConsultarItem);
            sqlDatabase.AddInParameter(cmd, "@IdProforma", DbType.Int32, proformaItem.IdProforma);
            sqlDatabase.AddInParameter(cmd, "@IdProformaItem", DbType.Int32, proformaItem.IdProformaItem);
            // Binds the exclusion values under the same index-based names generated above. The
            // counts always agree because both loops walk values collected into estadosExcluidos.
            for (int indice = 0; indice < estadosExcluidos.Count; indice++)
            {
                sqlDatabase.AddInParameter(cmd, "@NotInEstado" + indice, DbType.String, estadosExcluidos[indice]);
            }

            ds = sqlDatabase.ExecuteDataSet(cmd);

            // Each row becomes one entity, in whatever order SQL Server returns them, since this
            // query has no order by.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    listaProformaItem.Add(new ProformaItem(row));
                }
            }

            return listaProformaItem;
        }
        

        /// <summary>
        /// Lists lines whose proforma has a Mesa row, newest FechaRegistro first. Each result adds
        /// the Mesa's IdMesa, TipoMesa and Numero (as NumeroMesa), the proforma Estado under the
        /// alias EstadoPorforma, ANombre and the item's CategoriaMenu. Each argument is an optional
        /// filter that null leaves off. An empty result gives an empty list.
        /// </summary>
        public List<ProformaItem> ObtenerListaComandas(string estado, string estado2, bool? pendienteImprimir, int? idProforma, string nombreImpresora)
        {
            DataSet ds = null;

            // The inner joins to Proforma and Mesa, together with "p.IdMesa is not null", drop any
            // line whose proforma has no Mesa. The left joins to Item and CategoriaMenu keep lines
            // without an item or category. The exception is when a printer name is given: a
            // missing category makes cm.NombreImpresora null, and that line fails the printer
            // test.
            string queryObtenerListaComandas = "select	pi.IdProforma,\r\n" +
                            "			pi.IdItem,\r\n" +
                            "			pi.Cantidad,\r\n" +
                            "			pi.PrecioConImpuesto,\r\n" +
                            "			pi.PrecioSinImpuesto,\r\n" +
                            "			pi.DescuentoPorcentaje,\r\n" +
                            "			pi.ImpuestoPorcentaje,\r\n" +
                            "			pi.TotalImpuestos,\r\n" +
                            "			pi.SubTotal,\r\n" +
                            "			pi.Total,\r\n" +
                            "			pi.Regalia,\r\n" +
                            "			pi.Comentario,\r\n" +
                            "			pi.TipoExoneracion,\r\n" +
                            "			pi.ExoneracionNumero,\r\n" +
                            "			pi.ExoneracionInstitucion,\r\n" +
                            "			pi.ExoneracionFechaEmision,\r\n" +
                            "			pi.ExoneracionMonto,\r\n" +
                            "			pi.ExoneracionPorcentaje,\r\n" +
                            "            pi.UnidadMedida,\r\n" +
                            "            pi.TipoProformaItem,\r\n" +
                            "            pi.DescuentoMonto,\r\n" +
                            "            pi.Observaciones,\r\n" +
                            "            pi.NumeroLinea,\r\n" +
                            "            pi.IdProformaItem,\r\n" +
                            "            i.CodigoBarras,\r\n" +
                            "            pi.EsParaLlevar,\r\n" +
                            "            pi.Estado,\r\n" +
                            "            pi.Observaciones,\r\n" +
                            "            m.IdMesa,\r\n" +
                            "            m.TipoMesa,\r\n" +
                            "            m.Numero as NumeroMesa,\r\n" +
                            "            p.Estado as EstadoPorforma,\r\n" +
                            "            p.ANombre,\r\n" +
                            "            pi.CobrarServicio,\r\n" +
                            "            m.Numero as NumeroMesa,\r\n" +
                            "            i.CategoriaMenu,\r\n" +
                            "            pi.IdOrden\r\n" +
                            "	from	ProformaItem pi           \r\n" +
                            "            left join Item i on pi.IdItem = i.IdItem\r\n" +
                            "            left join CategoriaMenu cm  on i.CategoriaMenu = cm.CategoriaMenu\r\n" +
                            "            inner join Proforma p on pi.IdProforma = p.IdProforma   \r\n" +
                            "            inner join Mesa m on  m.IdMesa = p.IdMesa   \r\n" +
                            "	where	p.IdMesa is not null\r\n" +
                            "            and ((@Estado is null or pi.Estado = @Estado)  \r\n" +
                            "            or (pi.Estado = @Estado2) ) \r\n" +
                            "            and (@PendienteImprimir is null or pi.PendienteImprimir = @PendienteImprimir)\r\n" +
                            "            and (@IdProforma is null or pi.IdProforma = @IdProforma)\r\n" +
                            "            and (@NombreImpresora is null or cm.NombreImpresora = @NombreImpresora)\r\n" +
                            "            order by pi.FechaRegistro desc   ";

            List<ProformaItem> listaProformaItem = new List<ProformaItem>();
            SqlDatabase sqlDatabase;
            sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = sqlDatabase.GetSqlStringCommand(queryObtenerListaComandas);

            // When estado is null, the first branch is true for every row, so estado2 narrows
            // nothing. With estado "A" and estado2 "B", lines in either state are returned. With
            // estado2 null, "pi.Estado = null" is never true, so estado alone decides.
            sqlDatabase.AddInParameter(cmd, "@Estado", DbType.String, estado);
            sqlDatabase.AddInParameter(cmd, "@Estado2", DbType.String, estado2);
            // PendienteImprimir only filters here; it is not in the select list, so the returned
            // rows do not carry it.
            sqlDatabase.AddInParameter(cmd, "@PendienteImprimir", DbType.Boolean, pendienteImprimir);
            sqlDatabase.AddInParameter(cmd, "@IdProforma", DbType.Int32, idProforma);
            sqlDatabase.AddInParameter(cmd, "@NombreImpresora", DbType.String, nombreImpresora);            

            ds = sqlDatabase.ExecuteDataSet(cmd);

            // Rows are mapped in the query's FechaRegistro-descending order, so the first list
            // entry is the most recent line.
            if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    listaProformaItem.Add(new ProformaItem(row));
                }
            }

            return listaProformaItem;
        }

        /// <summary>
        /// Returns the raw DataSet instead of entities: each line with a trimmed Comentario, the
        /// item's UnidadMedida and a computed Peso. A null idProforma lists lines of every
        /// proforma. The inner join to Proforma drops lines whose IdProforma has no Proforma row.
        /// </summary>
        public DataSet ProformaItem(int? idProforma)
        {
            // Peso is the line quantity times the item's unit weight, with a missing weight or
            // missing item counted as 0. Cantidad 3 with Peso 0.5 gives 1.5, and a line with no
            // Item row gives 0. LTRIM(RTRIM()) strips leading and trailing spaces from Comentario,
            // which the entity queries return as stored.
            var queryConsultar = @"SELECT   fi.idProforma, fi.IdItem, fi.Cantidad, fi.PrecioConImpuesto, fi.PrecioSinImpuesto, fi.DescuentoPorcentaje, fi.DescuentoMonto, fi.ImpuestoPorcentaje, fi.TotalImpuestos, fi.SubTotal, fi.Total,LTRIM(RTRIM(fi.Comentario)) as Comentario ,
		                                i.UnidadMedida, fi.Cantidad * ISNULL(i.Peso, 0) as Peso
                                FROM     ProformaItem fi
                                inner join Proforma f on fi.idProforma= f.idProforma
                                left join Item i on fi.IdItem = i.IdItem
                                Where (@idProforma is null or f.idProforma = @idProforma)
                                "
                            ;

            SqlDatabase sqlDatabase;
            sqlDatabase = new SqlDatabase(Utilidades.ObtenerStringConexion());
            DbCommand cmd = sqlDatabase.GetSqlStringCommand(queryConsultar);
            sqlDatabase.AddInParameter(cmd, "@idProforma", DbType.Int32, idProforma);
        
            // The result sits in the first table of the DataSet. An empty result is a table with
            // no rows rather than a null DataSet.
            return sqlDatabase.ExecuteDataSet(cmd);
        }
    }
}
