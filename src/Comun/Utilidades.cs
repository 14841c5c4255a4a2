using System.Configuration;

namespace Comun
{
    /// <summary>
    /// Connection strings of the data access classes, read from the connectionStrings of the
    /// settings (App.config).
    /// </summary>
    public static class Utilidades
    {
        /// <summary>
        /// The main database.
        /// </summary>
        public static string ObtenerStringConexion()
        {
            return ConfigurationManager.ConnectionStrings["BDConnection"].ConnectionString;
        }

        /// <summary>
        /// The CE Mobile database (electronic vouchers issued from the mobile app).
        /// </summary>
        public static string ObtenerStringConexionCEMobile()
        {
            return ConfigurationManager.ConnectionStrings["BDConnectionCEMobile"].ConnectionString;
        }

        /// <summary>
        /// The cloud (Nube) database.
        /// </summary>
        public static string ObtenerStringConexionNube()
        {
            return ConfigurationManager.ConnectionStrings["BDConnectionNube"].ConnectionString;
        }
    }
}
