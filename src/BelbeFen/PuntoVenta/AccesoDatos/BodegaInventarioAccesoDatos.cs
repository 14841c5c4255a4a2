/*
 * Reads and writes BodegaInventario rows, which hold stock quantities (Existencias, Reservadas,
 * Devueltas) for one item in one warehouse, using Enterprise Library's SqlDatabase. Every method
 * first reads parameter 36 through ParametroAccesoDatos and picks its connection string from it,
 * so the setting is read again on every call and a change takes effect on the next call. Inserts,
 * updates and list queries use inline SQL, while the single-row read by key and the delete use
 * stored procedures. The insert does not generate keys: the caller supplies IdBodegaInventario,
 * and ObtenerValorMaximo returns one above the largest existing key. Every result row becomes an
 * entity through the BodegaInventario constructor that takes a DataRow.
 */
namespace BelbeFen.PuntoVenta.AccesoDatos
{
	/// <summary>
	/// Holds no fields. Each method builds its own ParametroAccesoDatos and SqlDatabase, so no
	/// state carries over between calls.
	/// </summary>
	public class BodegaInventarioAccesoDatos
	{
		/// <summary>
		/// True when Obtener finds a row for the entity's IdBodegaInventario. The other properties
		/// play no part in the check, and each check costs a parameter lookup plus a
		/// stored-procedure read.
		/// </summary>
		public bool Existe(Entidades.BodegaInventario bodegaInventario)
		{
			return Obtener(bodegaInventario) != null;
		}

