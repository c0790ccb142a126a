/*
 * Queries and replaces traceability rows on the database from S_ConexionBD.getConexion(). The two
 * read methods pass their filter arguments to ConsultaBD.BuscarCualquierColumna against
 * getTrazabilidad or getTrazabilidadCompleta, naming "Código Ingreso" as a fixed column. The write
 * method replaces the rows for one ingreso code in a single transaction. It deletes the existing
 * rows, then runs dbo.setTrazabilidad once per list item, and turns SQL Server errors into
 * exceptions with Spanish messages.
 */
using Obj_Produccion;
using Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Produccion
{
    public class BD_Trazabilidad
    {
        internal DataTable getTrazabilidadInsumos(string filtroValor, string columna, string filtroAdicional, string orderBy, bool top200)
        {
           return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getTrazabilidad", "Código Ingreso", top200, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// The whole list is written under one ingreso code, taken from the first item. An empty
        /// list opens no connection and changes nothing.
        /// </summary>
        internal void setTrazabilidadInsumos(List<Obj_Trazabilidad> lista)
        {
            SqlConnection con = null;
            SqlTransaction tran = null;
            
            try
            {
                if (lista.Count > 0)
                {
                    con = S_ConexionBD.getConexion();
                    con.Open();
                    // The delete and every insert share this transaction, so a failure part way
                    // leaves the previous rows in place.
                    tran = con.BeginTransaction();

                    SqlCommand cmd = new SqlCommand()
                    {
                        Connection = con,
                        Transaction = tran,
                        CommandType = CommandType.Text,
                        CommandText = "delete from trazabilidad where COD_INGRESO=@COD_INGRESO",
                    };

                    // Only lista[0].CodIngreso picks the rows to delete. With three items of code
                    // 10, all rows for 10 are removed and three are inserted.
                    cmd.Parameters.Add("@COD_INGRESO", SqlDbType.Decimal).Value = lista[0].CodIngreso;
                    cmd.ExecuteNonQuery();

                    // The delete's parameter is cleared so the stored procedure gets exactly the
                    // six below.
                    cmd.Parameters.Clear();

                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "dbo.setTrazabilidad";

                    cmd.Parameters.Add("@COD_INGRESO", SqlDbType.Decimal);
                    cmd.Parameters.Add("@COD_ROTULACION", SqlDbType.Decimal);
                    cmd.Parameters.Add("@COD_MATERIAL", SqlDbType.Decimal);
                    cmd.Parameters.Add("@COD_DERIVADO", SqlDbType.Decimal);
                    cmd.Parameters.Add("@COD_SUBPRODUCTO", SqlDbType.Decimal);
                    cmd.Parameters.Add("@COD_INGRESO_SP", SqlDbType.Decimal);

                    foreach (Obj_Trazabilidad t in lista)
                    {
                        // The indexes 0 to 5 follow the order the parameters were added above.
                        cmd.Parameters[0].Value = t.CodIngreso;
                        cmd.Parameters[1].Value = t.CodRotulacion;
                        cmd.Parameters[2].Value = t.CodMaterial;
                        cmd.Parameters[3].Value = t.CodDerivado;
                        cmd.Parameters[4].Value = t.CodSubProducto;
                        cmd.Parameters[5].Value = t.CodIngreso_SP;

                        cmd.ExecuteNonQuery();
                    }

                    tran.Commit();
                }

            }
            catch (SqlException ex)
            {
                // If opening or beginning failed, tran is null. The Rollback then throws, and the
                // empty catch discards that.
                try { tran.Rollback(); } catch { }
                Console.WriteLine(ex.Message);
                // 2627 is SQL Server's unique or primary key violation, 547 a constraint conflict,
                // and 50000 the default number of a RAISERROR message, whose text is passed on.
                if (ex.Number == 2627)
                    throw new Exception("La trazabilidad ya existe!", ex);
                if (ex.Number == 547)
                    throw new Exception("El código al que se hace referencia no existe.\nAsegurese de que todos los códigos de rotulación existan!", ex);
                if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                 throw new Exception("Error al guardar la trazabilidad", ex);
            }
            catch (Exception ex)
            {
                try { tran.Rollback(); }
                catch { }
                Console.WriteLine(ex.Message);

                throw new Exception("Error al guardar la trazabilidad", ex);
            }
            finally { if (con != null) con.Close(); }
        }



        internal DataTable getTrazabilidadCompleta(string filtroValor, string columna, string filtroAdicional, string orderBy, bool top200)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getTrazabilidadCompleta", "Código Ingreso", top200, S_ConexionBD.getConexion());
        }
    }
}
