/*
 * Holds a permission flag for one screen code, with a login and a nullable profile id, read
 * through Columna.Leer. IdPerfil reads null when its column is missing or DBNull, while Permiso
 * reads false in that case.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A profile's permissions on one screen.
    /// </summary>
    public class UsuarioPerfil
    {
        public string CodPantalla { get; set; }
        public int? IdPerfil { get; set; }
        public string Login { get; set; }
        public bool Permiso { get; set; }

        public UsuarioPerfil()
        {
        }

        public UsuarioPerfil(DataRow fila)
        {
            CodPantalla = Columna.Leer<string>(fila, "CodPantalla");
            IdPerfil = Columna.Leer<int?>(fila, "IdPerfil");
            Login = Columna.Leer<string>(fila, "Login");
            Permiso = Columna.Leer<bool>(fila, "Permiso");
        }
    }
}
