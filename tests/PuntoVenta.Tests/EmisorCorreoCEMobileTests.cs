/*
 * Exercises the data access classes for electronic-invoice issuers, the outgoing mail queue, and
 * the CE Mobile vouchers and their lines against the database. Each test keeps to its own id range
 * (12701–12741, and 12999 for keys that are never stored) so its rows do not collide with other
 * data. The Emisor and Correo helpers build fully filled entities that tests adjust before
 * inserting. The voucher test stores rows through the main ComprobanteElectronicoAccesoDatos,
 * fills the app-only columns with raw SQL through BaseDatos.Ejecutar, and then reads them through
 * CEAccesoDatos. Within each test the order matters: rows are inserted before they are modified,
 * queried and deleted.
 */
using System;
using System.Linq;
using AccesoDatos.Mobile;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Entidades.Mobile;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Issuers of electronic invoices, the mail queue, and the CE Mobile vouchers, lines and issuers
    /// (on the CE Mobile connection; its ComprobanteElectronico is the main table).
    /// </summary>
    public class EmisorCorreoCEMobileTests
    {
        /// <summary>
        /// Builds an issuer with every required field set. Identificacion is "3101" followed by the
        /// id, so 12701 gives "310112701" and each issuer gets a distinct one. The three key bytes
        /// let a test check that the byte array comes back unchanged.
        /// </summary>
        private static EmisorFacturaElectronica Emisor(int id, string nombre) => new EmisorFacturaElectronica
        {
            IdEmisorFacturaElectronica = id, TipoIdentificacion = "02", Identificacion = "3101" + id, NombreComercial = nombre, Telefono = 22223333,
            LlaveCriptograficaATV = new byte[] { 1, 2, 3 }, IdProvincia = 1, IdCanton = 101, IdDistrito = 10101, OtrasSennas = "Frente al parque"
        };

        /// <summary>
        /// The id is used both for the queue row and for its voucher. Every message shares invoice
        /// 12720 and issuer 12701, and that shared invoice is what the Consultar calls filter on.
        /// cc and pdf default to null, so a row can be stored with those columns empty.
        /// </summary>
        private static EnviarCorreo Correo(int id, string para, string estado, string cc = null, byte[] pdf = null) => new EnviarCorreo
        {
            IdEnviarCorreo = id, IdComprobanteElectronico = id, IdFactura = 12720, IdEmisorFacturaElectronica = 12701, Para = para, CC = cc, PDF = pdf, Texto = "Su factura", Estado = estado
        };

        [Fact]
        public void Emisor_se_guarda_cambia_consulta_y_borra()
        {
            EmisorFacturaElectronicaAccesoDatos datos = new EmisorFacturaElectronicaAccesoDatos();
            EmisorFacturaElectronica emisor = Emisor(12701, "Soda Central");
            emisor.Celular = "88889999";
            emisor.RegimenSimplificado = true;
            // Insertar returns the affected row count, which is 1 for a new row.
            Assert.Equal(1, datos.Insertar(emisor));
            // A second issuer lets the count and the name search tell rows apart.
            datos.Insertar(Emisor(12702, "Ferretería Sur"));

            emisor.NombreComercial = "Soda La Central";
            emisor.Web = "soda.cr";
            Assert.Equal(1, datos.Modificar(emisor));
            EmisorFacturaElectronica leido = datos.Obtener(new EmisorFacturaElectronica { IdEmisorFacturaElectronica = 12701 });
            // Telefono 22223333 was never changed, so it shows that Modificar keeps fields it was
            // given unchanged.
            Assert.Equal(new object[] { "Soda La Central", "88889999", "soda.cr", true, 22223333 }, new object[] { leido.NombreComercial, leido.Celular, leido.Web, leido.RegimenSimplificado, leido.Telefono });
            Assert.Equal(new byte[] { 1, 2, 3 }, leido.LlaveCriptograficaATV);
            // Integer division by 10 maps 12701 and 12702 to 1270. This counts only this test's
            // two issuers among any other rows in the table.
            Assert.Equal(2, datos.ObtenerTodos().Count(e => e.IdEmisorFacturaElectronica / 10 == 1270));
            // The trade name matches any part, whatever the case; an id of 0 any.
            Assert.Equal(new[] { 12702 }, datos.Consultar(new EmisorFacturaElectronica { NombreComercial = "FERRE" }).Select(e => e.IdEmisorFacturaElectronica));

            Assert.Equal(1, datos.Eliminar(new EmisorFacturaElectronica { IdEmisorFacturaElectronica = 12702 }));
            // After a delete that reported 1 row, Existe no longer finds the key.
            Assert.False(datos.Existe(new EmisorFacturaElectronica { IdEmisorFacturaElectronica = 12702 }));
        }

        [Fact]
        public void Emisor_de_CE_Mobile_se_guarda_cambia_y_se_lee()
        {
            // This is the CE Mobile class for the same issuer entity, with its own Obtener that
            // takes a plain id.
            EmisorAccesoDatos datos = new EmisorAccesoDatos();
            EmisorFacturaElectronica emisor = Emisor(12711, "App Norte");
            emisor.NombreDuenno = "Luis Rojas";
            emisor.EmiteComprobanteElectronico = true;
            Assert.Equal(1, datos.Insertar(emisor));

            // Read and sent back, the phone stays (Modificar sends TelefonoApp, which the read fills).
            EmisorFacturaElectronica leido = datos.Obtener(12711);
            // EnviaProduccion was not set at insert and reads back false. The helper set only
            // Telefono, yet the read returns 22223333 in TelefonoApp.
            Assert.Equal(new object[] { "Luis Rojas", true, false, 22223333 }, new object[] { leido.NombreDuenno, leido.EmiteComprobanteElectronico, leido.EnviaProduccion, leido.TelefonoApp });
            leido.EnviaProduccion = true;
            leido.NombreComercial = "App Norte 2";
            // The object that was read is sent back, so values Obtener filled in go back as they
            // were.
            Assert.Equal(1, datos.Modificar(leido));
            leido = datos.ObtenerTodos().Single(e => e.IdEmisorFacturaElectronica == 12711);
            // ObtenerTodos returns the phone in Telefono, not in TelefonoApp as Obtener did.
            Assert.Equal(new object[] { "App Norte 2", true, 22223333 }, new object[] { leido.NombreComercial, leido.EnviaProduccion, leido.Telefono });

            // The main class reads the same issuer on the CE Mobile connection.
            leido = new EmisorFacturaElectronicaAccesoDatos().ObtenerEmisorMobile(12711);
            Assert.Equal(new object[] { "App Norte 2", "Luis Rojas", true }, new object[] { leido.NombreComercial, leido.NombreDuenno, leido.EnviaProduccion });
        }

        [Fact]
        public void Correo_en_cola_se_guarda_cambia_consulta_y_borra()
        {
            EnviarCorreoAccesoDatos datos = new EnviarCorreoAccesoDatos();
            // Message 12721 starts in state "P" with four PDF bytes that are compared byte for
            // byte after the read.
            Assert.Equal(1, datos.Insertar(Correo(12721, "ana@correo.cr", "P", pdf: new byte[] { 37, 80, 68, 70 })));
            datos.Insertar(Correo(12722, "luis@correo.cr", "E"));

            // This moves 12722 from "E" to "P" and adds a CC, so both rows then match the state
            // filter.
            Assert.Equal(1, datos.Modificar(Correo(12722, "luis@correo.cr", "P", "jefe@correo.cr")));
            EnviarCorreo leido = datos.Obtener(new EnviarCorreo { IdEnviarCorreo = 12721 });
            // CC reads back null because the helper's cc default was stored. IdFactura 12720 also
            // comes from the helper.
            Assert.Equal(new object[] { "ana@correo.cr", null, "P", 12720 }, new object[] { leido.Para, leido.CC, leido.Estado, leido.IdFactura });
            Assert.Equal(new byte[] { 37, 80, 68, 70 }, leido.PDF);
            Assert.Equal("jefe@correo.cr", datos.ObtenerTodos().Single(c => c.IdEnviarCorreo == 12722).CC);
            // Ids of 0 and null fields match all; addresses any part.
            Assert.Equal(new[] { 12721, 12722 }, datos.Consultar(new EnviarCorreo { IdFactura = 12720, Estado = "P" }).Select(c => c.IdEnviarCorreo));
            Assert.Equal(new[] { 12722 }, datos.Consultar(new EnviarCorreo { IdFactura = 12720, Para = "LUIS" }).Select(c => c.IdEnviarCorreo));

            Assert.Equal(1, datos.Eliminar(new EnviarCorreo { IdEnviarCorreo = 12722 }));
            // Existe is false once the row is gone.
            Assert.False(datos.Existe(new EnviarCorreo { IdEnviarCorreo = 12722 }));
        }

        [Fact]
        public void Comprobantes_de_CE_Mobile_pendientes_y_sus_datos_de_Hacienda()
        {
            // Stored through the main class; the app's columns that no class writes, by SQL.
            ComprobanteElectronicoAccesoDatos principal = new ComprobanteElectronicoAccesoDatos();
            CEAccesoDatos datos = new CEAccesoDatos();
            // Three voucher types are used so that the guide-number lookup can find one voucher
            // (type 04) and skip another (type 03).
            foreach ((int id, string tipo) in new[] { (12731, "01"), (12732, "04"), (12733, "03") })
            {
                // Uses the Comprobante helper of ComprobanteElectronicoTests. The XML "<x" + id +
                // "/>" checked later comes from this insert, since nothing else here sets it.
                principal.Insertar(ComprobanteElectronicoTests.Comprobante(id, tipo, "1", "01", new DateTime(2012, 9, 3)));
                // Each value is passed as a named parameter tuple. Total is 1130 for all three
                // vouchers.
                BaseDatos.Ejecutar("update ComprobanteElectronico set NumeroGuia = @Guia, Tipo = @Tipo, Total = 1130 where IdComprobanteElectronico = @Id",
                    ("Guia", "G" + id), ("Tipo", tipo), ("Id", id));
            }
            // Only 12731 is flagged pending to send. The call reports 1 changed row.
            Assert.Equal(1, datos.ActualizarDatosHacienda(new CE { IdComprobanteElectronico = 12731, PedienteEnviarHacienda = true }));
            datos.ActualizarDatosHacienda(new CE { IdComprobanteElectronico = 12732, EstadoHacienda = "04" });
            // State 03 is neither 01 nor 04, so 12733 is left out of both pending lists.
            datos.ActualizarDatosHacienda(new CE { IdComprobanteElectronico = 12733, EstadoHacienda = "03" });

            // Pending to send, with the XML; pending to check (state 01 or 04), without it.
            CE ce = datos.ObtenerPendientesEnvioHacienda().Single(c => c.IdComprobanteElectronico / 10 == 1273);
            // Total comes back as the decimal 1130m, and this list carries the XML.
            Assert.Equal(new object[] { 12731, "G12731", "01", 1130m, "<x12731/>" }, new object[] { ce.IdComprobanteElectronico, ce.NumeroGuia, ce.Tipo, ce.Total, ce.XML });
            ce = datos.ObtenerPendientesConsultarEstado().Single(c => c.IdComprobanteElectronico / 10 == 1273);
            // PedienteEnviarHacienda is false because only EstadoHacienda was set for 12732. XML
            // is null because this list leaves it out.
            Assert.Equal(new object[] { 12732, "04", false, null }, new object[] { ce.IdComprobanteElectronico, ce.EstadoHacienda, ce.PedienteEnviarHacienda, ce.XML });
            // By guide number, types 01 and 04 only.
            Assert.Equal(12732, datos.Obtener("G12732").IdComprobanteElectronico);
            // The guide G12733 exists, but type 03 is filtered out, so the result is null.
            Assert.Null(datos.Obtener("G12733"));

            Assert.Equal(1, datos.ActualizarXML(12733, "<firmado/>"));
            Assert.Equal(1, datos.ActualizarRespuestaMensajeHacienda(12733, "<respuesta/>"));
            // ObtenerConXMl returns the XML and the response written just above, together with
            // state 03 set earlier.
            ce = datos.ObtenerConXMl(12733);
            Assert.Equal(new object[] { "<firmado/>", "<respuesta/>", "03", "G12733" }, new object[] { ce.XML, ce.RespuestaMensajeHacienda, ce.EstadoHacienda, ce.NumeroGuia });
            // One table serves both: the main class sees the XML the app wrote.
            Assert.Equal("<firmado/>", principal.Obtener(new ComprobanteElectronico { IdComprobanteElectronico = 12733 }).XML);
        }

        [Fact]
        public void Lineas_de_un_comprobante_de_CE_Mobile()
        {
            // The lines belong to voucher 12741. No voucher row for 12741 is inserted in this
            // test.
            string linea = "insert into ComprobanteElectronicoDetalle (IdComprobanteElectronico, NumeroLinea, Cantidad, Descripcion, TotalImpuestos, Total, Regalia) "
                + "values (12741, @Linea, @Cantidad, @Descripcion, @Impuesto, @Total, @Regalia)";
            BaseDatos.Ejecutar(linea, ("Linea", 2), ("Cantidad", 1m), ("Descripcion", "Pan"), ("Impuesto", 0m), ("Total", 0m), ("Regalia", true));
            BaseDatos.Ejecutar(linea, ("Linea", 1), ("Cantidad", 2m), ("Descripcion", "Café"), ("Impuesto", 130m), ("Total", 1130m), ("Regalia", false));

            var lineas = new CEDetalleAccesoDatos().ObtenerPorCE(12741).OrderBy(l => l.NumeroLinea).ToList();
            Assert.Equal(new[] { "Café", "Pan" }, lineas.Select(l => l.Descripcion));
            Assert.Equal(new object[] { 2m, 130m, 1130m, false, true }, new object[] { lineas[0].Cantidad, lineas[0].TotalImpuestos, lineas[0].Total, lineas[0].Regalia, lineas[1].Regalia });
            // A voucher with no lines gives an empty list, not null.
            Assert.Empty(new CEDetalleAccesoDatos().ObtenerPorCE(12749));
        }

        [Fact]
        public void Lo_que_no_esta_no_se_encuentra()
        {
            EmisorFacturaElectronicaAccesoDatos emisores = new EmisorFacturaElectronicaAccesoDatos();
            // Id 12999 is never stored, so each call below looks for a row that is absent.
            Assert.Null(emisores.Obtener(new EmisorFacturaElectronica { IdEmisorFacturaElectronica = 12999 }));
            Assert.Null(emisores.ObtenerEmisorMobile(12999));
            // Modificar on an absent id changes 0 rows and does not add one.
            Assert.Equal(0, emisores.Modificar(Emisor(12999, "Nadie")));
            Assert.Empty(emisores.Consultar(new EmisorFacturaElectronica { NombreComercial = "no existe" }));
            Assert.Null(new EmisorAccesoDatos().Obtener(12999));

            EnviarCorreoAccesoDatos correos = new EnviarCorreoAccesoDatos();
            Assert.Null(correos.Obtener(new EnviarCorreo { IdEnviarCorreo = 12999 }));
            Assert.Equal(0, correos.Eliminar(new EnviarCorreo { IdEnviarCorreo = 12999 }));
            // The address part "nadie@" matches no stored message, so the result is an empty list.
            Assert.Empty(correos.Consultar(new EnviarCorreo { Para = "nadie@" }));

            CEAccesoDatos ce = new CEAccesoDatos();
            Assert.Null(ce.ObtenerConXMl(12999));
            // A guide number with no match gives null.
            Assert.Null(ce.Obtener("sin guía"));
            Assert.Equal(0, ce.ActualizarDatosHacienda(new CE { IdComprobanteElectronico = 12999, EstadoHacienda = "01" }));
            // Both update methods report 0 rows for an absent voucher.
            Assert.Equal(0, ce.ActualizarXML(12999, "<x/>"));
        }
    }
}
