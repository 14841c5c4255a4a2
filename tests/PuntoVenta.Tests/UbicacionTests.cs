/*
 * Exercises the province, canton and district data access classes against stored rows. Each test
 * makes its own rows with ids in its own band (1xx, 2xx, 3xx), so assertions over full listings
 * are not disturbed by other data. Each one inserts rows, modifies one, reads it back by key,
 * lists and queries with filters, then deletes. Insertar, Modificar and Eliminar return the number
 * of affected rows. The last test uses keys that none of the tests create.
 */
using System.Linq;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;
using Xunit;

namespace PuntoVenta.Tests
{
    /// <summary>
    /// Provinces, cantons and districts, through their data access classes.
    /// </summary>
    public class UbicacionTests
    {
        [Fact]
        public void Provincia_se_guarda_cambia_consulta_y_borra()
        {
            ProvinciaAccesoDatos datos = new ProvinciaAccesoDatos();
            // Insertar reports one affected row for a new key.
            Assert.Equal(1, datos.Insertar(new Provincia { IdProvincia = 101, Nombre = "San José" }));
            // Row 102 stays to the end: it is the target of the name search and must still exist
            // after 101 is deleted.
            datos.Insertar(new Provincia { IdProvincia = 102, Nombre = "Alajuela" });

            Assert.Equal(1, datos.Modificar(new Provincia { IdProvincia = 101, Nombre = "San Jose" }));
            // Obtener needs only the key set and returns the stored name, so the rename on the
            // line above took effect.
            Assert.Equal("San Jose", datos.Obtener(new Provincia { IdProvincia = 101 }).Nombre);
            Assert.Contains(datos.ObtenerTodos(), p => p.IdProvincia == 102 && p.Nombre == "Alajuela");
            // The name matches any part of it, whatever the case.
            Assert.Equal(new[] { 102 }, datos.Consultar(new Provincia { Nombre = "AJUE" }).Select(p => p.IdProvincia));

            Assert.Equal(1, datos.Eliminar(new Provincia { IdProvincia = 101 }));
            Assert.False(datos.Existe(new Provincia { IdProvincia = 101 }));
            // Eliminar touched only the keyed row.
            Assert.True(datos.Existe(new Provincia { IdProvincia = 102 }));
        }

        [Fact]
        public void Canton_se_consulta_por_provincia()
        {
            CantonAccesoDatos datos = new CantonAccesoDatos();
            // Two cantons in province 21 and one in 22, so a filter by province has rows to leave
            // out.
            datos.Insertar(new Canton { IdCanton = 201, IdProvincia = 21, Nombre = "Escazú" });
            datos.Insertar(new Canton { IdCanton = 202, IdProvincia = 21, Nombre = "Desamparados" });
            datos.Insertar(new Canton { IdCanton = 203, IdProvincia = 22, Nombre = "Grecia" });

            Assert.Equal(1, datos.Modificar(new Canton { IdCanton = 203, IdProvincia = 22, Nombre = "Atenas" }));
            // Assert.Equal compares sequences in order, so the results must come back as 201 then
            // 202.
            Assert.Equal(new[] { 201, 202 }, datos.Consultar(new Canton { IdProvincia = 21 }).Select(c => c.IdCanton));
            Assert.Equal(new[] { 203 }, datos.Consultar(new Canton { IdProvincia = 22, Nombre = "ten" }).Select(c => c.IdCanton));
            Assert.Equal(22, datos.Obtener(new Canton { IdCanton = 203 }).IdProvincia);
            // The 201–299 range keeps rows from outside this test out of the count.
            Assert.Equal(3, datos.ObtenerTodos().Count(c => c.IdCanton > 200 && c.IdCanton < 300));

            Assert.Equal(1, datos.Eliminar(new Canton { IdCanton = 202 }));
            // After 202 is deleted, only 201 is left in province 21.
            Assert.Equal(new[] { 201 }, datos.Consultar(new Canton { IdProvincia = 21 }).Select(c => c.IdCanton));
        }

        [Fact]
        public void Distrito_se_consulta_por_canton()
        {
            DistritoAccesoDatos datos = new DistritoAccesoDatos();
            // Both districts share province 31 but sit in different cantons, 311 and 312.
            datos.Insertar(new Distrito { IdDistrito = 301, IdProvincia = 31, IdCanton = 311, Nombre = "Carmen" });
            datos.Insertar(new Distrito { IdDistrito = 302, IdProvincia = 31, IdCanton = 312, Nombre = "Merced" });

            Assert.Equal(1, datos.Modificar(new Distrito { IdDistrito = 302, IdProvincia = 31, IdCanton = 312, Nombre = "Hospital" }));
            Distrito leido = datos.Obtener(new Distrito { IdDistrito = 302 });
            // Obtener fills every field, not just the key.
            Assert.Equal(new object[] { 31, 312, "Hospital" }, new object[] { leido.IdProvincia, leido.IdCanton, leido.Nombre });
            Assert.Equal(new[] { 301 }, datos.Consultar(new Distrito { IdCanton = 311 }).Select(d => d.IdDistrito));
            // Canton narrows the results to one district, while province alone returns both.
            Assert.Equal(new[] { 301, 302 }, datos.Consultar(new Distrito { IdProvincia = 31 }).Select(d => d.IdDistrito));
            Assert.Contains(datos.ObtenerTodos(), d => d.IdDistrito == 301);

            Assert.Equal(1, datos.Eliminar(new Distrito { IdDistrito = 301 }));
            // A deleted key reads back as null.
            Assert.Null(datos.Obtener(new Distrito { IdDistrito = 301 }));
        }

        [Fact]
        public void Lo_que_no_esta_no_se_encuentra()
        {
            // A missing key gives null, Existe false and 0 changed rows; a filter that matches
            // nothing gives an empty list.
            Assert.Null(new ProvinciaAccesoDatos().Obtener(new Provincia { IdProvincia = 199 }));
            Assert.False(new CantonAccesoDatos().Existe(new Canton { IdCanton = 299 }));
            Assert.Equal(0, new DistritoAccesoDatos().Modificar(new Distrito { IdDistrito = 399, Nombre = "Nada" }));
            Assert.Equal(0, new CantonAccesoDatos().Eliminar(new Canton { IdCanton = 299 }));
            Assert.Empty(new DistritoAccesoDatos().Consultar(new Distrito { IdCanton = 399 }));
        }
    }
}
