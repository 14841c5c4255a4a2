/*
 * Tests for the data access classes of suppliers, purchases, purchase lines and purchase means of
 * payment. Two helpers store suppliers and purchases with fixed values, and a third writes voucher
 * confirmations straight to the database, as no library class does. The supplier tests cover the
 * stored table and two lists built from confirmations. The purchase tests cover the record cycle,
 * the searches by entity and by text, and two reports. Ids are kept within each test's own range
 * because the database is shared.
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
    /// Suppliers, purchases, their reports, lines and means of payment, through their data access classes.
    /// </summary>
    public class ComprasTests
    {
        /// <summary>
        /// Stores an active supplier; the identification is null unless given.
        /// </summary>
        internal static void GuardarProveedor(int id, string nombre, string identificacion = null)
        {
            new ProveedorAccesoDatos().Insertar(new Proveedor { IdProveedor = id, Nombre = nombre, Identificacion = identificacion, Estado = true });
        }

        /// <summary>
        /// Stores a purchase and returns the rows inserted. ClaveCEOrigen is "CE-" plus the id, so
        /// the text search can find it. EstadoHacienda defaults to "04", the state the
        /// sent-to-authority report keeps; the test gives 9024 "01" and expects it left out.
        /// </summary>
        internal static int GuardarCompra(int id, int idProveedor, DateTime fecha, decimal total, string estadoHacienda = "04")
        {
            return new CompraAccesoDatos().Insertar(new Compra
            {
                IdCompra = id, IdProveedor = idProveedor, FechaRegistro = fecha, ModoPago = "01", SubTotal = total, Total = total,
                Estado = "02", EstadoHacienda = estadoHacienda, GenerarFacturaCompra = true, Moneda = "CRC", TipoCambioCompra = 1,
                TipoConfirmacionComprobanteElectronico = "05",
                ClaveCEOrigen = "CE-" + id
            });
        }

        /// <summary>
        /// Checks insert, update, read, filtered search and delete for suppliers.
        /// </summary>
        [Fact]
        public void Proveedor_se_guarda_cambia_consulta_y_borra()
        {
            ProveedorAccesoDatos datos = new ProveedorAccesoDatos();
            Assert.Equal(1, datos.Insertar(new Proveedor
            {
                IdProveedor = 9001, Nombre = "Distribuidora Coronado", TipoIdentificacion = "02", Telefono = "22009001", Estado = true, IdDistrito = 3, OtrasSennas = "Frente al parque"
            }));
            datos.Insertar(new Proveedor { IdProveedor = 9002, Nombre = "Ferretería Norte", Identificacion = "3101009002", Estado = true });

            // The update renames supplier 9002 and sets Estado to false; ObtenerTodos then shows
            // both changes.
            Assert.Equal(1, datos.Modificar(new Proveedor { IdProveedor = 9002, Nombre = "Ferretería Norte SA", Identificacion = "3101009002", Estado = false }));
            Proveedor leido = datos.Obtener(new Proveedor { IdProveedor = 9001 });
            Assert.Equal(new object[] { "Distribuidora Coronado", "02", "22009001", true, 3, "Frente al parque" },
                new object[] { leido.Nombre, leido.TipoIdentificacion, leido.Telefono, leido.Estado, leido.IdDistrito, leido.OtrasSennas });
            Assert.Contains(datos.ObtenerTodos(), p => p.IdProveedor == 9002 && p.Nombre == "Ferretería Norte SA" && p.Estado == false);
            // Text filters are like as given: the caller puts the wildcards; null filters are left out.
            Assert.Equal(new int?[] { 9001 }, datos.Consultar(new Proveedor { Nombre = "%CORONA%", Estado = true }).Select(p => p.IdProveedor));
            // With no wildcards the name must match whole, so part of a name finds nothing.
            Assert.Empty(datos.Consultar(new Proveedor { Nombre = "Coronado" }));
            Assert.Equal(new int?[] { 9002 }, datos.Consultar(new Proveedor { Identificacion = "3101009002" }).Select(p => p.IdProveedor));
            Assert.Contains(datos.Consultar(new Proveedor()), p => p.IdProveedor == 9001); // null filters match all

            Assert.Equal(1, datos.Eliminar(new Proveedor { IdProveedor = 9002 }));
            Assert.False(datos.Existe(new Proveedor { IdProveedor = 9002 }));
        }

        /// <summary>A confirmed voucher: no class of the library writes that table.</summary>
        private static void GuardarConfirmacion(int id, string identificacionProveedor, string nombreProveedor, string receptorIdentificacion, string receptorNombre)
        {
            // A confirmation confirms a voucher: an id and key of its own, which no stored voucher has.
            BaseDatos.Ejecutar("insert into ConfirmacionComprobanteElectronico (IdConfirmacionComprobanteElectronico, IdComprobanteElectronico, Clave, IdentificacionProveedor, NombreProveedor, ReceptorIdentificacion, ReceptorNombre) "
                + "values (@Id, @IdComprobante, @Clave, @IdentificacionProveedor, @NombreProveedor, @ReceptorIdentificacion, @ReceptorNombre)",
                ("Id", id), ("IdComprobante", id), ("Clave", "K" + id), ("IdentificacionProveedor", identificacionProveedor), ("NombreProveedor", nombreProveedor),
                ("ReceptorIdentificacion", receptorIdentificacion), ("ReceptorNombre", receptorNombre));
        }

        /// <summary>
        /// Supplier 9061 comes back under the name on its two confirmations, and they give it a
        /// single row. A confirmation whose identification matches no supplier becomes its own row.
        /// Suppliers with no matching confirmation keep their stored names, and the list is sorted
        /// by name.
        /// </summary>
        [Fact]
        public void Proveedores_segun_confirmacion_de_comprobantes_prefieren_el_nombre_del_comprobante()
        {
            // Only identifications starting "310100906" are checked, so rows from other tests do
            // not matter.
            ProveedorAccesoDatos datos = new ProveedorAccesoDatos();
            GuardarProveedor(9061, "Distribuidora Sol", "3101009061");
            GuardarProveedor(9062, "Ferreteria Luna", "3101009062");
            GuardarProveedor(9063, "Panaderia Norte", "3101009069");
            GuardarConfirmacion(9061, "3101009061", "Distribuidora Sol S.A.", null, null);
            GuardarConfirmacion(9062, "3101009065", "Importadora Mar", null, null);
            GuardarConfirmacion(9063, "3101009061", "Distribuidora Sol S.A.", null, null);

            // Twice: the batch drops its temporary table before it creates it.
            for (int vez = 0; vez < 2; vez++)
                Assert.Equal(new[] { "Distribuidora Sol S.A. 3101009061", "Ferreteria Luna 3101009062", "Importadora Mar 3101009065", "Panaderia Norte 3101009069" },
                    datos.ObtenerProveedorSegunConfirmacionComprobantes().Where(p => p.Identificacion?.StartsWith("310100906") == true).Select(p => p.Nombre + " " + p.Identificacion));
        }

        /// <summary>
        /// Lists the receivers of the confirmations: the two 3102009065 confirmations give a single
        /// row, sorted by name.
        /// </summary>
        [Fact]
        public void Receptores_segun_confirmacion_de_comprobantes()
        {
            ProveedorAccesoDatos datos = new ProveedorAccesoDatos();
            GuardarConfirmacion(9064, null, null, "3102009064", "Soda Central");
            GuardarConfirmacion(9065, null, null, "3102009065", "Hotel Playa");
            GuardarConfirmacion(9066, null, null, "3102009065", "Hotel Playa");

            // The second call must return the same list as the first.
            for (int vez = 0; vez < 2; vez++)
                Assert.Equal(new[] { "Hotel Playa 3102009065", "Soda Central 3102009064" },
                    datos.ObtenerReceptoresSegunConfirmacionComprobantes().Where(p => p.Identificacion?.StartsWith("310200906") == true).Select(p => p.Nombre + " " + p.Identificacion));
        }

        /// <summary>
        /// Checks save, read, update, search by entity and by text, and delete for purchases.
        /// </summary>
        [Fact]
        public void Compra_se_guarda_cambia_consulta_y_borra()
        {
            CompraAccesoDatos datos = new CompraAccesoDatos();
            GuardarProveedor(9011, "Proveedor de compras");
            Assert.Equal(1, GuardarCompra(9011, 9011, new DateTime(2009, 2, 3, 9, 15, 0), 113m));
            // Supplier 9012 is never stored, yet the purchase is saved and can be found.
            GuardarCompra(9012, 9012, new DateTime(2009, 2, 4, 16, 0, 0), 50m);

            // Modificar takes the whole entity, so the stored row is read first and only two
            // fields are changed.
            Compra leida = datos.Obtener(new Compra { IdCompra = 9011 });
            leida.ModoPago = "02";
            leida.DiasVencimiento = 15m;
            Assert.Equal(1, datos.Modificar(leida));
            leida = datos.Obtener(new Compra { IdCompra = 9011 });
            // Fields that were not touched keep the values written by GuardarCompra.
            Assert.Equal(new object[] { "02", 15m, 113m, "CE-9011", true, "05" },
                new object[] { leida.ModoPago, leida.DiasVencimiento, leida.Total, leida.ClaveCEOrigen, leida.GenerarFacturaCompra, leida.TipoConfirmacionComprobanteElectronico });
            // With null, 9012 (4 Feb) comes before 9011 (3 Feb).
            Assert.Equal(new[] { 9012, 9011 }, datos.ObtenerTodos(null).Select(c => c.IdCompra).Where(id => id == 9011 || id == 9012));
            // With "1" the result holds exactly one purchase, whereas with "abc" it still includes
            // 9011.
            Assert.Single(datos.ObtenerTodos("1"));
            Assert.Contains(datos.ObtenerTodos("abc"), c => c.IdCompra == 9011 && c.TipoConfirmacionComprobanteElectronico == "05");
            // The procedure search: by supplier, by the day of a date (any hour), and by amount.
            Assert.Equal(new[] { 9011 }, datos.Consultar(new Compra { IdProveedor = 9011 }).Select(c => c.IdCompra));
            // Midnight of 4 February finds 9012, which was stored at 16:00 that day.
            Assert.Equal(new[] { 9012 }, datos.Consultar(new Compra { FechaRegistro = new DateTime(2009, 2, 4) }).Select(c => c.IdCompra));
            Assert.Equal(new[] { 9011 }, datos.Consultar(new Compra { IdProveedor = 9011, Total = 113m, ModoPago = "02" }).Select(c => c.IdCompra));
            // Supplier 9011's purchase totals 113, so asking for 50 finds nothing.
            Assert.Empty(datos.Consultar(new Compra { IdProveedor = 9011, Total = 50m }));
            // The text search finds the purchase by its ClaveCEOrigen.
            Assert.Equal(new[] { 9011 }, datos.Consultar("CE-9011").Select(c => c.IdCompra));
            Assert.Contains(datos.Consultar(new Compra()), c => c.IdCompra == 9012);
            // A null text, like an empty entity, does not filter.
            Assert.Contains(datos.Consultar((string)null), c => c.IdCompra == 9012);

            Assert.Equal(1, datos.Eliminar(new Compra { IdCompra = 9012 }));
            Assert.False(datos.Existe(new Compra { IdCompra = 9012 }));
        }

        /// <summary>
        /// Stores six purchases around June 2009 and two lines for 9021, then checks the
        /// sent-to-authority report and the single-purchase report.
        /// </summary>
        [Fact]
        public void Reportes_de_compras_enviadas_a_hacienda_y_de_una_compra()
        {
            CompraAccesoDatos datos = new CompraAccesoDatos();
            GuardarProveedor(9021, "Lácteos del Valle", "3101009021");
            GuardarProveedor(9022, "Granos Unidos", "3101009022");
            GuardarCompra(9021, 9021, new DateTime(2009, 6, 1, 8, 0, 0), 200m);
            // At 23:30 on the last day: the end bound covers the whole day.
            GuardarCompra(9022, 9021, new DateTime(2009, 6, 30, 23, 30, 0), 80m); // late on the last day: in
            GuardarCompra(9023, 9022, new DateTime(2009, 6, 15), 40m);
            GuardarCompra(9024, 9021, new DateTime(2009, 6, 16), 90m, estadoHacienda: "01"); // not accepted: out
            GuardarCompra(9025, 9021, new DateTime(2009, 7, 1), 70m); // after the range: out
            GuardarCompra(9026, 9021, new DateTime(2009, 6, 17), 0m); // no total: out
            CompraItemAccesoDatos lineas = new CompraItemAccesoDatos();
            // A taxed line: 100 plus 13% tax gives 113.
            lineas.Insertar(new CompraItem { IdCompra = 9021, IdCompraItem = 1, IdItem = 9021, Cantidad = 1m, SubTotal = 100m, ImpuestoPorcentaje = 13m, ImpuestoMonto = 13m, Total = 113m });
            // A line at 0% tax, which the report sums as exempt.
            lineas.Insertar(new CompraItem { IdCompra = 9021, IdCompraItem = 2, IdItem = 9022, Cantidad = 1m, SubTotal = 50m, ImpuestoPorcentaje = 0m, ImpuestoMonto = 0m, Total = 50m });

            // A time on the start bound leaves its day in.
            var enviadas = datos.ReporteComprasEnviadasHacienda(new DateTime(2009, 6, 1, 12, 0, 0), new DateTime(2009, 6, 30), null);
            Assert.Equal(new[] { 9021, 9022, 9023 }, enviadas.Select(c => c.IdCompra).OrderBy(id => id));
            // The report gives "08" for every purchase, even though each was stored with "05".
            Assert.All(enviadas, c => Assert.Equal("08", c.TipoConfirmacionComprobanteElectronico));
            // The supplier and the sums of the lines by tax rate; a purchase with no lines has none.
            Compra conLineas = enviadas.Single(c => c.IdCompra == 9021);
            // TotalGravada is the taxed line's 100, TotalExento the 0% line's 50, and
            // TotalImpuesto13 its 13 of tax. TotalImpuesto1 is null because no line has that rate.
            Assert.Equal(new object[] { "3101009021", "Lácteos del Valle", 100m, 50m, 13m, null },
                new object[] { conLineas.IdentificacionProveedor, conLineas.NombreProveedor, conLineas.TotalGravada, conLineas.TotalExento, conLineas.TotalImpuesto13, conLineas.TotalImpuesto1 });
            // 9023 has no lines, so its sums are null rather than 0.
            Assert.Null(enviadas.Single(c => c.IdCompra == 9023).TotalGravada);
            // The identification filter keeps only the purchases of supplier 9022.
            Assert.Equal(new[] { 9023 }, datos.ReporteComprasEnviadasHacienda(new DateTime(2009, 6, 1), new DateTime(2009, 6, 30), "3101009022")
                .Select(c => c.IdCompra));

            // One row for the purchase, joined to its supplier's name and identification.
            DataTable compra = datos.ReporteCompra(9023).Tables[0];
            Assert.Equal(1, compra.Rows.Count);
            Assert.Equal(new object[] { "Granos Unidos", "3101009022", 40m },
                new[] { compra.Rows[0]["NombreProveedor"], compra.Rows[0]["Identificacion"], compra.Rows[0]["Total"] });
            // With null every purchase comes back, so all six stored here are among the rows.
            Assert.Superset(new[] { 9021, 9022, 9023, 9024, 9025, 9026 }.ToHashSet(),
                datos.ReporteCompra(null).Tables[0].Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["IdCompra"])).ToHashSet());
        }

        /// <summary>
        /// Checks store, read, update, search and delete for purchase lines, and the join of a line
        /// to its item row.
        /// </summary>
        [Fact]
        public void CompraItem_se_guarda_y_consulta_con_su_articulo()
        {
            CompraItemAccesoDatos datos = new CompraItemAccesoDatos();
            // Only item 9031 gets an item row; 9039 has none.
            BaseDatos.Ejecutar("insert into Item (IdItem, Nombre, CodigoBarras, Cabys) values (@IdItem, @Nombre, @CodigoBarras, @Cabys)",
                ("IdItem", 9031), ("Nombre", "Clavos"), ("CodigoBarras", "7440009031"), ("Cabys", "4299"));
            Assert.Equal(1, datos.Insertar(new CompraItem
            {
                IdCompra = 9031, IdCompraItem = 1, IdItem = 9031, Cantidad = 10m, ImpuestoPorcentaje = 13m, Total = 113m, ActualizarDatos = true, CodigoBarras = "LINEA-1"
            }));
            datos.Insertar(new CompraItem { IdCompra = 9031, IdCompraItem = 2, IdItem = 9039, Cantidad = 1m, Total = 5m });
            datos.Insertar(new CompraItem { IdCompra = 9032, IdCompraItem = 1, IdItem = 9031, Cantidad = 3m, Total = 30m });

            // A line is updated by purchase and line id together.
            Assert.Equal(1, datos.Modificar(new CompraItem { IdCompra = 9031, IdCompraItem = 2, IdItem = 9039, Cantidad = 2m, Total = 10m }));
            // Obtener finds the line by purchase and item, and returns the line's own CodigoBarras
            // "LINEA-1".
            CompraItem linea = datos.Obtener(new CompraItem { IdCompra = 9031, IdItem = 9031 });
            Assert.Equal(new object[] { 1, 113m, "LINEA-1", true }, new object[] { linea.IdCompraItem, linea.Total, linea.CodigoBarras, linea.ActualizarDatos });
            Assert.Equal(3, datos.ObtenerTodos().Count(l => l.IdCompra == 9031 || l.IdCompra == 9032));
            // Consultar: newest purchase first, CodigoBarras the item's; a line with no item row comes back too.
            var lineas = datos.Consultar(new CompraItem { IdItem = 9031 });
            Assert.Equal(new int?[] { 9032, 9031 }, lineas.Select(l => l.IdCompra));
            // Consultar gives the item's barcode instead of the line's "LINEA-1".
            Assert.Equal("7440009031", lineas[1].CodigoBarras);
            Assert.Equal(new decimal?[] { 10m }, datos.Consultar(new CompraItem { IdCompra = 9031, IdItem = 9039 }).Select(l => l.Total));
            Assert.Contains(datos.Consultar(new CompraItem()), l => l.IdCompra == 9032);
            // Both lines of purchase 9031 come back, including the one with no item row.
            Assert.Equal(2, datos.CompraItem(9031).Tables[0].Rows.Count);

            // Deleted by purchase and line id, then checked by purchase and item.
            Assert.Equal(1, datos.Eliminar(new CompraItem { IdCompra = 9031, IdCompraItem = 2 }));
            Assert.False(datos.Existe(new CompraItem { IdCompra = 9031, IdItem = 9039 }));
        }

        /// <summary>
        /// Checks store, read, update and search for a purchase's means of payment.
        /// </summary>
        [Fact]
        public void CompraMedioPago_se_guarda_y_consulta_por_compra()
        {
            CompraMedioPagoAccesoDatos datos = new CompraMedioPagoAccesoDatos();
            Assert.Equal(1, datos.Insertar(new CompraMedioPago { IdCompraMedioPago = 9041, IdCompra = 9041, IdMedioPago = "01", Monto = 100m }));
            datos.Insertar(new CompraMedioPago { IdCompraMedioPago = 9042, IdCompra = 9041, IdMedioPago = "02", Monto = 13m });
            datos.Insertar(new CompraMedioPago { IdCompraMedioPago = 9043, IdCompra = 9042, IdMedioPago = "02", Monto = 7m });

            Assert.Equal(1, datos.Modificar(new CompraMedioPago { IdCompraMedioPago = 9042, IdCompra = 9041, IdMedioPago = "02", Monto = 13m, Ultimos4Digitos = "4321", Comprobante = "V-1" }));
            CompraMedioPago leido = datos.Obtener(new CompraMedioPago { IdCompraMedioPago = 9042 });
            Assert.Equal(new object[] { "4321", "V-1", 13m }, new object[] { leido.Ultimos4Digitos, leido.Comprobante, leido.Monto });
            Assert.Equal(3, datos.ObtenerTodos().Count(m => m.IdCompra == 9041 || m.IdCompra == 9042));
            Assert.Equal(new[] { 9041, 9042 }, datos.Consultar(new CompraMedioPago { IdCompra = 9041 }).Select(m => m.IdCompraMedioPago));
            // Means "02" and amount 7 must both match, which leaves out 9042's 13.
            Assert.Equal(new[] { 9043 }, datos.Consultar(new CompraMedioPago { IdMedioPago = "02", Monto = 7m }).Select(m => m.IdCompraMedioPago));
            Assert.Contains(datos.Consultar(new CompraMedioPago()), m => m.IdCompraMedioPago == 9041);

            // Eliminar returns 1, and Existe then no longer finds the deleted line.
            Assert.Equal(1, datos.Eliminar(new CompraMedioPago { IdCompraMedioPago = 9041 }));
            Assert.False(datos.Existe(new CompraMedioPago { IdCompraMedioPago = 9041 }));
        }
    }
}
