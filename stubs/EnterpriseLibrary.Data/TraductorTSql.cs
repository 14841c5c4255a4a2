// Part of the stand-in for Enterprise Library Data and SQL Server (see Database.cs): the T-SQL of
// the data access classes is run as it is given, but for the few constructs that PostgreSQL cannot
// take and that no SQL object can define, which are rewritten here: [name], N'text', top(n),
// convert(type, expr), the date part of dateadd/datediff/datepart, "delete Table" without from,
// "for xml path('')" lists, pivot, a leading "set @p = expr", and a batch that declares variables
// or a cursor (declare, if, #temporary tables, a cursor walked by while @@fetch_status = 0), which
// becomes a do block and its last select. Everything else (isnull, getdate, + on text,
// case-insensitive like, dbo., object_id) is defined in the database by tsql.sql.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    internal static class TraductorTSql
    {
        private enum Clase { Blanco, Comentario, Cadena, Palabra, Numero, Simbolo }

        private sealed class Pieza
        {
            public Clase Clase;
            public string Texto;

            public Pieza(Clase clase, string texto)
            {
                Clase = clase;
                Texto = texto;
            }

            public bool Es(string texto)
            {
                return (Clase == Clase.Palabra || Clase == Clase.Simbolo) && string.Equals(Texto, texto, StringComparison.OrdinalIgnoreCase);
            }
        }

        private static readonly string[] PartesDeFecha = { "dateadd", "datediff", "datepart" };
        private static readonly string[] Sentencias = { "select", "with", "insert", "update", "delete" };
        private static readonly string[] Ordenes = { "declare", "if", "create", "drop", "open", "fetch", "while", "close", "deallocate", "insert", "update", "delete", "select", "begin", "end" };
        private static readonly string[] Uniones = { "union", "all", "except", "intersect", "for" };

        /// <summary>A T-SQL batch as it is written in PL/pgSQL: its variables, its cursors' selects and its last fetch.</summary>
        private sealed class Lote
        {
            public readonly StringBuilder Variables = new StringBuilder();
            public readonly Dictionary<string, string> Cursores = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public string Cursor;
            public string Destino;
        }

        /// <summary>
        /// The PostgreSQL text for the T-SQL; when it begins with "set @p = expr", that
        /// parameter's name and the expression come out apart and the text goes on after them.
        /// </summary>
        public static string Traducir(string tsql, out string asignado, out string expresion)
        {
            List<Pieza> piezas = Partir(tsql);
            asignado = null;
            expresion = null;
            int i = Siguiente(piezas, 0);
            if (i < piezas.Count && piezas[i].Es("set"))
            {
                int nombre = Siguiente(piezas, i + 1);
                int igual = Siguiente(piezas, nombre + 1);
                int fin = igual + 1;
                int nivel = 0;
                for (; fin < piezas.Count; fin++)
                {
                    if (piezas[fin].Es("(")) nivel++;
                    else if (piezas[fin].Es(")")) nivel--;
                    else if (nivel == 0 && (piezas[fin].Es(";") || Sentencias.Any(piezas[fin].Es))) break;
                }
                asignado = piezas[nombre].Texto.TrimStart('@');
                expresion = Unir(Reescribir(piezas.GetRange(igual + 1, fin - igual - 1))) + "\n";
                piezas = piezas.GetRange(fin, piezas.Count - fin);
            }
            return Buscar(piezas, "declare", 0) >= 0 ? TraducirLote(piezas) : Unir(Reescribir(piezas));
        }

        /// <summary>
        /// A batch that declares variables or a cursor, with no separators between its statements:
        /// a PL/pgSQL do block of its statements, then the batch's last select, whose rows come
        /// back. The variable @v is the block's "@v", and #t the temporary table pg_temp.t.
        /// </summary>
        private static string TraducirLote(List<Pieza> piezas)
        {
            HashSet<string> variables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = Buscar(piezas, "declare", 0); i >= 0; i = Buscar(piezas, "declare", i + 1))
                variables.UnionWith(Argumentos(piezas, i + 1, FinSentencia(piezas, i)).Select(v => v[Siguiente(v, 0)].Texto).Where(n => n.StartsWith("@")));
            piezas = piezas.Select(p => p.Clase != Clase.Palabra ? p
                : p.Texto.StartsWith("#") ? new Pieza(Clase.Palabra, "pg_temp." + p.Texto.Substring(1))
                : variables.Contains(p.Texto) ? new Pieza(Clase.Palabra, "\"" + p.Texto.ToLowerInvariant() + "\"") : p).ToList();
            int ultima = Siguiente(piezas, 0);
            for (int i = ultima; i < piezas.Count; i = Siguiente(piezas, FinSentencia(piezas, i))) ultima = i;
            if (!piezas[ultima].Es("select")) ultima = piezas.Count;

            Lote lote = new Lote();
            StringBuilder cuerpo = new StringBuilder();
            for (int i = Siguiente(piezas, 0); i < ultima; ) i = Sentencia(piezas, i, cuerpo, lote);
            return "do $lote$\ndeclare\n" + lote.Variables + "begin\n" + cuerpo + "end\n$lote$;\n"
                + Unir(Reescribir(piezas.GetRange(ultima, piezas.Count - ultima)));
        }

        /// <summary>Writes the statement of the batch that begins at i in PL/pgSQL; the index of the next one.</summary>
        private static int Sentencia(List<Pieza> piezas, int i, StringBuilder cuerpo, Lote lote)
        {
            int fin = FinSentencia(piezas, i);
            int segunda = Siguiente(piezas, i + 1);
            if (piezas[i].Es("begin"))
            {
                for (fin = segunda; !piezas[fin].Es("end"); ) fin = Sentencia(piezas, fin, cuerpo, lote);
                fin++;
            }
            else if (piezas[i].Es("declare") && En(piezas, Siguiente(piezas, segunda + 1), "cursor"))
                lote.Cursores[piezas[segunda].Texto] = Tramo(piezas, Buscar(piezas, "for", segunda) + 1, fin);
            else if (piezas[i].Es("declare"))
                foreach (List<Pieza> variable in Argumentos(piezas, segunda, Anterior(piezas, fin - 1) + 1))
                    lote.Variables.Append(Unir(Reescribir(variable)).Trim() + ";\n");
            else if (piezas[i].Es("fetch"))
            {
                // The loop of the while that walks the cursor takes the place of its fetches.
                lote.Cursor = piezas[Siguiente(piezas, Buscar(piezas, "from", i) + 1)].Texto;
                lote.Destino = Tramo(piezas, Buscar(piezas, "into", i) + 1, fin);
            }
            else if (piezas[i].Es("if"))
            {
                cuerpo.Append("if " + Tramo(piezas, segunda, fin) + " then\n");
                fin = Sentencia(piezas, fin, cuerpo, lote);
                cuerpo.Append("end if;\n");
                return fin;
            }
            else if (piezas[i].Es("while"))
            {
                // while @@fetch_status = 0: a loop over the rows of the cursor that its body fetches.
                StringBuilder lazo = new StringBuilder();
                fin = Sentencia(piezas, fin, lazo, lote);
                cuerpo.Append("for " + lote.Destino + " in " + lote.Cursores[lote.Cursor] + "\nloop\n" + lazo + "end loop;\n");
                return fin;
            }
            else if (!piezas[i].Es("open") && !piezas[i].Es("close") && !piezas[i].Es("deallocate"))
                cuerpo.Append(Tramo(piezas, i, fin) + ";\n");
            return Siguiente(piezas, fin);
        }

        /// <summary>
        /// Where the statement of a batch that begins at inicio ends: at the next statement's first
        /// word of this level. A select is part of the statement after union or a cursor's for,
        /// and as the query of an insert.
        /// </summary>
        private static int FinSentencia(List<Pieza> piezas, int inicio)
        {
            int nivel = 0, casos = 0;
            bool consulta = !piezas[inicio].Es("insert");
            for (int i = inicio + 1; i < piezas.Count; i++)
            {
                if (piezas[i].Es("(")) nivel++;
                else if (piezas[i].Es(")")) nivel--;
                else if (nivel > 0) continue;
                else if (piezas[i].Es("case")) casos++;
                else if (piezas[i].Es("end") && casos > 0) casos--;
                else if (piezas[i].Es("select") && (!consulta || Uniones.Any(piezas[Anterior(piezas, i - 1)].Es))) consulta = true;
                else if (Ordenes.Any(piezas[i].Es)) return i;
            }
            return piezas.Count;
        }

        /// <summary>The pieces from desde to hasta rewritten, without the blanks and comments at their end.</summary>
        private static string Tramo(List<Pieza> piezas, int desde, int hasta)
        {
            return Unir(Reescribir(piezas.GetRange(desde, Anterior(piezas, hasta - 1) + 1 - desde)));
        }

        private static List<Pieza> Partir(string texto)
        {
            List<Pieza> piezas = new List<Pieza>();
            int i = 0;
            while (i < texto.Length)
            {
                char c = texto[i];
                int j = i + 1;
                if (char.IsWhiteSpace(c))
                {
                    while (j < texto.Length && char.IsWhiteSpace(texto[j])) j++;
                    piezas.Add(new Pieza(Clase.Blanco, texto.Substring(i, j - i)));
                }
                else if (c == '-' && j < texto.Length && texto[j] == '-')
                {
                    while (j < texto.Length && texto[j] != '\n') j++;
                    piezas.Add(new Pieza(Clase.Comentario, texto.Substring(i, j - i)));
                }
                else if (c == '/' && j < texto.Length && texto[j] == '*')
                {
                    int cierre = texto.IndexOf("*/", j + 1, StringComparison.Ordinal);
                    j = cierre < 0 ? texto.Length : cierre + 2;
                    piezas.Add(new Pieza(Clase.Comentario, texto.Substring(i, j - i)));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && j < texto.Length && texto[j] == '\''))
                {
                    int inicio = c == '\'' ? i : j;
                    j = inicio + 1;
                    while (j < texto.Length && !(texto[j] == '\'' && (j + 1 >= texto.Length || texto[j + 1] != '\'')))
                        j += texto[j] == '\'' ? 2 : 1;
                    j = Math.Min(j + 1, texto.Length);
                    piezas.Add(new Pieza(Clase.Cadena, texto.Substring(inicio, j - inicio)));
                }
                else if (c == '[')
                {
                    int cierre = texto.IndexOf(']', j);
                    j = cierre < 0 ? texto.Length : cierre + 1;
                    string nombre = texto.Substring(i + 1, j - i - 2);
                    piezas.Add(new Pieza(Clase.Palabra, Regex.IsMatch(nombre, @"^[A-Za-z_]\w*$") ? nombre : "\"" + nombre + "\""));
                }
                else if (c == '"')
                {
                    int cierre = texto.IndexOf('"', j);
                    j = cierre < 0 ? texto.Length : cierre + 1;
                    piezas.Add(new Pieza(Clase.Palabra, texto.Substring(i, j - i)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    while (j < texto.Length && (char.IsLetterOrDigit(texto[j]) || texto[j] == '_' || texto[j] == '@' || texto[j] == '#' || texto[j] == '$')) j++;
                    piezas.Add(new Pieza(Clase.Palabra, texto.Substring(i, j - i)));
                }
                else if (char.IsDigit(c))
                {
                    while (j < texto.Length && (char.IsDigit(texto[j]) || texto[j] == '.')) j++;
                    piezas.Add(new Pieza(Clase.Numero, texto.Substring(i, j - i)));
                    // T-SQL takes "-1as"; PostgreSQL wants a space after the number.
                    if (j < texto.Length && char.IsLetter(texto[j])) piezas.Add(new Pieza(Clase.Blanco, " "));
                }
                else
                {
                    piezas.Add(new Pieza(Clase.Simbolo, c.ToString()));
                }
                i = j;
            }
            return piezas;
        }

        private static string Unir(IEnumerable<Pieza> piezas)
        {
            StringBuilder texto = new StringBuilder();
            foreach (Pieza pieza in piezas) texto.Append(pieza.Texto);
            return texto.ToString();
        }

        private static Pieza Texto(string texto)
        {
            return new Pieza(Clase.Blanco, texto);
        }

        /// <summary>The index of the next piece that is neither blank nor a comment.</summary>
        private static int Siguiente(List<Pieza> piezas, int i)
        {
            while (i < piezas.Count && (piezas[i].Clase == Clase.Blanco || piezas[i].Clase == Clase.Comentario)) i++;
            return i;
        }

        private static int Anterior(List<Pieza> piezas, int i)
        {
            while (i >= 0 && (piezas[i].Clase == Clase.Blanco || piezas[i].Clase == Clase.Comentario)) i--;
            return i;
        }

        /// <summary>The index of the parenthesis that closes the one at apertura.</summary>
        private static int Cierre(List<Pieza> piezas, int apertura)
        {
            int nivel = 0;
            for (int i = apertura; i < piezas.Count; i++)
            {
                if (piezas[i].Es("(")) nivel++;
                else if (piezas[i].Es(")") && --nivel == 0) return i;
            }
            return piezas.Count - 1;
        }

        private static int Apertura(List<Pieza> piezas, int cierre)
        {
            int nivel = 0;
            for (int i = cierre; i >= 0; i--)
            {
                if (piezas[i].Es(")")) nivel++;
                else if (piezas[i].Es("(") && --nivel == 0) return i;
            }
            return 0;
        }

        /// <summary>The pieces between desde and hasta (not included), split at the commas of their own level.</summary>
        private static List<List<Pieza>> Argumentos(List<Pieza> piezas, int desde, int hasta)
        {
            List<List<Pieza>> argumentos = new List<List<Pieza>> { new List<Pieza>() };
            int nivel = 0;
            for (int i = desde; i < hasta; i++)
            {
                if (piezas[i].Es("(")) nivel++;
                else if (piezas[i].Es(")")) nivel--;
                if (nivel == 0 && piezas[i].Es(","))
                    argumentos.Add(new List<Pieza>());
                else
                    argumentos[argumentos.Count - 1].Add(piezas[i]);
            }
            return argumentos;
        }

        private static bool En(List<Pieza> piezas, int i, string palabra)
        {
            return i < piezas.Count && piezas[i].Es(palabra);
        }

        /// <summary>The index of "for" in a "for xml" of this level, or -1.</summary>
        private static int ParaXml(List<Pieza> piezas)
        {
            for (int i = Buscar(piezas, "for", 0); i >= 0; i = Buscar(piezas, "for", i + 1))
                if (En(piezas, Siguiente(piezas, i + 1), "xml")) return i;
            return -1;
        }

        /// <summary>The index of the first piece of this level that is the word, from desde on.</summary>
        private static int Buscar(List<Pieza> piezas, string palabra, int desde)
        {
            int nivel = 0;
            for (int i = desde; i < piezas.Count; i++)
            {
                if (piezas[i].Es("(")) nivel++;
                else if (piezas[i].Es(")")) nivel--;
                else if (nivel == 0 && piezas[i].Es(palabra)) return i;
            }
            return -1;
        }

        private static List<Pieza> Reescribir(List<Pieza> piezas)
        {
            List<Pieza> salida = new List<Pieza>();
            string limite = null;
            int i = 0;
            while (i < piezas.Count)
            {
                Pieza pieza = piezas[i];
                int siguiente = Siguiente(piezas, i + 1);
                bool conParentesis = En(piezas, siguiente, "(");
                if (pieza.Es("pivot"))
                {
                    piezas = Pivotear(piezas, i);
                    i = 0;
                    limite = null;
                    salida.Clear();
                    continue;
                }
                if (pieza.Es("convert") && conParentesis)
                {
                    // convert(type, expr[, style]) is cast(expr as type); no style is used.
                    int cierre = Cierre(piezas, siguiente);
                    List<List<Pieza>> argumentos = Argumentos(piezas, siguiente + 1, cierre);
                    salida.Add(Texto("cast("));
                    salida.AddRange(Reescribir(argumentos[1]));
                    salida.Add(Texto(" as "));
                    salida.AddRange(argumentos[0]);
                    salida.Add(Texto(")"));
                    i = cierre + 1;
                    continue;
                }
                if (PartesDeFecha.Any(pieza.Es) && conParentesis)
                {
                    // The date part is a word in T-SQL and a text argument of the function here.
                    int parte = Siguiente(piezas, siguiente + 1);
                    salida.Add(pieza);
                    salida.Add(Texto("('" + piezas[parte].Texto.ToLowerInvariant() + "'"));
                    i = parte + 1;
                    continue;
                }
                if (pieza.Es("delete") && !En(piezas, siguiente, "from"))
                {
                    salida.Add(Texto(pieza.Texto + " from"));
                    i++;
                    continue;
                }
                if (pieza.Es("select"))
                {
                    int top = En(piezas, siguiente, "distinct") ? Siguiente(piezas, siguiente + 1) : siguiente;
                    if (En(piezas, top, "top"))
                    {
                        // top(n) becomes limit n at the end of the statement or subquery.
                        salida.AddRange(piezas.GetRange(i, top - i));
                        int cantidad = Siguiente(piezas, top + 1);
                        int fin = piezas[cantidad].Es("(") ? Cierre(piezas, cantidad) : cantidad;
                        limite = Unir(Reescribir(piezas.GetRange(cantidad, fin - cantidad + 1)));
                        i = fin + 1;
                        continue;
                    }
                }
                if (pieza.Es("("))
                {
                    int cierre = Cierre(piezas, i);
                    List<Pieza> interior = piezas.GetRange(i + 1, Math.Max(0, cierre - i - 1));
                    salida.Add(pieza);
                    salida.AddRange(ParaXml(interior) > 0 ? Concatenar(interior) : Reescribir(interior));
                    salida.Add(Texto("\n)"));
                    i = cierre + 1;
                    continue;
                }
                if (pieza.Es(";") && limite != null)
                {
                    salida.Add(Texto("\nlimit " + limite + "\n"));
                    limite = null;
                }
                salida.Add(pieza);
                i++;
            }
            if (limite != null)
                salida.Add(Texto("\nlimit " + limite + "\n"));
            return salida;
        }

        /// <summary>
        /// "select a, b from ... for xml path('')" joins the values of every row into one text:
        /// here, string_agg of the columns joined, a null column adding nothing.
        /// </summary>
        private static List<Pieza> Concatenar(List<Pieza> piezas)
        {
            int select = Buscar(piezas, "select", 0);
            int from = Buscar(piezas, "from", select);
            int @for = ParaXml(piezas);
            IEnumerable<string> columnas = Argumentos(piezas, select + 1, from)
                .Select(columna => "coalesce(cast((" + Unir(Reescribir(columna)) + "\n) as text), '')");
            List<Pieza> salida = Partir("select string_agg(" + string.Join(" || ", columnas) + ", '') ");
            salida.AddRange(Reescribir(piezas.GetRange(from, @for - from)));
            return salida;
        }

        /// <summary>
        /// "(subquery) as t pivot (agg(t.value) for t.column in ([v1], ...)) as p" becomes a
        /// grouped subquery with one agg(case ...) column per value, grouped by the other columns
        /// of the subquery (those of its first select list).
        /// </summary>
        private static List<Pieza> Pivotear(List<Pieza> piezas, int pivot)
        {
            int alias = Anterior(piezas, pivot - 1);
            int cierre = Anterior(piezas, alias - 1);
            if (piezas[cierre].Es("as")) cierre = Anterior(piezas, cierre - 1);
            int apertura = Apertura(piezas, cierre);
            List<Pieza> consulta = piezas.GetRange(apertura + 1, cierre - apertura - 1);

            int abre = Siguiente(piezas, pivot + 1);
            int cierra = Cierre(piezas, abre);
            int funcion = Siguiente(piezas, abre + 1);
            int valorAbre = Siguiente(piezas, funcion + 1);
            int valorCierra = Cierre(piezas, valorAbre);
            int @for = Siguiente(piezas, valorCierra + 1);
            int @in = Buscar(piezas, "in", @for);
            int listaCierra = Cierre(piezas, Siguiente(piezas, @in + 1));
            string valor = UltimaPalabra(piezas.GetRange(valorAbre, valorCierra - valorAbre));
            string columna = UltimaPalabra(piezas.GetRange(@for + 1, @in - @for - 1));
            IEnumerable<string> valores = piezas.GetRange(@in + 1, listaCierra - @in)
                .Where(p => p.Clase == Clase.Palabra || p.Clase == Clase.Cadena || p.Clase == Clase.Numero)
                .Select(p => p.Texto.Trim('"', '\''));

            int select = Buscar(consulta, "select", 0);
            List<string> grupo = Argumentos(consulta, select + 1, Buscar(consulta, "from", select))
                .Select(c => { int a = Buscar(c, "as", 0); return a < 0 ? UltimaPalabra(c) : UltimaPalabra(c.GetRange(a, c.Count - a)); })
                .Where(c => !c.Equals(valor, StringComparison.OrdinalIgnoreCase) && !c.Equals(columna, StringComparison.OrdinalIgnoreCase))
                .ToList();
            string t = piezas[alias].Texto;
            int despues = Siguiente(piezas, cierra + 1);
            if (piezas[despues].Es("as")) despues = Siguiente(piezas, despues + 1);

            string texto = "(select " + string.Join(", ", grupo.Select(g => t + "." + g))
                + string.Concat(valores.Select(v => ", " + piezas[funcion].Texto + "(case when " + t + "." + columna + " = '" + v + "' then " + t + "." + valor + " end) as \"" + v + "\""))
                + " from (" + Unir(consulta) + "\n) as " + t + " group by " + string.Join(", ", grupo.Select(g => t + "." + g)) + ") as " + piezas[despues].Texto;
            List<Pieza> resultado = new List<Pieza>(piezas.GetRange(0, apertura));
            resultado.AddRange(Partir(texto));
            resultado.AddRange(piezas.GetRange(despues + 1, piezas.Count - despues - 1));
            return resultado;
        }

        private static string UltimaPalabra(List<Pieza> piezas)
        {
            return piezas.Last(p => p.Clase == Clase.Palabra && !p.Es("as")).Texto;
        }
    }
}