		/// <summary>
		/// Writes all six columns from the entity as they are and returns the affected-row count
		/// from ExecuteNonQuery. IdBodegaInventario is taken from the caller rather than produced
		/// by the database, so it must be chosen beforehand, for example from ObtenerValorMaximo.
		/// </summary>
		public int Insertar(Entidades.BodegaInventario bodegaInventario)
		{
			string sql = @"insert into BodegaInventario 	
	                                (
		                                IdBodegaInventario,
		                                IdBodega,
		                                IdItem,
		                                Existencias,
		                                Reservadas,
		                                Devueltas
	                                )
	                                values 	
	                                (
		                                @IdBodegaInventario,
		                                @IdBodega,
		                                @IdItem,
		                                @Existencias,
		                                @Reservadas,
		                                @Devueltas
	                                )";

            ParametroAccesoDatos objParametroAccesoDatos = new ParametroAccesoDatos();

            // Only a parameter whose Valor is exactly "1" selects ObtenerStringConexionNube. A
            // missing parameter (null) or any other value, such as "0" or " 1", falls back to
            // ObtenerStringConexion. The same block is repeated in every method of this class.
            var api = objParametroAccesoDatos.Obtener(new Entidades.Parametro { IdParametro = 36 });
            string str = "";
            if (api != null && api.Valor == "1")
            {
                str = Comun.Utilidades.ObtenerStringConexionNube();
            }
            else
            {
                str = Comun.Utilidades.ObtenerStringConexion();
            }

            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(str);
			var dbCommand = database.GetSqlStringCommand(sql);
			
			// The key is bound with the value the caller placed in the entity. Nothing here checks
			// whether that key is already in use.
			database.AddInParameter(dbCommand, "@IdBodegaInventario", System.Data.DbType.Int32, bodegaInventario.IdBodegaInventario);
			database.AddInParameter(dbCommand, "@IdBodega", System.Data.DbType.Int32, bodegaInventario.IdBodega);
			database.AddInParameter(dbCommand, "@IdItem", System.Data.DbType.Int32, bodegaInventario.IdItem);
			database.AddInParameter(dbCommand, "@Existencias", System.Data.DbType.Decimal, bodegaInventario.Existencias);
			database.AddInParameter(dbCommand, "@Reservadas", System.Data.DbType.Decimal, bodegaInventario.Reservadas);
			database.AddInParameter(dbCommand, "@Devueltas", System.Data.DbType.Decimal, bodegaInventario.Devueltas);
			
			return database.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Overwrites every column except the key, including IdBodega and IdItem, so a row can be
		/// moved to another warehouse or item. When no row has the given IdBodegaInventario, the
		/// update matches nothing and ExecuteNonQuery returns 0.
		/// </summary>
		public int Modificar(Entidades.BodegaInventario bodegaInventario)
		{
            ParametroAccesoDatos objParametroAccesoDatos = new ParametroAccesoDatos();

            var api = objParametroAccesoDatos.Obtener(new Entidades.Parametro { IdParametro = 36 });
            string str = "";
            if (api != null && api.Valor == "1")
            {
                str = Comun.Utilidades.ObtenerStringConexionNube();
            }
            else
            {
                str = Comun.Utilidades.ObtenerStringConexion();
            }

            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(str);
			string sql = @" update	BodegaInventario
	                        set 	IdBodega = @IdBodega,
			                        IdItem = @IdItem,
			                        Existencias = @Existencias,
			                        Reservadas = @Reservadas,
			                        Devueltas = @Devueltas
	                        where	IdBodegaInventario = @IdBodegaInventario ";

			var dbCommand = database.GetSqlStringCommand(sql);
			
			// The key bound here is used only in the WHERE clause. The other five parameters
			// replace the stored values wholesale, so a caller changing one quantity must pass the
			// current values for the rest.
			database.AddInParameter(dbCommand, "@IdBodegaInventario", System.Data.DbType.Int32, bodegaInventario.IdBodegaInventario);
			database.AddInParameter(dbCommand, "@IdBodega", System.Data.DbType.Int32, bodegaInventario.IdBodega);
			database.AddInParameter(dbCommand, "@IdItem", System.Data.DbType.Int32, bodegaInventario.IdItem);
			database.AddInParameter(dbCommand, "@Existencias", System.Data.DbType.Decimal, bodegaInventario.Existencias);
			database.AddInParameter(dbCommand, "@Reservadas", System.Data.DbType.Decimal, bodegaInventario.Reservadas);
			database.AddInParameter(dbCommand, "@Devueltas", System.Data.DbType.Decimal, bodegaInventario.Devueltas);
			
			return database.ExecuteNonQuery(dbCommand);
        }

		public int Eliminar(Entidades.BodegaInventario bodegaInventario)
		{
			// Chooses the connection by parameter 36, as the insert does. The delete itself is done
			// by the stored procedure paEliminarBodegaInventario, keyed only by IdBodegaInventario.
			var api = new ParametroAccesoDatos().Obtener(new Entidades.Parametro { IdParametro = 36 });
			var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(api != null && api.Valor == "1" ? Comun.Utilidades.ObtenerStringConexionNube() : Comun.Utilidades.ObtenerStringConexion ());
			var dbCommand = database.GetStoredProcCommand("paEliminarBodegaInventario");
			database.AddInParameter(dbCommand, "@IdBodegaInventario", System.Data.DbType.Int32, bodegaInventario.IdBodegaInventario);
			return database.ExecuteNonQuery(dbCommand);
		}

		/// <summary>
		/// Looks up one row by IdBodegaInventario through the stored procedure
		/// paObtenerBodegaInventario. It returns null when the procedure yields no table or no
		/// rows.
		/// </summary>
		public Entidades.BodegaInventario Obtener(Entidades.BodegaInventario bodegaInventario)
		{
			System.Data.DataSet dataSet = null;
            Entidades.BodegaInventario BodegaInventario;

            ParametroAccesoDatos objParametroAccesoDatos = new ParametroAccesoDatos();

            var api = objParametroAccesoDatos.Obtener(new Entidades.Parametro { IdParametro = 36 });
            string str = "";
            if (api != null && api.Valor == "1")
            {
                str = Comun.Utilidades.ObtenerStringConexionNube();
            }
            else
            {
                str = Comun.Utilidades.ObtenerStringConexion();
            }
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(str);
            var dbCommand = database.GetStoredProcCommand("paObtenerBodegaInventario");
			database.AddInParameter(dbCommand, "@IdBodegaInventario", System.Data.DbType.Int32, bodegaInventario.IdBodegaInventario);
			
			dataSet = database.ExecuteDataSet(dbCommand);

            // Only the first row of the first result table is mapped. Any further rows the
            // procedure returns are ignored.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
              BodegaInventario = new Entidades.BodegaInventario(dataSet.Tables[0].Rows[0]);
            }
            else
            {
               BodegaInventario  = null;
            }

            return BodegaInventario;
        }

