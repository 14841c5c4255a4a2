/*
 * Runs the quote data access classes against the database. Quotes are inserted, changed, read and
 * filtered, their report rows are checked, and their lines are written, queried as kitchen orders
 * and deleted. Small helpers build quotes and lines with a fixed total, currency, quantity and
 * shared registration time, and save tables, so each test creates its own customers, tables, items
 * and categories before it calls the classes. Each test uses its own hundred of ids (71xx, 72xx,
 * 73xx, 74xx, 79xx). List checks filter on id / 100, so rows from other tests do not change the
 * expected results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using AccesoDatos.Restaurante;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Entidades.Restaurante;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Quotes (proformas), their report, and their lines and kitchen orders, through their data
    /// access classes.
    /// </summary>
    public class ProformaTests
    {
        /// <summary>
        /// Registration time shared by every quote and, offset by minutes, by every line, so dates
        /// read back can be compared exactly.
        /// </summary>
        private static readonly DateTime Fecha = new DateTime(2007, 3, 1, 10, 0, 0);

        /// <summary>
        /// Builds a quote whose number equals its id, with total 113 and currency CRC. Customer,
        /// table and name default to null for tests that leave them unset.
        /// </summary>
        private static Proforma Nueva(int id, string estado, int? idCliente = null, int? idMesa = null, string aNombre = null)
        {
            return new Proforma { IdProforma = id, Numero = id, FechaRegsitro = Fecha, Estado = estado, IdCliente = idCliente, IdMesa = idMesa, ANombre = aNombre, Total = 113m, Moneda = "CRC" };
        }

        /// <summary>
        /// Builds a line whose line number equals its id and whose time is the given number of
        /// minutes after Fecha, so that value sets the order in time. The lines test uses 0, 5 and
        /// 9.
        /// </summary>
        private static ProformaItem Linea(int idProforma, int idLinea, int idItem, string estado, int minutos)
        {
            return new ProformaItem { IdProforma = idProforma, IdProformaItem = idLinea, NumeroLinea = idLinea, IdItem = idItem, Cantidad = 3m, Total = 30m, Estado = estado, FechaRegistro = Fecha.AddMinutes(minutos), Login = "ana" };
        }

        /// <summary>
        /// The table number is M plus the id, for example M7301, which the kitchen-order query
        /// later returns as NumeroMesa.
        /// </summary>
        private static void GuardarMesa(int idMesa, string tipoMesa)
        {
            new MesaAccesoDatos().Insertar(new Mesa { IdMesa = idMesa, Numero = "M" + idMesa, TipoMesa = tipoMesa });
        }

        [Fact]
        public void Proforma_se_guarda_cambia_y_consulta()
        {
            // Customer and table 7101 are saved first because later filters reach the customer's
            // name and the table's type through the quote's ids.
            BaseDatos.Cliente(7101, "Carla");
            GuardarMesa(7101, "Barra");
            ProformaAccesoDatos datos = new ProformaAccesoDatos();
            Assert.Equal(1, datos.Insertar(Nueva(7101, "01", 7101, 7101, "Ana")));
            Proforma otra = Nueva(7102, "02", aNombre: "Beto");
            otra.NumeroFactura = "F-7102";
            datos.Insertar(otra);
            new ProformaItemAccesoDatos().Insertar(Linea(7101, 1, 7101, "Pendiente", 0));

            // Modificar leaves NumeroFactura as it was stored.
            otra.ANombre = "Beto B";
            otra.NumeroFactura = "X";
            otra.Total = 50m;
            Assert.Equal(1, datos.Modificar(otra));
            Proforma leida = datos.Obtener(new Proforma { IdProforma = 7102 });
            // An object array compares all four fields in one assertion: the invoice number stays
            // F-7102 though X was sent, and the customer stays null.
            Assert.Equal(new object[] { "Beto B", 50m, "F-7102", null }, new object[] { leida.ANombre, leida.Total, leida.NumeroFactura, leida.IdCliente });
            Assert.Equal(7101, datos.ObtenerDetalle(7101).IdMesa);
            // The states come as a quoted, comma-separated list, and quote 7101 has state 01,
            // which the list contains.
            Assert.Equal(7101, datos.ConsultarPorMesa(7101, "'01', '07'").IdProforma);
            // Only 7101 sits at a table of type Barra with state 01, because 7102 has no table.
            Assert.Equal(new[] { 7101 }, datos.ConsultarPorTipoMesa("Barra", "01", 7101).Select(p => p.IdProforma));
            Assert.Contains(datos.ObtenerTodos(), p => p.IdProforma == 7102 && p.Estado == "02");

            // By states and number (as text, newest first), by the customer's name, not invoiced.
            Assert.Equal(new[] { 7102, 7101 }, datos.ObtenerPorEstado("'01','02'", "710", null, null, null).Select(p => p.IdProforma));
            // Passing true keeps only quotes with no invoice number, so 7102, which holds F-7102,
            // drops out.
            Assert.Equal(new[] { 7101 }, datos.ObtenerPorEstado("01,02", "710", null, null, true).Select(p => p.IdProforma));
            // The lower-case text still matches the quote's own name as changed above, so this
            // match ignores case.
            Assert.Equal(new[] { 7102 }, datos.ObtenerPorEstado("01,02", "710", "beto b", null, null).Select(p => p.IdProforma));
            // Part of the registered customer's name, in upper case, finds 7101 even though the
            // quote's own name differs.
            Assert.Equal(new[] { 7101 }, datos.ObtenerPorEstado("01", null, "CARL", null, null).Select(p => p.IdProforma));
            // A top of 1 keeps only the newest of the two matches, 7102.
            Assert.Equal(new[] { 7102 }, datos.ObtenerPorEstado("01,02", "710", null, "1", false).Select(p => p.IdProforma));
            // Only 7102 matches both number and state.
            Assert.Equal(new[] { 7102 }, datos.Consultar(new Proforma { Numero = 7102, Estado = "02" }).Select(p => p.IdProforma));
            // Only 7101, the quote that has a line, is expected among this test's quotes that are
            // pending to print.
            Assert.Equal(new[] { 7101 }, datos.ObtenerPendienteImprimir().Where(p => p.IdProforma / 100 == 71).Select(p => p.IdProforma));

            Assert.Equal(1, datos.Eliminar(new Proforma { IdProforma = 7102 }));
            Assert.False(datos.Existe(new Proforma { IdProforma = 7102 }));
            Assert.True(datos.Existe(new Proforma { IdProforma = 7101 }));
        }

        [Fact]
        public void ReporteProforma_da_el_cliente_o_a_nombre_de()
        {
            // The customer gets an identification so the report's Identificacion column has a
            // value to check.
            BaseDatos.Cliente(7201, "Dora", "1-7201");
            ProformaAccesoDatos datos = new ProformaAccesoDatos();
            // 7201 has a customer and also a name of its own, and the report shows the customer's
            // name instead of the quote's.
            datos.Insertar(Nueva(7201, "01", 7201, aNombre: "Otra"));
            datos.Insertar(Nueva(7202, "01", aNombre: "Eva"));
            // 7203 has neither a customer nor a name, so its report name comes back as DBNull.
            datos.Insertar(Nueva(7203, "01"));

            // Single also proves that one id yields exactly one report row.
            DataRow fila = datos.ReporteProforma(7201).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Dora", "1-7201", 113m, Fecha }, new[] { fila["NombreCliente"], fila["Identificacion"], fila["Total"], fila["FechaRegistro"] });
            // Without a customer, the name is the prefix A nombre de followed by the quote's own
            // name.
            Assert.Equal("A nombre de Eva", datos.ReporteProforma(7202).Tables[0].Rows[0]["NombreCliente"]);
            Assert.Equal(DBNull.Value, datos.ReporteProforma(7203).Tables[0].Rows[0]["NombreCliente"]);
            // A null id reports every proforma.
            Assert.Equal(3, datos.ReporteProforma(null).Tables[0].Rows.Cast<DataRow>().Count(f => (int)f["IdProforma"] / 100 == 72));
        }

        [Fact]
        public void ProformaItem_lineas_y_comandas()
        {
            GuardarMesa(7301, "Salon");
            // The items are written with raw SQL. Only item 7301 gets a weight, 0.25, which the
            // Peso check uses below.
            BaseDatos.Ejecutar("insert into Item (IdItem, CategoriaMenu, Peso) values (@IdItem, @CategoriaMenu, @Peso)", ("IdItem", 7301), ("CategoriaMenu", "Platos7301"), ("Peso", 0.25m));
            BaseDatos.Ejecutar("insert into Item (IdItem, CategoriaMenu) values (@IdItem, @CategoriaMenu)", ("IdItem", 7302), ("CategoriaMenu", "Bebidas7301"));
            // Only the dishes category gets a printer, so a filter on that printer can return only
            // lines for item 7301.
            new CategoriasMenuAccesoDatos().Insertar(new CategoriasMenu { CategoriaMenu = "Platos7301", NombreImpresora = "Cocina7301" });
            ProformaAccesoDatos proformas = new ProformaAccesoDatos();
            proformas.Insertar(Nueva(7301, "01", idMesa: 7301, aNombre: "Ana"));
            // 7302 has no table, so its line must stay out of the kitchen orders.
            proformas.Insertar(Nueva(7302, "01"));
            ProformaItemAccesoDatos datos = new ProformaItemAccesoDatos();
            ProformaItem primera = Linea(7301, 1, 7301, "Pendiente", 0);
            primera.Comentario = "Sin sal";
            Assert.Equal(1, datos.Insertar(primera));
            datos.Insertar(Linea(7301, 2, 7302, "Listo", 5));
            datos.Insertar(Linea(7302, 1, 7301, "Pendiente", 9));

            // Modificar leaves IdItem, FechaRegistro and Login as stored.
            ProformaItem cambio = Linea(7301, 2, 7399, "Listo", 60);
            cambio.Cantidad = 2m;
            cambio.Regalia = true;
            cambio.Login = "otro";
            Assert.Equal(1, datos.Modificar(cambio));
            ProformaItem leida = datos.Obtener(new ProformaItem { IdProforma = 7301, IdProformaItem = 2 });
            Assert.Equal(new object[] { 2m, true, 7302, "ana" }, new object[] { leida.Cantidad, leida.Regalia, leida.IdItem, leida.Login });
            Assert.True(datos.Existe(new ProformaItem { IdProforma = 7301, IdProformaItem = 1 }));
            List<ProformaItem> todas = datos.ObtenerTodos().Where(l => l.IdProforma / 100 == 73).ToList();
            // Lines are expected in order of quote, then line number.
            Assert.Equal(new[] { "7301/1", "7301/2", "7302/1" }, todas.Select(l => l.IdProforma + "/" + l.IdProformaItem));
            // The second line keeps its 5-minute time, not the 60 minutes sent to Modificar.
            Assert.Equal(Fecha.AddMinutes(5), todas[1].FechaRegistro);
            Assert.Equal(new[] { 1 }, datos.Consultar(new ProformaItem { IdProforma = 7301 }, "'Listo',").Select(l => (int)l.IdProformaItem));

            // Kitchen orders: only proformas with a table, newest first; by the category's printer.
            Assert.Equal(new[] { 2, 1 }, datos.ObtenerListaComandas("Pendiente", "Listo", true, null, null)
                .Where(l => l.IdProforma / 100 == 73).Select(l => (int)l.IdProformaItem));
            ProformaItem comanda = datos.ObtenerListaComandas(null, null, null, 7301, "Cocina7301").Single();
            Assert.Equal(new object[] { 1, 7301, "M7301", "Salon", "Ana", "Platos7301" },
                new object[] { comanda.IdProformaItem, comanda.IdMesa, comanda.NumeroMesa, comanda.TipoMesa, comanda.ANombre, comanda.CategoriaMenu });
            // 7301 has a table and a Listo line, yet this call with false returns no line.
            Assert.Empty(datos.ObtenerListaComandas("Listo", null, false, 7301, null));

            // Peso is the quantity times the item's weight, 0 without one.
            DataTable tabla = datos.ProformaItem(7301).Tables[0];
            // Item 7301 gives 3 × 0.25 = 0.75, and item 7302 has no weight and gives 0. Ordering
            // by IdItem fixes the order of the two values.
            Assert.Equal(new object[] { 0.75m, 0m }, tabla.Rows.Cast<DataRow>().OrderBy(f => f["IdItem"]).Select(f => f["Peso"]));
            Assert.Contains(tabla.Rows.Cast<DataRow>(), f => (string)f["Comentario"] == "Sin sal");

            Assert.Equal(1, datos.Eliminar(new ProformaItem { IdProforma = 7301, IdProformaItem = 2 }));
            Assert.Equal(1, datos.EliminarPorIdProforma(7301));
            // With no line id the read finds nothing once every line of 7301 is gone.
            Assert.Null(datos.Obtener(new ProformaItem { IdProforma = 7301 }));
        }

        [Fact]
        public void Filtros_nulos_y_listas_de_estados()
        {
            GuardarMesa(7401, "Salon");
            ProformaAccesoDatos proformas = new ProformaAccesoDatos();
            // 7401 has no state and 7402 has state 03, and both use the same table.
            proformas.Insertar(Nueva(7401, null, idMesa: 7401));
            proformas.Insertar(Nueva(7402, "03", idMesa: 7401));
            ProformaItemAccesoDatos lineas = new ProformaItemAccesoDatos();
            lineas.Insertar(Linea(7401, 1, 7401, null, 0));
            lineas.Insertar(Linea(7401, 2, 7401, "Listo", 1));

            // No state matches any; a list of only commas matches none.
            Assert.NotNull(proformas.ConsultarPorMesa(7401, null));
            // Commas and an empty quoted value match neither the null state of 7401 nor the 03 of
            // 7402.
            Assert.Null(proformas.ConsultarPorMesa(7401, ",''"));
            // With no states only the proforma without a state passes; a top that is no number adds no limit.
            Assert.Equal(new[] { 7401 }, proformas.ObtenerPorEstado(null, "7401", null, "todas", null).Select(p => p.IdProforma));
            // A null id or line matches all; the excluded states keep lines with no state.
            Assert.Equal(2, lineas.Consultar(new ProformaItem { IdProforma = 7401 }, null).Count);
            Assert.Equal(new[] { 1 }, lineas.Consultar(new ProformaItem { IdProforma = 7401 }, "Listo").Select(l => (int)l.IdProformaItem));
            Assert.Equal(2, lineas.ObtenerListaComandas(null, "Nada", null, 7401, null).Count);
            // An empty quote as filter lists all quotes, including 7402.
            Assert.Contains(proformas.Consultar(new Proforma()), p => p.IdProforma == 7402);
        }

        [Fact]
        public void Lo_que_no_esta_no_se_encuentra()
        {
            // None of the 79xx ids is ever inserted, so each call shows how a class reports a
            // miss: null for single reads, false from Existe, 0 changed rows, an empty list, or a
            // report table with no rows.
            ProformaAccesoDatos proformas = new ProformaAccesoDatos();
            Assert.Null(proformas.Obtener(new Proforma { IdProforma = 7999 }));
            Assert.Null(proformas.ObtenerDetalle(7999));
            Assert.Equal(0, proformas.Modificar(Nueva(7999, "01")));
            Assert.Equal(0, proformas.Eliminar(new Proforma { IdProforma = 7999 }));
            Assert.Null(proformas.ConsultarPorMesa(7999, "01"));
            Assert.Empty(proformas.ConsultarPorTipoMesa("Nada", null, 7999));
            Assert.Empty(proformas.Consultar(new Proforma { IdProforma = 7999 }));
            Assert.Equal(0, proformas.ReporteProforma(7999).Tables[0].Rows.Count);

            ProformaItemAccesoDatos lineas = new ProformaItemAccesoDatos();
            Assert.False(lineas.Existe(new ProformaItem { IdProforma = 7999, IdProformaItem = 1 }));
            Assert.Equal(0, lineas.Modificar(Linea(7999, 1, 7999, "Listo", 0)));
            Assert.Equal(0, lineas.Eliminar(new ProformaItem { IdProforma = 7999, IdProformaItem = 1 }));
            Assert.Equal(0, lineas.EliminarPorIdProforma(7999));
            Assert.Empty(lineas.Consultar(new ProformaItem { IdProforma = 7999 }, null));
            Assert.Equal(0, lineas.ProformaItem(7999).Tables[0].Rows.Count);
        }
    }
}
