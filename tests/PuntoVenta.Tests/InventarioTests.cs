/*
 * Exercises the inventory data access classes against a real database through xUnit facts. Stock
 * rows per warehouse, inventory movements and their lines are inserted, changed, read, filtered
 * and deleted, and the dated stock query and movement reports are checked against rows built by
 * Sembrar. Each test uses its own range of ids (11001, 11011, 11021, 11041 and so on, with 11999
 * for keys that must be absent), so their rows do not collide. Sembrar seeds a month of purchases,
 * invoices, a recipe line and movements for three items. Totales reduces a summary report to one
 * item's entry and exit totals, so the report tests differ only in the id range and month they
 * seed.
 */
using System;
using System.Data;
using System.Linq;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Stock per warehouse, inventory movements, their lines and the inventory reports, through
    /// their data access classes.
    /// </summary>
    public class InventarioTests
    {
        /// <summary>
        /// Round trip for BodegaInventario: each write reports one changed row, and each read (by
        /// key, by warehouse and item, by example, with detail) must find what was just written.
        /// </summary>
        [Fact]
        public void Existencias_por_bodega_se_guardan_cambian_consultan_y_borran()
        {
            BodegaInventarioAccesoDatos datos = new BodegaInventarioAccesoDatos();
            Assert.Equal(1, datos.Insertar(new BodegaInventario { IdBodegaInventario = 11001, IdBodega = 11001, IdItem = 11001, Existencias = 10, Reservadas = 1, Devueltas = 0 }));
            // The fractional 3.5 checks that decimals survive the round trip, and it is the value
            // the Existencias filter matches exactly further down.
            datos.Insertar(new BodegaInventario { IdBodegaInventario = 11002, IdBodega = 11001, IdItem = 11002, Existencias = 3.5m, Reservadas = 0, Devueltas = 0 });

            Assert.Equal(1, datos.Modificar(new BodegaInventario { IdBodegaInventario = 11001, IdBodega = 11001, IdItem = 11001, Existencias = 12, Reservadas = 2, Devueltas = 1 }));
            BodegaInventario leido = datos.Obtener(new BodegaInventario { IdBodegaInventario = 11001 });
            // Modificar replaced all three quantities, from 10, 1, 0 to 12, 2, 1.
            Assert.Equal(new decimal?[] { 12, 2, 1 }, new[] { leido.Existencias, leido.Reservadas, leido.Devueltas });
            // The arguments are warehouse then item: warehouse 11001 holds item 11002 only in row
            // 11002.
            Assert.Equal(11002, datos.ObtenerPorItem(11001, 11002).IdBodegaInventario);
            // A null member matches every row.
            Assert.Equal(new int?[] { 11001, 11002 }, datos.Consultar(new BodegaInventario { IdBodega = 11001 }).Select(b => b.IdBodegaInventario).OrderBy(i => i));
            // A non-null Existencias narrows the warehouse match to the single row whose stock
            // equals 3.5.
            Assert.Equal(new int?[] { 11002 }, datos.Consultar(new BodegaInventario { IdBodega = 11001, Existencias = 3.5m }).Select(b => b.IdBodegaInventario));
            Assert.Equal(new int?[] { 11001 }, datos.ConsultarConDetalle(new BodegaInventario { IdItem = 11001 }).Select(b => b.IdBodegaInventario));
            // ObtenerValorMaximo gives the next free key, the largest IdBodegaInventario in the
            // whole table plus one, so with only these two rows it would be 11003.
            Assert.Equal(datos.ObtenerTodos().Max(b => b.IdBodegaInventario) + 1, datos.ObtenerValorMaximo());

            // Eliminar reports one deleted row, and Existe on the same key then returns false.
            Assert.Equal(1, datos.Eliminar(new BodegaInventario { IdBodegaInventario = 11002 }));
            Assert.False(datos.Existe(new BodegaInventario { IdBodegaInventario = 11002 }));
        }

        /// <summary>
        /// ObtenerTodosConDetalle takes a row limit text, a barcode prefix, a name prefix and a
        /// warehouse id, in that order.
        /// </summary>
        [Fact]
        public void Existencias_con_detalle_filtran_por_bodega_nombre_codigo_y_limite()
        {
            // A second warehouse is needed so that row 11014, in warehouse 11012, can prove the
            // warehouse argument excludes other warehouses.
            new BodegaAccesoDatos().Insertar(new Bodega { IdBodega = 11011, Nombre = "Principal" });
            new BodegaAccesoDatos().Insertar(new Bodega { IdBodega = 11012, Nombre = "Tienda" });
            string[] nombres = { "Café molido", "Cacao", "Azúcar" };
            string[] codigos = { "744101", "744102", "744201" };
            BodegaInventarioAccesoDatos datos = new BodegaInventarioAccesoDatos();
            for (int i = 0; i < 3; i++)
            {
                // Items are written with raw SQL through BaseDatos.Ejecutar, each tuple naming one
                // query parameter, so the detail query has names and barcodes to filter on.
                BaseDatos.Ejecutar("insert into Item (IdItem, Nombre, CodigoBarras) values (@IdItem, @Nombre, @CodigoBarras)",
                    ("IdItem", 11011 + i), ("Nombre", nombres[i]), ("CodigoBarras", codigos[i]));
                // Existencias = i gives stocks 0, 1 and 2, so a zero stock row must still come
                // back.
                datos.Insertar(new BodegaInventario { IdBodegaInventario = 11011 + i, IdBodega = 11011, IdItem = 11011 + i, Existencias = i, Reservadas = 0, Devueltas = 0 });
            }
            datos.Insertar(new BodegaInventario { IdBodegaInventario = 11014, IdBodega = 11012, IdItem = 11011, Existencias = 9, Reservadas = 0, Devueltas = 0 });

            // An empty limit and null prefixes return all three rows of warehouse 11011 and leave
            // out 11014.
            Assert.Equal(new int?[] { 11011, 11012, 11013 }, datos.ObtenerTodosConDetalle("", null, null, 11011).Select(b => b.IdBodegaInventario).OrderBy(i => i));
            // Name and barcode match from their start, whatever the case.
            Assert.Equal(new int?[] { 11011, 11012 }, datos.ObtenerTodosConDetalle(null, null, "CA", 11011).Select(b => b.IdBodegaInventario).OrderBy(i => i));
            // "7442" is the start of 744201 only, item 11013.
            Assert.Equal(new int?[] { 11013 }, datos.ObtenerTodosConDetalle(null, "7442", null, 11011).Select(b => b.IdBodegaInventario));
            // "4410" occurs inside 744101 and 744102 but at the start of neither, so nothing
            // matches.
            Assert.Empty(datos.ObtenerTodosConDetalle(null, "4410", null, 11011));
            // A row limit is kept; any other text is cleared and every row comes back.
            Assert.Single(datos.ObtenerTodosConDetalle("TOP (1)", null, null, 11011));
            // "top 1 x" carries extra text after the limit, so it is not applied and all three
            // rows return.
            Assert.Equal(3, datos.ObtenerTodosConDetalle("top 1 x", null, null, 11011).Count);
        }

        /// <summary>
        /// With parameter 36 set to "1", the same insert, update and reads must still work. The
        /// earlier row is saved first and put back in finally, so other tests do not see the
        /// changed setting.
        /// </summary>
        [Fact]
        public void Con_el_parametro_36_en_1_las_existencias_van_por_la_conexion_nube()
        {
            ParametroAccesoDatos parametros = new ParametroAccesoDatos();
            // The row is read before any change so that finally can tell whether to delete or
            // restore it.
            Parametro antes = parametros.Obtener(new Parametro { IdParametro = 36 });
            // When the parameter is absent it is created with TipoParametro "01"; otherwise its
            // own TipoParametro is kept and only Valor changes.
            if (antes == null)
                parametros.Insertar(new Parametro { IdParametro = 36, TipoParametro = "01", Valor = "1" });
            else
                parametros.Modificar(new Parametro { IdParametro = 36, TipoParametro = antes.TipoParametro, Valor = "1" });
            try
            {
                BodegaInventarioAccesoDatos datos = new BodegaInventarioAccesoDatos();
                Assert.Equal(1, datos.Insertar(new BodegaInventario { IdBodegaInventario = 11021, IdBodega = 11021, IdItem = 11021, Existencias = 5, Reservadas = 0, Devueltas = 0 }));
                Assert.Equal(1, datos.Modificar(new BodegaInventario { IdBodegaInventario = 11021, IdBodega = 11021, IdItem = 11021, Existencias = 4, Reservadas = 1, Devueltas = 0 }));
                // The read returns 4, the value written by Modificar, so reads reach the rows this
                // setting's writes went to.
                Assert.Equal(4, datos.ObtenerPorItem(11021, 11021).Existencias);
                Assert.Single(datos.Consultar(new BodegaInventario { IdItem = 11021 }));
            }
            finally
            {
                // Restoring runs even when an assertion above fails, deleting a parameter this
                // test created or writing back the saved row.
                if (antes == null)
                    parametros.Eliminar(new Parametro { IdParametro = 36 });
                else
                    parametros.Modificar(antes);
            }
        }

        /// <summary>
        /// Round trip for MovimientoInventario, including which members Modificar writes and how
        /// each filter in Consultar matches.
        /// </summary>
        [Fact]
        public void Movimientos_de_inventario_se_guardan_cambian_consultan_y_borran()
        {
            MovimientoInventarioAccesoDatos datos = new MovimientoInventarioAccesoDatos();
            // The fixed time of 9:30 lets the read back show that the time of day is stored, not
            // just the date.
            DateTime fecha = new DateTime(2011, 1, 10, 9, 30, 0);
            Assert.Equal(1, datos.Insertar(new MovimientoInventario { IdMovimientoInventario = 11001, TipoMovimiento = "01", TipoMotivo = "02", Login = "bodega11a", FechaRegistro = fecha, Justificacion = "Compra de café", IdProveedor = 11001 }));
            // The second movement has no IdProveedor and is a day later, giving the exact date
            // filter one row to find.
            datos.Insertar(new MovimientoInventario { IdMovimientoInventario = 11002, TipoMovimiento = "02", TipoMotivo = "01", Login = "bodega11a", FechaRegistro = fecha.AddDays(1), Justificacion = "Merma" });

            // Modificar does not send IdProveedor: it stays.
            Assert.Equal(1, datos.Modificar(new MovimientoInventario { IdMovimientoInventario = 11001, TipoMovimiento = "01", TipoMotivo = "03", Login = "bodega11b", FechaRegistro = fecha, Justificacion = "Traslado de café" }));
            MovimientoInventario leido = datos.Obtener(new MovimientoInventario { IdMovimientoInventario = 11001 });
            // IdProveedor is still 11001 although Modificar was given none, and FechaRegistro
            // returns with its 9:30 time.
            Assert.Equal(new object[] { "03", "bodega11b", "Traslado de café", 11001, fecha }, new object[] { leido.TipoMotivo, leido.Login, leido.Justificacion, leido.IdProveedor, leido.FechaRegistro });
            Assert.Contains(datos.ObtenerTodos(), m => m.IdMovimientoInventario == 11002 && m.TipoMovimiento == "02");
            // Codes, login and date match exactly, the justification any part; null and an id of 0 match all.
            Assert.Equal(new[] { 11002 }, datos.Consultar(new MovimientoInventario { TipoMovimiento = "02", Login = "bodega11a" }).Select(m => m.IdMovimientoInventario));
            // "TRASLADO" finds "Traslado de café" as part of the text regardless of case, while
            // the login must match exactly.
            Assert.Equal(new[] { 11001 }, datos.Consultar(new MovimientoInventario { Login = "bodega11b", Justificacion = "TRASLADO" }).Select(m => m.IdMovimientoInventario));
            // An exact date one day after the first movement finds only 11002.
            Assert.Equal(new[] { 11002 }, datos.Consultar(new MovimientoInventario { FechaRegistro = fecha.AddDays(1) }).Select(m => m.IdMovimientoInventario));

            Assert.Equal(1, datos.Eliminar(new MovimientoInventario { IdMovimientoInventario = 11002 }));
            Assert.False(datos.Existe(new MovimientoInventario { IdMovimientoInventario = 11002 }));
        }

        /// <summary>
        /// Round trip for MovimientoInventarioItem, including the columns Modificar leaves alone
        /// and the item name the detail query supplies.
        /// </summary>
        [Fact]
        public void Lineas_de_movimiento_se_guardan_cambian_consultan_y_borran()
        {
            // The Item row named "Café molido" differs from the "Café" stored on the line, so the
            // detail query can show it reads the item's current name.
            BaseDatos.Ejecutar("insert into Item (IdItem, Nombre) values (@IdItem, @Nombre)", ("IdItem", 11031), ("Nombre", "Café molido"));
            MovimientoInventarioItemAccesoDatos datos = new MovimientoInventarioItemAccesoDatos();
            DateTime vence = new DateTime(2011, 12, 31);
            Assert.Equal(1, datos.Insertar(new MovimientoInventarioItem { IdMovimientoInventarioItem = 11031, IdMovimientoInventario = 11031, IdItem = 11031, IdBodega = 11031, Lote = "L-1", Cantidad = 20, Costo = 600, UnidadMedida = "Unid", FechaVencimiento = vence, CodigoBarras = "7441", NombreItem = "Café" }));
            // The second line has no expiry date, barcode or name, so its FechaVencimiento must
            // read back as null.
            datos.Insertar(new MovimientoInventarioItem { IdMovimientoInventarioItem = 11032, IdMovimientoInventario = 11031, IdItem = 11031, IdBodega = 11031, Lote = "L-2", Cantidad = 5, Costo = 600, UnidadMedida = "Unid" });

            // Modificar leaves the saved barcode and name as they were.
            Assert.Equal(1, datos.Modificar(new MovimientoInventarioItem { IdMovimientoInventarioItem = 11031, IdMovimientoInventario = 11031, IdItem = 11031, IdBodega = 11031, Lote = "L-1", Cantidad = 18, Costo = 610, UnidadMedida = "Unid", FechaVencimiento = vence }));
            MovimientoInventarioItem leido = datos.Obtener(new MovimientoInventarioItem { IdMovimientoInventarioItem = 11031 });
            // Quantity and cost changed from 20 and 600 to 18 and 610; barcode "7441" and name
            // "Café" are those written by Insertar.
            Assert.Equal(new object[] { 18m, 610m, vence, "7441", "Café" }, new object[] { leido.Cantidad, leido.Costo, leido.FechaVencimiento, leido.CodigoBarras, leido.NombreItem });
            Assert.Contains(datos.ObtenerTodos(), l => l.IdMovimientoInventarioItem == 11032 && l.FechaVencimiento == null);
            // A null member matches every row.
            Assert.Equal(new int?[] { 11031, 11032 }, datos.Consultar(new MovimientoInventarioItem { IdMovimientoInventario = 11031 }).Select(l => l.IdMovimientoInventarioItem));
            Assert.Equal(new int?[] { 11032 }, datos.Consultar(new MovimientoInventarioItem { IdItem = 11031, Lote = "L-2" }).Select(l => l.IdMovimientoInventarioItem));
            // With detail, NombreItem is the item's current name.
            MovimientoInventarioItem detalle = Assert.Single(datos.ConsultarConDetalle(new MovimientoInventarioItem { IdItem = 11031, Cantidad = 18 }));
            Assert.Equal("Café molido", detalle.NombreItem);

            Assert.Equal(1, datos.Eliminar(new MovimientoInventarioItem { IdMovimientoInventarioItem = 11032 }));
            Assert.False(datos.Existe(new MovimientoInventarioItem { IdMovimientoInventarioItem = 11032 }));
        }

        /// <summary>
        /// ObtenerCantidadInventarioSegunFecha sums an item's purchases, movements and invoice
        /// lines dated on days before the given day.
        /// </summary>
        [Fact]
        public void Existencias_a_una_fecha_cuentan_lo_anterior_a_ese_dia()
        {
            Sembrar(11081, 9);
            MovimientoInventarioItemAccesoDatos datos = new MovimientoInventarioItemAccesoDatos();
            // Before the 6th, whatever the hour: purchase 10 + movement 20 - sales 3 and 2 + the annulled 2; recipe lines are not counted.
            Assert.Equal(27m, datos.ObtenerCantidadInventarioSegunFecha(new DateTime(2011, 9, 6, 12, 0, 0), 11081));
            // At the 7th the movement out on the 6th counts as well: 27 - 5 = 22.
            Assert.Equal(22m, datos.ObtenerCantidadInventarioSegunFecha(new DateTime(2011, 9, 7), 11081));
            // At the 1st nothing counts, not even that day's 8:00 purchase, since only earlier
            // days are summed.
            Assert.Equal(0m, datos.ObtenerCantidadInventarioSegunFecha(new DateTime(2011, 9, 1), 11081));
        }

        /// <summary>
        /// Checks the per-item report row by row and the general and per-register reports through
        /// Totales, all over month 5 seeded for item 11041.
        /// </summary>
        [Fact]
        public void Reportes_de_inventario_dan_cada_movimiento_y_los_totales()
        {
            Sembrar(11041, 5);
            MovimientoInventarioItemAccesoDatos datos = new MovimientoInventarioItemAccesoDatos();
            // The start bound's time of day leaves the purchase of that morning in.
            DateTime inicio = new DateTime(2011, 5, 1, 12, 0, 0), fin = new DateTime(2011, 5, 31);

            // The last argument is false, the setting under which the dish test below gets no rows
            // for its dish.
            DataRow[] filas = datos.ReporteMovimientoInventarioItem(inicio, fin, 11041, false).Tables[0].Rows.Cast<DataRow>().ToArray();
            Assert.Equal(7, filas.Length);
            // The columns after the first carry direction, description, state and quantity; the
            // first row is the purchase of 10.
            Assert.Equal(new object[] { "Entrada", "Compra: 11041", "Compra APLICADA", 10m }, filas[0].ItemArray.Skip(1).Take(4).ToArray());
            // The last row is the movement out, with its quantity negative as stored.
            Assert.Equal(-5m, filas[6]["cantidad"]);
            // The signed quantities of all seven rows add up to 21.5.
            Assert.Equal(21.5m, filas.Sum(f => (decimal)f["cantidad"]));

            // With purchases and movements: 2 annulled + 10 bought + 20 moved in; out 3 + 2 + 0.5 of a recipe + 5 moved out.
            Assert.Equal((32m, 10.5m), Totales(datos.ReporteMovimientoInventarioGeneral(inicio, fin, false, true, null), 11041));
            // Per register 11041 only its invoices count: 2 returned by the annulled invoice, 3 +
            // 2 + 0.5 out.
            Assert.Equal((2m, 5.5m), Totales(datos.ReporteMovimientoInventarioPorCaja(11041, false, true, null), 11041));
        }

        /// <summary>
        /// Uses month 7 and ids 11061 to 11063 to check the recipe flag, the inactive filter and
        /// the date range.
        /// </summary>
        [Fact]
        public void Reportes_de_inventario_atienden_recetas_activos_movimientos_y_fechas()
        {
            Sembrar(11061, 7);
            MovimientoInventarioItemAccesoDatos datos = new MovimientoInventarioItemAccesoDatos();
            DateTime inicio = new DateTime(2011, 7, 1), fin = new DateTime(2011, 7, 31);

            // The dish (11063) is left out unless recipe lines are asked for; its component is always counted.
            Assert.Null(Totales(datos.ReporteMovimientoInventarioGeneral(inicio, fin, false, false, null), 11063));
            // With the flag on, the dish shows its one sold unit as an exit and no entries.
            Assert.Equal((0m, 1m), Totales(datos.ReporteMovimientoInventarioGeneral(inicio, fin, true, false, null), 11063));
            // Without purchases and movements the component gets the same totals as per register:
            // 2 in, 3 + 2 + 0.5 out.
            Assert.Equal((2m, 5.5m), Totales(datos.ReporteMovimientoInventarioGeneral(inicio, fin, false, false, null), 11061));
            // The per-item report gives the dish its one line only when its last argument is true.
            Assert.Equal(1, datos.ReporteMovimientoInventarioItem(inicio, fin, 11063, true).Tables[0].Rows.Count);
            Assert.Equal(0, datos.ReporteMovimientoInventarioItem(inicio, fin, 11063, false).Tables[0].Rows.Count);
            // The inactive item (11062), annulled sale included, is left out only when asked.
            Assert.Equal((4m, 5m), Totales(datos.ReporteMovimientoInventarioPorCaja(11061, true, false, null), 11062));
            // A last argument of true drops the inactive item from the per-register report, as it
            // does from the general one next.
            Assert.Null(Totales(datos.ReporteMovimientoInventarioPorCaja(11061, true, false, true), 11062));
            Assert.Null(Totales(datos.ReporteMovimientoInventarioGeneral(inicio, fin, true, true, true), 11062));
            // Another month has nothing.
            Assert.Null(Totales(datos.ReporteMovimientoInventarioGeneral(fin.AddDays(1), fin.AddDays(20), true, true, null), 11061));
        }

        /// <summary>
        /// Absent keys and empty filters across all three data access classes: nothing is thrown,
        /// and each call returns its empty result.
        /// </summary>
        [Fact]
        public void Lo_que_no_esta_no_se_encuentra()
        {
            // A missing key gives null, Existe false and 0 changed rows; a filter that matches
            // nothing gives an empty list, an item with no movements a stock of 0.
            BodegaInventarioAccesoDatos bodegas = new BodegaInventarioAccesoDatos();
            Assert.Null(bodegas.Obtener(new BodegaInventario { IdBodegaInventario = 11999 }));
            Assert.Null(bodegas.ObtenerPorItem(11999, 11999));
            // Updating an absent key returns 0 changed rows rather than failing.
            Assert.Equal(0, bodegas.Modificar(new BodegaInventario { IdBodegaInventario = 11999, IdBodega = 1, IdItem = 1, Existencias = 1, Reservadas = 0, Devueltas = 0 }));
            Assert.Empty(bodegas.Consultar(new BodegaInventario { IdBodega = 11999 }));
            MovimientoInventarioAccesoDatos movimientos = new MovimientoInventarioAccesoDatos();
            Assert.False(movimientos.Existe(new MovimientoInventario { IdMovimientoInventario = 11999 }));
            Assert.Equal(0, movimientos.Eliminar(new MovimientoInventario { IdMovimientoInventario = 11999 }));
            Assert.Empty(movimientos.Consultar(new MovimientoInventario { Login = "nadie11" }));
            MovimientoInventarioItemAccesoDatos lineas = new MovimientoInventarioItemAccesoDatos();
            Assert.Null(lineas.Obtener(new MovimientoInventarioItem { IdMovimientoInventarioItem = 11999 }));
            // A line with only its key set still updates nothing and returns 0.
            Assert.Equal(0, lineas.Modificar(new MovimientoInventarioItem { IdMovimientoInventarioItem = 11999 }));
            Assert.Empty(lineas.ConsultarConDetalle(new MovimientoInventarioItem { IdMovimientoInventario = 11999 }));
            // An item with no purchases, invoices or movements has a stock of 0 at any date.
            Assert.Equal(0m, lineas.ObtenerCantidadInventarioSegunFecha(new DateTime(2011, 12, 31), 11999));
        }

        /// <summary>
        /// In month mes of 2011, on cash register n: item n (active), n+1 (inactive) and the dish
        /// n+2; a purchase of 10 n on the 1st; a movement in of 20 n on the 4th; on the 5th an
        /// invoice (3 n, 1 n+1 and 1 dish n+2 whose recipe takes 0.5 n) and an annulled one
        /// (2 n, 4 n+1); a movement out of 5 n on the 6th.
        /// </summary>
        private static void Sembrar(int n, int mes)
        {
            // Estado is false only for i = 1, which makes item n+1 the inactive one.
            for (int i = 0; i < 3; i++)
                BaseDatos.Ejecutar("insert into Item (IdItem, Nombre, Estado) values (@IdItem, @Nombre, @Estado)",
                    ("IdItem", n + i), ("Nombre", "Artículo " + (n + i)), ("Estado", i != 1));
            // The purchase is at 8:00 on the 1st, a time of day the report tests start their range
            // after.
            new CompraAccesoDatos().Insertar(new Compra { IdCompra = n, Numero = n.ToString(), FechaRegistro = new DateTime(2011, mes, 1, 8, 0, 0) });
            new CompraItemAccesoDatos().Insertar(new CompraItem { IdCompraItem = n, IdCompra = n, IdItem = n, Cantidad = 10m });
            // Invoice n is written with Estado "02" at 9:00 and n+1 with "03" at 10:00; n+1 is the
            // annulled one.
            for (int i = 0; i < 2; i++)
                new FacturaAccesoDatos().Insertar(new Factura { IdFactura = n + i, Numero = n + i, Estado = i == 0 ? "02" : "03", IdCaja = n, FechaRegistro = new DateTime(2011, mes, 5, 9 + i, 0, 0) });
            (int factura, int item, decimal cantidad, bool receta)[] lineas = { (n, n, 3, false), (n, n + 1, 1, false), (n, n + 2, 1, true), (n + 1, n, 2, false), (n + 1, n + 1, 4, false) };
            foreach ((int factura, int item, decimal cantidad, bool receta) in lineas)
                new FacturaItemAccesoDatos().Insertar(new FacturaItem { IdFactura = factura, IdItem = item, Cantidad = cantidad, TieneReceta = receta });
            // The recipe row links 0.5 of item n to invoice n through IdFacturaPadre, the amount
            // the dish consumes of its component.
            BaseDatos.Ejecutar("insert into FacturaItemReceta (IdFacturaPadre, IdItem, Cantidad) values (@IdFacturaPadre, @IdItem, @Cantidad)",
                ("IdFacturaPadre", n), ("IdItem", n), ("Cantidad", 0.5m));

            MovimientoInventarioAccesoDatos movimientos = new MovimientoInventarioAccesoDatos();
            MovimientoInventarioItemAccesoDatos lineasMovimiento = new MovimientoInventarioItemAccesoDatos();
            // i = 0 is the movement in on the 4th and i = 1 the movement out on the 6th, from 4 +
            // 2 * i.
            for (int i = 0; i < 2; i++)
            {
                movimientos.Insertar(new MovimientoInventario { IdMovimientoInventario = n + i, TipoMovimiento = i == 0 ? "01" : "02", TipoMotivo = i == 0 ? "02" : "01", Login = "bodega11", FechaRegistro = new DateTime(2011, mes, 4 + 2 * i) });
                // A movement out is stored negative.
                lineasMovimiento.Insertar(new MovimientoInventarioItem { IdMovimientoInventarioItem = n + i, IdMovimientoInventario = n + i, IdItem = n, IdBodega = n, Lote = "D-" + (n + i), Cantidad = i == 0 ? 20 : -5, Costo = 600, UnidadMedida = "Unid" });
            }
        }

        /// <summary>The entries and outputs of the item in a summary report, or null when it is not in it.</summary>
        private static (decimal, decimal)? Totales(DataSet reporte, int idItem)
        {
            // SingleOrDefault throws if the item has more than one row, so each summary report
            // must give one row per item.
            DataRow fila = reporte.Tables[0].Rows.Cast<DataRow>().SingleOrDefault(f => Convert.ToInt32(f["IdItem"]) == idItem);
            // The casts expect both total columns to hold decimals; a missing row gives null
            // instead.
            return fila == null ? null : ((decimal)fila["cantidadEntrada"], (decimal)fila["cantidadSalida"]);
        }
    }
}
