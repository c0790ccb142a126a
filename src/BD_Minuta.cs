/*
 * Saves a minuta header and its grid rows in one SQL Server transaction, reads minuta detail
 * through the shared column search helper, and copies a minuta through a stored procedure. In
 * setMinuta the header procedure runs first because the code it returns is the key used by the
 * detail delete and by every detail insert. A failure at any step rolls the whole save back. Both
 * writers open their own connection from S_ConexionBD, close it in finally, and turn SQL errors
 * into S_Excepcion messages.
 */
using Obj_Produccion;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Util;

using System.Data.SqlClient;

namespace Produccion
{
    public class BD_Minuta
    {
       /// <summary>
       /// Saves with replace semantics: it runs the header procedure, deletes every detail row
       /// under the returned code, then inserts one detail row per grid row. Saving the same minuta
       /// twice therefore leaves one set of details rather than two. Grid cells are read by column
       /// name and sent as strings, so SqlClient converts them to each parameter's declared type
       /// when the command runs.
       /// </summary>
       internal void setMinuta(Obj_Minuta m, DataGridView dataGridView_minuta, Obj_Produccion.Listados.Opciones opcion)
        {
            SqlConnection c = null;
            SqlTransaction transaction = null;
            try
            {
                c = S_ConexionBD.getConexion();
                c.Open();
                transaction = c.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = c;
                cmd.Transaction = transaction;
                cmd.CommandText = "exec dbo.setMinuta @codM,@mes,@anio,@vig,@op;";
                cmd.Parameters.Add("@codM", SqlDbType.Decimal).Value = m.CodMinuta;
                cmd.Parameters.Add("@mes", SqlDbType.SmallInt).Value = m.Mes;
                cmd.Parameters.Add("@anio", SqlDbType.SmallInt).Value = m.Anio;
                cmd.Parameters.Add("@vig", SqlDbType.Bit).Value = m.Vigente;
                cmd.Parameters.Add("@op", SqlDbType.VarChar).Value = opcion.ToString();
                // If the procedure returns several rows, the loop keeps the first column of the
                // last row. If it returns none, m.CodMinuta keeps the value that was passed in.
                SqlDataReader lector = cmd.ExecuteReader();
                while (lector.Read())
                    m.CodMinuta = lector[0].ToString();
                lector.Close();
                // Rebinds @codM to the code the procedure returned, so the delete and the inserts
                // target that code and not the one the caller sent.
                cmd.Parameters["@codM"].Value = m.CodMinuta;
                cmd.CommandText = "delete from detalle_minuta where cod_minuta=@codM;";
                cmd.ExecuteNonQuery();

                // The detail parameters are declared once with no value and are filled on each
                // pass of the loop, so one command object serves every row.
                cmd.CommandText = "exec dbo.setDetalleMinuta @codM,@codP,@fch,@tpp,@alt,@tpa;";
                cmd.Parameters.Add("@codP",SqlDbType.Decimal);
                cmd.Parameters.Add("@fch", SqlDbType.DateTime);
                cmd.Parameters.Add("@tpp", SqlDbType.VarChar);
                cmd.Parameters.Add("@alt", SqlDbType.SmallInt);
                cmd.Parameters.Add("@tpa", SqlDbType.VarChar);
                foreach (DataGridViewRow dr in dataGridView_minuta.Rows)
                {
                    // The product object only carries the code read from the grid into @codP.
                    Obj_Producto p = new Obj_Producto();
                    p.CodProducto = dr.Cells["DGVCodProducto"].Value.ToString();
                    m.FechaConsumo = dr.Cells["DGVFechaConsumo"].Value.ToString();
                    m.TipoPlato = dr.Cells["DGVTipoPlato"].Value.ToString();
                    m.Alternativa = dr.Cells["DGVAlternativa"].Value.ToString();
                    m.TipoAlternativa = dr.Cells["DGVTipoAlternativa"].Value.ToString();
                    cmd.Parameters["@codM"].Value = m.CodMinuta;
                    cmd.Parameters["@codP"].Value =p.CodProducto;
                    cmd.Parameters["@fch"].Value =m.FechaConsumo;
                    cmd.Parameters["@tpp"].Value =m.TipoPlato;
                    cmd.Parameters["@alt"].Value =m.Alternativa;
                    cmd.Parameters["@tpa"].Value =m.TipoAlternativa;
                    cmd.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            catch (SqlException e)
            {
                // The rollback runs before rethrowing, so no partial header or detail change stays
                // in the open transaction.
                if (transaction != null) transaction.Rollback();
                // SQL Server reports RAISERROR or THROW with a message string as error 50000. Here
                // that error number is shown as the duplicate-period message, and every other SQL
                // error gets the generic save message.
                if (e.Number == 50000)
                    throw new S_Excepcion("E", "Ya existe una minuta para ese punto de consumo en el periodo seleccionado.");

                throw new S_Excepcion("E", "Error al guardar la minuta");
            }
            finally
            {
                if (c != null) c.Close();
            }
        }

       /// <summary>
       /// Passes its arguments to ConsultaBD.BuscarCualquierColumna with getDetalleMinuta and
       /// "Código Minuta" as the object and key-column arguments. The vigente argument is left
       /// empty.
       /// </summary>
       internal DataTable getDetalleMinutas(string filtroValor, string columna, string filtroAdicional, bool primeros200, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getDetalleMinuta", "Código Minuta", primeros200, S_ConexionBD.getConexion());
        }
        
        /// <summary>
        /// Runs one procedure inside a transaction. The vigente flag is always sent as true,
        /// whatever m.Vigente holds.
        /// </summary>
        internal void sincronizarMinta(Obj_Minuta m)
        {
            SqlConnection cnn = null;
            SqlTransaction transaction = null;
            try
            {
                cnn = S_ConexionBD.getConexion();
                cnn.Open();


                transaction = cnn.BeginTransaction();
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.Transaction = transaction;
                cmd.CommandText = " exec dbo.sincroMinuta @codM,@mes,@anio,@vig";
                cmd.Parameters.Add("@codM", SqlDbType.Decimal).Value = m.CodMinuta;
                cmd.Parameters.Add("@mes", SqlDbType.SmallInt).Value = m.Mes;
                cmd.Parameters.Add("@anio", SqlDbType.SmallInt).Value = m.Anio;
                cmd.Parameters.Add("@vig", SqlDbType.Bit).Value = true;

                cmd.ExecuteNonQuery();
                transaction.Commit();
            }
            catch (SqlException se)
            {
                // The rollback is wrapped so that a failure during rollback, such as a broken
                // connection or a null transaction, cannot replace the message thrown below.
                try { transaction.Rollback(); } catch { }
                Console.WriteLine(se.Message);

                // Error 2627 is SQL Server's unique or primary key violation, so it gets its own
                // message. Other SQL errors get the generic copy message.
                if (se.Number == 2627)
                    throw new S_Excepcion("E", "leyenda ya existe!");
                else
                    throw new S_Excepcion("E", "Error al copiar la minuta al sistema \"Arme su Pedido\"");
            }
            catch (Exception e)
            {
                try { transaction.Rollback(); } catch { }
                Console.WriteLine(e.Message);

                throw new S_Excepcion("E", "Error al copiar la minuta al sistema \"Arme su Pedido\"");
            }
            finally { if (cnn != null) cnn.Close(); }
        }
    }
}
