using System;
using System.Data;
using System.Globalization;

namespace Comun
{
    /// <summary>
    /// Reads one column of a row for the entity classes' DataRow constructors. The same
    /// constructor takes rows of different queries, so a column the row does not hold, or a null
    /// one, gives the default of the type. Names are matched without regard to case.
    /// </summary>
    public static class Columna
    {
        public static T Leer<T>(DataRow fila, string nombre)
        {
            if (!fila.Table.Columns.Contains(nombre) || fila[nombre] == DBNull.Value)
            {
                return default(T);
            }

            object valor = fila[nombre];
            if (valor is T)
            {
                return (T)valor;
            }

            // bit columns come back as numbers and counts as long: convert, don't cast.
            Type tipo = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(valor, tipo, CultureInfo.InvariantCulture);
        }
    }
}
