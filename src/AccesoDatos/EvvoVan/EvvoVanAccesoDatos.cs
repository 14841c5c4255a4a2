/*
 * Declares the EvvoVanAccesoDatos class, which has no members or behaviour.
 */
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Comun;
using System.Data.Common;
using System.Data.SqlClient;

namespace AccesoDatos.EvvoVan
{
    public class EvvoVanAccesoDatos
    {
    }
}