		public System.Collections.Generic.List<Entidades.BodegaInventario> ObtenerTodos()
		{
			System.Data.DataSet dataSet = null;
            System.Collections.Generic.List<Entidades.BodegaInventario> lstBodegaInventario = new System.Collections.Generic.List<Entidades.BodegaInventario>();

			string sql = @"select 	IdBodegaInventario,
			                        IdBodega,
			                        IdItem,
			                        Existencias,
			                        Reservadas,
			                        Devueltas 
	                        from 	BodegaInventario ";

			// Reads from the connection that parameter 36 chooses. The query has no filter, so every
			// stock row in every warehouse is loaded.
			var api = new ParametroAccesoDatos().Obtener(new Entidades.Parametro { IdParametro = 36 });
			var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(api != null && api.Valor == "1" ? Comun.Utilidades.ObtenerStringConexionNube() : Comun.Utilidades.ObtenerStringConexion());
			var dbCommand = database.GetSqlStringCommand(sql);
			
			dataSet = database.ExecuteDataSet(dbCommand);

            // An empty table leaves the list empty, so callers get an empty list, not null. The
            // list methods below follow the same rule.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (System.Data.DataRow fila in dataSet.Tables[0].Rows)
                {
                    lstBodegaInventario.Add(new Entidades.BodegaInventario(fila));
                }
            }

            return lstBodegaInventario;
		}

        /// <summary>
        /// Joins each stock row with its warehouse (Bodega) and its item (Item) to add names,
        /// codes, price, cost and quantity limits. The inner joins drop stock rows whose warehouse
        /// or item row is missing. The warehouse filter always applies, while the name and barcode
        /// filters are optional prefix matches.
        /// </summary>
        public System.Collections.Generic.List<Entidades.BodegaInventario> ObtenerTodosConDetalle(string top, string codigoBarras, string nombre, int idBodega)
        {

            System.Data.DataSet dataSet = null;

            // The top argument is spliced into the SQL text, so only an empty or whitespace
            // string, or "top" followed by digits with optional parentheses, is accepted. "top 50"
            // and "TOP(10)" pass unchanged, but "50" or "top 5; x" become empty, and the query
            // then returns every matching row.
            if (!System.Text.RegularExpressions.Regex.IsMatch(top ?? string.Empty, @"^\s*(top\s*\(?\s*\d+\s*\)?\s*)?$", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                top = string.Empty;
            }

            // The accepted top text goes right after "select ", so "top 50" gives "select top 50
            // IdBodegaInventario, ...". An empty string leaves a plain select.
            string sql = @"select " + top  + @"	IdBodegaInventario,
			                        bi.IdBodega,
			                        bi.IdItem,
			                        bi.Existencias,
			                        Devueltas,
			                        Reservadas,
			                        b.Nombre as nombreBodega,
			                        i.Nombre as nombreItem,
			                        i.Codigo,
			                        i.CodigoBarras,
			                        i.PrecioConImpuesto,
			                        i.CantidadMaxima,
			                        i.CantidadMinima,
                                    i.Costo
	                        from 	BodegaInventario bi
	                        inner join Bodega b on bi.IdBodega = b.IdBodega
	                        inner join Item i on i.IdItem = bi.IdItem where (bi.IdBodega = @IdBodega)  and (@Nombre is null or  i.Nombre like @Nombre+'%') and (@CodigoBarras is null or CodigoBarras like @CodigoBarras+'%')";

            System.Collections.Generic.List<Entidades.BodegaInventario> lstBodegaInventario =
                new System.Collections.Generic.List<Entidades.BodegaInventario>();

            ParametroAccesoDatos objParametroAccesoDatos = new ParametroAccesoDatos();

            var api = objParametroAccesoDatos.Obtener(new Entidades.Parametro { IdParametro = 36 });
            string str = "";
            if (api != null && api.Valor == "1")
            {
                str = Comun.Utilidades.ObtenerStringConexionNube();
            }
            else
            {
                str = Comun.Utilidades.ObtenerStringConexion();
            }
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(str);
            var dbCommand = database.GetSqlStringCommand(sql);
            // A null nombre or codigoBarras makes its "@X is null" branch true, which skips that
            // filter. A value such as "Caf" matches names that start with "Caf". An empty string
            // becomes the pattern '%' and matches every row.
            database.AddInParameter(dbCommand, "@Nombre", System.Data.DbType.AnsiString, nombre);
            database.AddInParameter(dbCommand, "@CodigoBarras", System.Data.DbType.AnsiString, codigoBarras);
            // idBodega has no null branch in the SQL, so results always come from exactly one
            // warehouse.
            database.AddInParameter(dbCommand, "@IdBodega", System.Data.DbType.Int32, idBodega);

            dataSet = database.ExecuteDataSet(dbCommand);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (System.Data.DataRow fila in dataSet.Tables[0].Rows)
                {
                    lstBodegaInventario.Add(new Entidades.BodegaInventario(fila));
                }
            }

            return lstBodegaInventario;
        }

