using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Util
{
    /// <summary>
    /// Consultas que devuelven una lista (una dimensión) o tablas (dos dimensiones).
    /// </summary>
    public class S_ConsultasGenericas
    {
        /// <summary>
        /// Valores de la primera columna de cada fila.
        /// </summary>
        public ArrayList Consultas_1_Dimension(SqlConnection con, string consulta)
        {
            // Items keep their column type, and null database values stay DBNull.Value.
            ArrayList lista = new ArrayList();
            foreach (DataRow dr in ConsultaBD.GetTabla(new SqlCommand(consulta, con)).Rows)
                lista.Add(dr[0]);
            return lista;
        }

        /// <summary>
        /// Valores de la columna indicada (vacío: la primera) de cada fila, como texto.
        /// </summary>
        public List<string> Consultas_1_Dimension(SqlCommand cmd, string columna)
        {
            List<string> lista = new List<string>();
            foreach (DataRow dr in ConsultaBD.GetTabla(cmd).Rows)
                lista.Add(string.IsNullOrEmpty(columna) ? dr[0].ToString() : dr[columna].ToString());
            return lista;
        }

        public DataTable Consultas_2_Dimensiones_DT(SqlConnection con, string consulta)
        {
            return ConsultaBD.GetTabla(new SqlCommand(consulta, con));
        }

        public DataTable Consultas_2_Dimensiones_DT(SqlCommand cmd)
        {
            return ConsultaBD.GetTabla(cmd);
        }

        public DataSet Consultas_2_Dimensiones_DS(SqlCommand cmd)
        {
            return ConsultaBD.GetDataSetTablas(cmd);
        }
    }
}
