/*
 * Tests the supplier-payment side of the data layer: accounts payable and their means of payment,
 * payments to suppliers, the rows that apply a payment to an account, and the payment's means of
 * payment. It ends with a check, across the purchase and payment classes, of how each one answers
 * for a key that is not there. Ids fall in the 90xx range, and 9999 is used as the absent key.
 * Suppliers are stored first with ComprasTests.GuardarProveedor, because several queries return
 * the supplier's name with each row. Each Consultar takes a filter entity whose null fields match
 * every row, and the tests rely on rows inserted earlier in the same method.
 */
using System;
using System.Linq;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Accounts payable, payments to suppliers and their means of payment, through their data access classes.
    /// </summary>
    public class PagosTests
    {
        /// <summary>
        /// Fecha includes an hour, so the day filter further down shows that a match is made on the
        /// date part alone.
        /// </summary>
        private static readonly DateTime Fecha = new DateTime(2009, 8, 10, 11, 0, 0);

        /// <summary>
        /// Stores an account with MontoInicial 100 and returns Insertar's row count. idCompra is
        /// nullable, so an account can be stored without a purchase.
        /// </summary>
        private static int GuardarCuenta(int id, int idProveedor, int? idCompra, decimal saldo, string estado)
        {
            return new CuentaPorPagarAccesoDatos().Insertar(new CuentaPorPagar
            {
                IdCuentaPorPagar = id, IdCompra = idCompra, IdProveedor = idProveedor, FechaRegistro = Fecha, MontoInicial = 100m, Saldo = saldo, Estado = estado
            });
        }

        [Fact]
        public void CuentaPorPagar_se_guarda_cambia_y_consulta_con_su_proveedor()
        {
            CuentaPorPagarAccesoDatos datos = new CuentaPorPagarAccesoDatos();
            ComprasTests.GuardarProveedor(9051, "Ferretería Norte");
            ComprasTests.GuardarProveedor(9052, "Distribuidora Sur");
            // Account 9051 has a purchase and a balance of 100 in state "P". It is the only
            // account of supplier 9051 that stays pending.
            Assert.Equal(1, GuardarCuenta(9051, 9051, 9051, 100m, "P"));
            GuardarCuenta(9052, 9051, null, 0m, "P");     // paid off: not pending
            GuardarCuenta(9053, 9051, null, 30m, "C");    // another state: not pending
            GuardarCuenta(9054, 9052, null, 40m, "P");

            // Modificar leaves Estado as it was.
            Assert.Equal(1, datos.Modificar(new CuentaPorPagar { IdCuentaPorPagar = 9051, IdCompra = 9051, IdProveedor = 9051, FechaRegistro = Fecha, MontoInicial = 100m, Saldo = 60m }));
            CuentaPorPagar leida = datos.Obtener(new CuentaPorPagar { IdCuentaPorPagar = 9051 });
            // Saldo is now 60. Estado is still "P" even though the modifying entity carried no
            // Estado.
            Assert.Equal(new object[] { 60m, "P", 9051 }, new object[] { leida.Saldo, leida.Estado, leida.IdCompra });
            // The range 9051 to 9054 counts the four accounts stored above.
            Assert.Equal(4, datos.ObtenerTodos().Count(c => c.IdCuentaPorPagar >= 9051 && c.IdCuentaPorPagar <= 9054));

            var delProveedor = datos.Consultar(new CuentaPorPagar { IdProveedor = 9051 });
            // The ids are sorted because the order Consultar returns them in is not checked here.
            Assert.Equal(new int?[] { 9051, 9052, 9053 }, delProveedor.Select(c => c.IdCuentaPorPagar).OrderBy(id => id));
            // Every row carries its supplier's name, filled in with the account.
            Assert.All(delProveedor, c => Assert.Equal("Ferretería Norte", c.Proveedor.Nombre));
            // Adding Saldo 30 narrows supplier 9051's accounts to 9053.
            Assert.Equal(new int?[] { 9053 }, datos.Consultar(new CuentaPorPagar { IdProveedor = 9051, Saldo = 30m }).Select(c => c.IdCuentaPorPagar));
            Assert.Contains(datos.Consultar(new CuentaPorPagar()), c => c.IdCuentaPorPagar == 9054);   // null filters match all

            // Pending: the state given and a balance above 0, newest first; the name matches any part of it.
            Assert.Equal(new int?[] { 9051 }, datos.ConsultarCuentaPorPagarPendientes(
                new CuentaPorPagar { IdProveedor = 9051, Estado = "P", Proveedor = new Proveedor { Nombre = "NORTE" } }).Select(c => c.IdCuentaPorPagar));
            // 9052 (balance 0) and 9053 (state "C") drop out, leaving 9054 and 9051 in that order.
            Assert.Equal(new int?[] { 9054, 9051 }, datos.ConsultarCuentaPorPagarPendientes(new CuentaPorPagar { Estado = "P" })
                .Select(c => c.IdCuentaPorPagar).Where(id => id >= 9051 && id <= 9054));

            Assert.Equal(1, datos.Eliminar(new CuentaPorPagar { IdCuentaPorPagar = 9053 }));
            Assert.False(datos.Existe(new CuentaPorPagar { IdCuentaPorPagar = 9053 }));
        }

        [Fact]
        public void CuentaPorPagarMedioPago_se_guarda_y_consulta_por_dia()
        {
            CuentaPorPagarMedioPagoAccesoDatos datos = new CuentaPorPagarMedioPagoAccesoDatos();
            Assert.Equal(1, datos.Insertar(new CuentaPorPagarMedioPago { IdCuentaPorPagarMedioPago = 9061, IdCuentaPorPagar = 9061, IdMedioPago = "01", FechaPago = Fecha, Monto = 50m }));
            // Payment 9062 is on the same account as 9061 but one day later.
            datos.Insertar(new CuentaPorPagarMedioPago { IdCuentaPorPagarMedioPago = 9062, IdCuentaPorPagar = 9061, IdMedioPago = "03", FechaPago = Fecha.AddDays(1), Monto = 10m });

            // The update sets Monto to 12 and adds a cheque number.
            Assert.Equal(1, datos.Modificar(new CuentaPorPagarMedioPago { IdCuentaPorPagarMedioPago = 9062, IdCuentaPorPagar = 9061, IdMedioPago = "03", FechaPago = Fecha.AddDays(1), Monto = 12m, NumeroCheque = "CH-2" }));
            CuentaPorPagarMedioPago leido = datos.Obtener(new CuentaPorPagarMedioPago { IdCuentaPorPagarMedioPago = 9062 });
            Assert.Equal(new object[] { 12m, "CH-2", Fecha.AddDays(1) }, new object[] { leido.Monto, leido.NumeroCheque, leido.FechaPago });
            Assert.Equal(2, datos.ObtenerTodos().Count(m => m.IdCuentaPorPagar == 9061));
            // This asserts the order 9061, 9062 without sorting.
            Assert.Equal(new[] { 9061, 9062 }, datos.Consultar(new CuentaPorPagarMedioPago { IdCuentaPorPagar = 9061 }).Select(m => m.IdCuentaPorPagarMedioPago));
            // The filter is midnight of 2009-08-11, and it matches 9062, whose FechaPago is 11:00
            // that day.
            Assert.Equal(new[] { 9062 }, datos.Consultar(new CuentaPorPagarMedioPago { FechaPago = new DateTime(2009, 8, 11) }).Select(m => m.IdCuentaPorPagarMedioPago));
            Assert.Contains(datos.Consultar(new CuentaPorPagarMedioPago()), m => m.IdCuentaPorPagarMedioPago == 9061);

            Assert.Equal(1, datos.Eliminar(new CuentaPorPagarMedioPago { IdCuentaPorPagarMedioPago = 9061 }));
            Assert.False(datos.Existe(new CuentaPorPagarMedioPago { IdCuentaPorPagarMedioPago = 9061 }));
        }

        [Fact]
        public void Pago_se_guarda_cambia_y_consulta_con_su_proveedor()
        {
            PagoAccesoDatos datos = new PagoAccesoDatos();
            ComprasTests.GuardarProveedor(9071, "Distribuidora Sur");
            // Both supplier names contain "Sur": "Distribuidora Sur" ends with it and "Sur Ltda"
            // starts with it.
            ComprasTests.GuardarProveedor(9072, "Sur Ltda");
            Assert.Equal(1, datos.Insertar(new Pago { IdPago = 9071, Login = "ana", IdProveedor = 9071, IdCaja = 9071, FechaRegistro = Fecha, Monto = 60m, Estado = "A" }));
            datos.Insertar(new Pago { IdPago = 9072, Login = "beto", IdProveedor = 9072, IdCaja = 9071, FechaRegistro = Fecha, Monto = 20m, Estado = "A" });
            // This applies payment 9072 to account 9071, so filtering payments by that account
            // finds 9072.
            new PagoCuentaPorPagarAccesoDatos().Insertar(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9071, IdPago = 9072, IdCuentaPorPagar = 9071, MontoPagado = 20m });

            // Modificar leaves Estado as it was.
            Assert.Equal(1, datos.Modificar(new Pago { IdPago = 9072, Login = "beto", IdProveedor = 9072, IdCaja = 9072, FechaRegistro = Fecha, Monto = 20m, Vuelto = 5m, Estado = "N" }));
            Pago leido = datos.Obtener(new Pago { IdPago = 9072 });
            // IdCaja and Vuelto take the new values 9072 and 5. Estado stays "A" although "N" was
            // sent.
            Assert.Equal(new object[] { 9072, 5m, "A" }, new object[] { leido.IdCaja, leido.Vuelto, leido.Estado });
            Assert.Equal(2, datos.ObtenerTodos().Count(p => p.IdPago == 9071 || p.IdPago == 9072));
            // Filtering by supplier 9071 returns only payment 9071.
            Assert.Equal(new int?[] { 9071 }, datos.Consultar(new Pago { IdProveedor = 9071 }).Select(p => p.IdPago));
            // The account payable matches the payments applied to it.
            Assert.Equal(new int?[] { 9072 }, datos.Consultar(new Pago { IdCuentaPorPagar = 9071 }).Select(p => p.IdPago));
            Assert.Contains(datos.Consultar(new Pago()), p => p.IdPago == 9071);

            // With the supplier's name: it matches as an ending, as the method builds it; newest first.
            var conProveedor = datos.ConsultarConDetalla(new Pago { Proveedor = new Proveedor { Nombre = "Sur" } });
            // "Sur" finds 9071 only, because "Sur Ltda" does not end with "Sur".
            Assert.Equal(new int?[] { 9071 }, conProveedor.Select(p => p.IdPago).Where(id => id == 9071 || id == 9072));
            Assert.Equal("Distribuidora Sur", conProveedor.Single(p => p.IdPago == 9071).Proveedor.Nombre);
            // With a trailing % from the caller, "Sur Ltda" matches as well, and both payments
            // come back with 9072 ahead of 9071.
            Assert.Equal(new int?[] { 9072, 9071 }, datos.ConsultarConDetalla(new Pago { Proveedor = new Proveedor { Nombre = "Sur%" } })
                .Select(p => p.IdPago).Where(id => id == 9071 || id == 9072));
            // "an%" matches login "ana". Payment 9072 is also excluded by its cash register, which
            // Modificar changed to 9072.
            Assert.Equal(new int?[] { 9071 }, datos.ConsultarConDetalla(new Pago { IdCaja = 9071, Login = "an%", Estado = "A" }).Select(p => p.IdPago));
            Assert.Contains(datos.ConsultarConDetalla(new Pago()), p => p.IdPago == 9072);

            Assert.Equal(1, datos.Eliminar(new Pago { IdPago = 9071 }));
            // Existe is false after a delete that reported 1 row.
            Assert.False(datos.Existe(new Pago { IdPago = 9071 }));
        }

        [Fact]
        public void PagoCuentaPorPagar_se_guarda_y_consulta_con_su_compra()
        {
            PagoCuentaPorPagarAccesoDatos datos = new PagoCuentaPorPagarAccesoDatos();
            GuardarCuenta(9081, 9081, 9081, 100m, "P");
            // Account 9082 has no purchase. Account 9089 is never created.
            GuardarCuenta(9082, 9081, null, 50m, "P");
            Assert.Equal(1, datos.Insertar(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9081, IdPago = 9081, IdCuentaPorPagar = 9081, SaldoInicial = 100m, MontoPagado = 40m, SaldoFinal = 60m }));
            datos.Insertar(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9082, IdPago = 9081, IdCuentaPorPagar = 9082, SaldoFinal = 0m });
            // Row 9083 points to the absent account 9089, so it is the row Consultar later leaves
            // out.
            datos.Insertar(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9083, IdPago = 9082, IdCuentaPorPagar = 9089, SaldoFinal = 0m });

            // The amount paid goes to the procedure as MontoCobrado.
            Assert.Equal(1, datos.Modificar(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9081, IdPago = 9081, IdCuentaPorPagar = 9081, SaldoInicial = 100m, MontoPagado = 45m, Interes = 2m, SaldoFinal = 57m }));
            PagoCuentaPorPagar leido = datos.Obtener(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9081 });
            // The values read back are 45 paid, 2 interest and a final balance of 57.
            Assert.Equal(new object[] { 45m, 2m, 57m }, new object[] { leido.MontoPagado, leido.Interes, leido.SaldoFinal });
            Assert.Equal(3, datos.ObtenerTodos().Count(p => p.IdPagoCuentaPorPagar >= 9081 && p.IdPagoCuentaPorPagar <= 9083));
            // Payment 9081 was applied to two accounts. The ids are sorted before they are
            // compared.
            Assert.Equal(new int?[] { 9081, 9082 }, datos.Consultar(new PagoCuentaPorPagar { IdPago = 9081 }).Select(p => p.IdPagoCuentaPorPagar).OrderBy(id => id));
            // A final balance of 0 picks 9082 among payment 9081's rows.
            Assert.Equal(new int?[] { 9082 }, datos.Consultar(new PagoCuentaPorPagar { IdPago = 9081, SaldoFinal = 0m }).Select(p => p.IdPagoCuentaPorPagar));
            // A payment applied to an account payable that does not exist is left out.
            Assert.Empty(datos.Consultar(new PagoCuentaPorPagar { IdPago = 9082 }));
            // An empty filter lists the applications, including 9081.
            Assert.Contains(datos.Consultar(new PagoCuentaPorPagar()), p => p.IdPagoCuentaPorPagar == 9081);

            Assert.Equal(1, datos.Eliminar(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9082 }));
            Assert.False(datos.Existe(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9082 }));
        }

        [Fact]
        public void PagoMedioPago_se_guarda_y_consulta_por_pago()
        {
            PagoMedioPagoAccesoDatos datos = new PagoMedioPagoAccesoDatos();
            Assert.Equal(1, datos.Insertar(new PagoMedioPago { IdPagoMedioPago = 9091, IdPago = 9091, IdMedioPago = "01", FechaPago = Fecha, Monto = 60m }));
            datos.Insertar(new PagoMedioPago { IdPagoMedioPago = 9092, IdPago = 9091, IdMedioPago = "02", FechaPago = Fecha, Monto = 40m });
            // 9093 uses the same method "02" and amount as 9092 but belongs to payment 9092.
            datos.Insertar(new PagoMedioPago { IdPagoMedioPago = 9093, IdPago = 9092, IdMedioPago = "02", FechaPago = Fecha, Monto = 40m });

            // The update adds the last four digits and a voucher number to 9092.
            Assert.Equal(1, datos.Modificar(new PagoMedioPago { IdPagoMedioPago = 9092, IdPago = 9091, IdMedioPago = "02", FechaPago = Fecha, Monto = 40m, Ultimos4Digitos = "1111", Comprobante = "T-1" }));
            PagoMedioPago leido = datos.Obtener(new PagoMedioPago { IdPagoMedioPago = 9092 });
            Assert.Equal(new object[] { "1111", "T-1", 9091 }, new object[] { leido.Ultimos4Digitos, leido.Comprobante, leido.IdPago });
            Assert.Equal(3, datos.ObtenerTodos().Count(m => m.IdPago == 9091 || m.IdPago == 9092));
            // Payment 9091's two means of payment come back in id order without sorting.
            Assert.Equal(new[] { 9091, 9092 }, datos.Consultar(new PagoMedioPago { IdPago = 9091 }).Select(m => m.IdPagoMedioPago));
            // The three filters combine, so 9093 is excluded by its IdPago although its method and
            // amount match.
            Assert.Equal(new[] { 9092 }, datos.Consultar(new PagoMedioPago { IdPago = 9091, IdMedioPago = "02", Monto = 40m }).Select(m => m.IdPagoMedioPago));
            Assert.Contains(datos.Consultar(new PagoMedioPago()), m => m.IdPagoMedioPago == 9093);

            Assert.Equal(1, datos.Eliminar(new PagoMedioPago { IdPagoMedioPago = 9091 }));
            // Existe is false once 9091 is deleted.
            Assert.False(datos.Existe(new PagoMedioPago { IdPagoMedioPago = 9091 }));
        }

        [Fact]
        public void Lo_que_no_esta_no_se_encuentra()
        {
            // A missing key gives null, Existe false and 0 changed rows.
            Assert.Null(new ProveedorAccesoDatos().Obtener(new Proveedor { IdProveedor = 9999 }));
            // Purchases, purchase items and purchase means of payment answer for an absent key the
            // same way as the payment classes.
            Assert.Null(new CompraAccesoDatos().Obtener(new Compra { IdCompra = 9999 }));
            Assert.Null(new CompraItemAccesoDatos().Obtener(new CompraItem { IdCompra = 9999, IdItem = 9999 }));
            Assert.False(new CompraMedioPagoAccesoDatos().Existe(new CompraMedioPago { IdCompraMedioPago = 9999 }));
            Assert.Null(new CuentaPorPagarAccesoDatos().Obtener(new CuentaPorPagar { IdCuentaPorPagar = 9999 }));
            Assert.Null(new CuentaPorPagarMedioPagoAccesoDatos().Obtener(new CuentaPorPagarMedioPago { IdCuentaPorPagarMedioPago = 9999 }));
            Assert.Null(new PagoAccesoDatos().Obtener(new Pago { IdPago = 9999 }));
            Assert.Null(new PagoCuentaPorPagarAccesoDatos().Obtener(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9999 }));
            Assert.Null(new PagoMedioPagoAccesoDatos().Obtener(new PagoMedioPago { IdPagoMedioPago = 9999 }));
            // new int[8] is eight zeros, one for each call below, so every Eliminar and Modificar
            // on key 9999 reports 0 rows.
            Assert.Equal(new int[8], new[]
            {
                new ProveedorAccesoDatos().Eliminar(new Proveedor { IdProveedor = 9999 }),
                new CompraAccesoDatos().Eliminar(new Compra { IdCompra = 9999 }),
                new CompraMedioPagoAccesoDatos().Modificar(new CompraMedioPago { IdCompraMedioPago = 9999 }),
                new CuentaPorPagarAccesoDatos().Modificar(new CuentaPorPagar { IdCuentaPorPagar = 9999 }),
                new CuentaPorPagarMedioPagoAccesoDatos().Eliminar(new CuentaPorPagarMedioPago { IdCuentaPorPagarMedioPago = 9999 }),
                new PagoAccesoDatos().Modificar(new Pago { IdPago = 9999 }),
                new PagoCuentaPorPagarAccesoDatos().Modificar(new PagoCuentaPorPagar { IdPagoCuentaPorPagar = 9999 }),
                new PagoMedioPagoAccesoDatos().Eliminar(new PagoMedioPago { IdPagoMedioPago = 9999 })
            });

            // A filter that matches nothing gives an empty list; the reports, no rows.
            Assert.Empty(new CompraAccesoDatos().Consultar("CE-9999"));
            // The date range covers all of 2009, and the code "NO-9999" matches no purchase.
            Assert.Empty(new CompraAccesoDatos().ReporteComprasEnviadasHacienda(new DateTime(2009, 1, 1), new DateTime(2009, 12, 31), "NO-9999"));
            // The report methods return a DataSet whose first table has no rows; they do not
            // return null.
            Assert.Equal(0, new CompraAccesoDatos().ReporteCompra(9999).Tables[0].Rows.Count);
            Assert.Equal(0, new CompraItemAccesoDatos().CompraItem(9999).Tables[0].Rows.Count);
            // A payment with no means of payment gives an empty list.
            Assert.Empty(new PagoMedioPagoAccesoDatos().Consultar(new PagoMedioPago { IdPago = 9999 }));
        }
    }
}