        /// <summary>
        /// A filter by example: each property is compared for equality only when its parameter
        /// reaches SQL as a non-null value. A parameter that arrives as NULL makes its "is null"
        /// test true, so that column places no limit on the rows.
        /// </summary>
        public System.Collections.Generic.List<Entidades.BodegaInventario> Consultar(Entidades.BodegaInventario bodegaInventario)
		{
			System.Data.DataSet dataSet = null;
            System.Collections.Generic.List<Entidades.BodegaInventario> lstBodegaInventario = new System.Collections.Generic.List<Entidades.BodegaInventario>();

			string sql = @"select	IdBodegaInventario,
			                            IdBodega,
			                            IdItem,
			                            Existencias,
			                            Reservadas,
			                            Devueltas 
	                            from	BodegaInventario
	                            where	(@IdBodegaInventario is null or IdBodegaInventario = @IdBodegaInventario)
	                            and		(@IdBodega is null or IdBodega = @IdBodega)
	                            and		(@IdItem is null or IdItem = @IdItem)
	                            and		(@Existencias is null or Existencias = @Existencias)
	                            and		(@Reservadas is null or Reservadas = @Reservadas)
	                            and		(@Devueltas is null or Devueltas = @Devueltas)";

            ParametroAccesoDatos objParametroAccesoDatos = new ParametroAccesoDatos();

            var api = objParametroAccesoDatos.Obtener(new Entidades.Parametro { IdParametro = 36 });
            string str = "";
            if (api != null && api.Valor == "1")
            {
                str = Comun.Utilidades.ObtenerStringConexionNube();
            }
            else
            {
                str = Comun.Utilidades.ObtenerStringConexion();
            }
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(str);
			var dbCommand = database.GetSqlStringCommand(sql);
			
			// All six properties are bound, so quantity fields also filter when they are set. An
			// entity whose key is set narrows the result to at most that one row, whatever the
			// other values are.
			database.AddInParameter(dbCommand, "@IdBodegaInventario", System.Data.DbType.Int32, bodegaInventario.IdBodegaInventario);
			database.AddInParameter(dbCommand, "@IdBodega", System.Data.DbType.Int32, bodegaInventario.IdBodega);
			database.AddInParameter(dbCommand, "@IdItem", System.Data.DbType.Int32, bodegaInventario.IdItem);
			database.AddInParameter(dbCommand, "@Existencias", System.Data.DbType.Decimal, bodegaInventario.Existencias);
			database.AddInParameter(dbCommand, "@Reservadas", System.Data.DbType.Decimal, bodegaInventario.Reservadas);
			database.AddInParameter(dbCommand, "@Devueltas", System.Data.DbType.Decimal, bodegaInventario.Devueltas);
			
			dataSet = database.ExecuteDataSet(dbCommand);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (System.Data.DataRow fila in dataSet.Tables[0].Rows)
                {
                    lstBodegaInventario.Add(new Entidades.BodegaInventario(fila));
                }
            }

