/*
 * Holds a user row read through Columna.Leer. EnviaDocumentos and EsAdmin are bools, so a missing
 * or DBNull column reads false and a numeric bit value is converted. Login, Nombre and Password
 * are taken as strings and read null when absent.
 */
using System.Data;
using Comun;

namespace BelbeFen.PuntoVenta.Entidades
{
    /// <summary>
    /// A user of the system.
    /// </summary>
    public class Usuario
    {
        public bool EnviaDocumentos { get; set; }
        public bool EsAdmin { get; set; }
        public string Login { get; set; }
        public string Nombre { get; set; }
        public string Password { get; set; }

        public Usuario()
        {
        }

        public Usuario(DataRow fila)
        {
            EnviaDocumentos = Columna.Leer<bool>(fila, "EnviaDocumentos");
            EsAdmin = Columna.Leer<bool>(fila, "EsAdmin");
            Login = Columna.Leer<string>(fila, "Login");
            Nombre = Columna.Leer<string>(fila, "Nombre");
            Password = Columna.Leer<string>(fila, "Password");
        }
    }
}
