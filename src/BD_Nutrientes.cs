/*
 * Reads and writes nutrient data through stored procedures on the shared connection from
 * S_ConexionBD. The get methods pass a search column, value, extra filter and ordering to
 * ConsultaBD.BuscarCualquierColumna, each with its own procedure and default column. The set
 * methods open the connection, run their calls in one transaction and commit at the end. On
 * failure they roll back and rethrow a plain Exception whose message is chosen from the SQL error
 * number, and they close the connection in every case.
 */
using Obj_Produccion;
using System;
using System.Data;
using System.Data.SqlClient;
using Util;

namespace Produccion
{
    public class BD_Nutrientes
    {
        /// <summary>
        /// Summary view per finished product; it differs from the detail method below only in the
        /// procedure it names, and both fall back to the Código Producto column.
        /// </summary>
        internal DataTable getComposicionNutricionalProductoTerminadoResumen(string filtroValor, string columna, string filtroAdicional, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getComposicionNutricionalPTResumen", "Código Producto", false, S_ConexionBD.getConexion());
        }

        internal DataTable getComposicionNutricionalProductoTerminadoDetalle(string filtroValor, string columna, string filtroAdicional, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getComposicionNutricionalPT", "Código Producto", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Nutrient-level composition, searched by default on Código Nutriente rather than on the
        /// product code.
        /// </summary>
        internal DataTable getComposicionNutricional(string filtroValor, string columna, string filtroAdicional, string orderBy)
        {
            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, string.Empty, filtroAdicional, orderBy, "getComposicionNutricional", "Código Nutriente", false, S_ConexionBD.getConexion());
        }

        /// <summary>
        /// Replaces a product's composition in one transaction: an optional URL update, then a call
        /// with ELIMINAR true, then one call per row of compNutricional with ELIMINAR false.
        /// </summary>
        internal void setComposicionNutricional(Obj_Producto p, DataTable compNutricional)
        {
            // Declared outside the try so the catch and finally blocks can reach them; if Open
            // fails, trans is still null and the Rollback attempt throws inside its own empty
            // catch.
            SqlConnection conn = null;
            SqlTransaction trans = null;

            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();

                trans = conn.BeginTransaction();

                SqlCommand command = new SqlCommand();

                command.Connection = conn;
                command.Transaction = trans;
                command.CommandType = CommandType.StoredProcedure;

                // The material/derivative row is updated only when a URL is present; the
                // parameters are cleared afterwards so the next procedure gets only its own set.
                if (p.URLInfoNutricional.ToString() != string.Empty)
                {
                    command.CommandText = "setProductoMaterialyDerivado";

                    command.Parameters.Add("@COD_MATERIAL", SqlDbType.Decimal).Value = p.CodMaterial;
                    command.Parameters.Add("@COD_DERIVADO", SqlDbType.Decimal).Value = p.CodDerivado;
                    command.Parameters.Add("@URL_INFO_NUTRICIONAL", SqlDbType.VarChar).Value = p.URLInfoNutricional;

                    command.ExecuteNonQuery();

                    command.Parameters.Clear();
                }

                command.CommandText = "setComposicionNutricional";

                command.Parameters.Add("@COD_MATERIAL", SqlDbType.Decimal).Value = p.CodMaterial;
                // Nutrient and quantity are sent as database nulls here, because this call carries
                // ELIMINAR true for the whole material, derivative and product rather than for one
                // nutrient.
                command.Parameters.Add("@COD_NUTRIENTE", SqlDbType.Decimal).Value = DBNull.Value;
                command.Parameters.Add("@COD_DERIVADO", SqlDbType.Decimal).Value = p.CodDerivado;
                command.Parameters.Add("@COD_PRODUCTO", SqlDbType.Decimal).Value = p.CodProducto;
                command.Parameters.Add("@CANTIDAD", SqlDbType.Decimal).Value = DBNull.Value;
                command.Parameters.Add("@ELIMINAR", SqlDbType.Bit).Value = true;

			    command.ExecuteNonQuery();

                command.Parameters.Clear();

                // Parameters are declared once without values and refilled for each row, so one
                // command object serves the whole loop.
                command.Parameters.Add("@COD_MATERIAL", SqlDbType.Decimal);
                command.Parameters.Add("@COD_NUTRIENTE", SqlDbType.Decimal);
                command.Parameters.Add("@COD_DERIVADO", SqlDbType.Decimal);
                command.Parameters.Add("@COD_PRODUCTO", SqlDbType.Decimal);
                command.Parameters.Add("@CANTIDAD", SqlDbType.Decimal);
                command.Parameters.Add("@ELIMINAR", SqlDbType.Bit);

                // With an empty table only the earlier calls run before the commit. A row missing
                // one of these column names makes the indexer throw, which lands in the general
                // catch and rolls everything back.
                foreach (DataRow r in compNutricional.Rows)
                {
                    Obj_Nutrientes nutriente = new Obj_Nutrientes();
                    Obj_Producto producto = new Obj_Producto(true);

                    producto.CodMaterial = r["Código Material"].ToString();
                    producto.CodDerivado = r["Código Derivado"].ToString();
                    producto.CodProducto = r["Código Producto"].ToString();
                    nutriente.CodNutriente = r["Código Nutriente"].ToString();
                    nutriente.Cantidad = r["Cantidad"].ToString();

                    command.Parameters["@COD_MATERIAL"].Value = producto.CodMaterial;
                    command.Parameters["@COD_NUTRIENTE"].Value = nutriente.CodNutriente;
                    command.Parameters["@COD_DERIVADO"].Value = producto.CodDerivado;
                    command.Parameters["@COD_PRODUCTO"].Value = producto.CodProducto;
                    command.Parameters["@CANTIDAD"].Value = nutriente.Cantidad;
                    command.Parameters["@ELIMINAR"].Value = false;

                    command.ExecuteNonQuery();
                }

                // Nothing is committed until every row has been sent, so a failure on any row
                // undoes the URL update and the ELIMINAR call as well.
                trans.Commit();
            }
            catch (SqlException ex)
            {
                try
                {
                    trans.Rollback();
                }
                catch { }

                Console.WriteLine(ex.Message);

                // 2627 is SQL Server's unique-key violation, mapped to a duplicate message; 50000
                // is the number RAISERROR gives a text-only message, whose text is passed on
                // unchanged.
                if (ex.Number == 2627)
                    throw new Exception("La composición nutricional ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar la composición nutricional", ex);
            }
            catch (Exception e)
            {
                // Non-SQL failures, such as a missing column, get the same rollback but always the
                // generic message.
                try
                {
                    trans.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);

                throw new Exception("Error al guardar la composición nutricional", e);
            }
            finally
            {
                // Runs after commit or rethrow alike, so the shared connection is never left open
                // by this method.
                if (conn != null)
                    conn.Close();
            }
        }