            return lstBodegaInventario;
        }

        /// <summary>
        /// Despite its name, this performs no joins and returns the same six columns as Consultar.
        /// It filters only by the three identifiers, so the quantity properties of the argument
        /// have no effect.
        /// </summary>
        public System.Collections.Generic.List<Entidades.BodegaInventario> ConsultarConDetalle(Entidades.BodegaInventario bodegaInventario)
		{
            System.Data.DataSet dataSet = null;
            System.Collections.Generic.List<Entidades.BodegaInventario> lstBodegaInventario = new System.Collections.Generic.List<Entidades.BodegaInventario>();

            ParametroAccesoDatos objParametroAccesoDatos = new ParametroAccesoDatos();

            var api = objParametroAccesoDatos.Obtener(new Entidades.Parametro { IdParametro = 36 });
            string str = "";
            if (api != null && api.Valor == "1")
            {
                str = Comun.Utilidades.ObtenerStringConexionNube();
            }
            else
            {
                str = Comun.Utilidades.ObtenerStringConexion();
            }
            // The connection is opened before the SQL text is built. The order does not matter,
            // since nothing runs until ExecuteDataSet.
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(str);
            string sql = @"select	IdBodegaInventario,
			                            IdBodega,
			                            IdItem,
			                            Existencias,
			                            Reservadas,
			                            Devueltas 
	                            from	BodegaInventario
	                            where	(@IdBodegaInventario is null or IdBodegaInventario = @IdBodegaInventario)
	                            and		(@IdBodega is null or IdBodega = @IdBodega)
	                            and		(@IdItem is null or IdItem = @IdItem)";

			var dbCommand = database.GetSqlStringCommand(sql);
			
			database.AddInParameter(dbCommand, "@IdBodegaInventario", System.Data.DbType.Int32, bodegaInventario.IdBodegaInventario);
			database.AddInParameter(dbCommand, "@IdBodega", System.Data.DbType.Int32, bodegaInventario.IdBodega);
			database.AddInParameter(dbCommand, "@IdItem", System.Data.DbType.Int32, bodegaInventario.IdItem);
			
			dataSet = database.ExecuteDataSet(dbCommand);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                foreach (System.Data.DataRow fila in dataSet.Tables[0].Rows)
                {
                    lstBodegaInventario.Add(new Entidades.BodegaInventario(fila));
                }
            }

            return lstBodegaInventario;
        }

        /// <summary>
        /// Returns the next key value to use, computed as the largest IdBodegaInventario plus one.
        /// On an empty table it returns 1.
        /// </summary>
        public int ObtenerValorMaximo()
        {
            System.Data.DataSet dataSet = null;

            // MAX over an empty table still returns one row, with NULL in column max. The row
            // count check alone therefore cannot detect an empty table.
            string sql = @"select	MAX(cast(IdBodegaInventario as int)) as max	from BodegaInventario ";
            ParametroAccesoDatos objParametroAccesoDatos = new ParametroAccesoDatos();

            var api = objParametroAccesoDatos.Obtener(new Entidades.Parametro { IdParametro = 36 });
            string str = "";
            if (api != null && api.Valor == "1")
            {
                str = Comun.Utilidades.ObtenerStringConexionNube();
            }
            else
            {
                str = Comun.Utilidades.ObtenerStringConexion();
            }
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(str);
            var dbCommand = database.GetSqlStringCommand(sql);

            dataSet = database.ExecuteDataSet(dbCommand);

            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Appending string.Empty turns a DBNull into "", which is how the empty-table case
                // is detected. That case falls through to return 1.
                if (!string.IsNullOrEmpty(dataSet.Tables[0].Rows[0]["max"] + string.Empty))
                {
                    // With existing keys 3, 17 and 41, max is 41 and the method returns 42. The
                    // value is read without any lock, so two callers working at once can receive
                    // the same number.
                    return System.Convert.ToInt32(dataSet.Tables[0].Rows[0]["max"]) + 1;
                }
            }

            return 1;
        }

        /// <summary>
        /// Finds the stock row for one item in one warehouse, matching the IdBodega and IdItem pair
        /// rather than the key. It returns null when that item has no row in that warehouse.
        /// </summary>
        public Entidades.BodegaInventario ObtenerPorItem(int idBodega, int idItem)
        {
            System.Data.DataSet dataSet = null;

            string sql = @"select	IdBodegaInventario,
			                            IdBodega,
			                            IdItem,
			                            Existencias,
			                            Reservadas,
			                            Devueltas 
	                            from	BodegaInventario
	                            where	IdBodega = @IdBodega
	                            and	IdItem = @IdItem";

            ParametroAccesoDatos objParametroAccesoDatos = new ParametroAccesoDatos();

            Entidades.BodegaInventario BodegaInventario;
            var api = objParametroAccesoDatos.Obtener(new Entidades.Parametro { IdParametro = 36 });
            string str = "";
            if (api != null && api.Valor == "1")
            {
                str = Comun.Utilidades.ObtenerStringConexionNube();
            }
            else
            {
                str = Comun.Utilidades.ObtenerStringConexion();
            }
            var database = new Microsoft.Practices.EnterpriseLibrary.Data.Sql.SqlDatabase(str);
            var dbCommand = database.GetSqlStringCommand(sql);

            database.AddInParameter(dbCommand, "@IdBodega", System.Data.DbType.Int32, idBodega);
            database.AddInParameter(dbCommand, "@IdItem", System.Data.DbType.Int32, idItem);

            dataSet = database.ExecuteDataSet(dbCommand);

            // If more than one row exists for the same warehouse and item, only the first row the
            // query returns is mapped. SQL Server gives no fixed order here because the query has
            // no ORDER BY.
            if (dataSet != null && dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
              BodegaInventario = new Entidades.BodegaInventario(dataSet.Tables[0].Rows[0]);
            }
            else
            {
               BodegaInventario  = null;
            }

            return BodegaInventario;
        }
    }
}
