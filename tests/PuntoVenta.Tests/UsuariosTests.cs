/*
 * Exercises the data access classes for users, profiles, per-screen permissions, premises and
 * their users, terminals and warehouses. Each test uses its own keys, ids in the 5000 band or
 * logins starting with u50, so counts can be restricted to its own rows. Every test follows the
 * same path: insert, modify one row, read it back with only its key set, list all, query with
 * filters, then delete and confirm the row is gone. The assertions fix each class's filter rules:
 * which fields match exactly, which match any part of a name case-insensitively, and which boolean
 * fields always take part in the filter.
 */
using System.Linq;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Users, profiles, permissions, premises, terminals and warehouses.
    /// </summary>
    public class UsuariosTests
    {
        [Fact]
        public void Usuario_se_guarda_cambia_consulta_y_borra()
        {
            UsuarioAccesoDatos datos = new UsuarioAccesoDatos();
            // Only this user starts as admin, and EnviaDocumentos is left at its default.
            Assert.Equal(1, datos.Insertar(new Usuario { Login = "u5001", Password = "clave", Nombre = "Ana Mora", EsAdmin = true }));
            datos.Insertar(new Usuario { Login = "u5002", Password = "otra", Nombre = "Luis Solano", EnviaDocumentos = true });

            // Modificar, keyed by Login, rewrites the password and both flags in one call.
            Assert.Equal(1, datos.Modificar(new Usuario { Login = "u5001", Password = "nueva", Nombre = "Ana Mora", EsAdmin = false, EnviaDocumentos = true }));
            Usuario leido = datos.Obtener(new Usuario { Login = "u5001" });
            Assert.Equal(new object[] { "nueva", false, true }, new object[] { leido.Password, leido.EsAdmin, leido.EnviaDocumentos });
            Assert.Contains(datos.ObtenerTodos(), u => u.Login == "u5002" && u.EnviaDocumentos);
            // Login and password match exactly; the name any part of it.
            Assert.Equal(new[] { "u5002" }, datos.Consultar(new Usuario { Nombre = "solano" }).Select(u => u.Login));
            // Login and password together find the user.
            Assert.Equal(new[] { "u5001" }, datos.Consultar(new Usuario { Login = "u5001", Password = "nueva" }).Select(u => u.Login));
            Assert.Empty(datos.Consultar(new Usuario { Login = "u5001", Password = "clave" }));

            Assert.Equal(1, datos.Eliminar(new Usuario { Login = "u5002" }));
            // The user removed on the line above no longer exists.
            Assert.False(datos.Existe(new Usuario { Login = "u5002" }));
        }

        [Fact]
        public void Perfil_se_consulta_por_nombre_y_estado()
        {
            PerfilAccesoDatos datos = new PerfilAccesoDatos();
            // Both names contain "Cajero" but their Estado differs, so the two queries below are
            // told apart only by Estado.
            Assert.Equal(1, datos.Insertar(new Perfil { IdPerfil = 5001, Nombre = "Cajero", Estado = true }));
            datos.Insertar(new Perfil { IdPerfil = 5002, Nombre = "Cajero nocturno", Estado = false });

            Assert.Equal(1, datos.Modificar(new Perfil { IdPerfil = 5002, Nombre = "Cajero de noche", Estado = false }));
            Assert.Equal("Cajero de noche", datos.Obtener(new Perfil { IdPerfil = 5002 }).Nombre);
            // The 5001–5999 range counts only this test's profiles.
            Assert.Equal(2, datos.ObtenerTodos().Count(p => p.IdPerfil > 5000 && p.IdPerfil < 6000));
            // Estado always carries a value, so a search by name alone still filters on it.
            Assert.Equal(new[] { 5001 }, datos.Consultar(new Perfil { Nombre = "cajero", Estado = true }).Select(p => p.IdPerfil));
            Assert.Equal(new[] { 5002 }, datos.Consultar(new Perfil { Nombre = "cajero", Estado = false }).Select(p => p.IdPerfil));

            Assert.Equal(1, datos.Eliminar(new Perfil { IdPerfil = 5002 }));
            Assert.Null(datos.Obtener(new Perfil { IdPerfil = 5002 }));
        }

        [Fact]
        public void UsuarioPerfil_guarda_el_permiso_de_cada_pantalla()
        {
            UsuarioPerfilAccesoDatos datos = new UsuarioPerfilAccesoDatos();
            // Rows are keyed by login and screen code, and u5010 gets two screens.
            Assert.Equal(1, datos.Insertar(new UsuarioPerfil { Login = "u5010", CodPantalla = "FAC", Permiso = true }));
            datos.Insertar(new UsuarioPerfil { Login = "u5010", CodPantalla = "CAJ", Permiso = false });
            datos.Insertar(new UsuarioPerfil { Login = "u5011", CodPantalla = "FAC", Permiso = true });

            // Modificar finds the row by both key parts and changes only the permission.
            Assert.Equal(1, datos.Modificar(new UsuarioPerfil { Login = "u5010", CodPantalla = "CAJ", Permiso = true }));
            Assert.True(datos.Obtener(new UsuarioPerfil { Login = "u5010", CodPantalla = "CAJ" }).Permiso);
            // The "u501" prefix covers the three rows inserted here.
            Assert.Equal(3, datos.ObtenerTodos().Count(p => p.Login.StartsWith("u501")));
            // A null filter matches all: by login, every screen of the user; by screen, every user.
            Assert.Equal(new[] { "CAJ", "FAC" }, datos.Consultar(new UsuarioPerfil { Login = "u5010" }).Select(p => p.CodPantalla).OrderBy(c => c));
            Assert.Equal(2, datos.Consultar(new UsuarioPerfil { CodPantalla = "FAC" }).Count(p => p.Login.StartsWith("u501")));
            // Existe needs both key parts to match: u5011 has FAC but not CAJ.
            Assert.False(datos.Existe(new UsuarioPerfil { Login = "u5011", CodPantalla = "CAJ" }));

            // The insert sets no profile, so a null one removes all of the user's rows.
            Assert.Equal(2, datos.Eliminar(new UsuarioPerfil { Login = "u5010" }));
            // No row of u5010 is left after the delete.
            Assert.Empty(datos.Consultar(new UsuarioPerfil { Login = "u5010" }));
        }

        [Fact]
        public void UsuarioLocal_y_Local_se_guardan_y_consultan()
        {
            LocalAccesoDatos locales = new LocalAccesoDatos();
            Assert.Equal(1, locales.Insertar(new Local { IdLocal = 5001, Nombre = "Sucursal Centro", Direccion = "Avenida 2", Telefono = "2222-0000",
                CorreoElectronico = "centro@correo.cr", EmiteFacturaElectronica = true, TipoFacturacion = "01", Logo = new byte[] { 1, 2, 3 } }));
            // The full row is read, the mail settings are changed on it, and the whole object is
            // sent back, so fields left alone keep their stored values.
            Local local = locales.Obtener(new Local { IdLocal = 5001 });
            local.CuentaCorreo = "envios@correo.cr";
            local.Puerto = 587;
            local.EnableSsl = true;
            Assert.Equal(1, locales.Modificar(local));
            local = locales.Obtener(new Local { IdLocal = 5001 });
            // TipoFacturacion survives the update unchanged.
            Assert.Equal(new object[] { "envios@correo.cr", 587, true, "01" }, new object[] { local.CuentaCorreo, local.Puerto, local.EnableSsl, local.TipoFacturacion });
            Assert.Equal(new byte[] { 1, 2, 3 }, local.Logo);
            Assert.Contains(locales.ObtenerTodos(), l => l.IdLocal == 5001);
            // EmiteFacturaElectronica is always sent, so it filters too.
            Assert.Equal(new[] { 5001 }, locales.Consultar(new Local { Nombre = "centro", EmiteFacturaElectronica = true }).Select(l => l.IdLocal));
            Assert.Empty(locales.Consultar(new Local { Nombre = "centro", EmiteFacturaElectronica = false }));

            UsuarioLocalAccesoDatos datos = new UsuarioLocalAccesoDatos();
            // Two users at the same premises, later told apart by Estado.
            Assert.Equal(1, datos.Insertar(new UsuarioLocal { IdLocal = 5001, Login = "u5020", Estado = true }));
            datos.Insertar(new UsuarioLocal { IdLocal = 5001, Login = "u5021", Estado = true });
            Assert.Equal(1, datos.Modificar(new UsuarioLocal { IdLocal = 5001, Login = "u5021", Estado = false }));
            Assert.False(datos.Obtener(new UsuarioLocal { IdLocal = 5001, Login = "u5021" }).Estado);
            Assert.Equal(2, datos.ObtenerTodos().Count(u => u.IdLocal == 5001));
            Assert.Equal(new[] { "u5020" }, datos.Consultar(new UsuarioLocal { IdLocal = 5001, Estado = true }).Select(u => u.Login));
            Assert.Equal(1, datos.Eliminar(new UsuarioLocal { IdLocal = 5001, Login = "u5020" }));
            Assert.False(datos.Existe(new UsuarioLocal { IdLocal = 5001, Login = "u5020" }));

            // The premises row is deleted at the end, after its user rows were tested.
            Assert.Equal(1, locales.Eliminar(new Local { IdLocal = 5001 }));
            Assert.False(locales.Existe(new Local { IdLocal = 5001 }));
        }

        [Fact]
        public void Terminal_se_consulta_con_filtros_nulos()
        {
            TerminalAccesoDatos datos = new TerminalAccesoDatos();
            Assert.Equal(1, datos.Insertar(new Terminal { IdTerminal = 5001, Nombre = "Caja 1", Estado = true, ImpresoraFacturar = "EPSON" }));
            datos.Insertar(new Terminal { IdTerminal = 5002, Nombre = "Caja 2", Estado = false });

            // Modificar sets the kitchen printer, which is then read back on the next line.
            Assert.Equal(1, datos.Modificar(new Terminal { IdTerminal = 5002, Nombre = "Caja 2", Estado = true, ImpresoraCocina = "COCINA" }));
            Assert.Equal("COCINA", datos.Obtener(new Terminal { IdTerminal = 5002 }).ImpresoraCocina);
            Assert.Equal(2, datos.ObtenerTodos().Count(t => t.IdTerminal > 5000 && t.IdTerminal < 6000));
            // Every filter left null matches all rows.
            Assert.Equal(new int?[] { 5001 }, datos.Consultar(new Terminal { Nombre = "Caja 1" }).Select(t => t.IdTerminal));
            Assert.Equal(2, datos.Consultar(new Terminal { Estado = true }).Count(t => t.IdTerminal > 5000 && t.IdTerminal < 6000));

            Assert.Equal(1, datos.Eliminar(new Terminal { IdTerminal = 5001 }));
            Assert.False(datos.Existe(new Terminal { IdTerminal = 5001 }));
        }

        [Fact]
        public void Bodega_se_guarda_y_consulta()
        {
            BodegaAccesoDatos datos = new BodegaAccesoDatos();
            Assert.Equal(1, datos.Insertar(new Bodega { IdBodega = 5001, Nombre = "Principal", Estado = true }));
            datos.Insertar(new Bodega { IdBodega = 5002, Nombre = "Secundaria", Estado = true });

            // Only the state of 5002 changes.
            Assert.Equal(1, datos.Modificar(new Bodega { IdBodega = 5002, Nombre = "Secundaria", Estado = false }));
            Assert.False(datos.Obtener(new Bodega { IdBodega = 5002 }).Estado);
            Assert.Contains(datos.ObtenerTodos(), b => b.IdBodega == 5001 && b.Nombre == "Principal");
            // A name fragment combined with Estado true finds only the main warehouse.
            Assert.Equal(new[] { 5001 }, datos.Consultar(new Bodega { Nombre = "princ", Estado = true }).Select(b => b.IdBodega));
            // 5002 is now inactive, so its id combined with Estado true matches nothing.
            Assert.Empty(datos.Consultar(new Bodega { IdBodega = 5002, Estado = true }));

            Assert.Equal(1, datos.Eliminar(new Bodega { IdBodega = 5002 }));
            // Deleting an already deleted key affects zero rows rather than failing.
            Assert.Equal(0, datos.Eliminar(new Bodega { IdBodega = 5002 }));
            Assert.Null(datos.Obtener(new Bodega { IdBodega = 5002 }));
        }
    }
}
