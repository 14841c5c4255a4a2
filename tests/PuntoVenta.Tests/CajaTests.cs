/*
 * Integration tests that write registers, invoices, collections, payments and cash movements
 * through the data-access classes, then read them back through the queries and reports. Each test
 * owns a block of ids and narrows results to that block, because the shared tables can hold rows
 * from the other tests. The helpers insert rows with fixed values, so every expected report total
 * can be traced by hand from the rows a test inserts. The tests cover several cases: inserts and
 * updates, exact and partial filters, result order, report sums, missing keys and empty filters.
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
    /// Cash registers, their reports and totals, and cash put in and taken out, through
    /// CajaAccesoDatos and MovimientoDineroAccesoDatos. Ids 8000-8999, dates in 2008.
    /// </summary>
    public class CajaTests
    {
        private static void Usuario(string login, string nombre)
        {
            new UsuarioAccesoDatos().Insertar(new Usuario { Login = login, Nombre = nombre });
        }

        /// <summary>
        /// Stores a terminal. A register whose terminal is not stored is left out of
        /// ConsultarConDetalle, ObtenerPorId and ConsultarCaja, as register 8003 shows in the first
        /// test.
        /// </summary>
        private static void Terminal(int idTerminal)
        {
            new TerminalAccesoDatos().Insertar(new Terminal { IdTerminal = idTerminal, Nombre = "Terminal " + idTerminal });
        }

        /// <summary>
        /// Every register gets the same opening amount of 50000, closing amount 0 and exchange rate
        /// 500, so tests only vary keys, dates and state. In these tests state "01" is open and
        /// "02" is closed.
        /// </summary>
        private static Caja NuevaCaja(int idCaja, int idTerminal, string login, DateTime apertura, DateTime? cierre, string estado)
        {
            return new Caja { IdCaja = idCaja, IdTerminal = idTerminal, Login = login, FechaApertura = apertura, FechaCierre = cierre,
                MontoApertura = 50000m, MontoCierre = 0m, Estado = estado, TipoCambio = 500m };
        }

        [Fact]
        public void Caja_se_abre_cierra_consulta_y_borra()
        {
            CajaAccesoDatos datos = new CajaAccesoDatos();
            Usuario("cajero8001", "Ana Mora");
            Terminal(8001);
            // Insertar returns the rows written. Register 8003 points at terminal 8003, which is
            // never stored, so it shows up in ObtenerTodos but not in the joined queries below.
            Assert.Equal(1, datos.Insertar(NuevaCaja(8001, 8001, "cajero8001", new DateTime(2008, 3, 1, 8, 0, 0), null, "01")));
            datos.Insertar(NuevaCaja(8002, 8001, "cajero8001", new DateTime(2008, 3, 2, 8, 0, 0), null, "01"));
            datos.Insertar(NuevaCaja(8003, 8003, "cajero8001", new DateTime(2008, 3, 3, 8, 0, 0), null, "01"));

            // Closing the register: its closing date and amounts.
            Caja cierre = NuevaCaja(8001, 8001, "cajero8001", new DateTime(2008, 3, 1, 8, 0, 0), new DateTime(2008, 3, 1, 18, 30, 0), "02");
            cierre.MontoCierre = 150000m;
            cierre.MontoCierreDolares = 100m;
            cierre.MontoCierreTarjeta = 30000m;
            cierre.MontoCierreSinpe = 20000m;
            // Modificar finds the row by IdCaja and reports one changed row. The rate of 500 read
            // back below comes from NuevaCaja.
            Assert.Equal(1, datos.Modificar(cierre));

            Caja leida = datos.Obtener(new Caja { IdCaja = 8001 });
            Assert.Equal(new object[] { 8001, "cajero8001", "02", new DateTime(2008, 3, 1, 18, 30, 0), 150000m, 100m, 30000m, 20000m, 500m },
                new object[] { leida.IdTerminal, leida.Login, leida.Estado, leida.FechaCierre, leida.MontoCierre, leida.MontoCierreDolares,
                    leida.MontoCierreTarjeta, leida.MontoCierreSinpe, leida.TipoCambio });
            // 8002 was stored with a null closing date and reads back as null, not as a default
            // DateTime.
            Assert.Null(datos.Obtener(new Caja { IdCaja = 8002 }).FechaCierre);
            Assert.True(datos.Existe(new Caja { IdCaja = 8002 }));
            // The results come back in ascending id order. 8003 is present because ObtenerTodos
            // applies no terminal join.
            Assert.Equal(new int?[] { 8001, 8002, 8003 }, datos.ObtenerTodos().Where(c => c.IdCaja > 8000 && c.IdCaja < 8010).Select(c => c.IdCaja));

            // Consultar matches every non-null member of the filter. Login plus state 02 leaves
            // only the closed 8001.
            Assert.Equal(new int?[] { 8001 }, datos.Consultar(new Caja { Login = "cajero8001", Estado = "02" }).Select(c => c.IdCaja));
            // The opening date is matched with its time, so 8:00 on 2 March picks 8002 out of
            // terminal 8001's two registers.
            Assert.Equal(new int?[] { 8002 }, datos.Consultar(new Caja { IdTerminal = 8001, FechaApertura = new DateTime(2008, 3, 2, 8, 0, 0) }).Select(c => c.IdCaja));
            // The detailed queries join the user and the terminal: 8003's terminal is not stored.
            Assert.Equal(new int?[] { 8001, 8002 }, datos.ConsultarConDetalle(new Caja { Login = "cajero8001" }).Select(c => c.IdCaja).OrderBy(i => i));
            // 8001 is closed by now, so state 01 on terminal 8001 leaves only 8002.
            Assert.Equal(new int?[] { 8002 }, datos.ConsultarConDetalle(new Caja { IdTerminal = 8001, Estado = "01" }).Select(c => c.IdCaja));
            Assert.Equal(50000m, datos.ObtenerPorId(8002).MontoApertura);
            // 8003 is in the table, but its terminal is not, so the result is null, as it would be
            // for an unknown id.
            Assert.Null(datos.ObtenerPorId(8003));
            // ConsultarCaja: the newest first, as many as asked.
            Assert.Equal(new int?[] { 8002 }, datos.ConsultarCaja("1", "cajero8001", null).Select(c => c.IdCaja));
            Assert.Equal(new int?[] { 8002, 8001 }, datos.ConsultarCaja("5", "cajero8001", null).Select(c => c.IdCaja));
            // With no count, every match is returned.
            Assert.Equal(new int?[] { 8001 }, datos.ConsultarCaja(null, "cajero8001", "02").Select(c => c.IdCaja));

            Assert.Equal(1, datos.Eliminar(new Caja { IdCaja = 8002 }));
            Assert.False(datos.Existe(new Caja { IdCaja = 8002 }));
        }

        /// <summary>
        /// Every invoice gets 10 June 2008 as its date. The September report for register 8041
        /// still counts its invoices, so the reports place an invoice by its register, not by this
        /// date.
        /// </summary>
        private static void Factura(int idFactura, int idCaja, string estado, string modoPago, decimal total, decimal vuelto)
        {
            new FacturaAccesoDatos().Insertar(new Factura { IdFactura = idFactura, IdCaja = idCaja, Estado = estado, ModoPago = modoPago, Total = total,
                Vuelto = vuelto, FechaRegistro = new DateTime(2008, 6, 10, 9, 0, 0) });
        }

        /// <summary>
        /// Total is the subtotal plus its tax, so taxed sales are summed with their tax: 113 + 208
        /// gives the 321 of totalVentasGrabadas.
        /// </summary>
        private static void Linea(int idFactura, int linea, decimal subTotal, decimal impuestoPorcentaje, decimal impuestos, string comentario = null, string unidad = "Unid")
        {
            new FacturaItemAccesoDatos().Insertar(new FacturaItem { IdFactura = idFactura, NumeroLinea = linea, SubTotal = subTotal, ImpuestoPorcentaje = impuestoPorcentaje,
                TotalImpuestos = impuestos, Total = subTotal + impuestos, Comentario = comentario, UnidadMedida = unidad });
        }

        /// <summary>
        /// Any table name other than FacturaMedioPago stores a collection payment. idDocumento is
        /// therefore an invoice id in one branch and a collection id in the other.
        /// </summary>
        private static void Pago(string tabla, int id, int idDocumento, string medio, decimal monto)
        {
            if (tabla == "FacturaMedioPago")
                new FacturaMedioPagoAccesoDatos().Insertar(new FacturaMedioPago { IdFacturaMedioPago = id, IdFactura = idDocumento, IdMedioPago = medio, Monto = monto });
            else
                new CobroMedioPagoAccesoDatos().Insertar(new CobroMedioPago { IdCobroMedioPago = id, IdCobro = idDocumento, IdMedioPago = medio, Monto = monto });
        }

        [Fact]
        public void Reportes_de_caja_suman_facturas_cobros_y_movimientos()
        {
            // Register 8011 gets invoices paid in every way, a credit invoice, an annulled
            // invoice, a collection and two cash movements. Every total below comes from these
            // rows.
            CajaAccesoDatos datos = new CajaAccesoDatos();
            // Register 8011 closed in 2008; 8012, of the same user, is still open.
            datos.Insertar(NuevaCaja(8011, 8011, "cajero8011", new DateTime(2008, 6, 10, 8, 0, 0), new DateTime(2008, 6, 10, 18, 0, 0), "02"));
            datos.Insertar(NuevaCaja(8012, 8011, "cajero8011", new DateTime(2008, 6, 11, 8, 0, 0), null, "01"));
            Factura(8011, 8011, "02", "01", 123m, 7m);            // cash, 7 of change
            Linea(8011, 1, 100m, 13m, 13m);
            Linea(8011, 2, 10m, 0m, 0m, "Servicio Mesero", "Sp");
            // 130 in cash against a total of 123, with 7 of change, is counted as 130 - 7 = 123 in
            // FacturaEfectivo and totalPagosEfectivo.
            Pago("FacturaMedioPago", 8011, 8011, "01", 130m);
            Factura(8012, 8011, "02", "01", 50m, 0m);             // card and SINPE
            Linea(8012, 1, 50m, 0m, 0m);
            Pago("FacturaMedioPago", 8012, 8012, "02", 30m);
            Pago("FacturaMedioPago", 8013, 8012, "07", 20m);
            Factura(8013, 8011, "02", "02", 208m, 0m);            // on credit
            Linea(8013, 1, 200m, 4m, 8m);
            Factura(8014, 8011, "03", "01", 40m, 0m);             // annulled
            Linea(8014, 1, 40m, 0m, 0m);
            // The annulled invoice's 40 by card is not counted, so card totals stay at 30.
            Pago("FacturaMedioPago", 8014, 8014, "02", 40m);
            new CobroAccesoDatos().Insertar(new Cobro { IdCobro = 8011, IdCaja = 8011, Login = "cajero8011", Estado = "02", Vuelto = 0m,
                FechaRegistro = new DateTime(2008, 6, 10, 11, 0, 0) });
            Pago("CobroMedioPago", 8011, 8011, "01", 60m);
            Pago("CobroMedioPago", 8012, 8011, "02", 40m);
            MovimientoDineroAccesoDatos movimientos = new MovimientoDineroAccesoDatos();
            movimientos.Insertar(new MovimientoDinero { IdMovientoDinero = 8011, IdCaja = 8011, Login = "cajero8011", FechaRegistro = new DateTime(2008, 6, 10, 9, 0, 0),
                TipoMovimientoDinero = "01", Monto = 25m, Motivo = "Fondo", Estado = "02" });
            movimientos.Insertar(new MovimientoDinero { IdMovientoDinero = 8012, IdCaja = 8011, Login = "cajero8011", FechaRegistro = new DateTime(2008, 6, 10, 12, 0, 0),
                TipoMovimientoDinero = "02", Monto = 15m, Motivo = "Taxi", Estado = "02" });

            // Only 8011 comes back. 8012 is still open, while the closed, empty 8031 and 8032 do
            // appear in a later test, so the open state is what keeps 8012 out.
            DataTable reporte = datos.ReporteCajaDetalle(new DateTime(2008, 1, 1), new DateTime(2008, 12, 31), "cajero8011").Tables[0];
            Assert.Equal(new object[] { 8011 }, reporte.Rows.Cast<DataRow>().Select(f => f["IdCaja"]));
            DataRow caja = reporte.Rows[0];
            // The credit invoice's 208 lands only in FacturaCredito. FacturaOtros and the
            // collection columns for SINPE and other means are 0, since no such payment exists.
            Assert.Equal(new[] { 123m, 30m, 20m, 0m, 208m, 60m, 40m, 0m, 0m, 25m, 15m },
                new[] { "FacturaEfectivo", "FacturaTarjeta", "FacturaSinpe", "FacturaOtros", "FacturaCredito", "CobroEfectivo", "CobroTarjeta",
                    "CobroSinpe", "CobroOtro", "MovientoEntrada", "MovientoSalida" }.Select(c => Convert.ToDecimal(caja[c])));

            DataRow montos = datos.ObtenerMontosCaja(8011).Tables[0].Rows[0];
            Assert.Equal(new[] { 60m, 321m, 173m, 208m, 100m, 13m, 200m, 8m, 25m, 15m, 123m, 30m, 20m, 60m, 40m, 1m, 10m },
                new[] { "totalVentasExcentas", "totalVentasGrabadas", "totalFactura", "totalFacturaCredito", "monto13", "impuesto13", "monto4",
                    "impuesto4", "totalMovimientoEntrada", "totalMovimientoSalida", "totalPagosEfectivo", "totalPagosTarjeta", "totalPagosSinpe",
                    "totalCobroEfectivo", "totalCobroTarjeta", "cantidadFacturasAnuladas", "TotalServicioMesero" }.Select(c => Convert.ToDecimal(montos[c])));
            // No payment is by cheque, and that total comes back as DBNull rather than 0. The cash
            // total below is 123 + 25 - 15 = 133; the 60 collected in cash is not part of it.
            Assert.Equal(DBNull.Value, montos["totalPagosCheque"]);

            // Cash of the register: invoices paid in cash less change, plus cash in, less cash out.
            Assert.Equal(133m, datos.ObtenerTotalEfectivoCaja(8011));
        }

        [Fact]
        public void Reportes_de_caja_dejan_fuera_lo_anulado_y_restan_el_vuelto_solo_del_efectivo()
        {
            // Register 8041 gets invoices and collections with change, annulled ones of each, and
            // movements of which two are in state 03.
            CajaAccesoDatos datos = new CajaAccesoDatos();
            datos.Insertar(NuevaCaja(8041, 8041, "cajero8041", new DateTime(2008, 9, 10, 8, 0, 0), new DateTime(2008, 9, 10, 18, 0, 0), "02"));
            // The 5 of change comes off the cash part alone: 45 - 5 = 40 in FacturaEfectivo, while
            // the 60 by card stays whole.
            Factura(8041, 8041, "02", "01", 100m, 5m);             // card and cash, 5 of change
            Pago("FacturaMedioPago", 8041, 8041, "02", 60m);
            Pago("FacturaMedioPago", 8042, 8041, "01", 45m);
            Factura(8042, 8041, "03", "01", 80m, 0m);              // annulled, paid in cash
            Pago("FacturaMedioPago", 8043, 8042, "01", 80m);
            CobroAccesoDatos cobros = new CobroAccesoDatos();
            // This collection's 3 of change likewise comes off its 20 in cash, giving
            // CobroEfectivo 17, with CobroTarjeta at 50.
            cobros.Insertar(new Cobro { IdCobro = 8041, IdCaja = 8041, Login = "cajero8041", Estado = "02", Vuelto = 3m, FechaRegistro = new DateTime(2008, 9, 10, 11, 0, 0) });
            Pago("CobroMedioPago", 8041, 8041, "02", 50m);
            Pago("CobroMedioPago", 8042, 8041, "01", 20m);
            // The annulled collection pays 70 with medio 03, and it shows up in no column:
            // CobroOtro stays 0.
            cobros.Insertar(new Cobro { IdCobro = 8042, IdCaja = 8041, Login = "cajero8041", Estado = "03", Vuelto = 0m, FechaRegistro = new DateTime(2008, 9, 10, 12, 0, 0) });
            Pago("CobroMedioPago", 8043, 8042, "03", 70m);
            MovimientoDineroAccesoDatos movimientos = new MovimientoDineroAccesoDatos();
            (int id, string tipo, decimal monto, string estado)[] dinero = { (8041, "01", 10m, "02"), (8042, "01", 99m, "03"), (8043, "02", 44m, "03") };
            foreach ((int id, string tipo, decimal monto, string estado) in dinero)
                movimientos.Insertar(new MovimientoDinero { IdMovientoDinero = id, IdCaja = 8041, Login = "cajero8041", FechaRegistro = new DateTime(2008, 9, 10, 9, 0, 0),
                    TipoMovimientoDinero = tipo, Monto = monto, Estado = estado });

            // The opening day counts whatever the time of the start bound. The change comes off the
            // cash alone; annulled invoices and collections and cancelled movements are left out.
            DataRow caja = datos.ReporteCajaDetalle(new DateTime(2008, 9, 10, 12, 0, 0), new DateTime(2008, 9, 30), "cajero8041").Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(new[] { 40m, 60m, 17m, 50m, 0m, 10m, 0m },
                new[] { "FacturaEfectivo", "FacturaTarjeta", "CobroEfectivo", "CobroTarjeta", "CobroOtro", "MovientoEntrada", "MovientoSalida" }.Select(c => Convert.ToDecimal(caja[c])));
            // Cash is 40 + 10 - 0 = 50. The annulled 80 in cash, the 17 collected and the state 03
            // movements are all left out.
            Assert.Equal(50m, datos.ObtenerTotalEfectivoCaja(8041));
        }

        [Fact]
        public void MovimientoDinero_entra_sale_y_se_consulta()
        {
            // 8021 and 8022 belong to register 8021. 8023 belongs to register 8022, under a login
            // with no stored user. 8022 and 8023 both refer to invoice 8021.
            MovimientoDineroAccesoDatos datos = new MovimientoDineroAccesoDatos();
            Usuario("cajero8021", "Luis Solís");
            DateTime fecha = new DateTime(2008, 5, 2, 10, 0, 0);
            Assert.Equal(1, datos.Insertar(new MovimientoDinero { IdMovientoDinero = 8021, Login = "cajero8021", IdCaja = 8021, FechaRegistro = fecha,
                TipoMovimientoDinero = "01", Monto = 5000m, Motivo = "Fondo de cambio", Documento = "REC-8021", Estado = "02", SubTipo = "01" }));
            datos.Insertar(new MovimientoDinero { IdMovientoDinero = 8022, Login = "cajero8021", IdCaja = 8021, FechaRegistro = fecha.AddHours(2),
                TipoMovimientoDinero = "02", Monto = 1200m, Motivo = "Pago de taxi", Documento = "VALE-8022", Estado = "02", SubTipo = "02", IdFactura = 8021 });
            datos.Insertar(new MovimientoDinero { IdMovientoDinero = 8023, Login = "otro8021", IdCaja = 8022, FechaRegistro = fecha.AddHours(3),
                TipoMovimientoDinero = "02", Monto = 300m, Motivo = "Devolución", Documento = "NC-8023", Estado = "02", SubTipo = "03", IdFactura = 8021 });

            // The update, keyed by IdMovientoDinero, changes the amount from 1200 to 1500 and
            // reports one row.
            Assert.Equal(1, datos.Modificar(new MovimientoDinero { IdMovientoDinero = 8022, Login = "cajero8021", IdCaja = 8021, FechaRegistro = fecha.AddHours(2),
                TipoMovimientoDinero = "02", Monto = 1500m, Motivo = "Pago de taxi", Documento = "VALE-8022", Estado = "02", SubTipo = "02", IdFactura = 8021 }));
            MovimientoDinero leido = datos.Obtener(new MovimientoDinero { IdMovientoDinero = 8022 });
            Assert.Equal(new object[] { 1500m, "02", "02", 8021, 8021, fecha.AddHours(2), "VALE-8022" },
                new object[] { leido.Monto, leido.TipoMovimientoDinero, leido.SubTipo, leido.IdFactura, leido.IdCaja, leido.FechaRegistro, leido.Documento });
            Assert.True(datos.Existe(new MovimientoDinero { IdMovientoDinero = 8021 }));
            // Movements come back in descending id order, unlike registers.
            Assert.Equal(new[] { 8023, 8022, 8021 }, datos.ObtenerTodos().Where(m => m.IdMovientoDinero > 8020 && m.IdMovientoDinero < 8030).Select(m => m.IdMovientoDinero));
            // Only the two movements tied to invoice 8021 come back, again in descending id order.
            Assert.Equal(new[] { 8023, 8022 }, datos.ObtenerPorFactura(8021).Select(m => m.IdMovientoDinero));

            // Codes match exactly, the reason and the document any part of them, whatever the case.
            Assert.Equal(new[] { 8022 }, datos.Consultar(new MovimientoDinero { IdCaja = 8021, TipoMovimientoDinero = "02" }).Select(m => m.IdMovientoDinero));
            // Date and amount are matched exactly, so 10:00 and 5000 pick 8021.
            Assert.Equal(new[] { 8021 }, datos.Consultar(new MovimientoDinero { IdCaja = 8021, FechaRegistro = fecha, Monto = 5000m }).Select(m => m.IdMovientoDinero));
            // TAXI matches "Pago de taxi" regardless of case.
            Assert.Equal(new[] { 8022 }, datos.Consultar(new MovimientoDinero { Login = "cajero8021", Motivo = "TAXI" }).Select(m => m.IdMovientoDinero));
            // nc-802 matches NC-8023. 8023 is returned even though its login has no stored user.
            Assert.Equal(new[] { 8023 }, datos.ConsultarConDetalle(new MovimientoDinero { Documento = "nc-802", Estado = "02", IdCaja = 8022 }).Select(m => m.IdMovientoDinero));
            // This query returns ascending order and leaves out the other login's 8023.
            Assert.Equal(new[] { 8021, 8022 }, datos.ConsultarConDetalle(new MovimientoDinero { Login = "cajero8021" }).Select(m => m.IdMovientoDinero));

            Assert.Equal(1, datos.Eliminar(new MovimientoDinero { IdMovientoDinero = 8023 }));
            Assert.Null(datos.Obtener(new MovimientoDinero { IdMovientoDinero = 8023 }));
        }

        [Fact]
        public void Lo_que_no_esta_no_se_encuentra()
        {
            // A missing key gives null, Existe false and 0 changed rows; a filter that matches
            // nothing an empty list; a register with nothing in it no report rows, no amounts and no cash.
            CajaAccesoDatos cajas = new CajaAccesoDatos();
            Assert.Null(cajas.Obtener(new Caja { IdCaja = 8999 }));
            Assert.False(cajas.Existe(new Caja { IdCaja = 8999 }));
            Assert.Null(cajas.ObtenerPorId(8999));
            // Updating a missing register writes nothing and returns 0 without an error.
            Assert.Equal(0, cajas.Modificar(NuevaCaja(8999, 8999, "nadie8999", new DateTime(2008, 1, 1), null, "01")));
            Assert.Equal(0, cajas.Eliminar(new Caja { IdCaja = 8999 }));
            Assert.Empty(cajas.Consultar(new Caja { IdCaja = 8999 }));
            Assert.Empty(cajas.ConsultarConDetalle(new Caja { Login = "nadie8999" }));
            Assert.Empty(cajas.ConsultarCaja("10", "nadie8999", null));
            // A login with no registers gives a table with no rows, not a missing table.
            Assert.Equal(0, cajas.ReporteCajaDetalle(new DateTime(2008, 1, 1), new DateTime(2008, 12, 31), "nadie8999").Tables[0].Rows.Count);
            // An unknown register still gets one row of amounts: the sums are DBNull and the count
            // of annulled invoices is 0.
            DataRow montos = cajas.ObtenerMontosCaja(8999).Tables[0].Rows[0];
            Assert.Equal(DBNull.Value, montos["totalFactura"]);
            Assert.Equal(0, Convert.ToInt32(montos["cantidadFacturasAnuladas"]));
            // The cash total turns the empty case into 0, not DBNull.
            Assert.Equal(0m, cajas.ObtenerTotalEfectivoCaja(8999));

            MovimientoDineroAccesoDatos movimientos = new MovimientoDineroAccesoDatos();
            Assert.Null(movimientos.Obtener(new MovimientoDinero { IdMovientoDinero = 8999 }));
            Assert.False(movimientos.Existe(new MovimientoDinero { IdMovientoDinero = 8999 }));
            Assert.Equal(0, movimientos.Modificar(new MovimientoDinero { IdMovientoDinero = 8999, FechaRegistro = new DateTime(2008, 1, 1) }));
            Assert.Equal(0, movimientos.Eliminar(new MovimientoDinero { IdMovientoDinero = 8999 }));
            // Invoice 8999 has no movements, so the list is empty.
            Assert.Empty(movimientos.ObtenerPorFactura(8999));
            Assert.Empty(movimientos.Consultar(new MovimientoDinero { IdCaja = 8999 }));
            Assert.Empty(movimientos.ConsultarConDetalle(new MovimientoDinero { Login = "nadie8999" }));
        }

        [Fact]
        public void Un_filtro_vacio_no_filtra()
        {
            // Null filters (and, for cash movements, members left unset) match every row; ConsultarCaja
            // with no number, or not a number, lists them all; ObtenerPorId with no id gives the newest register.
            CajaAccesoDatos cajas = new CajaAccesoDatos();
            Usuario("cajero8031", "Eva Rojas");
            Terminal(8031);
            cajas.Insertar(NuevaCaja(8031, 8031, "cajero8031", new DateTime(2008, 8, 1, 8, 0, 0), new DateTime(2008, 8, 1, 17, 0, 0), "02"));
            // The user for cajero8032 is stored only after this register, and Insertar does not
            // need it first.
            cajas.Insertar(NuevaCaja(8032, 8031, "cajero8032", new DateTime(2008, 8, 2, 8, 0, 0), new DateTime(2008, 8, 2, 17, 0, 0), "02"));
            Usuario("cajero8032", "Iván Soto");
            // An empty Caja has every member null and so filters nothing.
            Assert.Equal(2, cajas.Consultar(new Caja()).Count(c => c.IdCaja == 8031 || c.IdCaja == 8032));
            Assert.Equal(2, cajas.ConsultarConDetalle(new Caja()).Count(c => c.IdCaja == 8031 || c.IdCaja == 8032));
            Assert.Equal(2, cajas.ConsultarCaja(null, null, null).Count(c => c.IdCaja == 8031 || c.IdCaja == 8032));
            // A count that is not a number acts like no count. It lists all of cajero8031's
            // registers, here only 8031.
            Assert.Equal(new int?[] { 8031 }, cajas.ConsultarCaja("uno", "cajero8031", null).Select(c => c.IdCaja));
            // The id is only checked to be at least 8032, since registers from other tests may be
            // newer.
            Assert.True(cajas.ObtenerPorId(null).IdCaja >= 8032);
            // 8032 opened at 8:00 on 2 August and is kept, even though the end bound is midnight,
            // so the bound is compared by day. A null login takes every user, and registers with
            // no sales still appear.
            DataTable reporte = cajas.ReporteCajaDetalle(new DateTime(2008, 8, 1), new DateTime(2008, 8, 2), null).Tables[0];
            // Rows come newest first: 8032, then 8031.
            Assert.Equal(new object[] { 8032, 8031 }, reporte.Rows.Cast<DataRow>().Select(f => f["IdCaja"]).Where(i => (int)i >= 8031 && (int)i <= 8032));

            MovimientoDineroAccesoDatos movimientos = new MovimientoDineroAccesoDatos();
            movimientos.Insertar(new MovimientoDinero { IdMovientoDinero = 8031, IdCaja = 8031, Login = "cajero8031", FechaRegistro = new DateTime(2008, 8, 1, 9, 0, 0),
                TipoMovimientoDinero = "01", Monto = 10m, Estado = "02" });
            movimientos.Insertar(new MovimientoDinero { IdMovientoDinero = 8032, IdCaja = 8032, Login = "cajero8032", FechaRegistro = new DateTime(2008, 8, 2, 9, 0, 0),
                TipoMovimientoDinero = "02", Monto = 20m, Estado = "03" });
            // The state 03 movement matches too, so an empty filter implies no state.
            Assert.Equal(2, movimientos.Consultar(new MovimientoDinero()).Count(m => m.IdMovientoDinero == 8031 || m.IdMovientoDinero == 8032));
            Assert.Equal(2, movimientos.ConsultarConDetalle(new MovimientoDinero()).Count(m => m.IdMovientoDinero == 8031 || m.IdMovientoDinero == 8032));
        }
    }
}
