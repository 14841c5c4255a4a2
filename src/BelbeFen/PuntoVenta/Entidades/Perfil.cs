/*
 * Holds a profile row. The DataRow constructor reads each column through Columna.Leer, so a
 * missing or DBNull Estado becomes false, and a bit value that comes back as the number 1 becomes
 * true.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A user profile.
    /// </summary>
    public class Perfil
    {
        public bool Estado { get; set; }
        public int IdPerfil { get; set; }
        public string Nombre { get; set; }

        public Perfil()
        {
        }

        public Perfil(DataRow fila)
        {
            Estado = Columna.Leer<bool>(fila, "Estado");
            IdPerfil = Columna.Leer<int>(fila, "IdPerfil");
            Nombre = Columna.Leer<string>(fila, "Nombre");
        }
    }
}
