using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A customer, as other entities carry it.
    /// </summary>
    public class Cliente
    {
        public string Nombre { get; set; }

        public Cliente()
        {
        }

        public Cliente(DataRow fila)
        {
            Nombre = Columna.Leer<string>(fila, "Nombre");
        }
    }
}
