/*
 * Links a login to a premises id with a status flag. Through Columna.Leer, a missing or DBNull
 * IdLocal reads 0 and Estado reads false.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A user of a premises.
    /// </summary>
    public class UsuarioLocal
    {
        public bool Estado { get; set; }
        public int IdLocal { get; set; }
        public string Login { get; set; }

        public UsuarioLocal()
        {
        }

        public UsuarioLocal(DataRow fila)
        {
            Estado = Columna.Leer<bool>(fila, "Estado");
            IdLocal = Columna.Leer<int>(fila, "IdLocal");
            Login = Columna.Leer<string>(fila, "Login");
        }
    }
}
