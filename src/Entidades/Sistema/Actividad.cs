using System.Data;
using Comun;

namespace Entidades.Sistema
{
    /// <summary>
    /// An economic activity (actividad económica) registered with the tax authority, and whether it is the main one.
    /// </summary>
    public class Actividad
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public string NombreComercial { get; set; }
        public bool Principal { get; set; }

        public Actividad()
        {
        }

        public Actividad(DataRow fila)
        {
            Codigo = Columna.Leer<string>(fila, "Codigo");
            Descripcion = Columna.Leer<string>(fila, "Descripcion");
            NombreComercial = Columna.Leer<string>(fila, "NombreComercial");
            Principal = Columna.Leer<bool>(fila, "Principal");
        }
    }
}
