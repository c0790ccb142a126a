/*
 * Reads and writes shift records. getTurnos builds a query against getTurnos as text from a column
 * filter, an active-only switch and a raw extra clause. setTurno runs dbo.setTurno in a
 * transaction, with the Opciones name telling the procedure what to do. getMaxTurnos sums
 * TIPO_JORNADA over active rows of dbo.TURNO.
 */
using System;
using System.Data;

namespace Produccion {
    using System.Data.SqlClient;
    using Obj_Produccion;
    using static Obj_Produccion.Listados;
    using Util;

    public class BD_Turno
    {
        internal DataTable getTurnos(string filtroValor, string columna, bool vigente, string filtroAdicional) {

            // Doubling single quotes keeps the value inside the SQL string literals below, and
            // null becomes an empty filter.
            filtroValor = (filtroValor ?? "").Replace("'", "''");

            // "Cualquiera" matches the value as a substring of any of the five columns. Otherwise
            // LIKE gets the value without added wildcards, so the caller supplies any %.
            if (columna.Equals("Cualquiera"))
                filtroValor = " and ([Código Turno] like '%" + filtroValor +
                                 "%' or  Descripción like '%"+
                                 filtroValor + "%' or  [Tipo Jornada] like '%" +
                                 filtroValor + "%' or  [Horas Jornada] like '%" +
								 filtroValor + "%' or  Vigente  like '%" +
								 filtroValor + "%' )";
            else
                filtroValor = " and [" + columna.Replace("]", "]]") + "] like '" + filtroValor + "'";

            var vige = "";
            if (vigente)
                vige = " and Vigente=1";
            if (filtroAdicional == null)
                filtroAdicional = "";

            var s_consultasGenericas = new S_ConsultasGenericas();

            return s_consultasGenericas.Consultas_2_Dimensiones_DT(S_ConexionBD.getConexion(),
                                                                      " select [Código Turno], Descripción, [Tipo Jornada], [Horas Jornada], Vigente " +
                                                                      " from getTurnos where [Código Turno]=[Código Turno] " + vige + filtroValor + filtroAdicional);
            

        }


        internal void setTurno(Obj_Turno t, Opciones opcion)
        {
            SqlConnection con = null;
            SqlTransaction tran = null;
         

            try
            {
                con = S_ConexionBD.getConexion();
                con.Open();
                tran = con.BeginTransaction();
                SqlCommand cmd = new SqlCommand()
                {
                    Connection = con,
                    Transaction = tran,
                    CommandText = " exec dbo.setTurno @codT,@desc,@tj,@dur,@vig,@op"
                };

                cmd.Parameters.Add("@codT", SqlDbType.Decimal).Value = t.CodTurno;
                cmd.Parameters.Add("@desc", SqlDbType.VarChar).Value = t.Descripcion;
                cmd.Parameters.Add("@tj", SqlDbType.Decimal).Value = t.TipoJornada;
                cmd.Parameters.Add("@dur", SqlDbType.Decimal).Value = t.Duracion;
                cmd.Parameters.Add("@vig", SqlDbType.Bit).Value = t.Vigente;
                // The enum member's name, not its number, reaches the procedure.
                cmd.Parameters.Add("@op", SqlDbType.VarChar).Value = opcion.ToString();

                cmd.ExecuteNonQuery();
                tran.Commit();
            }
            catch
            {
                try { tran.Rollback(); }
                catch { }
                // Any failure is replaced by this S_Excepcion, and the original error is not
                // attached.
                throw new S_Excepcion("E", "Error al guardar el turno");
            }
            finally { if (con != null) con.Close(); }
        }


        internal string getMaxTurnos() {
           
            var s_consultasGenericas = new S_ConsultasGenericas();

            var dt= s_consultasGenericas.Consultas_1_Dimension(S_ConexionBD.getConexion(),
                                                                      " SELECT isnull(SUM(TIPO_JORNADA),0) as [Turnos Máximos] "+
                                                                      " FROM dbo.TURNO WHERE (VIGENTE = 1)");
            // Only the first value of the one-column result is returned, as text, such as "0" when
            // no shift is active.
            return dt.ToArray().GetValue(0).ToString();

        }

        

    }
}
