using System;
using System.Data;
using System.Data.SqlClient;
using Obj_Produccion;
using static Obj_Produccion.Listados;
using Util;

namespace Produccion
{
    /// <summary>
    /// clase de base de datos que contiene los métodos de consulta a la base de datos
    /// en lo que se refiere a las fechas inhábiles
    /// </summary>
    public class BD_Calendario
    {
        /// <summary>
        /// Escapa las comillas simples de un valor de texto para la consulta
        /// </summary>
        private static string Texto(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Obtiene el listado de fechas inhábiles 
        /// </summary>
        /// <param name="filtroValor"></param>
        /// <param name="columna"></param>
        /// <param name="filtroAdicional"></param>
        /// <returns></returns>
        internal DataTable getFechasInhabiles(string filtroValor, string columna,
            string filtroAdicional)
        {
            // Single quotes are doubled so the value can sit inside the '...' literals below. A
            // null value stays null and adds nothing when concatenated.
            filtroValor = Texto(filtroValor);
            // columna must not be null, because Equals is called on it. "Cualquiera" searches
            // three columns with % on both sides. Any other column is compared with like and no
            // added wildcards, so it matches exactly unless the caller includes % or _.
            if (columna.Equals("Cualquiera"))
                filtroValor = " and ([Fecha Inhábil] like '%" + filtroValor +
                "%' or Día like '%" + filtroValor + "%' or Descripción  like '%" + filtroValor
                + "%')";
            else
                filtroValor = " and [" + columna.Replace("]", "]]") + "] like '" + filtroValor + "'";
            // filtroAdicional is appended as raw SQL, so it has to begin with its own " and ..."
            // or another clause that is valid after the where.
            if (filtroAdicional == null)
                filtroAdicional = "";
            // The always-true [Fecha Inhábil]=[Fecha Inhábil] lets every filter start with " and".
            // It also drops rows where [Fecha Inhábil] is NULL, since NULL=NULL is not true.
            return new S_ConsultasGenericas().
                Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(),
                " select [Fecha Inhábil], Día, Descripción, Importante  from getFechasInhabiles where [Fecha Inhábil]=[Fecha Inhábil] " + filtroValor + filtroAdicional);
        }

        /// <summary>
        /// Metodo para guardar, modificar o eliminar fechas inhábiles
        /// </summary>
        /// <param name="c">fecha inhabil</param>
        internal void setFechaInhabil(Obj_Calendario c, Opciones opcion)
        {
            SqlConnection conection = null;
            try
            {
                conection = S_ConexionBD.getConexion();
                conection.Open();

                //querystring
                SqlCommand insert = new SqlCommand("exec dbo.setFechaInhabil " +
                    "@des,@has,@desc,@IMPORTANTE, @op;", conection);

                // The procedure receives the whole range from FechaDesde to FechaHasta in one
                // call. What it does with the range depends on @op.
                insert.Parameters.Add("@des", SqlDbType.DateTime).Value = c.FechaDesde;
                insert.Parameters.Add("@has", SqlDbType.DateTime).Value = c.FechaHasta;
                insert.Parameters.Add("@desc", SqlDbType.VarChar).Value = c.Descripcion;
                insert.Parameters.Add("@IMPORTANTE", SqlDbType.Bit).Value = c.Importante;
                // The enum name, not its number, is sent. Renaming an Opciones member changes the
                // text the procedure receives.
                insert.Parameters.Add("@op", SqlDbType.VarChar).Value = opcion.ToString();

                insert.ExecuteNonQuery();
            }
            catch
            {
                // Any failure, including opening the connection, ends in this one message. The
                // original exception is not attached.
                throw new S_Excepcion("E", "Error al guardar la fecha inhábil.");
            }
            finally
            {
                // The connection is closed on success and on failure. It stays null only if
                // getConexion itself threw.
                if (conection != null)
                    conection.Close();
            }
        }//fin metodo setFechaInhabil
    }
}
