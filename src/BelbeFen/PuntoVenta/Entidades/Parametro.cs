using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A system setting: its id, type and value (parameter 36 set to "1" sends stock to the cloud database).
    /// </summary>
    public class Parametro
    {
        public int IdParametro { get; set; }
        public string TipoParametro { get; set; }
        public string Valor { get; set; }

        public Parametro()
        {
        }

        public Parametro(DataRow fila)
        {
            IdParametro = Columna.Leer<int>(fila, "IdParametro");
            TipoParametro = Columna.Leer<string>(fila, "TipoParametro");
            Valor = Columna.Leer<string>(fila, "Valor");
        }
    }
}