        /// <summary>
        /// A single setNutrientes call in its own transaction, with the same rollback, error-number
        /// mapping and closing as the composition save.
        /// </summary>
        internal void setNutriente(Obj_Nutrientes n)
        {
            SqlConnection conn = null;
            SqlTransaction trans = null;

            try
            {
                conn = S_ConexionBD.getConexion();
                conn.Open();

                trans = conn.BeginTransaction();

                SqlCommand command = new SqlCommand();

                command.Connection = conn;
                command.Transaction = trans;
                command.CommandType = CommandType.StoredProcedure;
                command.CommandText = "setNutrientes";

                command.Parameters.Add("@COD_NUTRIENTE", SqlDbType.Decimal).Value = n.CodNutriente;
                command.Parameters.Add("@NUTRIENTE", SqlDbType.VarChar).Value = n.Nutriente;
                command.Parameters.Add("@UNIDAD_MEDIDA", SqlDbType.VarChar).Value = n.UnidadMedida;
                command.Parameters.Add("@CATEGORIA", SqlDbType.VarChar).Value = n.Categoria;
                command.Parameters.Add("@NOMBRE_USDA", SqlDbType.VarChar).Value = n.NombreUSDA;
                command.Parameters.Add("@IMPRIMIR", SqlDbType.Bit).Value = n.Imprimir;
                command.Parameters.Add("@VIGENTE", SqlDbType.Bit).Value = n.Vigente;

                command.ExecuteNonQuery();

                trans.Commit();
            }
            catch (SqlException ex)
            {
                try
                {
                    trans.Rollback();
                }
                catch { }

                Console.WriteLine(ex.Message);

                if (ex.Number == 2627)
                    throw new Exception("Nutriente ya existe!", ex);
                else if (ex.Number == 50000)
                    throw new Exception(ex.Message, ex);
                else
                    throw new Exception("Error al guardar el nutriente", ex);
            }
            catch (Exception e)
            {
                try
                {
                    trans.Rollback();
                }
                catch { }

                Console.WriteLine(e.Message);

                throw new Exception("Error al guardar el nutriente", e);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }

        internal DataTable getNutrientes(string filtroValor, string columna, bool vigente, string filtroAdicional, string orderBy)
        {
            string filtroAdicional2 = string.Empty;

            // When vigente is true, Vigente is passed as a second filter next to filtroAdicional;
            // when false, that filter is an empty string.
            if (vigente)
                filtroAdicional2 = "Vigente";

            return ConsultaBD.BuscarCualquierColumna(columna, filtroValor, filtroAdicional2, filtroAdicional, orderBy, "getNutrientes", "Código Nutriente", false, S_ConexionBD.getConexion());
        }
    }
}
