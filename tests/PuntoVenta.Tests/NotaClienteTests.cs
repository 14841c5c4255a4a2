/*
 * Tests the data access classes for customer notes and note lines against a shared database by
 * checking the row counts and values that insert, update, lookup, filtered query and delete
 * return. Each test uses its own block of ids (75xx, 76xx, 77xx), so no test matches another's
 * keys or filters. The first test seeds a client and an invoice before its notes because the
 * detail query takes the invoice's total, currency and exchange rate.
 */
using System;
using System.Linq;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Customer credit and debit notes and their lines, through their data access classes.
    /// </summary>
    public class NotaClienteTests
    {
        /// <summary>
        /// One fixed timestamp, so no stored value depends on the clock.
        /// </summary>
        private static readonly DateTime Fecha = new DateTime(2007, 4, 2, 9, 30, 0);

        /// <summary>
        /// Sets only the key, the invoice and both dates; every other field stays null.
        /// </summary>
        private static NotaCliente Nota(int id, int idFactura)
        {
            return new NotaCliente { IdNotaCliente = id, IdFactura = idFactura, FechaRegistro = Fecha, InformacionReferenciaFechaEmision = Fecha };
        }

        private static NotaClienteItem Linea(int idNota, int item, int numeroLinea, int idFactura)
        {
            return new NotaClienteItem { IdNotaCliente = idNota, Item = item, NumeroLinea = numeroLinea, IdFactura = idFactura, IdBodega = 1, Cantidad = 2m, Total = 20m, Cabys = "2233" };
        }

        [Fact]
        public void NotaCliente_se_guarda_cambia_y_consulta_con_su_factura()
        {
            // The note below takes this client as IdCliente, and the invoice supplies total 75,
            // USD and exchange rate 500 to the detail query.
            BaseDatos.Cliente(7501, "Fer");
            new FacturaAccesoDatos().Insertar(new Factura { IdFactura = 7501, Numero = 75, FechaRegistro = Fecha, Total = 75m, Moneda = "USD", TipoCambioCompra = 500m });
            NotaClienteAccesoDatos datos = new NotaClienteAccesoDatos();
            NotaCliente nota = Nota(7501, 7501);
            nota.IdCliente = 7501;
            nota.TipoComprobanteElectronico = "03";
            nota.Total = 60m;
            nota.Estado = "01";
            nota.PedienteEnviarHacienda = true;
            nota.Observaciones = "Devolución parcial";
            // Insertar returns the affected row count, which is 1 for a new key.
            Assert.Equal(1, datos.Insertar(nota));
            // A note with no total, state or remarks: the detail fills them in.
            NotaCliente anulacion = Nota(7502, 7501);
            anulacion.InformacionReferenciaTipoDocumento = "01";
            anulacion.InformacionReferenciaCodigo = "04";
            datos.Insertar(anulacion);

            // Only the state and the pending flag change, and the read below shows that total 60
            // and client 7501 are kept.
            nota.Estado = "02";
            nota.PedienteEnviarHacienda = false;
            Assert.Equal(1, datos.Modificar(nota));
            NotaCliente leida = datos.Obtener(new NotaCliente { IdNotaCliente = 7501 });
            Assert.Equal(new object[] { "02", false, 60m, 7501 }, new object[] { leida.Estado, leida.PedienteEnviarHacienda, leida.Total, leida.IdCliente });
            // The plain listing returns stored values, so the note saved without a total reads
            // null here, although its detail shows 75.
            Assert.Contains(datos.ObtenerTodos(), n => n.IdNotaCliente == 7502 && n.Total == null);
            // "PARCIAL" matched "Devolución parcial", so this filter ignores case and matches part
            // of the text.
            Assert.Equal(new int?[] { 7501 }, datos.Consultar(new NotaCliente { IdFactura = 7501, Observaciones = "PARCIAL" }).Select(n => n.IdNotaCliente));

            // Both notes of invoice 7501 come back, and the check expects 7502 before 7501.
            Assert.Equal(new int?[] { 7502, 7501 }, datos.ConsultarConDetalle(new NotaCliente { IdFactura = 7501 }).Select(n => n.IdNotaCliente));
            NotaCliente detalle = datos.ConsultarConDetalle(new NotaCliente { IdNotaCliente = 7502 }).Single();
            // Total, currency and exchange rate equal the invoice's values, and the stored
            // reference type "01" and code "04" pass through unchanged.
            Assert.Equal(new object[] { 75m, "02", "03", "Anulación de la factura", "01", "04", "USD", 500m },
                new object[] { detalle.Total, detalle.Estado, detalle.TipoComprobanteElectronico, detalle.Observaciones, detalle.InformacionReferenciaTipoDocumento,
                    detalle.InformacionReferenciaCodigo, detalle.Moneda, detalle.TipoCambioCompra });

            Assert.Equal(1, datos.Eliminar(new NotaCliente { IdNotaCliente = 7502 }));
            Assert.False(datos.Existe(new NotaCliente { IdNotaCliente = 7502 }));
        }

        [Fact]
        public void NotaClienteItem_lineas_de_una_nota()
        {
            NotaClienteItemAccesoDatos datos = new NotaClienteItemAccesoDatos();
            // Insertar reports one row even though no note or invoice with these ids was inserted
            // first.
            Assert.Equal(1, datos.Insertar(Linea(7601, 7601, 1, 7601)));
            datos.Insertar(Linea(7601, 7602, 2, 7601));
            datos.Insertar(Linea(7602, 7601, 1, 7602));

            // Modificar changes the warehouse and the amounts, not the line number.
            NotaClienteItem cambio = Linea(7601, 7602, 9, 7601);
            cambio.IdBodega = 3;
            cambio.Cantidad = 4m;
            // The row is found by note 7601 and item 7602, and the read below still gives line
            // number 2 although 9 was passed.
            Assert.Equal(1, datos.Modificar(cambio));
            NotaClienteItem leida = datos.Obtener(new NotaClienteItem { IdNotaCliente = 7601, Item = 7602 });
            Assert.Equal(new object[] { 7602, 3, 4m, 2, "2233" }, new object[] { leida.Item, leida.IdBodega, leida.Cantidad, leida.NumeroLinea, leida.Cabys });
            Assert.True(datos.Existe(new NotaClienteItem { IdNotaCliente = 7601, Item = 7601 }));
            Assert.Contains(datos.ObtenerTodos(), l => l.IdNotaCliente == 7602 && l.Item == 7601);

            // The items are sorted, so the check holds in whatever order Consultar returns them.
            Assert.Equal(new[] { 7601, 7602 }, datos.Consultar(new NotaClienteItem { IdNotaCliente = 7601 }).Select(l => l.Item).OrderBy(i => i));
            Assert.Equal(new int?[] { 7602 }, datos.Consultar(new NotaClienteItem { NumeroLinea = 1, IdFactura = 7602 }).Select(l => l.IdNotaCliente));

            Assert.Equal(1, datos.Eliminar(new NotaClienteItem { IdNotaCliente = 7601, Item = 7601 }));
            Assert.False(datos.Existe(new NotaClienteItem { IdNotaCliente = 7601, Item = 7601 }));
        }

        [Fact]
        public void Filtros_nulos_y_lo_que_no_esta()
        {
            NotaClienteAccesoDatos notas = new NotaClienteAccesoDatos();
            notas.Insertar(Nota(7701, 7701));
            NotaClienteItemAccesoDatos lineas = new NotaClienteItemAccesoDatos();
            lineas.Insertar(Linea(7701, 7701, 1, 7701));

            // Null filters match every row; a missing key gives null, false, 0 or nothing.
            Assert.Contains(notas.Consultar(new NotaCliente()), n => n.IdNotaCliente == 7701);
            Assert.Contains(notas.ConsultarConDetalle(new NotaCliente()), n => n.IdNotaCliente == 7701);
            Assert.Contains(lineas.Consultar(new NotaClienteItem()), l => l.IdNotaCliente == 7701);
            // Id 7999 is never inserted, so each call on it finds no row.
            Assert.Null(notas.Obtener(new NotaCliente { IdNotaCliente = 7999 }));
            Assert.Equal(0, notas.Modificar(Nota(7999, 7701)));
            Assert.Equal(0, notas.Eliminar(new NotaCliente { IdNotaCliente = 7999 }));
            Assert.Empty(notas.Consultar(new NotaCliente { IdFactura = 7701, Estado = "99" }));
            // Note 7701 never set the pending flag, so filtering on true finds nothing.
            Assert.Empty(notas.ConsultarConDetalle(new NotaCliente { IdFactura = 7701, PedienteEnviarHacienda = true }));
            Assert.Null(lineas.Obtener(new NotaClienteItem { IdNotaCliente = 7701, Item = 7999 }));
            Assert.Equal(0, lineas.Modificar(Linea(7999, 7701, 1, 7701)));
            Assert.Equal(0, lineas.Eliminar(new NotaClienteItem { IdNotaCliente = 7999, Item = 7701 }));
            // Zero is a real filter value, not an absent one, and the only line of note 7701 is
            // number 1.
            Assert.Empty(lineas.Consultar(new NotaClienteItem { IdNotaCliente = 7701, NumeroLinea = 0 }));
        }
    }
}
