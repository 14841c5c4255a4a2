/*
 * Writes a province, a canton, a district and a setting through the data access classes, then
 * reads them back. Each step makes a fresh data access object, so the rows written first must
 * already be stored when the reads run. The nested loops use each canton's id, taken from the
 * outer query, as the only filter of the inner district query.
 */
using System;
using BelbeFen.PuntoVenta.AccesoDatos;
using BelbeFen.PuntoVenta.Entidades;

namespace Ejemplo
{
    /// <summary>
    /// A caller of the data access layer: stores a province with a canton, a district and a
    /// setting, reads them back and prints them.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // The writes follow the hierarchy: province 1 first, then canton 101 under it, then
            // district 10101, which carries both parent ids.
            new ProvinciaAccesoDatos().Insertar(new Provincia { IdProvincia = 1, Nombre = "San José" });
            new CantonAccesoDatos().Insertar(new Canton { IdCanton = 101, IdProvincia = 1, Nombre = "San José" });
            new DistritoAccesoDatos().Insertar(new Distrito { IdDistrito = 10101, IdProvincia = 1, IdCanton = 101, Nombre = "Carmen" });
            new ParametroAccesoDatos().Insertar(new Parametro { IdParametro = 36, TipoParametro = "01", Valor = "0" });

            Provincia provincia = new ProvinciaAccesoDatos().Obtener(new Provincia { IdProvincia = 1 });
            Console.WriteLine("Provincia {0}: {1}", provincia.IdProvincia, provincia.Nombre);
            foreach (Canton canton in new CantonAccesoDatos().Consultar(new Canton { IdProvincia = 1 }))
            {
                Console.WriteLine("  Cantón {0}: {1}", canton.IdCanton, canton.Nombre);
                // For canton 101 the filter sets only IdCanton, so it lists the district Carmen
                // written above.
                foreach (Distrito distrito in new DistritoAccesoDatos().Consultar(new Distrito { IdCanton = canton.IdCanton }))
                {
                    Console.WriteLine("    Distrito {0}: {1}", distrito.IdDistrito, distrito.Nombre);
                }
            }
            Parametro parametro = new ParametroAccesoDatos().Obtener(new Parametro { IdParametro = 36 });
            Console.WriteLine("Parámetro {0} ({1}): {2}", parametro.IdParametro, parametro.TipoParametro, parametro.Valor);
        }
    }
}
