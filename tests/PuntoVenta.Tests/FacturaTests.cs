/*
 * Exercises the invoice, invoice-line and payment data classes and the sales reports built from
 * them. Helpers insert invoices, lines, cash registers, credit notes and items whose totals agree
 * with one another, so each report figure can be traced back to the amounts set in the test.
 * Reports come back as DataSets; Filas turns the first table into rows and Ids trims invoice lists
 * to a test's id range in their returned order. Rows that no data class writes go in as raw SQL
 * through BaseDatos.Ejecutar.
 */
using System;
using System.Data;
using System.Linq;
using AccesoDatos.Ventas;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Entidades.Ventas;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Invoices, their lines and payments, and the sales reports, through their data access classes.
    /// Each test has its own ids and its own month of 2006, so the reports of one see no rows of another.
    /// </summary>
    public class FacturaTests
    {
        /// <summary>
        /// Inserts an invoice and asserts one row was written. Numero equals the id, Total is
        /// subTotal + impuestos, and ajuste runs before the insert so a test can add a waiter,
        /// issuer, currency or due days that get stored.
        /// </summary>
        private static Factura NuevaFactura(int id, int? idCliente, int idCaja, DateTime fecha, string estado, decimal subTotal, decimal impuestos, Action<Factura> ajuste = null)
        {
            Factura factura = new Factura { IdFactura = id, IdCliente = idCliente, IdCaja = idCaja, Numero = id, FechaRegistro = fecha, ModoPago = "01",
                Estado = estado, EstadoHacienda = "01", PedienteEnviarHacienda = false, SubTotal = subTotal, TotalImpuestos = impuestos,
                Total = subTotal + impuestos, Moneda = "01", CodigoActividad = "552004" };
            // Applied before Insertar; a change made after it would only touch the object in
            // memory.
            ajuste?.Invoke(factura);
            Assert.Equal(1, new FacturaAccesoDatos().Insertar(factura));
            return factura;
        }

        /// <summary>
        /// Inserts one line with unit prices derived by division: 2 units at subtotal 100 and tax
        /// 13 give 56.5 with tax and 50 without. The rate is 13 whenever there is tax, else 0. The
        /// comment "Servicio Mesero" makes the line type "01", which the reports count as service;
        /// every other line is "02".
        /// </summary>
        private static void Linea(int idFactura, int idItem, int linea, string comentario, decimal cantidad, decimal subTotal, decimal impuestos, decimal costo)
        {
            FacturaItem item = new FacturaItem { IdFactura = idFactura, IdItem = idItem, IdBodega = 1, NumeroLinea = linea, Comentario = comentario,
                Cantidad = cantidad, PrecioConImpuesto = (subTotal + impuestos) / cantidad, PrecioSinImpuesto = subTotal / cantidad, SubTotal = subTotal,
                ImpuestoPorcentaje = impuestos == 0 ? 0 : 13, TotalImpuestos = impuestos, Total = subTotal + impuestos, CostoUnitario = costo,
                TipoFacturaItem = comentario == "Servicio Mesero" ? "01" : "02" };
            Assert.Equal(1, new FacturaItemAccesoDatos().Insertar(item));
        }

        /// <summary>
        /// Creates the user first and then a register under that login; the invoice report shows
        /// this login.
        /// </summary>
        private static void Caja(int idCaja, string login)
        {
            new UsuarioAccesoDatos().Insertar(new Usuario { Login = login, Nombre = login });
            new CajaAccesoDatos().Insertar(new Caja { IdCaja = idCaja, Login = login });
        }

        private static void NotaCredito(int idNota, int idFactura, int idCliente, DateTime fecha, decimal subTotal, decimal impuestos)
        {
            new NotaClienteAccesoDatos().Insertar(new NotaCliente { IdNotaCliente = idNota, IdFactura = idFactura, IdCliente = idCliente, FechaRegistro = fecha,
                TipoComprobanteElectronico = "03", NumeroComprobanteElectronico = "NC" + idNota, InformacionReferenciaTipoDocumento = "03", EstadoHacienda = "01",
                Moneda = "01", SubTotal = subTotal, DescuentoMonto = 0m, TotalImpuestos = impuestos, Total = subTotal + impuestos, Vuelto = 0m });
            new NotaClienteItemAccesoDatos().Insertar(new NotaClienteItem { IdNotaCliente = idNota, IdFactura = idFactura, NumeroLinea = 1, Cantidad = 1,
                SubTotal = subTotal, TotalImpuestos = impuestos, Total = subTotal + impuestos, ImpuestoPorcentaje = 13m, ImpuestoNeto = impuestos, ImpuestoPorcentajeNeto = 13m });
        }

        /// <summary>
        /// Items all go to supplier 6031, the one the item-sales test inserts, and carry the
        /// Utilidad used when a line's cost is 0.
        /// </summary>
        private static void Item(int idItem, string nombre, string categoria, decimal utilidad)
        {
            BaseDatos.Ejecutar("insert into Item (IdItem, Nombre, CategoriaMenu, IdProveedor, Utilidad) values (@IdItem, @Nombre, @Categoria, @IdProveedor, @Utilidad)",
                ("IdItem", idItem), ("Nombre", nombre), ("Categoria", categoria), ("IdProveedor", 6031), ("Utilidad", utilidad));
        }

        /// <summary>
        /// Only the first table of each report is read.
        /// </summary>
        private static DataRow[] Filas(DataSet datos)
        {
            return datos.Tables[0].Rows.Cast<DataRow>().ToArray();
        }

        /// <summary>
        /// Keeps the order the method returned, so order asserts still hold after the filter.
        /// </summary>
        private static int?[] Ids(System.Collections.Generic.IEnumerable<Factura> facturas, int desde, int hasta)
        {
            return facturas.Select(f => f.IdFactura).Where(id => id >= desde && id <= hasta).ToArray();
        }

        [Fact]
        public void Factura_se_guarda_cambia_consulta_y_borra()
        {
            FacturaAccesoDatos datos = new FacturaAccesoDatos();
            BaseDatos.Cliente(6001, "Ana Zeledón Seis", "1-0101-0101");
            Caja(6001, "cajero6001");
            // Dated at 15:30; later filters start at 18:00 of the same day to show that the start
            // bound counts from midnight.
            Factura primera = NuevaFactura(6001, 6001, 6001, new DateTime(2006, 3, 10, 15, 30, 0), "02", 100m, 13m);
            // A second invoice with no customer, a name in ANombreDe and PedienteEnviarHacienda
            // set, for the name and pending filters.
            Assert.Equal(1, datos.Insertar(new Factura { IdFactura = 6002, IdCaja = 6001, Numero = 6002, FechaRegistro = new DateTime(2006, 3, 11, 9, 0, 0),
                Estado = "03", ANombreDe = "Pedro Seis", PedienteEnviarHacienda = true, Total = 50m }));
            // The order holds the invoice id as text and order number "15", which
            // ListaFacturaOrden filters on.
            new OrdenAccesoDatos().Insertar(new Orden { IdOrden = 6001, IdFactura = "6001", NumeroOrden = "15", FechaRegistro = primera.FechaRegistro });

            // Only the columns of the set list change: Mesero keeps what the insert stored.
            primera.Mesero = "Luis";
            // Mesero was set just above, but Modificar does not write it, as the reads below show.
            primera.Total = 120m;
            primera.Observaciones = "cambiada";
            Assert.Equal(1, datos.Modificar(primera));
            Factura leida = datos.Obtener(new Factura { IdFactura = 6001 });
            // DiasVencimiento reads 0, not null, for an invoice stored without it.
            Assert.Equal(new object[] { 6001, 6001, 120m, "cambiada", 0m }, new object[] { leida.IdCliente, leida.IdCaja, leida.Total, leida.Observaciones, leida.DiasVencimiento });
            // The waiter is checked through this list because that is where the column is read
            // back.
            Assert.Null(datos.ObtenerFacturaPorFechaYEstado(new DateTime(2006, 3, 10), new DateTime(2006, 3, 10), null).Single(f => f.IdFactura == 6001).Mesero);
            // In the state asked for, from the start day whatever its time.
            Assert.Equal(new int?[] { 6001 }, Ids(datos.ObtenerFacturaPorFechaYEstado(new DateTime(2006, 3, 10, 18, 0, 0), new DateTime(2006, 3, 11), "02"), 6001, 6002));
            // The detailed read still carries the customer id.
            Assert.Equal(6001, datos.ObtenerFacturaConDetalle(new Factura { IdFactura = 6001 }).IdCliente);
            Assert.True(datos.Existe(new Factura { IdFactura = 6002 }));

            // The name matches the customer's name or ANombreDe, any part of it; top keeps the newest.
            Assert.Equal(new int?[] { 6001 }, Ids(datos.ConsultarFacturas(null, "zeledón seis", null), 6001, 6002));
            // "pedro seis" matches ANombreDe case-insensitively; a top of "5" does not drop the
            // single match.
            Assert.Equal(new int?[] { 6002 }, Ids(datos.ConsultarFacturas(null, "pedro seis", "5"), 6001, 6002));
            // ObtenerTodos lists the later invoice first.
            Assert.Equal(new int?[] { 6002, 6001 }, Ids(datos.ObtenerTodos(), 6001, 6002));
            // Consultar lists by ascending id.
            Assert.Equal(new int?[] { 6001, 6002 }, Ids(datos.Consultar(new Factura { IdCaja = 6001 }), 6001, 6002));
            Assert.Equal(new int?[] { 6002 }, Ids(datos.Consultar(new Factura { IdCaja = 6001, Estado = "03" }), 6001, 6002));
            // A top of " 1 " with spaces still limits the list to one row, the newest.
            Assert.Equal(new int?[] { 6002 }, Ids(datos.ConsultarConDetalle(new Factura { IdCaja = 6001 }, " 1 "), 6001, 6002));
            Assert.Equal(new int?[] { 6002 }, Ids(datos.ConsultarConDetalle(new Factura { IdCaja = 6001, PedienteEnviarHacienda = true }, null), 6001, 6002));
            // A top of "x" is not a number and sets no limit; a null number does not filter.
            Assert.Equal(new int?[] { 6001 }, Ids(datos.ConsultarConDetalle(new Factura { IdCaja = 6001, NumeroComprobanteElectronico = null, Estado = "02" }, "x"), 6001, 6002));
            // By state "02" only 6001; with "" both come back, even 6002, which has no order.
            Assert.Equal(new int?[] { 6001 }, Ids(datos.ListaFacturaOrden("02", null), 6001, 6002));
            Assert.Equal(new int?[] { 6001, 6002 }, Ids(datos.ListaFacturaOrden("", null), 6001, 6002));
            // Order number "15" finds the invoice its order points to.
            Assert.Equal(new int?[] { 6001 }, Ids(datos.ListaFacturaOrden(null, "15"), 6001, 6002));

            Assert.Equal(1, datos.Eliminar(new Factura { IdFactura = 6002 }));
            Assert.False(datos.Existe(new Factura { IdFactura = 6002 }));
        }

        [Fact]
        public void Reportes_de_ventas_suman_facturas_y_notas()
        {
            FacturaAccesoDatos datos = new FacturaAccesoDatos();
            BaseDatos.Cliente(6011, "Cliente Reporte", "1-0101-0101");
            Caja(6011, "cajero6011");
            // The due days give Vence: FechaRegistro plus 30 days, time of day kept.
            NuevaFactura(6011, 6011, 6011, new DateTime(2006, 5, 10, 15, 30, 0), "02", 110m, 13m, f => { f.Mesero = "Luis"; f.DiasVencimiento = 30; });
            // No customer and state "03", so it drops out of the state-02 reports but stays in the
            // unfiltered ones.
            NuevaFactura(6012, null, 6011, new DateTime(2006, 5, 11, 9, 0, 0), "03", 50m, 0m, f => f.ANombreDe = "Pedro");
            // A taxed line of 2 units (113 with tax), then a service line of 10 without tax.
            Linea(6011, 6011, 1, "Café", 2, 100m, 13m, 40m);
            Linea(6011, 6012, 2, "Servicio Mesero", 1, 10m, 0m, 0m);
            // Untaxed, so it counts as exempt sales.
            Linea(6012, 6012, 1, "Pan", 5, 50m, 0m, 0m);
            // Two days after the invoice: 50 plus 6.5 of tax back on 6011.
            NotaCredito(6011, 6011, 6011, new DateTime(2006, 5, 12, 10, 0, 0), 50m, 6.5m);
            // The start bound's time of day leaves the invoice of that afternoon in every report.
            DateTime inicio = new DateTime(2006, 5, 10, 18, 0, 0), fin = new DateTime(2006, 5, 31);

            // One row per line; a type '01' line is service, a line without tax is exempt.
            DataRow[] detalle = Filas(datos.ReporteFacturaDetalle(inicio, fin, null));
            // Gravadas 113 is the taxed line with its tax, Servicio 10 the type-01 line and
            // Exentas 50 the bread line of 6012.
            Assert.Equal(new[] { 113m, 10m, 50m }, new[] { "VentasGrabas", "Servicio", "VentasExentas" }.Select(c => detalle.Sum(f => (decimal)f[c])));
            // State "02" keeps only 6011's two lines.
            Assert.Equal(2, Filas(datos.ReporteFacturaDetalle(inicio, fin, "02")).Length);

            // The first argument selects a single invoice.
            DataRow factura = Filas(datos.ReporteFactura(6011, null)).Single();
            Assert.Equal(new object[] { "Cliente Reporte", "cajero6011", new DateTime(2006, 6, 9, 15, 30, 0) }, new[] { factura["NombreCliente"], factura["Login"], factura["Vence"] });
            // Selected by the second argument instead, 6012 comes back too, and with no customer
            // its name is built from ANombreDe.
            Assert.Equal("A nombre de Pedro", Filas(datos.ReporteFactura(null, 6011)).Single(f => (int)f["IdFactura"] == 6012)["NombreCliente"]);

            DataRow[] horas = Filas(datos.ReporteFacturaPorHora(inicio, fin, null));
            // Hours in order: 6012 at 9 with its 50, 6011 at 15:30 with 110 + 13 = 123.
            Assert.Equal(new object[] { "9 AM", 50m, "3 PM", 123m }, horas.SelectMany(f => new[] { f["Hora2"], f["Ventas"] }));
            DataRow mesero = Filas(datos.ReporteMesero(inicio, fin, "02")).Single();
            // Only 6011 has a waiter, and its service line's 10 is reported.
            Assert.Equal(new object[] { "Luis", 10m }, new[] { mesero["Mesero"], mesero["PrecioConImpuesto"] });

            // The ledger: invoices as type 1, the credit note with lines as type 0, negative.
            DataRow[] libro = Filas(datos.ReporteLibroVentasResumido(inicio, fin, null));
            // Invoice row: SubTotal 160 = 110 + 50; Gravadas 100 from the taxed line; Excentas 60
            // = service 10 + bread 50; tax 13. Note row: -50 and -6.5, with DBNull exentas.
            Assert.Equal(new object[] { 1, 160m, 100m, 60m, 13m, 0, -50m, -50m, DBNull.Value, -6.5m },
                libro.SelectMany(f => new[] { f["Tipo"], f["SubTotal"], f["VentasGravadas"], f["VentasExcentas"], f["IVA_13"] }));

            // Before the exemption change date the tax is the line's; after it the note is type 2.
            DateTime cambio = new DateTime(2006, 5, 11);
            // The 6011 argument leaves out 6012, although both invoices use register 6011.
            DataRow[] resumen = Filas(datos.ReporteLibroVentasNuevo(inicio, fin, null, true, cambio, 6011, null));
            // The note row comes first with -50 and -6.5; the invoice row shows 6011 alone, 110
            // and 13.
            Assert.Equal(new object[] { 2, -50m, -6.5m, 1, 110m, 13m }, resumen.SelectMany(f => new[] { f["Tipo"], f["SubTotal"], f["IVA_13"] }));
            // Issuer 1 also keeps invoices with no issuer.
            Assert.Contains(Filas(datos.ReporteLibroVentasNuevo(inicio, fin, null, false, cambio, null, 1)), f => (string)f["NumeroComprobanteElectronico"] == "6012");
            // Issuer 5 leaves out 6012, which has no issuer.
            Assert.DoesNotContain(Filas(datos.ReporteLibroVentasNuevo(inicio, fin, null, false, cambio, null, 5)), f => (string)f["NumeroComprobanteElectronico"] == "6012");
        }

        [Fact]
        public void Lineas_de_factura_se_guardan_cambian_consultan_y_borran()
        {
            FacturaItemAccesoDatos datos = new FacturaItemAccesoDatos();
            // The item's unit of measure, which the FacturaItem report joins in.
            BaseDatos.Ejecutar("insert into Item (IdItem, Nombre, UnidadMedida) values (@IdItem, @Nombre, @Unidad)", ("IdItem", 6021), ("Nombre", "Café"), ("Unidad", "Unid"));
            NuevaFactura(6021, null, 6021, new DateTime(2006, 9, 5, 8, 0, 0), "02", 150m, 13m);
            // The comment goes in with padding; the FacturaItem report returns it trimmed. Net tax
            // 10 is 13 less the exoneration of 3.
            Assert.Equal(1, datos.Insertar(new FacturaItem { IdFactura = 6021, IdItem = 6021, IdBodega = 1, NumeroLinea = 1, Comentario = "  Café ",
                Cantidad = 2, SubTotal = 100m, TotalImpuestos = 13m, ExoneracionMonto = 3m, Total = 113m, ImpuestoNeto = 10m, Obaservaciones = "sin azúcar", ParaLLevar = true }));
            // ImpuestoNeto 7 is set here, yet reads back as 0.
            Assert.Equal(1, datos.Insertar2(new FacturaItem { IdFactura = 6021, IdItem = 6022, IdBodega = 2, NumeroLinea = 2, Comentario = "Pan",
                Cantidad = 5, SubTotal = 50m, Total = 50m, ImpuestoNeto = 7m, TieneReceta = true, ParaLLevar = true }));

            FacturaItem cafe = datos.Obtener(new FacturaItem { IdFactura = 6021, IdItem = 6021 });
            Assert.Equal(new object[] { "sin azúcar", true, 10m }, new object[] { cafe.Obaservaciones, cafe.ParaLLevar, cafe.ImpuestoNeto });
            // Insertar2 leaves the net tax out.
            FacturaItem pan = datos.Obtener(new FacturaItem { IdFactura = 6021, IdItem = 6022 });
            Assert.Equal(new object[] { 0m, true, true }, new object[] { pan.ImpuestoNeto, pan.ParaLLevar, pan.TieneReceta });
            // Updated by invoice and item; the quantity drops from 5 to 4.
            Assert.Equal(1, datos.Modificar(new FacturaItem { IdFactura = 6021, IdItem = 6022, IdBodega = 2, Cantidad = 4, SubTotal = 40m, Total = 40m }));
            Assert.Equal(4m, datos.Obtener(new FacturaItem { IdFactura = 6021, IdItem = 6022 }).Cantidad);

            Assert.Equal(new int?[] { 6021, 6022 }, datos.Consultar(new FacturaItem { IdFactura = 6021 }).Select(l => l.IdItem).OrderBy(i => i));
            Assert.Equal(new int?[] { 6022 }, datos.Consultar(new FacturaItem { IdFactura = 6021, NumeroLinea = 2 }).Select(l => l.IdItem));
            // The store also filters, so only the line in store 2 comes back.
            Assert.Equal(new int?[] { 6022 }, datos.Consultar(new FacturaItem { IdFactura = 6021, IdBodega = 2 }).Select(l => l.IdItem));
            // For showing the invoice, the tax comes net of the exemption.
            Assert.Equal(new[] { 10m, 0m }, datos.ConsultarConDetalle(new FacturaItem { IdFactura = 6021 }).Select(l => l.TotalImpuestos));
            // A credit note took back 1 of the 2 coffees of line 1.
            NotaCredito(6021, 6021, 0, new DateTime(2006, 9, 6), 50m, 6.5m);
            Assert.Equal(new[] { (1, 1m), (2, 4m) }, datos.ObtenerItemFacturaParaNotaCliente(new FacturaItem { IdFactura = 6021 })
                .Select(l => (l.NumeroLinea, l.CantidadDisponibleADevolver)).OrderBy(l => l.NumeroLinea));
            // All lines are listed, both of this invoice among them.
            Assert.Equal(2, datos.ObtenerTodos().Count(l => l.IdFactura == 6021));

            DataRow linea = Filas(datos.FacturaItem(6021, null, null, null)).Single(f => (int)f["IdItem"] == 6021);
            // The comment comes back trimmed, the unit comes from the item and the tax is net of
            // the exoneration.
            Assert.Equal(new object[] { "Café", "Unid", 10m }, new[] { linea["Comentario"], linea["UnidadMedida"], linea["TotalImpuestos"] });
            // The range runs from noon to the same day, yet the whole day is searched and both
            // state-02 lines come back.
            Assert.Equal(2, Filas(datos.FacturaItem(null, new DateTime(2006, 9, 5, 12, 0, 0), new DateTime(2006, 9, 5), "02")).Length);
            // State "03" gives no rows, as the invoice is in state "02".
            Assert.Empty(Filas(datos.FacturaItem(null, new DateTime(2006, 9, 5), new DateTime(2006, 9, 5), "03")));

            Assert.Equal(1, datos.Eliminar(new FacturaItem { IdFactura = 6021, IdItem = 6022 }));
            // The other line stays.
            Assert.False(datos.Existe(new FacturaItem { IdFactura = 6021, IdItem = 6022 }));
        }

        [Fact]
        public void Articulos_vendidos_y_utilidad()
        {
            FacturaItemAccesoDatos datos = new FacturaItemAccesoDatos();
            // The supplier that the Item helper gives every item.
            new ProveedorAccesoDatos().Insertar(new Proveedor { IdProveedor = 6031, Nombre = "Proveedor Seis" });
            Item(6031, "Café", "Bebidas", 50m);
            Item(6032, "Pan", "Comidas", 25m);
            // Applied invoice: 2 coffees at subtotal 100 and cost 40, 1 bread at 10 with cost 0.
            NuevaFactura(6031, null, 6031, new DateTime(2006, 11, 10, 8, 0, 0), "02", 110m, 13m);
            Linea(6031, 6031, 1, "Café", 2, 100m, 13m, 40m);
            Linea(6031, 6032, 2, "Pan", 1, 10m, 0m, 0m);
            // In state "03", with one coffee; the note on it makes it count as annulled.
            NuevaFactura(6032, null, 6031, new DateTime(2006, 11, 11, 8, 0, 0), "03", 50m, 6.5m);
            Linea(6032, 6031, 1, "Café", 1, 50m, 6.5m, 40m);
            NotaCredito(6031, 6032, 0, new DateTime(2006, 11, 12), 50m, 6.5m);
            // A note that takes back 1 of the 2 coffees of an applied invoice.
            NotaCredito(6033, 6031, 0, new DateTime(2006, 11, 13), 50m, 6.5m);
            // The start bound's time of day leaves the invoice of that morning in.
            DateTime inicio = new DateTime(2006, 11, 10, 12, 0, 0), fin = new DateTime(2006, 11, 30);

            // Applied invoices by description, then the lines of annulled invoices with a note, negative.
            DataRow[] grupos = Filas(datos.FacturaItemVendidosAgrupadosPorCometario(null, inicio, fin, "02", "03", null, null, null, null));
            // Coffee 2 from the applied invoice, then "Café - NC" -1 for the coffee of the
            // annulled invoice, then bread 1; 6033's note on the applied invoice is not taken
            // here.
            Assert.Equal(new object[] { "Café", 2m, "Café - NC", -1m, "Pan", 1m }, grupos.SelectMany(f => new[] { f["Comentario"], f["Cantidad"] }));
            // The supplier list " 6031, x " is read despite its spaces and the non-numeric part;
            // with supplier 6031 and category Bebidas only coffee rows are left, each showing the
            // supplier's name.
            DataRow[] bebidas = Filas(datos.FacturaItemVendidosAgrupadosPorCometario(null, inicio, fin, "02", "03", null, " 6031, x ", 6031, "Bebidas"));
            Assert.Equal(new object[] { "Café", "Proveedor Seis", "Café - NC", "Proveedor Seis" }, bebidas.SelectMany(f => new[] { f["Comentario"], f["NombreProveedor"] }));
            // Any invoice's notes: a note with lines takes back those lines alone, one without lines the whole invoice.
            grupos = Filas(datos.FacturaItemVendidosAgrupadosPorCometario(null, inicio, fin, "02", null, null, null, null, null));
            Assert.Equal(new object[] { "Café", 2m, "Café - NC", -2m, "Pan", 1m }, grupos.SelectMany(f => new[] { f["Comentario"], f["Cantidad"] }));

            // Profit from the line's unit cost; with a cost of 0 the item's own Utilidad.
            DataRow[] utilidad = Filas(datos.ReporteUtilidadItem(inicio, fin));
            // Coffee: subtotal 100 against 2 × 40 = 80 of cost, so profit 20 and 20 / 80 = 25
            // percent. Bread: cost 0, so it shows its item Utilidad 25 and its whole 10 as profit.
            // The annulled invoice's coffee does not count.
            Assert.Equal(new object[] { "Café", 25m, 20m, 80m, "Pan", 25m, 10m, 0m },
                utilidad.OrderBy(f => (string)f["Comentario"]).SelectMany(f => new[] { f["Comentario"], f["Utilidad"], f["UtilidadMonto"], f["Costo"] }));

            DataRow[] detalle = Filas(datos.FacturaItemVendidosDetalle(inicio, fin, null, null, null, null, null, null));
            // One row per line, newest invoice first; Numero comes back as text.
            Assert.Equal(new object[] { "6032", "6031", "6031" }, detalle.Select(f => f["Numero"]));
            // With every filter set, only the bread line is left.
            Assert.Equal("Pan", Filas(datos.FacturaItemVendidosDetalle(inicio, fin, "02", null, "01", "6031,6032", 6031, "Comidas")).Single()["Descripcion"]);
        }

        [Fact]
        public void Libros_de_ventas_anulan_lo_que_suman_y_filtran_por_emisor()
        {
            FacturaAccesoDatos datos = new FacturaAccesoDatos();
            NotaClienteAccesoDatos notas = new NotaClienteAccesoDatos();
            // July: an invoice whose line carries no tax rate, annulled by a credit note.
            NuevaFactura(6061, null, 6061, new DateTime(2006, 7, 3, 10, 0, 0), "02", 100m, 13m);
            // The line's rate is then cleared with SQL, since Linea always sets one.
            Linea(6061, 6061, 1, "Café", 1, 100m, 13m, 0m);
            BaseDatos.Ejecutar("update FacturaItem set ImpuestoPorcentaje = null where IdFactura = @IdFactura", ("IdFactura", 6061));
            // An annulling note with no lines and no amounts.
            notas.Insertar(new NotaCliente { IdNotaCliente = 6061, IdFactura = 6061, FechaRegistro = new DateTime(2006, 7, 4), TipoComprobanteElectronico = "03",
                InformacionReferenciaTipoDocumento = "01", Moneda = "01" });
            DataRow[] libro = Filas(datos.ReporteLibroVentasResumido(new DateTime(2006, 7, 1), new DateTime(2006, 7, 31), null));
            // The invoice row still counts its 13 of tax without a rate, and the note row takes
            // off the same 13, as type 0.
            Assert.Equal(new object[] { 1, 13m, 0, -13m }, libro.SelectMany(f => new[] { f["Tipo"], f["IVA_13"] }));

            // August, exemption change on the 10th, documents of issuer 2: an invoice before it; after
            // it a colones invoice with 3 of its 13 of tax exonerated and a dollar invoice with an
            // exonerated line and an exempt one, both annulled, and a debit note on the first.
            DateTime cambio = new DateTime(2006, 8, 10), desde = new DateTime(2006, 8, 1), hasta = new DateTime(2006, 8, 31);
            // Before the change date and untaxed, to show that the issuer filter covers documents
            // on both sides of the change.
            NuevaFactura(6071, null, 6071, new DateTime(2006, 8, 5), "02", 10m, 0m, f => f.IdEmisorCE = 2);
            // 13 of tax, 10 of it net, so 3 is exonerated.
            NuevaFactura(6072, null, 6071, new DateTime(2006, 8, 15), "02", 100m, 13m, f => { f.IdEmisorCE = 2; f.TotalImpuestosNeto = 10m; });
            // 15 in dollars at an exchange rate of 500.
            NuevaFactura(6073, null, 6071, new DateTime(2006, 8, 15), "02", 15m, 1.3m, f => { f.IdEmisorCE = 2; f.Moneda = "02"; f.TipoCambioCompra = 500m; });
            FacturaItemAccesoDatos lineas = new FacturaItemAccesoDatos();
            // Fully exonerated: 1.3 of its 1.3 of tax.
            lineas.Insertar(new FacturaItem { IdFactura = 6073, IdItem = 6073, NumeroLinea = 1, SubTotal = 10m, ImpuestoPorcentaje = 13m, TotalImpuestos = 1.3m,
                ExoneracionPorcentaje = 13m, ExoneracionMonto = 1.3m, Total = 10m });
            // No tax at all: the exempt line.
            lineas.Insertar(new FacturaItem { IdFactura = 6073, IdItem = 6074, NumeroLinea = 2, SubTotal = 5m, Total = 5m });
            // One annulling note for each of the two later invoices, a day after them.
            foreach (int id in new[] { 6072, 6073 })
                notas.Insertar(new NotaCliente { IdNotaCliente = id, IdFactura = id, FechaRegistro = new DateTime(2006, 8, 16), TipoComprobanteElectronico = "03" });
            // A debit note on 6072 with its own number, so it does not enter the sums by invoice
            // number below.
            notas.Insertar(new NotaCliente { IdNotaCliente = 6074, IdFactura = 6072, FechaRegistro = new DateTime(2006, 8, 17), TipoComprobanteElectronico = "02",
                NumeroComprobanteElectronico = "ND6074", Moneda = "01", SubTotal = 20m, TotalImpuestos = 2.6m, DescuentoMonto = 0m });

            // The annulment takes off the net tax its invoice reports, and a dollar invoice's
            // exoneration comes in colones, for the invoice and its annulment alike.
            DataRow[] detalle = Filas(datos.ReporteLibroVentasNuevo(desde, hasta, null, false, cambio, null, null));
            // The invoice row's net 10 and the annulment's -10 cancel to 0.
            Assert.Equal(0m, detalle.Where(f => f["NumeroComprobanteElectronico"] as string == "6072").Sum(f => (decimal)f["TotalImpuestos"]));
            // The exoneration of 1.3 dollars × 500 = 650 colones, positive on the invoice and
            // negative on its annulment.
            Assert.Equal(new object[] { 1, 650m, 2, -650m }, detalle.Where(f => f["NumeroComprobanteElectronico"] as string == "6073")
                .OrderBy(f => (int)f["Tipo"]).SelectMany(f => new[] { f["Tipo"], f["ExoneracionMonto"] }));
            // An issuer's report holds its documents alone, notes and those before the change included.
            string[] delMes = { "6071", "6072", "6073", "ND6074" };
            // None of the notes sets an issuer, yet all of them appear under issuer 2.
            Assert.Equal(delMes, Filas(datos.ReporteLibroVentasNuevo(desde, hasta, null, false, cambio, null, 2))
                .Select(f => f["NumeroComprobanteElectronico"] as string).Where(delMes.Contains).Distinct().OrderBy(n => n));
            // All four belong to issuer 2, so issuer 1, which keeps documents with no issuer,
            // shows none of them.
            Assert.DoesNotContain(Filas(datos.ReporteLibroVentasNuevo(desde, hasta, null, false, cambio, null, 1)), f => delMes.Contains(f["NumeroComprobanteElectronico"] as string));
        }

        [Fact]
        public void Medios_de_pago_se_guardan_cambian_consultan_y_borran()
        {
            FacturaMedioPagoAccesoDatos datos = new FacturaMedioPagoAccesoDatos();
            // Payments use their own ids; IdFactura 6041 does not need to exist as an invoice.
            Assert.Equal(1, datos.Insertar(new FacturaMedioPago { IdFacturaMedioPago = 6041, IdFactura = 6041, IdMedioPago = "01", Monto = 100m }));
            datos.Insertar(new FacturaMedioPago { IdFacturaMedioPago = 6042, IdFactura = 6041, IdMedioPago = "02", Monto = 13m, Ultimos4Digitos = "4242" });

            // Ultimos4Digitos is not given, and the read-back shows it cleared, so Modificar
            // writes every column.
            Assert.Equal(1, datos.Modificar(new FacturaMedioPago { IdFacturaMedioPago = 6042, IdFactura = 6041, IdMedioPago = "02", Monto = 15m, Comprobante = "A1" }));
            FacturaMedioPago leido = datos.Obtener(new FacturaMedioPago { IdFacturaMedioPago = 6042 });
            Assert.Equal(new object[] { 15m, null, "A1" }, new object[] { leido.Monto, leido.Ultimos4Digitos, leido.Comprobante });
            // Ascending by payment id.
            Assert.Equal(new[] { 6041, 6042 }, datos.Consultar(new FacturaMedioPago { IdFactura = 6041 }).Select(m => m.IdFacturaMedioPago));
            Assert.Equal(new[] { 6042 }, datos.Consultar(new FacturaMedioPago { IdFactura = 6041, IdMedioPago = "02" }).Select(m => m.IdFacturaMedioPago));
            Assert.Equal(2, datos.ObtenerTodos().Count(m => m.IdFactura == 6041));

            Assert.Equal(1, datos.Eliminar(new FacturaMedioPago { IdFacturaMedioPago = 6041 }));
            // Only 6041 is gone; 6042 stays.
            Assert.False(datos.Existe(new FacturaMedioPago { IdFacturaMedioPago = 6041 }));
        }

        [Fact]
        public void Lo_que_no_esta_no_se_encuentra()
        {
            // A missing key gives null, Existe false and 0 changed rows; a filter that matches
            // nothing gives an empty list or report.
            FacturaAccesoDatos facturas = new FacturaAccesoDatos();
            // A missing invoice gives null, not an exception.
            Assert.Null(facturas.Obtener(new Factura { IdFactura = 6999 }));
            Assert.Null(facturas.ObtenerFacturaConDetalle(new Factura { IdFactura = 6999 }));
            Assert.Equal(0, facturas.Modificar(new Factura { IdFactura = 6999 }));
            Assert.Equal(0, facturas.Eliminar(new Factura { IdFactura = 6999 }));
            Assert.Empty(facturas.Consultar(new Factura { IdCliente = 6999 }));
            // A voucher number that no invoice has gives an empty list.
            Assert.Empty(facturas.ConsultarFacturas("sin-comprobante-6999", null, null));
            Assert.Empty(Filas(facturas.ReporteFactura(6999, null)));
            // No test writes rows in January, so the ledger for that month is empty.
            Assert.Empty(Filas(facturas.ReporteLibroVentasResumido(new DateTime(2006, 1, 1), new DateTime(2006, 1, 31), null)));

            FacturaItemAccesoDatos lineas = new FacturaItemAccesoDatos();
            Assert.Null(lineas.Obtener(new FacturaItem { IdFactura = 6999, IdItem = 6999 }));
            Assert.Equal(0, lineas.Modificar(new FacturaItem { IdFactura = 6999, IdItem = 6999 }));
            Assert.Equal(0, lineas.Eliminar(new FacturaItem { IdFactura = 6999, IdItem = 6999 }));
            // A missing invoice gives no lines.
            Assert.Empty(lineas.Consultar(new FacturaItem { IdFactura = 6999 }));

            FacturaMedioPagoAccesoDatos pagos = new FacturaMedioPagoAccesoDatos();
            Assert.Null(pagos.Obtener(new FacturaMedioPago { IdFacturaMedioPago = 6999 }));
            Assert.Equal(0, pagos.Modificar(new FacturaMedioPago { IdFacturaMedioPago = 6999 }));
            Assert.Equal(0, pagos.Eliminar(new FacturaMedioPago { IdFacturaMedioPago = 6999 }));
            // A missing invoice gives no payments.
            Assert.Empty(pagos.Consultar(new FacturaMedioPago { IdFactura = 6999 }));
        }

        [Fact]
        public void Un_filtro_nulo_o_en_cero_trae_todo()
        {
            // Invoice, line and payment all use 6051 so each unfiltered query can find its own
            // row.
            Caja(6051, "cajero6051");
            NuevaFactura(6051, null, 6051, new DateTime(2006, 12, 1), "02", 10m, 0m);
            Linea(6051, 6051, 1, "Té", 1, 10m, 0m, 0m);
            new FacturaMedioPagoAccesoDatos().Insertar(new FacturaMedioPago { IdFacturaMedioPago = 6051, IdFactura = 6051, IdMedioPago = "01", Monto = 10m });

            // With all three arguments null, the list is not filtered at all.
            Assert.Equal(new int?[] { 6051 }, Ids(new FacturaAccesoDatos().ConsultarFacturas(null, null, null), 6051, 6051));
            // The entity's defaults (no date, amounts of 0) match every invoice, as nulls do.
            Assert.Equal(new int?[] { 6051 }, Ids(new FacturaAccesoDatos().Consultar(new Factura()), 6051, 6051));
            // A null top sets no limit, alongside the empty filter.
            Assert.Equal(new int?[] { 6051 }, Ids(new FacturaAccesoDatos().ConsultarConDetalle(new Factura(), null), 6051, 6051));
            // An empty line filter matches every line.
            Assert.Contains(new FacturaItemAccesoDatos().Consultar(new FacturaItem()), l => l.IdFactura == 6051);
            Assert.Contains(new FacturaItemAccesoDatos().ConsultarConDetalle(new FacturaItem()), l => l.IdFactura == 6051);
            // An empty payment filter matches every payment.
            Assert.Contains(new FacturaMedioPagoAccesoDatos().Consultar(new FacturaMedioPago()), m => m.IdFacturaMedioPago == 6051);
        }
    }
}
