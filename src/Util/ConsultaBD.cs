using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Util
{
    /// <summary>
    /// Consultas genéricas a la base de datos.
    /// </summary>
    public static class ConsultaBD
    {
        /// <summary>
        /// Fill opens the connection if it is closed and closes it again afterwards. A connection
        /// that is already open is left open.
        /// </summary>
        public static DataTable GetTabla(SqlCommand cmd)
        {
            DataTable dt = new DataTable();
            new SqlDataAdapter(cmd).Fill(dt);
            return dt;
        }

        /// <summary>
        /// Each result set of the command becomes one table of the DataSet, in the same order.
        /// </summary>
        public static DataSet GetDataSetTablas(SqlCommand cmd)
        {
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);
            return ds;
        }

        /// <summary>
        /// Valores de todas las columnas de cada fila del resultado, como texto.
        /// </summary>
        public static List<string> GetLista(SqlCommand cmd, SqlTransaction tran)
        {
            List<string> lista = new List<string>();
            // A command inside a transaction must run on that transaction's connection, so both
            // are taken from it.
            if (tran != null)
            {
                cmd.Connection = tran.Connection;
                cmd.Transaction = tran;
            }
            // Only a connection opened here is closed here, so a caller's open connection, such as
            // one holding a transaction, stays open.
            bool abrir = cmd.Connection.State != ConnectionState.Open;
            if (abrir) cmd.Connection.Open();
            try
            {
                // Values are flattened row by row: 2 rows of 3 columns give 6 strings. A DBNull
                // gives an empty string.
                using (SqlDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                        for (int i = 0; i < r.FieldCount; i++)
                            lista.Add(r[i].ToString());
            }
            finally
            {
                if (abrir) cmd.Connection.Close();
            }
            return lista;
        }

        public static DataTable BuscarCualquierColumna(string columna, string filtroValor, string vigente, string filtroAdicional,
            string orderBy, string vista, string columnaCodigo, bool top200, SqlConnection con)
        {
            // Runs without distinct and without an execute as.
            return BuscarCualquierColumna(columna, filtroValor, vigente, filtroAdicional, orderBy, vista, columnaCodigo, top200, false, string.Empty, con);
        }

        public static DataTable BuscarCualquierColumna(string columna, string filtroValor, string vigente, string filtroAdicional,
            string orderBy, string vista, string columnaCodigo, bool top200, bool distintos, SqlConnection con)
        {
            return BuscarCualquierColumna(columna, filtroValor, vigente, filtroAdicional, orderBy, vista, columnaCodigo, top200, distintos, string.Empty, con);
        }

        public static DataTable BuscarCualquierColumna(string columna, string filtroValor, string vigente, string filtroAdicional,
            string orderBy, string vista, string columnaCodigo, bool top200, string ejecutarComo, SqlConnection con)
        {
            return BuscarCualquierColumna(columna, filtroValor, vigente, filtroAdicional, orderBy, vista, columnaCodigo, top200, false, ejecutarComo, con);
        }

        /// <summary>
        /// Busca en la vista las filas cuya columna indicada cumple like con el valor (igualdad si no trae comodines) o, con "Cualquiera", las que contienen el valor en alguna de sus columnas.
        /// </summary>
        /// <param name="columna">"Cualquiera" o el nombre de la columna (o expresión entre corchetes) a comparar con like</param>
        /// <param name="vigente">columna de vigencia que debe ser 1; vacío para no filtrar</param>
        /// <param name="filtroAdicional">filtro extra, comenzando por "and"</param>
        /// <param name="orderBy">columnas de orden, con o sin "order by"</param>
        /// <param name="columnaCodigo">columna clave de la vista</param>
        /// <param name="ejecutarComo">"execute as ..." previo a la consulta (se termina con revert)</param>
        private static DataTable BuscarCualquierColumna(string columna, string filtroValor, string vigente, string filtroAdicional,
            string orderBy, string vista, string columnaCodigo, bool top200, bool distintos, string ejecutarComo, SqlConnection con)
        {
            // Both parts stay empty without ejecutarComo. With it, revert ends the same batch, so
            // the context change lasts only for this query.
            string antes = string.IsNullOrEmpty(ejecutarComo) ? string.Empty : ejecutarComo + " ";
            string despues = antes.Length == 0 ? string.Empty : " revert";
            SqlCommand cmd = new SqlCommand(string.Empty, con);
            string filtro = string.Empty;
            if (!string.IsNullOrEmpty(filtroValor))
            {
                if (columna == "Cualquiera")
                {
                    List<string> columnas = new List<string>();
                    bool abrir = con.State != ConnectionState.Open;
                    if (abrir) con.Open();
                    try
                    {
                        // top 0 returns only the columns of the view, with no rows. It runs under
                        // the same execute as as the search.
                        using (SqlDataReader r = new SqlCommand(antes + "select top 0 * from " + vista + despues, con).ExecuteReader())
                            for (int i = 0; i < r.FieldCount; i++)
                            {
                                // Binary and xml columns take no part in the search.
                                if (r.GetFieldType(i) == typeof(byte[]) || r.GetDataTypeName(i).ToLower() == "xml") continue;
                                // Dates are compared as dd-mm-yyyy text (style 105).
                                if (r.GetFieldType(i) == typeof(System.DateTime))
                                    columnas.Add("convert(varchar, " + Columna(r.GetName(i)) + ", 105) like @filtro");
                                else
                                    columnas.Add(Columna(r.GetName(i)) + " like @filtro");
                            }
                    }
                    finally
                    {
                        if (abrir) con.Close();
                    }
                    filtro = " and (" + string.Join(" or ", columnas) + ")";
                    // With "Cualquiera" the value may appear anywhere in a column. For a single
                    // column it goes as given, so any wildcards come from the caller.
                    filtroValor = "%" + filtroValor + "%";
                }
                else
                    filtro = " and " + Columna(columna) + " like @filtro";
                // The value always travels as the parameter @filtro, which every like uses.
                cmd.Parameters.Add("@filtro", SqlDbType.NVarChar).Value = filtroValor;
            }
            if (!string.IsNullOrEmpty(vigente))
                filtro += " and " + Columna(vigente) + "=1";
            orderBy = (orderBy ?? string.Empty).Trim();
            // The check ignores case: "Nombre desc" becomes "order by Nombre desc", while "ORDER
            // BY Nombre" stays as it is.
            if (orderBy.Length > 0 && !orderBy.ToLower().Contains("order by"))
                orderBy = "order by " + orderBy;
            string codigo = Columna(columnaCodigo);
            // codigo=codigo gives every later filter a condition to follow with "and". It also
            // drops rows whose key is null. In T-SQL, distinct must come before top.
            cmd.CommandText = antes + "select " + (distintos ? "distinct " : string.Empty) + (top200 ? "top 200 " : string.Empty) +
                "* from " + vista + " where " + codigo + "=" + codigo + filtro + " " + (filtroAdicional ?? string.Empty) + " " + orderBy + despues;
            return GetTabla(cmd);
        }

        /// <summary>
        /// Nombre de columna entre corchetes; lo que ya viene con corchetes (o es una expresión) se deja igual.
        /// </summary>
        private static string Columna(string nombre)
        {
            // A closing bracket is doubled, so a]b becomes [a]]b]. Anything starting with "["
            // passes unchanged.
            return nombre.StartsWith("[") ? nombre : "[" + nombre.Replace("]", "]]") + "]";
        }
    }
}
